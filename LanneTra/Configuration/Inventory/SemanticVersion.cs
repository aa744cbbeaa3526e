/*
 * Holds a version as major, minor and patch numbers with optional pre-release and build-metadata
 * labels, and parses, orders, hashes and prints it. TryParse scans the text once, left to right:
 * first the dotted numbers, then a label after '-', then one after '+'. Any number that was never
 * read stays at -1, as in Undefined. Equality compares all five fields, while ordering compares
 * the three numbers and then the pre-release label through ComparePreRelease. Build metadata
 * therefore makes two versions unequal without changing their order.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;

namespace LanneTra.Configuration.Inventory
{
    [DebuggerDisplay("{major}.{minor}.{patch}-{preRelease}+{buildMetadata}")]
    internal readonly struct SemanticVersion : IEquatable<SemanticVersion>, IComparable<SemanticVersion>, IComparable
    {
        #region Factories, Constants, Equality and Comparers

        /// <summary>
        /// All three numbers are -1, the same marker TryParse leaves for a number it never read,
        /// and every failed parse returns this value.
        /// </summary>
        public static readonly SemanticVersion Undefined = new SemanticVersion(-1, -1, -1, default, default);

        /// <summary>
        /// Stores the values as given, with no range checks, so negative numbers and labels holding
        /// any characters are accepted here, unlike in TryParse.
        /// </summary>
        public SemanticVersion(int major, int minor = 0, int patch = 0, string preRelease = default, string buildMetadata = default)
        {
            this.major = major;
            this.minor = minor;
            this.patch = patch;

            this.preRelease = preRelease;
            this.buildMetadata = buildMetadata;
        }

        /// <summary>
        /// Example: "1.2.3-beta.1+build.5" reads 1, 2 and 3 into the number sections. The '-' ends
        /// the digit loop and starts the label, "beta.1" stops at the '+', and "build.5" is kept as
        /// metadata. "1" alone yields minor and patch of -1.
        /// </summary>
        public static bool TryParse(string version, out SemanticVersion value)
        {
            if (string.IsNullOrEmpty(version)) { value = Undefined; return false; }

            // 214748363 is the first value whose times ten plus a digit can exceed int.MaxValue;
            // 214748362 * 10 + 9 = 2147483629 still fits.
            const int NotSet = -1, MaximumMinorDigits = 214748363, NormalNumberSection = 0, MinorVersionSection = 1, PatchVersionSection = 2;

            var major = NotSet;
            var minor = NotSet;
            var patch = NotSet;

            string preRelease = null;
            string buildMetadata = null;

            int index = 0, length = version.Length;
            char symbol = '\0';

            // The ref local points at whichever number is being filled, so the digit loop writes
            // major, minor or patch without branching on the section.
            ref int pSection = ref major;
            int section = NormalNumberSection;
            
            while (index < length)
            {
                symbol = version[index++];

                // Each dot moves the pointer one section further; a third dot has nowhere to go
                // and fails the parse.
                if (symbol == '.') // Read until the section delimiter.
                {
                    switch (section)
                    {
                        case NormalNumberSection: pSection = ref minor; section = MinorVersionSection; break;
                        case MinorVersionSection: pSection = ref patch; section = PatchVersionSection; break;

                        default: value = Undefined; return false; // Not a valid version format.
                    }
                    continue; // Skip to next symbol.
                }

                // Check at the top level if we're reading an actual digit.
                if (symbol < '0' || symbol > '9') break; // Exit to continue and find other sections.

                int digit = symbol - '0'; // Calculate the value of the digit by subtracting the '0' digit.

                // A section still at -1 starts from zero on its first digit, which keeps -1 only
                // for sections that hold no digits.
                if (pSection < 0) pSection = 0; // First number, initialize as 0.
                else if (pSection >= MaximumMinorDigits) // Multiplying with overflow.
                {
                    value = Undefined;
                    return false;
                }

                // Builds the number in decimal, one digit at a time: "42" gives 0*10+4 = 4, then
                // 4*10+2 = 42.
                pSection = (pSection * 10) + digit;
            }

            // A parse with no number, or with a char after the numbers that starts no label, fails.
            if (major == NotSet || (symbol != '-' && symbol != '+' && symbol != '.' && (symbol < '0' || symbol > '9'))) { value = Undefined; return false; }

            // The symbol is '-' only when the digit loop stopped on it, because a loop that ran to
            // the end leaves a digit or a dot there.
            if (symbol == '-') // Read until build metadata or end.
            {
                int preReleaseStart = index, preReleaseEnd = preReleaseStart;
                while (index < length)
                {
                    symbol = version[index++];
                    // The '+' ends the label and stays in symbol, which sends control into the
                    // build-metadata block below.
                    if (symbol == '+') break;

                    if (symbol >= '0' && symbol <= '9' || symbol >= 'a' && symbol <= 'z' || symbol >= 'A' && symbol <= 'Z' || symbol == '-' || symbol == '.')
                    {
                        preReleaseEnd = index;
                    }
                    else
                    {
                        value = Undefined;
                        return false;
                    }
                }
                // The end index excludes the '+' that ended the loop, so "1.0-rc+x" keeps "rc".
                preRelease = version.Substring(preReleaseStart, preReleaseEnd - preReleaseStart);
            }

            // Reached after the numbers when they end in '+', or after a pre-release label that
            // stopped at '+'.
            if (symbol == '+') // Check for build metadata. MUST happen again, since we can break with a '+' symbol.
            {
                int buildMetadataStart = index, buildMetadataEnd = buildMetadataStart;
                while (index < length)
                {
                    symbol = version[index++];

                    if (symbol >= '0' && symbol <= '9' || symbol >= 'a' && symbol <= 'z' || symbol >= 'A' && symbol <= 'Z' || symbol == '-' || symbol == '.')
                    {
                        buildMetadataEnd = index;
                        continue;
                    }

                    value = Undefined;
                    return false;
                }
                // Every character read here was valid, since an invalid one returns early, so the
                // metadata runs to the end of the text.
                buildMetadata = version.Substring(buildMetadataStart, buildMetadataEnd - buildMetadataStart);
            }

            // Labels that were never read stay null, which Equals, GetHashCode and ToString treat
            // as having no label.
            value = new SemanticVersion(major, minor, patch, preRelease, buildMetadata);
            return true;
        }

        public static bool Equals(SemanticVersion left, SemanticVersion right)
        {
            // The strings are compared with ==, which is ordinal and case-sensitive, so "Beta" and
            // "beta" are unequal.
            return left.major == right.major && left.minor == right.minor && left.patch == right.patch && left.preRelease == right.preRelease && left.buildMetadata == right.buildMetadata;
        }

        public static int Compare(SemanticVersion x, SemanticVersion y)
        {
            int result = x.major.CompareTo(y.major);
            if (result != 0) return result;

            result = x.minor.CompareTo(y.minor);
            if (result != 0) return result;

            result = x.patch.CompareTo(y.patch);
            if (result != 0) return result;

            // A version without a label ranks above one with the same numbers and a label. Build
            // metadata takes part in equality but not in ordering.
            return ComparePreRelease(x.preRelease, y.preRelease);
        }

        /// <summary>
        /// Orders pre-release labels by version precedence: no label ranks highest; the dot-separated
        /// parts compare in turn, numerically when both are digits, a numeric part below a text one,
        /// text ordinally; a label whose parts run out first ranks lower.
        /// </summary>
        internal static int ComparePreRelease(string x, string y)
        {
            // Both null gives 0; a null label means a plain release, which ranks above any label
            // with the same numbers.
            if (x == null || y == null) return x == y ? 0 : x == null ? 1 : -1;

            string[] xParts = x.Split('.'), yParts = y.Split('.');
            for (int i = 0; i < xParts.Length && i < yParts.Length; i++)
            {
                // A part counts as numeric only if it is non-empty and all ASCII digits, so an
                // empty part between two dots is compared as text.
                bool xNumeric = xParts[i].Length > 0 && xParts[i].All(c => c >= '0' && c <= '9');
                bool yNumeric = yParts[i].Length > 0 && yParts[i].All(c => c >= '0' && c <= '9');
                int result;
                if (xNumeric && yNumeric)
                {
                    // Leading zeros are dropped and lengths compared first, so "10" beats "9" by
                    // length without int parsing, and digit strings of any length cannot overflow.
                    string xNumber = xParts[i].TrimStart('0'), yNumber = yParts[i].TrimStart('0');
                    result = xNumber.Length != yNumber.Length ? xNumber.Length.CompareTo(yNumber.Length) : string.CompareOrdinal(xNumber, yNumber);
                }
                else result = xNumeric != yNumeric ? (xNumeric ? -1 : 1) : string.CompareOrdinal(xParts[i], yParts[i]);

                if (result != 0) return result;
            }

            // When all shared parts match, more parts ranks higher: "alpha" sorts below "alpha.1".
            return xParts.Length.CompareTo(yParts.Length);
        }

        public static bool operator ==(SemanticVersion left, SemanticVersion right) => left.Equals(right);

        public static bool operator !=(SemanticVersion left, SemanticVersion right) => !left.Equals(right);

        public static bool operator <(SemanticVersion left, SemanticVersion right) => left.CompareTo(right) < 0;

        public static bool operator >(SemanticVersion left, SemanticVersion right) => left.CompareTo(right) > 0;

        public static bool operator <=(SemanticVersion left, SemanticVersion right) => left.CompareTo(right) <= 0;

        public static bool operator >=(SemanticVersion left, SemanticVersion right) => left.CompareTo(right) >= 0;
        #endregion

        #region Instance Structure
        public int Major => major;
        public int Minor => minor;
        public int Patch => patch;
        public string PreRelease => preRelease;
        public string BuildMetadata => buildMetadata;
        #endregion

        #region Instance Behaviours
        public bool Equals(SemanticVersion other) => SemanticVersion.Equals(this, other);

        /// <summary>
        /// A boxed value of another type, or null, is unequal rather than an error.
        /// </summary>
        public override bool Equals(object obj) => obj is SemanticVersion && SemanticVersion.Equals(this, (SemanticVersion)obj);

        public int CompareTo(SemanticVersion other) => SemanticVersion.Compare(this, other);

        public int CompareTo(object obj)
        {
            // Null ranks below every instance, as IComparable expects.
            if (obj == null) return 1;
            if (!(obj is SemanticVersion)) throw new ArgumentException($"Object must be of type {nameof(SemanticVersion)}");
            
            return SemanticVersion.Compare(this, (SemanticVersion)obj);
        }

        public override int GetHashCode()
        {
            unchecked // Overflow is fine, and optimizable by the compiler.
            {
                // Mixes each field with the prime 397, and null labels add 0, so values that
                // Equals calls equal always hash alike.
                int hashCode = this.major;
                hashCode = (hashCode * 397) ^ this.minor;
                hashCode = (hashCode * 397) ^ this.patch;
                hashCode = (hashCode * 397) ^ (this.preRelease?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (this.buildMetadata?.GetHashCode() ?? 0);

                return hashCode;
            }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();

            // A negative number ends the numeric part, so "1" prints without ".-1" and Undefined
            // prints no digits at all.
            if (major > -1)
            {
                builder.Append(major);
                if (minor > -1)
                {
                    builder.Append('.');
                    builder.Append(minor);

                    if (patch > -1)
                    {
                        builder.Append('.');
                        builder.Append(patch);
                    }
                }
            }

            if (preRelease != null)
            {
                builder.Append('-');
                builder.Append(preRelease);
            }

            if (buildMetadata != null)
            {
                builder.Append('+');
                builder.Append(buildMetadata);
            }

            return builder.ToString();
        }
        #endregion

        #region Fields
        /// <summary>
        /// Kept read-only so the struct stays immutable and a copy can never drift from the
        /// original.
        /// </summary>
        readonly int major, minor, patch;
        readonly string preRelease, buildMetadata;
        #endregion
    }
}
