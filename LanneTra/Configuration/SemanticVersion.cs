using System;
using System.Diagnostics;
using System.Text;

namespace LanneTra.Configuration
{
    /// <summary>
    /// A struct representing a semantic version behavior with <see cref="IComparable"/> and <see cref="IComparable{T}"/> <see cref="IEquatable{T}"/> implementations
    /// </summary>
    [DebuggerDisplay("{major}.{minor}.{patch}-{preRelease}+{buildMetadata}")]
    internal readonly struct SemanticVersion : ISemanticVersion, IEquatable<SemanticVersion>, IComparable<SemanticVersion>, IComparable
    {
        /// <summary>
        /// Gets the undefined version value
        /// </summary>
        public static readonly SemanticVersion undefined = new SemanticVersion(-1, -1, -1, null, null);

        // #region Private data fields
        private readonly int major;
        private readonly int minor;
        private readonly int patch;
        private readonly string preRelease;
        private readonly string buildMetadata;
        // #endregion

        // #region Constructors
        private SemanticVersion(
            int major, 
            int minor, 
            int patch, 
            string preRelease, 
            string buildMetadata) 
        {
            // #region Assignments
            this.major = major;
            this.minor = minor;
            this.patch = patch;
            this.preRelease = preRelease;
            this.buildMetadata = buildMetadata;
            // #endregion
        }
        // #endregion
        // #region Static Methods
        /// <summary>
        /// Try to parsing the version string
        /// </summary>
        /// <param name="version">The raw version-string</param>
        /// <param name="value">The parsed object, if the parsing operation succeeded; otherwie <see cref="undefined"/>.</param>
        /// <returns><see langword="true"/> if the parsing operation succeeded; <see langword="false"/> otherwise.</returns>
        public static bool TryParse(string version, out ISemanticVersion value)
        {
            // Null or empty input fails with undefined. A part that never appears stays at -1, so
            // "1" parses as major 1 with minor and patch -1, and it is neither equal to nor
            // ordered with "1.0" as the same version.
            if (string.IsNullOrEmpty(version))
            {
                value = undefined;
                return false;
            }

            int major = -1;
            int minor = -1;
            int patch = -1;
            string preRelease = null;
            string buildMetadata = null;

            int strIndex = 0;
            int strCount = version.Length;
            char ch = '\0';

            // #region Major.Minor.Patch
            ref int numValue = ref major;
            int numIndex = 0;
            int digit;
            // numValue is a ref that starts on major and is moved to minor, then to patch, at each
            // dot; a third dot fails the parse. The first character that is neither a digit nor a
            // dot ends this loop and stays in ch for the checks below.
            while (strIndex < strCount)
            {
                ch = version[strIndex++];

                if (ch == '.')
                {
                    switch (numIndex)
                    {
                        case 0:
                            numValue = ref minor;
                            ++numIndex;
                            continue;
                        case 1:
                            numValue = ref patch;
                            ++numIndex;
                            continue;
                        default:
                            value = undefined;
                            return false;
                    }
                }

                if (ch < '0' || ch > '9')
                {
                    if (ch != '-' && ch != '+')
                    {
                        value = undefined;
                        return false;
                    }
                    break;
                }
                digit = ch - '0';
                // -1 marks a part not yet seen, so the first digit has to start from 0; without
                // this, "7" would give -1 * 10 + 7 = -3.
                if (numValue < 0) numValue = 0;
                else if (numValue >= int.MaxValue / 10)
                {
                    // int.MaxValue / 10 is 214748364. A part that has reached it takes no more
                    // digits, which keeps numValue * 10 + 9 inside int range; 2147483640 is
                    // rejected along with values that would overflow.
                    value = undefined;
                    return false;
                }
                numValue = numValue * 10 + digit;
            }

            // A string with no digit before its end or its label, such as "." or "..", fails.
            if (major < 0)
            {
                value = undefined;
                return false;
            }
            // #endregion

            // #region test Pre-release
            if (ch == '-')
            {
                // Only a '-' that ended the number loop starts a pre-release. The end index moves
                // only on accepted characters, so a '+' is left out of the text and stays in ch to
                // open build metadata. "1.0.0-" yields an empty pre-release, which differs from
                // null in Equals and ToString.
                int preReleaseStartIndex = strIndex;
                int preReleaseEndIndex = strIndex;
                while (strIndex < strCount)
                {
                    ch = version[strIndex++];

                    if (ch == '+') break;

                    if (
                        (ch >= '0' && ch <= '9') ||
                        (ch >= 'a' && ch <= 'z') ||
                        (ch >= 'A' && ch <= 'Z') ||
                        ch == '-' ||
                        ch == '.'
                        )
                    {
                        preReleaseEndIndex = strIndex;
                    }
                    else
                    {
                        value = undefined;
                        return false;
                    }
                }

                preRelease = version.Substring(preReleaseStartIndex, preReleaseEndIndex - 
                    preReleaseStartIndex);
            }
            // #endregion

            // #region test Build-metadata
            if (ch == '+')
            {
                // '+' is not accepted here, so a second '+' fails the parse. If the string ends
                // right after '+', build metadata is empty rather than null.
                int buildMetadataStartIndex = strIndex;
                int buildMetadataEndIndex = strIndex;
                while (strIndex < strCount)
                {
                    ch = version[strIndex++];
                    if (
                        (ch >= '0' && ch <= '9') ||
                        (ch >= 'a' && ch <= 'z') ||
                        (ch >= 'A' && ch <= 'Z') ||
                        ch == '-' ||
                        ch == '.'
                        )
                    {
                        buildMetadataEndIndex = strIndex;
                    }
                    else
                    {
                        value = undefined;
                        return false;
                    }
                }

                buildMetadata = version.Substring(buildMetadataStartIndex, buildMetadataEndIndex -
                    buildMetadataStartIndex);
            }
            // #endregion

            value = new SemanticVersion(major, minor, patch, preRelease, buildMetadata);
            return true;
        }

        // #region .equals
        public static bool Equals(SemanticVersion left, SemanticVersion right)
        {
            // String == is ordinal and case-sensitive, and a null part never equals an empty one.
            return (left.major == right.major) &&
                (left.minor == right.minor) &&
                (left.patch == right.patch) &&
                (left.preRelease == right.preRelease) &&
                (left.buildMetadata == right.buildMetadata);
        }

        /// <summary>
        /// Tests whether two <see cref="SemanticVersion"/> object are equal
        /// </summary>
        /// <param name="left">The left operand</param>
        /// <param name="right">The right operand</param>
        /// <returns><see langword="true"/> if this 2 operands are equals; <see langword="false"/> otherwise.</returns>
        public static bool operator ==(SemanticVersion left, SemanticVersion right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Tests whether two <see cref="SemanticVersion"/> object are not equal
        /// </summary>
        /// <param name="left">The left operand</param>
        /// <param name="right">The right operand</param>
        /// <returns><see langword="true"/> if this 2 operands are not equals; <see langword="false"/> otherwise.</returns>
        public static bool operator !=(SemanticVersion left, SemanticVersion right)
        {
            return !left.Equals(right);
        }
        // #endregion

        // #region CompareTo
        /// <summary>
        /// Comparer of two <see cref="SemanticVersion"/> object for lessness
        /// </summary>
        /// <param name="x">The left operand</param>
        /// <param name="y">The right operand</param>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has the following meanings: 
        /// Less than zero: <paramref name="x"/> is less than <paramref name="y"/>. 
        /// Zero: <paramref name="x"/> equals <paramref name="y"/>. 
        /// Greater than zero: <paramref name="x"/> is greater than <paramref name="y"/>.
        /// </returns>
        public static int Compare(SemanticVersion x, SemanticVersion y)
        {
            // Parts compare numerically in the order major, minor, patch, then the pre-release by
            // version precedence: a release ranks above its pre-releases. An absent part (-1) sorts
            // before 0, so "1" is less than "1.0". Build metadata takes no part in ordering, so
            // versions that differ only there compare 0 but are not Equals.
            int majorCompare = x.major.CompareTo(y.major);
            if (majorCompare != 0) return majorCompare;
            int minorCompare = x.minor.CompareTo(y.minor);
            if (minorCompare != 0) return minorCompare;
            int patchCompare = x.patch.CompareTo(y.patch);
            if (patchCompare != 0) return patchCompare;

            return Inventory.SemanticVersion.ComparePreRelease(x.preRelease, y.preRelease);
        }

        /// <summary>
        /// Test whether the left operand has lessness than the right one
        /// </summary>
        /// <param name="left">The left operand</param>
        /// <param name="right">The right operand</param>
        /// <returns><see langword="true"/> if the left operand is less than the right one; <see langword="false"/> otherwise.</returns>
        public static bool operator <(SemanticVersion left, SemanticVersion right)
        {
            return left.CompareTo(right) < 0;
        }

        /// <summary>
        /// Test whether the left operand has greater than the right one
        /// </summary>
        /// <param name="left">The left operand</param>
        /// <param name="right">The right operand</param>
        /// <returns><see langword="true"/> if the left operand is greater than the right one; <see langword="false"/> otherwise.</returns>
        public static bool operator >(SemanticVersion left, SemanticVersion right)
        {
            return left.CompareTo(right) > 0;
        }

        /// <summary>
        /// Test whether the left operand has less than or equal to greater than the right one
        /// </summary>
        /// <param name="left">The left operand</param>
        /// <param name="right">The right operand</param>
        /// <returns><see langword="true"/> if the left operand is less than or equal to the right one; <see langword="false"/> otherwise.</returns>
        public static bool operator <=(SemanticVersion left, SemanticVersion right)
        {
            return left.CompareTo(right) <= 0;
        }

        /// <summary>
        /// Test whether the left operand has greater than or equal to the right one
        /// </summary>
        /// <param name="left">The left operand</param>
        /// <param name="right">The right operand</param>
        /// <returns><see langword="true"/> if the left operand is greater than or equal to the right one; <see langword="false"/> otherwise.</returns>
        public static bool operator >=(SemanticVersion left, SemanticVersion right)
        {
            return left.CompareTo(right) >= 0;
        }
        // #endregion
        // #endregion

        // #region Properties
        /// <inheritdoc/>
        public int Major { get { return major; } }
        /// <inheritdoc/>
        public int Minor { get { return minor; } }
        /// <inheritdoc/>
        public int Patch { get { return patch; } }
        /// <inheritdoc/>
        public string PreRelease { get { return preRelease; } }
        /// <inheritdoc/>
        public string BuildMetadata { get { return buildMetadata; } }
        // #endregion

        // #region IEquatable|<SemanticVersion>, IComparable
        /// <inheritdoc/>
        public bool Equals(SemanticVersion other) { return Equals(this, other); }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (obj is SemanticVersion) { return Equals(this, (SemanticVersion)obj); }
            return false;
        }

        /// <inheritdoc/>
        public int CompareTo(SemanticVersion other) { return Compare(this, other); }

        /// <inheritdoc/>
        public int CompareTo(object obj)
        {
            // Any instance orders after null; a boxed value of any other type throws.
            if (ReferenceEquals(obj, null)) return 1;
            if ((obj is SemanticVersion)) return Compare(this, (SemanticVersion)obj);
            throw new ArgumentException("Object must be of type SemanticVersion");
        }
        // #endregion

        // #region GetHashCode and ToString
        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Mixes the same five fields that Equals compares, so equal versions hash alike.
            // unchecked lets the multiply by 397 wrap instead of throwing. string.GetHashCode can
            // change between process runs on some runtimes, so the result is not stable across
            // runs.
            unchecked
            {
                int hashCode = major;
                hashCode = (hashCode * 397) ^ minor;
                hashCode = (hashCode * 397) ^ patch;
                hashCode = (hashCode * 397) ^ (preRelease != null ? preRelease.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (buildMetadata != null ? buildMetadata.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Minor is written only when major is present, and patch only when minor is. Major 1,
            // minor 2, patch -1 prints "1.2"; undefined prints an empty string.
            if (major > -1)
            {
                sb.Append(major);
                if (minor > -1)
                {
                    sb.Append('.');
                    sb.Append(minor);
                    if (patch > -1)
                    {
                        sb.Append('.');
                        sb.Append(patch);
                    }
                }
            }
            if (preRelease != null)
            {
                sb.Append('-');
                sb.Append(preRelease);
            }
            if (buildMetadata != null)
            {
                sb.Append('+');
                sb.Append(buildMetadata);
            }
            return sb.ToString();
        }
        // #endregion
    }
}
