/*
 * Parses, compares and builds user identifiers that hold up to four parts (Sid, AcpUserId,
 * SsoUserId, EmpUserId), written as lines separated by line breaks, each line starting with a
 * letter and a dash. TryParseUserId does not copy the parts: it records a start offset and a
 * length for each one inside the source string, and the span properties read them back out.
 * ParsedUserIdentifier.Match compares two parsed identifiers part by part. IdHelper.Match parses
 * two raw strings and then calls that comparison. ResolvedUserIdentifier works the other way,
 * joining separate part strings back into one line-separated identifier.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using LanneTra.Security.UserInfo;
using LanneTra;

namespace LanneTra.Security.UserInfo.Helpers
{
    /// <summary>
    /// Static helpers for building identifiers and for comparing raw identifier strings.
    /// </summary>
    public static class IdHelper
    {
        /// <summary>
        /// Создает полный идентификатор из идентификатора и федерального сервиса
        /// </summary>
        /// <param name="id">Идентификатор, полученный из внешнего источника</param>
        /// <param name="esaipFederationAlias">Альяс, пришедший в SSO</param>
        public static string MakeSsoIdentifier(string esaipFederationAlias, string id)
        {
            // The result starts with "K-", so TryParseUserId files it as the SsoUserId part. For
            // example, alias "a" and id "42" give "K-rdmz-a-42".
            return $"K-rdmz-{esaipFederationAlias}-{id}";
        }

        /// <summary>
        /// Сравнение идентификаторов
        /// </summary>
        /// <param name="userId1">Первый идентификатор пользователя</param>
        /// <param name="userId2">Второй идентификатор пользователя</param>
        public static bool Match(string userId1, string userId2)
        {
            // Parsing uses allowEmpty: true, so null or empty strings are accepted as identifiers
            // with no data, and two of them match each other. Text that is not empty but malformed
            // throws ArgumentException naming the argument that failed.
            if (!ParsedUserIdentifier.TryParseUserId(userId1, true, out var id1))
                throw new ArgumentException($"Некорректный идентификатор пользователя: {userId1}", nameof(userId1));
            if (!ParsedUserIdentifier.TryParseUserId(userId2, true, out var id2))
                throw new ArgumentException($"Некорректный идентификатор пользователя: {userId2}", nameof(userId2));
            // The parsed structs are passed by ref, so they are not copied into the comparison.
            return ParsedUserIdentifier.Match(ref id1, ref id2);
        }
    }

    /// <summary>
    /// A parsed view over one identifier string. Each part is stored as a begin/length pair into
    /// Source, and a length of zero means that part is absent.
    /// </summary>
    public struct ParsedUserIdentifier
    {
        /// <summary>
        /// The string that every offset below points into. It is null in a default value.
        /// </summary>
        public string Source { get; }

        /// <summary>
        /// These offsets are only meaningful for Source. Setting them by hand must keep begin +
        /// length within Source, or the span properties will throw.
        /// </summary>
        public int SidBegin { get; set; }
        public int SidLength { get; set; }
        public int AcpBegin { get; set; }
        public int AcpLength { get; set; }
        public int SsoBegin { get; set; }
        public int SsoLength { get; set; }
        public int EmpBegin { get; set; }
        public int EmpLength { get; set; }

        /// <summary>
        /// Each call slices Source again, so no substring is allocated until ToString is called.
        /// </summary>
        public ReadOnlySpan<char> Sid => Source.AsSpan(SidBegin, SidLength);
        public ReadOnlySpan<char> AcpUserId => Source.AsSpan(AcpBegin, AcpLength);
        public ReadOnlySpan<char> SsoUserId => Source.AsSpan(SsoBegin, SsoLength);
        public ReadOnlySpan<char> EmpUserId => Source.AsSpan(EmpBegin, EmpLength);

        /// <summary>
        /// True when at least one part is present, which means at least one stored length is
        /// non-zero.
        /// </summary>
        public bool HasData => !Sid.IsEmpty || !AcpUserId.IsEmpty || !SsoUserId.IsEmpty || !EmpUserId.IsEmpty;

        /// <summary>
        /// Yields the present parts in the order Acp, Sid, Sso, Emp, which is not the order of the
        /// fields. Absent parts are skipped, so an empty identifier yields nothing.
        /// </summary>
        public IEnumerable<string> EnumerateIdentifiers()
        {
            if (!AcpUserId.IsEmpty)
                yield return AcpUserId.ToString();
            if (!Sid.IsEmpty)
                yield return Sid.ToString();
            if (!SsoUserId.IsEmpty)
                yield return SsoUserId.ToString();
            if (!EmpUserId.IsEmpty)
                yield return EmpUserId.ToString();
        }

        /// <summary>
        /// Two identifiers match when they share at least one equal part that is present on both
        /// sides, and no part present on both sides differs. Comparison ignores case. Example:
        /// "S-1\nC-2" matches "s-1", because Acp is absent on one side and counts as agreeing. It
        /// does not match "S-1\nC-3", because the Acp parts differ.
        /// </summary>
        public static bool Match(ref ParsedUserIdentifier userId1, ref ParsedUserIdentifier userId2)
        {
            // Two identifiers with no data match. If only one has data, they do not match.
            if (!userId1.HasData && !userId2.HasData)
                return true;
            if (!userId1.HasData || !userId2.HasData)
                return false;

            // The IsEmpty checks stop two absent parts from counting as an equal pair.
            bool matchSid = userId1.Sid.Equals(userId2.Sid, StringComparison.OrdinalIgnoreCase) &&
                !userId1.Sid.IsEmpty && !userId2.Sid.IsEmpty;
            bool matchAcp = userId1.AcpUserId.Equals(userId2.AcpUserId, StringComparison.OrdinalIgnoreCase) &&
                !userId1.AcpUserId.IsEmpty && !userId2.AcpUserId.IsEmpty;
            bool matchSso = userId1.SsoUserId.Equals(userId2.SsoUserId, StringComparison.OrdinalIgnoreCase) &&
                !userId1.SsoUserId.IsEmpty && !userId2.SsoUserId.IsEmpty;
            bool matchEmp = userId1.EmpUserId.Equals(userId2.EmpUserId, StringComparison.OrdinalIgnoreCase) &&
                !userId1.EmpUserId.IsEmpty && !userId2.EmpUserId.IsEmpty;
            // At least one equal pair must exist before absent parts are allowed to count as
            // agreement.
            bool hasSignificantIds = matchSid || matchAcp || matchSso || matchEmp;

            if (!hasSignificantIds)
                return false;

            // From here on, a part missing on either side counts as agreeing, so only parts
            // present on both sides can fail the match.
            matchSid |= userId1.Sid.IsEmpty || userId2.Sid.IsEmpty;
            matchAcp |= userId1.AcpUserId.IsEmpty || userId2.AcpUserId.IsEmpty;
            matchSso |= userId1.SsoUserId.IsEmpty || userId2.SsoUserId.IsEmpty;
            matchEmp |= userId1.EmpUserId.IsEmpty || userId2.EmpUserId.IsEmpty;
            // The non-short-circuit & gives the same result as && here, since every operand is
            // already computed.
            return matchSid & matchAcp & matchSso & matchEmp;
        }

        /// <summary>
        /// Used only by the parser. It stores the source and zeroes every offset, so no part is
        /// present until one is parsed.
        /// </summary>
        private ParsedUserIdentifier(string userId)
        {
            Source = userId;
            SidBegin = SidLength = AcpBegin = AcpLength =
                SsoBegin = SsoLength = EmpBegin = EmpLength = 0;
        }

        /// <summary>
        /// The strict overload: an empty or blank identifier returns false.
        /// </summary>
        public static bool TryParseUserId(string userId, out ParsedUserIdentifier userIdentifier)
        {
            return TryParseUserId(userId, allowEmpty: false, out userIdentifier);
        }

        /// <summary>
        /// Scans the string once, line by line. Each line must start with S, C, K or T (upper or
        /// lower case) followed by '-'. The line, including its prefix letter, runs up to the next
        /// '\r' or '\n' and is recorded as Sid, Acp, Sso or Emp. Any other first character, or a
        /// prefix letter with no dash after it, makes the method return false with a default
        /// identifier.
        /// </summary>
        public static bool TryParseUserId(string userId, bool allowEmpty, out ParsedUserIdentifier userIdentifier)
        {
            // Null or empty input returns allowEmpty, not a parse error.
            if (string.IsNullOrEmpty(userId))
            {
                userIdentifier = new ParsedUserIdentifier();
                return allowEmpty;
            }

            var span = userId.AsSpan();
            var parsedUserIdentifier = new ParsedUserIdentifier(userId);
            int i = 0;
            // If the same prefix appears twice, the later line overwrites the earlier offsets.
            // Example: "S-1\nS-2" keeps only "S-2".
            while (i < span.Length)
            {
                char c = span[i];
                // begin is set to the prefix letter, so the letter and dash are part of the stored
                // value. Example: in "S-1\nC-2" the Sid is "S-1", with begin 0 and length 3.
                if (c == 'S' || c == 's')
                {
                    // A lone "S" at the end of the string, or "S" followed by anything but '-', is
                    // rejected.
                    if (i + 1 >= span.Length || span[i + 1] != '-')
                    {
                        userIdentifier = new ParsedUserIdentifier();
                        return false;
                    }
                    int begin = i;
                    i++;
                    // The scan stops on the line break, or at the end of the string. The i++ at
                    // the bottom of the outer loop then steps past the break.
                    for (; i < span.Length; i++)
                    {
                        c = span[i];
                        if (c == '\n' || c == '\r')
                            break;
                    }
                    parsedUserIdentifier.SidBegin = begin;
                    parsedUserIdentifier.SidLength = i - begin;
                }
                else if (c == 'C' || c == 'c')
                {
                    // Same rule as the S branch, but for the Acp part.
                    if (i + 1 >= span.Length || span[i + 1] != '-')
                    {
                        userIdentifier = new ParsedUserIdentifier();
                        return false;
                    }
                    int begin = i;
                    i++;
                    for (; i < span.Length; i++)
                    {
                        c = span[i];
                        if (c == '\n' || c == '\r')
                            break;
                    }
                    parsedUserIdentifier.AcpBegin = begin;
                    parsedUserIdentifier.AcpLength = i - begin;
                }
                else if (c == 'K' || c == 'k')
                {
                    // Same rule, for the Sso part. This branch accepts the output of
                    // MakeSsoIdentifier.
                    if (i + 1 >= span.Length || span[i + 1] != '-')
                    {
                        userIdentifier = new ParsedUserIdentifier();
                        return false;
                    }
                    int begin = i;
                    i++;
                    for (; i < span.Length; i++)
                    {
                        c = span[i];
                        if (c == '\n' || c == '\r')
                            break;
                    }
                    parsedUserIdentifier.SsoBegin = begin;
                    parsedUserIdentifier.SsoLength = i - begin;
                }
                else if (c == 'T' || c == 't')
                {
                    // Same rule, for the Emp part.
                    if (i + 1 >= span.Length || span[i + 1] != '-')
                    {
                        userIdentifier = new ParsedUserIdentifier();
                        return false;
                    }
                    int begin = i;
                    i++;
                    for (; i < span.Length; i++)
                    {
                        c = span[i];
                        if (c == '\n' || c == '\r')
                            break;
                    }
                    parsedUserIdentifier.EmpBegin = begin;
                    parsedUserIdentifier.EmpLength = i - begin;
                }
                else if (c == '\n' || c == '\r')
                {
                    // Do nothing
                }
                else
                {
                    // Any character that cannot start a part, including a leading space, rejects
                    // the whole string.
                    userIdentifier = new ParsedUserIdentifier();
                    return false;
                }
                // Moves past the line break that ended the part, or past a stray break character.
                // This lets blank lines and "\r\n" pairs be skipped.
                i++;
            }

            // Input made only of line breaks reaches here with no part set, so it is handled like
            // empty input.
            if (!parsedUserIdentifier.HasData)
            {
                userIdentifier = new ParsedUserIdentifier();
                return allowEmpty;
            }

            userIdentifier = parsedUserIdentifier;
            return true;
        }
    }

    /// <summary>
    /// Holds the four parts as separate strings. Null and empty strings both mean the part is
    /// absent.
    /// </summary>
    public struct ResolvedUserIdentifier
    {
        public string Sid { get; set; }
        public string AcpUserId { get; set; }
        public string SsoUserId { get; set; }
        public string EmpUserId { get; set; }

        public bool HasData => !string.IsNullOrEmpty(Sid) ||
            !string.IsNullOrEmpty(AcpUserId) ||
            !string.IsNullOrEmpty(SsoUserId) ||
            !string.IsNullOrEmpty(EmpUserId);

        /// <summary>
        /// Joins the present parts with '\n' in the order Sid, Acp, Sso, Emp, with no separator
        /// after the last one. It returns an empty string when no part is present.
        /// </summary>
        public string MakeUserId()
        {
            // Each present part reserves its length plus one separator. Example: Sid "S-1" and Sso
            // "K-a" give 4 + 4 = 8.
            int size = 0;
            if (!string.IsNullOrEmpty(Sid))
                size += Sid.Length + 1;
            if (!string.IsNullOrEmpty(AcpUserId))
                size += AcpUserId.Length + 1;
            if (!string.IsNullOrEmpty(SsoUserId))
                size += SsoUserId.Length + 1;
            if (!string.IsNullOrEmpty(EmpUserId))
                size += EmpUserId.Length + 1;
            if (size == 0)
                return string.Empty;
            // Removes the unused trailing separator, so the example above gives 7, the length of
            // "S-1\nK-a".
            size--;
            // The pool may return a larger array, so only the first size characters are used when
            // building the result.
            var buffer = ArrayPool<char>.Shared.Rent(size);
            try
            {
                int offset = 0;
                if (!string.IsNullOrEmpty(Sid))
                {
                    Sid.CopyTo(0, buffer, offset, Sid.Length);
                    offset += Sid.Length;
                }
                if (!string.IsNullOrEmpty(AcpUserId))
                {
                    // A separator is written only after some earlier part has been copied, so an
                    // absent first part leaves no leading '\n'.
                    if (offset > 0)
                        buffer[offset++] = '\n';
                    AcpUserId.CopyTo(0, buffer, offset, AcpUserId.Length);
                    offset += AcpUserId.Length;
                }
                if (!string.IsNullOrEmpty(SsoUserId))
                {
                    if (offset > 0)
                        buffer[offset++] = '\n';
                    SsoUserId.CopyTo(0, buffer, offset, SsoUserId.Length);
                    offset += SsoUserId.Length;
                }
                if (!string.IsNullOrEmpty(EmpUserId))
                {
                    if (offset > 0)
                        buffer[offset++] = '\n';
                    EmpUserId.CopyTo(0, buffer, offset, EmpUserId.Length);
                }
                // The string is created before the finally block returns the array to the pool, so
                // the result does not depend on the pooled buffer.
                return new string(buffer, 0, size);
            }
            finally
            {
                ArrayPool<char>.Shared.Return(buffer);
            }
        }
    }
}
