/*
 * Builds and reads a text token that carries one security audit record: an event id, five
 * descriptive strings and optional key-value parameters. The internal constructor validates every
 * part. GetToken joins the parts with newline separators, encodes them as UTF-8, and emits a
 * prefix, a checksum in hex, a colon and the content in hex. Parse and TryParse run the reverse
 * path through CreateEntryFromToken, which checks the prefix and checksum, splits the decoded text
 * on newlines and sends the pieces back through the same constructor, so a parsed token meets the
 * same rules as a built one. Equality and hashing use only the event id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace LanneTra.Security.Audit
{
    [Serializable]
    public sealed class SecurityAuditEntryToken : IEquatable<SecurityAuditEntryToken>
    {
        /// <summary>
        /// Equality and the hash code rest on this value alone; the constructor rejects Guid.Empty.
        /// </summary>
        private readonly Guid eventId;

        private readonly string typeOfFullName;

        private readonly string eventName;

        private readonly string callerMemberName;

        private readonly string sourceName;

        private readonly string eventType;

        /// <summary>
        /// Never null after construction: a null argument becomes an empty array, which GetToken
        /// then writes as no parameter lines.
        /// </summary>
        private readonly KeyValuePair<string, string>[] parameters;

        #region Конструкторы объекта
        /// <summary>
        /// Validation runs before any field is set, so a failing argument leaves no partial object.
        /// sourceName, eventType, eventName and parameter keys may hold letters and digits outside
        /// ASCII, while typeOfFullName and callerMemberName are held to printable ASCII. Every
        /// check also rejects '\n', the separator GetToken uses, so each part stays on a single
        /// line and the token splits back unambiguously.
        /// </summary>
        internal SecurityAuditEntryToken(Guid eventId, string typeOfFullName, string sourceName, string eventType,
                                     string eventName, KeyValuePair<string, string>[] parameters,
                                     string callerMemberName)
        {
            if (eventId == Guid.Empty)
                throw new ArgumentException("Идентификатор не может быть Guid.Empty", nameof(eventId));
            
            TokenInternals.CheckInfoPart(typeOfFullName, false, nameof(typeOfFullName));
            TokenInternals.CheckInfoPart(sourceName, true, nameof(sourceName));
            TokenInternals.CheckInfoPart(eventType, true, nameof(eventType));
            TokenInternals.CheckInfoPart(eventName, true, nameof(eventName));
            TokenInternals.CheckInfoPart(callerMemberName, false, nameof(callerMemberName));
            if (parameters != null)
            {
                foreach (var kvp in parameters)
                {
                    // The key is also the parameter name of any exception, so the error points at
                    // the offending entry.
                    TokenInternals.CheckInfoPart(kvp.Key, true, kvp.Key);
                    // Values are not checked for length or characters beyond this; only the
                    // newline is barred, since it would shift every later field when the token is
                    // split.
                    if (kvp.Value == null || kvp.Value.IndexOf('\n') >= 0)
                        throw new ArgumentException("Значение параметра не может быть null или содержать перевод строки.", kvp.Key);
                }
            }
            
            this.eventId = eventId;
            this.typeOfFullName = typeOfFullName;
            this.eventName = eventName;
            this.callerMemberName = callerMemberName;
            this.sourceName = sourceName;
            this.eventType = eventType;
            this.parameters = parameters ?? Array.Empty<KeyValuePair<string, string>>();
        }
        #endregion
        #region Публичные статические методы
        /// <summary>
        /// Throws ArgumentNullException for null and ArgumentException for any format, checksum or
        /// validation failure.
        /// </summary>
        public static SecurityAuditEntryToken Parse(string token)
        {
            return TokenInternals.CreateEntryFromToken(token);
        }

        public static bool TryParse(string value, out SecurityAuditEntryToken token, out Exception exception)
        {
            // Null, empty or whitespace input gives false with a null exception. This lets callers
            // tell missing input apart from a malformed token, which gives false with the caught
            // exception.
            if (string.IsNullOrWhiteSpace(value))
            {
                token = null;
                exception = null;
                return false;
            }

            try
            {
                token = Parse(value);
                exception = null;
                return true;
            }
            catch (Exception ex)
            {
                token = null;
                exception = ex;
                return false;
            }
        }

        public static bool operator ==(SecurityAuditEntryToken left, SecurityAuditEntryToken right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(SecurityAuditEntryToken left, SecurityAuditEntryToken right)
        {
            return !Equals(left, right);
        }
        #endregion
        #region Публичные свойства объекта
        public Guid EventId => eventId;

        public string TypeOfFullName => typeOfFullName;

        public string EventName => eventName;

        public string SourceName => sourceName;
        public string EventType => eventType;

        public KeyValuePair<string, string>[] Parameters => parameters;
        public string CallerMemberName => callerMemberName;
        #endregion
        #region Публичные методы объекта
        public string GetToken()
        {
            return TokenInternals.GetToken(this);
        }

        /// <summary>
        /// Two tokens with the same event id are equal even if their other fields differ.
        /// </summary>
        public bool Equals(SecurityAuditEntryToken other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return eventId.Equals(other.eventId);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
        
            if (ReferenceEquals(this, obj))
                return true;
            
            // The class is sealed, so this only excludes objects of other types.
            if (obj.GetType() != GetType())
                return false;
            return Equals((SecurityAuditEntryToken) obj);
        }

        public override int GetHashCode()
        {
            return eventId.GetHashCode();
        }
        #endregion
        #region Внутренние классы объекта
        private static class TokenInternals
        {
            /// <summary>
            /// Every token starts with this literal; parsing compares it ordinally, so case
            /// matters.
            /// </summary>
            private const string TokenPrefix = "AuditService.Token:";

            #region Public static methods
            /// <summary>
            /// Returns nothing; each rule violation throws ArgumentException named by partName. A
            /// part must have 1 to 128 characters and not be all whitespace, and each character
            /// must be in ' '..'~' or, when allowAnyLetters is set, satisfy char.IsLetterOrDigit.
            /// Example: "Ошибка" passes with allowAnyLetters true and fails with false; a tab or
            /// '\n' fails either way.
            /// </summary>
            public static void CheckInfoPart(string partValue, bool allowAnyLetters, string partName)
            {
                if (string.IsNullOrWhiteSpace(partValue))
                    throw new ArgumentException("Строка должна быть непустой.", partName);
                if (partValue.Length > 128)
                    throw new ArgumentException("Строка должна быть не длиннее 128 символов.", partName);
                foreach (var ch in partValue)
                {
                    if (ch >= ' ' && ch <= '~')
                        continue;
                    if (allowAnyLetters && char.IsLetterOrDigit(ch))
                        continue;
                    
                    throw new ArgumentException("Строка должна содержать только символы из диапазона [32..126].", partName);
                }
            }
        
            /// <summary>
            /// Sizes a char array exactly, fills it with the fields in fixed order separated by
            /// '\n', then hashes and hex-encodes the UTF-8 bytes.
            /// </summary>
            public static string GetToken(SecurityAuditEntryToken token)
            {
                var eventIdString = token.eventId.ToString("N");

                int keyValueLength = 0;
                int splitters = 0;
                var parameters = token.Parameters;
                if (parameters != null && parameters.Length > 0)
                {
                    for (var index = 0; index < parameters.Length; index++)
                    {
                        // Each parameter adds two newlines: one before its key and one between key
                        // and value.
                        splitters += 2;
                        var kvp = parameters[index];
                        keyValueLength += kvp.Key.Length;
                        keyValueLength += kvp.Value.Length;
                    }
                }

                // Example: a 32-char id, typeOfFullName of 10, sourceName 3, eventType 4,
                // eventName 5, callerMemberName 6 and parameters ("a","1"),("bb","22") give 5 + 32
                // + 10 + 3 + 4 + 5 + 6 + 6 + 4 = 75 characters.
                int length =
                    5 // splitters
                    + eventIdString.Length
                    + token.typeOfFullName.Length
                    + token.sourceName.Length
                    + token.eventType.Length
                    + token.eventName.Length
                    + token.callerMemberName.Length
                    + keyValueLength
                    + splitters;
                var chars = new char[length];
                int position = 0;

                eventIdString.CopyTo(0, chars, position, eventIdString.Length);
                position += eventIdString.Length;
                chars[position++] = '\n';

                token.typeOfFullName.CopyTo(0, chars, position, token.typeOfFullName.Length);
                position += token.typeOfFullName.Length;
                chars[position++] = '\n';

                token.sourceName.CopyTo(0, chars, position, token.sourceName.Length);
                position += token.sourceName.Length;
                chars[position++] = '\n';

                token.eventType.CopyTo(0, chars, position, token.eventType.Length);
                position += token.eventType.Length;
                chars[position++] = '\n';

                token.eventName.CopyTo(0, chars, position, token.eventName.Length);
                position += token.eventName.Length;
                chars[position++] = '\n';

                // No newline follows the caller name; with no parameters it ends the content, so
                // the parser reads it to the end of the string.
                token.callerMemberName.CopyTo(0, chars, position, token.callerMemberName.Length);
            
                if (parameters != null && parameters.Length > 0)
                {
                    // position only needs to move past the caller name when parameter lines
                    // follow.
                    position += token.callerMemberName.Length;
                    foreach (var kvp in parameters)
                    {
                        chars[position++] = '\n';
                        kvp.Key.CopyTo(0, chars, position, kvp.Key.Length);
                        position += kvp.Key.Length;
                        chars[position++] = '\n';
                        kvp.Value.CopyTo(0, chars, position, kvp.Value.Length);
                        position += kvp.Value.Length;
                    }
                }

                // The UTF-8 byte count can exceed the char count when non-ASCII letters are
                // present, and the hex form doubles it again.
                var buffer = Encoding.UTF8.GetBytes(chars);
                var hash = Hash(buffer);
                var hexHash = Hex(hash);
                // Both hex parts use the lowercase digits from HexAlphabet.
                var hexBuffer = Hex(buffer);

                var tokenResult = new StringBuilder(TokenPrefix.Length + hexHash.Length + 1 + hexBuffer.Length)
                    .Append(TokenPrefix).Append(hexHash).Append(':').Append(hexBuffer).ToString();
            
                return tokenResult;
            }

            /// <summary>
            /// Reverses GetToken. It strips the prefix and splits the rest at the first ':' into
            /// hash hex and content hex. It then verifies the checksum over the decoded content and
            /// splits the UTF-8 text on newlines.
            /// </summary>
            public static SecurityAuditEntryToken CreateEntryFromToken(string token)
            {
                if (token == null)
                    throw new ArgumentNullException(nameof(token));
                // The limit is on the content: its hex form takes two characters a byte, after the
                // prefix, the 32 characters of the hash and ':'.
                if (token.Length > TokenPrefix.Length + 33 + 2 * 1000)
                    throw new ArgumentException("Слишком длинный токен", nameof(token));
                if (!token.StartsWith(TokenPrefix, StringComparison.Ordinal))
                    throw new ArgumentException("Неверный формат токена (префикс не найден)", nameof(token));
                
                var it = TokenPrefix.Length;
                // Hex digits never contain ':', so the first colon after the prefix is the
                // boundary between hash and content.
                int iFind = token.IndexOf(':', it);
                if (iFind < 0)
                    throw new ArgumentException("Неверный формат токена", nameof(token));

                // An odd-length or non-hex part throws from UnHex before the checksum is compared.
                var hash = UnHex(token, it, iFind - it);
                iFind++;
                var buffer = UnHex(token, iFind, token.Length - iFind);
                
                if (!CheckHash(buffer, hash))
                    throw new ArgumentException("Неверный формат токена (нарушена контрольная сумма)", nameof(token));

                var valueString = Encoding.UTF8.GetString(buffer);
                int i = 0;
                
                // The five required separators i1..i5 bound the id, type name, source, event type
                // and event name; a missing one fails the parse.
                int i1 = valueString.IndexOf('\n', i);
                if (i1 < 0)
                    throw new ArgumentException("Неверный формат токена", nameof(token));

                int i2 = valueString.IndexOf('\n', i1 + 1);
                if (i2 < 0)
                    throw new ArgumentException("Неверный формат токена", nameof(token));

                int i3 = valueString.IndexOf('\n', i2 + 1);
                if (i3 < 0)
                    throw new ArgumentException("Неверный формат токена", nameof(token));

                int i4 = valueString.IndexOf('\n', i3 + 1);
                if (i4 < 0)
                    throw new ArgumentException("Неверный формат токена", nameof(token));

                int i5 = valueString.IndexOf('\n', i4 + 1);
                if (i5 < 0)
                    throw new ArgumentException("Неверный формат токена", nameof(token));

                // i6 may be -1, meaning no parameters follow and the caller name runs to the end.
                int i6 = valueString.IndexOf('\n', i5 + 1);

                var eventIdString = valueString.Substring(i, i1 - i);
                i = i1 + 1;
                var typeOfFullName = valueString.Substring(i, i2 - i);
                i = i2 + 1;
                var sourceName = valueString.Substring(i, i3 - i);
                i = i3 + 1;
                var eventType = valueString.Substring(i, i4 - i);
                i = i4 + 1;
                var eventName = valueString.Substring(i, i5 - i);
                i = i5 + 1;
                var methodName = i6 < 0 ? valueString.Substring(i) : valueString.Substring(i, i6 - i);

                var parameterList = new List<KeyValuePair<string, string>>(0);
                // Each pass reads one key line, which must end in a newline, and one value line,
                // which ends at the next newline or at the end of the text. i6 becomes that next
                // newline or -1, and -1 stops the loop.
                while (i6 > 0)
                {
                    // По крайней мере одна строка
                    int index = valueString.IndexOf('\n', i6 + 1);
                    if (index < 0)
                        throw new ArgumentException("Неверный формат токена", nameof(token));
                    i6++;
                    var key = valueString.Substring(i6, index - i6);
                    string value;
                    index++;
                    
                    int next = valueString.IndexOf('\n', index);
                    if (next < 0)
                    {
                        value = valueString.Substring(index);
                        i6 = next;
                    }
                    else
                    {
                        value = valueString.Substring(index, next - index);
                        i6 = next;
                    }
                    
                    // Pairs with an empty key or value are skipped rather than rejected.
                    if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                        parameterList.Add(new KeyValuePair<string, string>(key, value));
                }

                // Format "N" matches the 32 hex digits without hyphens that GetToken writes.
                if (!Guid.TryParseExact(eventIdString, "N", out var eventId))
                    throw new ArgumentException("Неверный формат токена", nameof(token));

                // The constructor re-runs all part checks, so text that passes the checksum can
                // still be rejected here.
                return new SecurityAuditEntryToken(eventId, typeOfFullName,
                    sourceName, eventType, eventName, parameterList.ToArray(), methodName);
            }
            #endregion
            #region Non-public static methods
            private static byte[] Hash(byte[] data)
            {
                return PearsonHash.Calculate(16, data);
            }
            
            /// <summary>
            /// Computes the checksum of the decoded content into a 16-byte stack buffer and
            /// compares it with the hash read from the token.
            /// </summary>
            private static bool CheckHash(byte[] data, byte[] hash)
            {
                Span<byte> dataHash = stackalloc byte[16];
                PearsonHash.Calculate(data, dataHash);

                return EnumerableExtensions.SequenceEqual<byte>(dataHash, hash, null);
            }
        
            /// <summary>
            /// Each byte yields two characters, high nibble first: 0x3F becomes "3f".
            /// </summary>
            private static char[] Hex(byte[] data)
            {
                var result = new char[data.Length * 2];
                int index = 0;
                foreach (var t in data)
                {
                    result[index++] = HexAlphabet[t >> 4];
                    result[index++] = HexAlphabet[t & 0xF];
                }

                return result;
            }

            /// <summary>
            /// Decodes count characters starting at index, two per byte, accepting either case;
            /// "3F" gives (3 &lt;&lt; 4) + 15 = 63.
            /// </summary>
            private static byte[] UnHex(string str, int index, int count)
            {
                if ((count & 1) != 0)
                    throw new ArgumentException("Hex-представление должно иметь четное количество символов", nameof(count));

                var bytes = new byte[count / 2];
                int position = index;
                int end = index + count;
                int byteIndex = 0;
                while (position < end)
                {
                    int i;
                    var ch = str[position++];
                    if (ch >= '0' && ch <= '9')
                        i = ch - '0';
                    else if (ch >= 'a' && ch <= 'f')
                        i = ch - 'a' + 10;
                    else if (ch >= 'A' && ch <= 'F')
                        i = ch - 'A' + 10;
                    else
                        throw new ArgumentException("Некорректный символ в Hex-представлении", nameof(str));

                    i <<= 4;
                    ch = str[position++];
                    if (ch >= '0' && ch <= '9')
                        i += ch - '0';
                    else if (ch >= 'a' && ch <= 'f')
                        i += ch - 'a' + 10;
                    else if (ch >= 'A' && ch <= 'F')
                        i += ch - 'A' + 10;
                    else
                        throw new ArgumentException("Некорректный символ в Hex-представлении", nameof(str));

                    // i is at most 255 here, so the cast loses nothing.
                    bytes[byteIndex++] = unchecked((byte) i);
                }

                return bytes;
            }
            #endregion
            #region Non-public readonly static fields
            /// <summary>
            /// Hex writes lowercase only, while UnHex accepts both cases.
            /// </summary>
            private static readonly char[] HexAlphabet = new[]
            {
                '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f'
            };
            #endregion
        }
        #endregion
    }
}
