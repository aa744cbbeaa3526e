/*
 * Rewrites a free-form value into lowercase, underscore-separated text for MemberContext. Each
 * character is classified, and a separator goes in where the class changes. A run of other
 * characters collapses to one underscore, and underscores and colons at the edges are trimmed. A
 * value over 200 characters keeps only its first and last 25 characters around a hashed marker.
 */
using System;
using System.Text;

namespace LorreNor.Shared
{
    readonly partial struct MemberContext
    {
        /// <summary>
        /// Class of the last emitted character, used to decide whether a separator goes before the
        /// next one.
        /// </summary>
        private enum CharKind
        {
            Under,
            Digit,
            Lower,
            Upper,
            RuRu,
            Colon
        }

        /// <summary>
        /// For example "myValue2" becomes "my_value_2" and "HTTPServer" becomes "httpserver",
        /// because lowercase after uppercase gets no separator.
        /// </summary>
        private static string NormalizeValue(string source)
        {
            if (string.IsNullOrEmpty(source))
                return string.Empty;

            var builder = new StringBuilder(source.Length + 100);
            // Starting as Under suppresses a separator before the first character.
            var prvKind = CharKind.Under;
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                // For a 300-character source, indices 0–24 and 275–299 are kept and index 25 is
                // replaced by the marker, whose hex digits are not lowercased.
                if (source.Length > 200 && i == 25)
                {
                    builder.Append(@"...");
                    int strHash = PearsonHash.CalculateInt(source);
                    builder.Append(strHash.ToString("X"));
                    builder.Append(@"...");
                    continue;
                }

                if (source.Length > 200)
                {
                    if (i > 25 && i < (source.Length - 25)) continue;
                }
                if (c >= 'A' && c <= 'Z')
                {
                    var ch = char.ToLowerInvariant(c);
                    if (prvKind != CharKind.Under && prvKind != CharKind.Colon && prvKind != CharKind.Upper)
                        builder.Append(@"_");
                    builder.Append(ch);
                    prvKind = CharKind.Upper;
                    continue;
                }

                if (c >= 'a' && c <= 'z')
                {
                    if (prvKind != CharKind.Under && prvKind != CharKind.Colon && prvKind != CharKind.Upper && prvKind != CharKind.Lower)
                        builder.Append(@"_");
                    builder.Append(c);
                    prvKind = CharKind.Lower;
                    continue;
                }

                if (c >= '0' && c <= '9')
                {
                    if (prvKind != CharKind.Under && prvKind != CharKind.Colon && prvKind != CharKind.Digit)
                        builder.Append(@"_");
                    builder.Append(c);
                    prvKind = CharKind.Digit;
                    continue;
                }

                if (c == ':')
                {
                    // Consecutive colons collapse to one.
                    if (prvKind != CharKind.Colon)
                    {
                        builder.Append(c);
                        prvKind = CharKind.Colon;
                    }
                    continue;
                }

                // Any other character, including a non-ASCII letter, becomes one underscore;
                // repeats, and such characters at the start or right after a colon, add nothing.
                if (prvKind == CharKind.Under || prvKind == CharKind.Colon)
                {
                    continue;
                }

                if (builder.Length > 0)
                {
                    builder.Append('_');
                }

                prvKind = CharKind.Under;
            }

            int start = 0;
            int end = builder.Length;
            while (start < end)
            {
                char c = builder[start];
                if (c != VALUE_SEPARATOR && c != COLON)
                    break;
                start++;
            }

            // Stopping at start + 1 keeps at least one character if the leading pass left any.
            while (end > start + 1)
            {
                char c = builder[end - 1];
                if (c != VALUE_SEPARATOR && c != COLON)
                    break;
                end--;
            }
            return builder.ToString(start, end - start);
        }
    }
}
