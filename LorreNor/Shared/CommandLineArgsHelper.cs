/*
 * Turns process arguments of the form /name=value or -name into a case-insensitive name-to-value
 * map, then reads single optional values from that map through a caller-supplied parser.
 * TryParseArguments must run first, because its dictionary is what
 * TryGetOptionalParameterValueOrDefault reads. Both methods report failure through a false return
 * and a Russian error text instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Shared
{
    internal static class CommandLineArgsHelper
    {
        /// <summary>
        /// Same shape as the TryParse methods of the base types, so int.TryParse, for example, can
        /// be passed directly as the parser.
        /// </summary>
        public delegate bool ValueParser<T>(string input, out T value);

        private static readonly char[] ParameterSigns = new char[] { '/', '-' };
        private const char ParameterValueSeparatorChar = '=';

        public static bool TryParseArguments(string[] args, out IDictionary<string, string> parameters, out string errorMessage)
        {
            parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int count = args.Length;
            // Starts at index 1, so the first element of args is never read as a parameter; an
            // array of length 0 or 1 yields an empty map.
            for (int i = 1; i < count; i++)
            {
                string arg = args[i];
                // An empty argument string makes arg[0] throw IndexOutOfRangeException rather than
                // return false.
                char sign = arg[0];
                // '/' and '-' are the only accepted signs; any other first character stops parsing
                // and returns false with whatever was already added left in the map.
                if (!ParameterSigns.Contains(sign))
                {
                    errorMessage =
                        "Обнаружен аргумент запуска [" + arg + "], не являющийся параметром. " +
                        "Аргументы запуска, не являющиеся параметрами, не поддерживаются. " +
                        "Выполните запуск приложения с параметром /? или /help для получения справки по поддерживаемым параметрам.";
                    return false;
                }
                string key, value;
                // Splits at the first '=': for "/mode=fast" the index is 5, so the key is the 4
                // characters after the sign, "mode", and the value is "fast"; "/x=a=b" gives key
                // "x" and value "a=b".
                int separatorIndex = arg.IndexOf(ParameterValueSeparatorChar);
                if (separatorIndex > -1)
                {
                    key = arg.Substring(1, separatorIndex - 1);
                    value = arg.Substring(separatorIndex + 1);
                }
                else if (separatorIndex == arg.Length - 1)
                {
                    key = arg.Substring(1, separatorIndex - 1);
                    value = string.Empty;
                }
                else
                {
                    // Without '=' the whole text after the sign is the key and the value is empty,
                    // so "-verbose" maps verbose to an empty string.
                    key = arg.Substring(1);
                    value = string.Empty;
                }
                // Keys compare case-insensitively, so "/Mode=1" followed by "/mode=2" fails as a
                // duplicate.
                if (parameters.ContainsKey(key))
                {
                    errorMessage =
                        "Обнаружено дублирование параметра запуска с именем [" + key + "]. " +
                        "Дублирующиеся параметры запуска не поддерживаются.";
                    return false;
                }
                parameters.Add(key, value);
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Has three outcomes: an absent name yields notExistsValue, a name with an empty value
        /// yields emptyValue, and only non-empty text reaches the parser. Only a parser failure
        /// returns false.
        /// </summary>
        public static bool TryGetOptionalParameterValueOrDefault<T>(IDictionary<string, string> parameters, string parameterName, T notExistsValue, T emptyValue, ValueParser<T> parser, out T parameterValue, out string errorMessage)
        {
            if (!parameters.TryGetValue(parameterName, out string valueAsString))
            {
                parameterValue = notExistsValue;
                errorMessage = null;
                return true;
            }
            // A bare flag such as "/verbose" lands here, so it can mean something different from
            // the parameter being absent.
            if (string.IsNullOrEmpty(valueAsString))
            {
                parameterValue = emptyValue;
                errorMessage = null;
                return true;
            }
            // On failure parameterValue holds whatever the parser left in it, so it is meaningful
            // only when true is returned.
            if (!parser(valueAsString, out parameterValue))
            {
                errorMessage =
                    "Обнаружено некорректное значение параметра запуска с именем [" + parameterName + "]: [" + valueAsString + "] и типом [" + typeof(T).Name + "].";
                return false;
            }
            errorMessage = null;
            return true;
        }
    }
}
