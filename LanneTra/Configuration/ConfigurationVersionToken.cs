using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace LanneTra.Configuration
{
    public readonly struct ConfigurationVersionToken : IReadOnlyList<long>
    {
        private readonly ConfigurationSourceType sourceType;
        private readonly long zit;
        private readonly long[] changeIds;
        private readonly long maxId;
        private readonly long minId;
        public ConfigurationVersionToken(ConfigurationSourceType sourceType, long zit, params long[] changeIds)
        {
            this.sourceType = sourceType;
            this.zit = zit;
            if (changeIds == null || changeIds.Length == 0)
            {
                this.changeIds = Array.Empty<long>();
                this.maxId = 0;
                this.minId = 0;
            }
            else
            {
                this.changeIds = changeIds;
                long maxId = changeIds[0], minId = changeIds[0];
                for (int index = 0; index < changeIds.Length; index++)
                {
                    var item = changeIds[index];
                    minId = Math.Min(minId, item);
                    maxId = Math.Max(maxId, item);
                }
                this.maxId = maxId;
                this.minId = minId;
            }
        }
        private static char GetTypeCode(ConfigurationSourceType sourceType)
        {
            switch (sourceType)
            {
                case ConfigurationSourceType.Undefined: return 'U';
                case ConfigurationSourceType.Dev: return 'D';
                case ConfigurationSourceType.Build: return 'B';
                case ConfigurationSourceType.Global: return 'G';
                case ConfigurationSourceType.Local: return 'L';
                default: throw new ArgumentOutOfRangeException(nameof(sourceType), sourceType, null);
            }
        }
        private static bool TryGetTypeCode(char sourceCode, out ConfigurationSourceType sourceType)
        {
            switch (sourceCode)
            {
                case 'U':
                    sourceType = ConfigurationSourceType.Undefined;
                    return true;
                case 'D':
                    sourceType = ConfigurationSourceType.Dev;
                    return true;
                case 'B':
                    sourceType = ConfigurationSourceType.Build;
                    return true;
                case 'G':
                    sourceType = ConfigurationSourceType.Global;
                    return true;
                case 'L':
                    sourceType = ConfigurationSourceType.Local;
                    return true;
                default:
                    sourceType = ConfigurationSourceType.Undefined;
                    return false;
            }
        }
        public static ConfigurationVersionToken Parse(string token)
        {
            if (string.IsNullOrEmpty(token)) throw new ArgumentNullException(nameof(token));
            var sourceCode = token[0];
            if (!TryGetTypeCode(sourceCode, out var sourceType))
            {
                throw new ArgumentException($"Не удалось определить тип по коду: '{sourceCode}'.", nameof(token));
            }
            var index = token.IndexOf(':', 1);
            if (index < 0) throw new ArgumentException("Описатель не содержит символа ':'", nameof(token));
            var zitVal = token.Substring(1, index - 1);
            if (!long.TryParse(zitVal, out var zit))
            {
                throw new ArgumentException("Не удалось определить код ZT по строке: " + zitVal + ".", nameof(token));
            }
            var start = index + 1;
            var count = 0;
            for (var j = start; j < token.Length; j++)
            {
                var ch = token[j];
                if (ch == ',')
                    count++;
                else if (ch == '.')
                    break;
                else if (!char.IsDigit(ch))
                    throw new ArgumentException("Описатель содержит недопустимый символ. Допустимы только цифры и разделитель ','", nameof(token));
            }
            var changeIdsStream = new long[count + 1];
            count = 0;
            var id = 0L;
            for (var j = start; j < token.Length; j++)
            {
                var ch = token[j];
                if (ch == '.')
                    break;
                if (ch == ',')
                {
                    changeIdsStream[count++] = id;
                    id = 0;
                    continue;
                }
                id = (id * 10) + (ch - '0');
            }
            changeIdsStream[count] = id;
            return new ConfigurationVersionToken(sourceType, zit, changeIdsStream);
        }
        public ConfigurationSourceType SourceType => sourceType;
        public int Count => changeIds == null ? 0 : changeIds.Length;
        public long Zit => zit;
        public long MaxId => maxId;
        public long MinId => minId;

        IEnumerator IEnumerable.GetEnumerator() => (changeIds ?? Array.Empty<long>()).GetEnumerator();
        IEnumerator<long> IEnumerable<long>.GetEnumerator() => ((IList<long>)(changeIds ?? Array.Empty<long>())).GetEnumerator();
        public override string ToString()
        {
            var str = new StringBuilder();
            str.Append(GetTypeCode(sourceType));
            str.Append(zit);
            str.Append(':');
            var length = changeIds?.Length ?? 0;
            if (length == 0) return str.ToString();
            for (var i = 0; i < length - 1; i++)
            {
                var id = changeIds[i];
                str.Append(id);
                str.Append(',');
            }
            str.Append(changeIds[length - 1]);
            str.Append('.');
            var toStr = str.ToString();
#if DEBUG
            try
            {
                if (TryParse(toStr, out var parsed))
                {
                    var parsed2 = Parse(toStr);
                    Debug.Assert(parsed.sourceType == parsed2.sourceType);
                    Debug.Assert((this.sourceType == parsed2.sourceType));
                    Debug.Assert(parsed.zit == parsed2.zit);
                    Debug.Assert((this.zit == parsed2.zit));
                    Debug.Assert(parsed.maxId == parsed2.maxId);
                    Debug.Assert((this.maxId == parsed2.maxId));
                    Debug.Assert(parsed.minId == parsed2.minId);
                    Debug.Assert((this.minId == parsed2.minId));
                    Debug.Assert(parsed.Count == parsed2.Count);
                    Debug.Assert((this.Count == parsed2.Count));
                    for (int i = 0; i < this.changeIds.Length; i++)
                    {
                        Debug.Assert(parsed.changeIds[i] == parsed2.changeIds[i]);
                        Debug.Assert(this.changeIds[i] == parsed2.changeIds[i]);
                    }

                }
            }
            catch (Exception)
            {
            }
#endif
            return toStr;
        }
        public static bool TryParse(string token, out ConfigurationVersionToken value)
        {
            if (string.IsNullOrEmpty(token)) throw new ArgumentNullException(nameof(token));
            var sourceCode = token[0];
            if (!TryGetTypeCode(sourceCode, out var sourceType))
            {
                value = default;
                return false;
            }
            var index = token.IndexOf(':', 1);
            if (index < 0)
            {
                value = default;
                return false;
            }
            var zitVal = token.Substring(1, index - 1);
            if (!long.TryParse(zitVal, out var zit))
            {
                value = default;
                return false;
            }
            var start = index + 1;
            var count = 0;
            for (var j = start; j < token.Length; j++)
            {
                var ch = token[j];
                if (ch == ',')
                    count++;
                else if (ch == '.')
                    break;
                else if (!char.IsDigit(ch))
                {
                    value = default;
                    return false;
                }
            }
            var changeIdsStream = new long[count + 1];
            count = 0;
            var id = 0L;
            for (var j = start; j < token.Length; j++)
            {
                var ch = token[j];
                if (ch == '.')
                    break;
                if (ch == ',')
                {
                    changeIdsStream[count++] = id;
                    id = 0;
                    continue;
                }
                id = (id * 10) + (ch - '0');
            }
            changeIdsStream[count] = id;
            value = new ConfigurationVersionToken(sourceType, zit, changeIdsStream);
            return true;
        }

        public long this[int index] => changeIds[index];
    }
}
