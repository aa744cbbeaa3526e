/*
 * Maps a fixed set of .NET types to short type names and converts their values to and from
 * invariant-culture strings. Each supported type has one ITypeDefinition: TypeDefinition wraps
 * parse, try-parse and format delegates for a scalar type, ListTypeDefinition joins a scalar
 * definition's strings with a separator, and StringListTypeDefinition quotes strings so they can
 * hold the separator. The PrivateConverters instances are gathered into the read-only Converters
 * list, and LegalTypes is built from it. Callers check a type or name with IsValidType or
 * ValidateType, then find the matching definition in Converters to serialize or deserialize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LorreNor.ProcessFlow
{
    public static class DataContainerDefinitions
    {
        /// <summary>
        /// "o" is the round-trip ISO 8601 pattern, which keeps full fractional seconds and the time
        /// zone or offset, so a parsed value matches the one that was written.
        /// </summary>
        const string DateTimeFormat = "o";
        const string DateTimeOffsetFormat = "o";
        /// <summary>
        /// "D" is 32 hex digits in hyphen-separated groups of 8-4-4-4-12, with no braces.
        /// </summary>
        const string GuidFormat = "D";
        /// <summary>
        /// "c" is the invariant constant TimeSpan pattern [-][d.]hh:mm:ss[.fffffff], e.g. one day,
        /// 2 h, 3 min, 4 s is written as 1.02:03:04.
        /// </summary>
        const string TimeSpanFormat = "c";
        /// <summary>
        /// Infinity tokens written and read by the float and double definitions; they are compared
        /// exactly, so case and whitespace must match.
        /// </summary>
        const string NegativeInfinity = "-INF";
        const string PositiveInfinity = "INF";
        /// <summary>
        /// Unsigned styles allow only surrounding whitespace: " 42 " parses, but "+42", "1,000" and
        /// "-1" are rejected.
        /// </summary>
        const NumberStyles UNumberStyles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
        /// <summary>
        /// Decimal styles allow whitespace, a sign and a decimal point but no exponent or thousands
        /// separator: "-12.50" parses, "1.5e3" does not.
        /// </summary>
        const NumberStyles DecimalNumberStyles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
        /// <summary>
        /// Used only by the float and double try-parse delegates: a sign, a point and an exponent
        /// such as "-1.5E-3" are allowed, with no whitespace or thousands separator.
        /// </summary>
        const NumberStyles FloatingPointNumberStyles = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent;

        /// <summary>
        /// Exact Type equality against LegalTypes, so a derived type or an array such as int[] is
        /// not accepted, only List&lt;int&gt;.
        /// </summary>
        public static bool IsValidType(Type type)
        {
            return LegalTypes.Contains(type);
        }

        /// <summary>
        /// Looks up a type name with an ordinal case-insensitive comparison, so "INT" and "int"
        /// both match.
        /// </summary>
        public static bool ValidateType(string name, out Exception error)
        {
            // A null or empty name is a caller error and throws, while an unknown name only
            // returns false.
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            var type = Converters.FirstOrDefault(f => String.Compare(f.TypeName, name, StringComparison.OrdinalIgnoreCase) == 0);

            // The error is handed back rather than thrown, so the caller chooses whether to raise
            // it; it is null on success.
            error = type == null ? new KeyNotFoundException($"Тип с именем [{name}] не поддерживается контрактами данных ProcessFlow.") : null;

            return error == null;
        }

        public static bool ValidateType(Type type, out Exception error)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            // A type that is not serializable throws straight away instead of yielding a false
            // result with an error.
            if ((!type.IsSerializable) || (!type.IsSerializable))
                throw new InvalidOperationException(string.Format(".Net тип: [{0}] не поддерживается контрактами данных ProcessFlow. Поддерживается ограниченный список простых типов.", type));

            // IsTypeOf compares types exactly, so a serializable type with no definition falls
            // through to the KeyNotFoundException below.
            var tType = Converters.FirstOrDefault(f => f.IsTypeOf(type));

            error = tType == null ? new KeyNotFoundException($".Net тип [{type.AssemblyQualifiedName}] не поддерживается контрактами данных ProcessFlow.") : null;

            return error == null;
        }

        /// <summary>
        /// Try-parse shape with a string and a target Type in and the parsed value out; none of the
        /// delegates built in this class read the Type argument.
        /// </summary>
        internal delegate TResult TryParseFunc<in T1, in T2, TValue, out TResult>(T1 arg1, T2 arg2, out TValue value);

        /// <summary>
        /// Contract shared by the scalar and list definitions: TypeName is the lookup key used by
        /// ValidateType, Type is the CLR type the strings convert to and from.
        /// </summary>
        public interface ITypeDefinition
        {
            string TypeName { get; }

            Type Type { get; }

            bool IsTypeOf(Type type);

            string SerializeValue(object value);

            object DeserializeValue(string value);

            bool TryDeserializeValue(string value, out object oValue);
        }

        /// <summary>
        /// Scalar definition built from three delegates; it adds no logic of its own beyond boxing,
        /// unboxing and passing typeof(TType) to the parsers.
        /// </summary>
        internal class TypeDefinition<TType> : ITypeDefinition
        {
            readonly Func<string, Type, TType> fromStringConvertor;

            readonly TryParseFunc<string, Type, TType, bool> fromStringTryConvertor;

            readonly string name;

            readonly Func<TType, string> toStringConvertor;

            public TypeDefinition(string name, 
                Func<string, Type, TType> fromStringConvertor, 
                Func<TType, string> toStringConvertor, 
                TryParseFunc<string, Type, TType, bool> fromStringTryConvertor)
            {
                this.name = name;
                this.fromStringConvertor = fromStringConvertor;
                this.toStringConvertor = toStringConvertor;
                this.fromStringTryConvertor = fromStringTryConvertor;
            }

            public string TypeName => name;

            public Type Type => typeof(TType);

            public bool IsTypeOf(Type type)
            {
                return typeof(TType) == type;
            }

            /// <summary>
            /// The unboxing cast needs an object of exactly TType: a boxed int passed to the long
            /// definition throws InvalidCastException, and null throws for value types.
            /// </summary>
            public string SerializeValue(object value)
            {
                return toStringConvertor((TType)value);
            }

            public object DeserializeValue(string value)
            {
                // Parse failures propagate from the delegate, e.g. FormatException or
                // OverflowException from the numeric Parse methods.
                return fromStringConvertor(value, Type);
            }

            public bool TryDeserializeValue(string value, out object resVal)
            {
                // On failure the delegate's out value is still boxed, so resVal holds
                // default(TType) (0 for int) together with a false result.
                bool conversionResult = fromStringTryConvertor(value, typeof(TType), out TType v);
                resVal = v;
                return conversionResult;
            }
        }

        /// <summary>
        /// List definition that reuses a scalar definition per element and joins the element
        /// strings with a string separator; the scalar strings must not contain that separator.
        /// </summary>
        internal class ListTypeDefinition<TType> : ITypeDefinition
        {
            readonly TypeDefinition<TType> baseTypeConverter;

            readonly string name;
            readonly string separator;

            public ListTypeDefinition(string name, TypeDefinition<TType> baseTypeConverter, string separator)
            {
                this.name = name;
                this.baseTypeConverter = baseTypeConverter;
                this.separator = separator;
            }

            string ToStringConverter(IEnumerable<TType> value)
            {
                if (value == null)
                    return null;

                // Each element goes through the scalar SerializeValue, e.g. [1, -2, 3] with ";"
                // gives "1;-2;3"; an empty list gives "".
                return string.Join<string>(separator, value.Select(v => baseTypeConverter.SerializeValue(v)));
            }

            /// <summary>
            /// A null string gives a null list, and "" gives an empty list, mirroring what
            /// ToStringConverter writes for those cases.
            /// </summary>
            object FromStringConverter(string value)
            {
                if (value == null)
                    return null;

                if (value.Length == 0)
                    return new List<TType>();

                // StringSplitOptions.None keeps empty pieces, so "1;;3" passes an empty string to
                // the element parser, which throws for numeric types.
                var splitted = value.Split(new[] { separator }, StringSplitOptions.None);

                var resultList = new List<TType>(splitted.Length);
                // Elements are parsed in order and any element's parse exception stops the whole
                // conversion.
                resultList.AddRange(value.Split(new[] { separator }, StringSplitOptions.None)
                    .Select(s => (TType)baseTypeConverter.DeserializeValue(s)));
                return resultList;
            }

            /// <summary>
            /// Same rules as FromStringConverter but reports failure through the return value; null
            /// input is a success with a null result.
            /// </summary>
            bool TryFromStringConverter(string value, out object result)
            {
                result = null;
                if (value == null)
                {
                    return true;
                }
                if (value.Length == 0)
                {
                    result = new List<TType>();
                    return true;
                }

                var splitted = value.Split(new[] { separator }, StringSplitOptions.None);

                var resultList = new List<TType>(splitted.Length);

                foreach (var s in splitted)
                {
                    // The first element that fails to parse ends the loop, leaving result null and
                    // returning false, so no partial list is returned.
                    if (!baseTypeConverter.TryDeserializeValue(s, out object r))
                    {
                        return false;
                    }
                    resultList.Add((TType)r);
                }

                result = resultList;
                return true;
            }

            public string TypeName => name;

            /// <summary>
            /// The CLR type is List&lt;TType&gt; even though the names end in "[]"; IsTypeOf
            /// therefore rejects TType[] arrays.
            /// </summary>
            public Type Type => typeof(List<TType>);

            public bool IsTypeOf(Type type)
            {
                return Type == type;
            }

            public string SerializeValue(object value)
            {
                // The cast to IList<TType> also accepts a TType[] array, so arrays can be
                // serialized though IsTypeOf matches only List<TType>.
                return ToStringConverter((IList<TType>)value);
            }

            public object DeserializeValue(string value)
            {
                return FromStringConverter(value);
            }

            public bool TryDeserializeValue(string value, out object resVal)
            {
                return TryFromStringConverter(value, out resVal);
            }
        }

        /// <summary>
        /// String list format in which every non-null item is double-quoted with embedded quotes
        /// doubled and a null item is written as "-", so items may contain the separator.
        /// </summary>
        internal class StringListTypeDefinition : ITypeDefinition
        {
            /// <summary>
            /// Only the first character of this marker is checked when parsing; it is written
            /// unquoted, so it cannot be confused with a quoted "-" item.
            /// </summary>
            const string nullConst = "-";

            readonly char separator;
            readonly string name;

            public StringListTypeDefinition(string name, char separator)
            {
                this.name = name;
                this.separator = separator;
            }

            string ToStringConverter(IEnumerable<string> value)
            {
                if (value == null)
                    return null;
                // Example: ["a\"b", null, "c;d"] becomes "a""b" in quotes, then -, then "c;d" in
                // quotes, joined by ";" as "\"a\"\"b\"";-;\"c;d\"".
                return string.Join(new string(separator, 1), value.Select(v => v == null ? nullConst : ("\"" + v.Replace("\"", "\"\"") + "\"")));
            }

            object FromStringConverter(string value)
            {
                if (value == null)
                    return null;

                // Wraps the try-parser and turns a false result into an ArgumentException; null
                // input returns null without parsing.
                if (!TryFromStringConverter(value, out object result))
                    throw new ArgumentException("Параметр value не является списком строк.");
                return result;
            }

            /// <summary>
            /// Single-pass parser with two states, outside quotes and inside quotes; "" produces an
            /// empty list, while "\"\"" produces a list with one empty string.
            /// </summary>
            bool TryFromStringConverter(string value, out object result)
            {
                result = null;
                if (value == null) //null string is valid
                    return true;

                var ret = new List<string>();
                var commonStringBuilder = new StringBuilder();
                // Outside quotes only an opening quote, the separator or the null marker is
                // accepted; anything else makes the whole input invalid.
                bool commonStringMode = true; //true if sequence in original string doesn't start from quoute
                int i = 0;
                while (i < value.Length)
                {
                    char c = value[i];

                    if (commonStringMode)
                    {
                        // The builder is cleared so the new quoted value does not start with
                        // characters from an earlier item.
                        if (c == '"') //start new quoted string
                        {
                            commonStringMode = false;
                            commonStringBuilder.Length = 0;
                        }
                        else if (c == separator)
                        {
                            // Outside quotes the builder holds the value of the quoted item just
                            // closed, so the separator is where that item is added to the list.
                            ret.Add(commonStringBuilder.ToString());
                            commonStringBuilder.Length = 0;
                        }
                        else if (c == nullConst[0])
                        {
                            // The null item is added here, and the character after "-" is skipped
                            // as its separator, so that separator does not add a second item.
                            ret.Add(null); // null detected
                            if (i < value.Length - 1)
                                i++;
                        }
                        else // invalid character in non-quoted string sequence
                        {
                            // Any unquoted text other than the null marker is rejected, e.g. "a;b"
                            // returns false.
                            return false;
                        }
                    }
                    else
                    {
                        if (c == '"')
                        {
                            // Inside quotes, a doubled quote is an escaped quote and a single
                            // quote closes the item, which is then added at the next separator.
                            if (i < value.Length - 1)
                            {
                                if (value[i + 1] == '"')
                                {
                                    commonStringBuilder.Append(c);
                                    // The extra increment skips the second quote of the pair, so
                                    // "" inside an item yields one quote character.
                                    i++;
                                }
                                else
                                {
                                    commonStringMode = true;
                                }
                            }
                            else //reached string end
                            {
                                // A closing quote that is the last character has no following
                                // separator, so the final item is added here.
                                ret.Add(commonStringBuilder.ToString());
                                commonStringBuilder.Length = 0;
                            }
                        }
                        else
                        {
                            commonStringBuilder.Append(c);
                        }
                    }
                    // The shared increment runs after every branch, so together with the skips
                    // above each character is consumed exactly once.
                    i++;
                }

                // Example trace: "\"a\";-;\"b\"" adds "a" at the first ";", null at "-" (skipping
                // the next ";"), and "b" at the final quote, giving ["a", null, "b"].
                result = ret;
                return true;
            }

            public string TypeName => name;

            public Type Type => typeof(List<string>);

            public bool IsTypeOf(Type type)
            {
                return Type == type;
            }

            public string SerializeValue(object value)
            {
                return ToStringConverter((IList<string>)value);
            }

            public object DeserializeValue(string value)
            {
                return FromStringConverter(value);
            }

            public bool TryDeserializeValue(string value, out object resVal)
            {
                return TryFromStringConverter(value, out resVal);
            }
        }

        /// <summary>
        /// Scalar definitions, kept private so the Converters list below is the only way in; list
        /// definitions reuse several of them as element parsers.
        /// </summary>
        private static class PrivateConverters
        {
            /// <summary>
            /// Written as lowercase "true"/"false"; bool.Parse matches either word without regard
            /// to case.
            /// </summary>
            public static readonly TypeDefinition<bool> BoolConverter = new TypeDefinition<bool>("bool",
                (s, t) => bool.Parse(s), o => o ? "true" : "false",
                (string s, Type t, out bool r) => bool.TryParse(s, out r));

            /// <summary>
            /// Char.Parse accepts exactly one character, so "" and "ab" fail.
            /// </summary>
            public static readonly TypeDefinition<char> CharConverter = new TypeDefinition<char>("char",
                (s, t) => Char.Parse(s), o => o.ToString(CultureInfo.InvariantCulture),
                (string s, Type t, out char r) => Char.TryParse(s, out r));

            /// <summary>
            /// Identity conversion: null and "" pass through unchanged and the try-parser always
            /// succeeds.
            /// </summary>
            public static readonly TypeDefinition<string> StringConverter = new TypeDefinition<string>("string",
                (s, t) => s, o => o,
                (string s, Type t, out string r) => { r = s; return true; });

            /// <summary>
            /// Signed integers use NumberStyles.Integer (whitespace and a leading sign) with
            /// invariant formatting, e.g. -5 round-trips as "-5".
            /// </summary>
            public static readonly TypeDefinition<short> Int16Converter = new TypeDefinition<short>("short",
                    (s, t) => Int16.Parse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo), o => o.ToString(null, NumberFormatInfo.InvariantInfo),
                    (string s, Type t, out short r) => Int16.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out r));

            public static readonly TypeDefinition<int> Int32Converter = new TypeDefinition<int>("int",
                    (s, t) => Int32.Parse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo), o => o.ToString(null, NumberFormatInfo.InvariantInfo),
                    (string s, Type t, out int r) => Int32.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out r));

            public static readonly TypeDefinition<long> Int64Converter = new TypeDefinition<long>("long",
                    (s, t) => Int64.Parse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo), o => o.ToString(null, NumberFormatInfo.InvariantInfo),
                    (string s, Type t, out long r) => Int64.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out r));

            /// <summary>
            /// Unsigned integers use UNumberStyles, so a leading sign is rejected even for "+0".
            /// </summary>
            public static readonly TypeDefinition<ushort> UInt16Converter = new TypeDefinition<ushort>("ushort",
                    (s, t) => UInt16.Parse(s, UNumberStyles, NumberFormatInfo.InvariantInfo), o => o.ToString(null, NumberFormatInfo.InvariantInfo),
                    (string s, Type t, out ushort r) => UInt16.TryParse(s, UNumberStyles, NumberFormatInfo.InvariantInfo, out r));

            public static readonly TypeDefinition<uint> UInt32Converter = new TypeDefinition<uint>("uint",
                    (s, t) => UInt32.Parse(s, UNumberStyles, NumberFormatInfo.InvariantInfo), o => o.ToString(null, NumberFormatInfo.InvariantInfo),
                    (string s, Type t, out uint r) => UInt32.TryParse(s, UNumberStyles, NumberFormatInfo.InvariantInfo, out r));

            public static readonly TypeDefinition<ulong> UInt64Converter = new TypeDefinition<ulong>("ulong",
                    (s, t) => UInt64.Parse(s, UNumberStyles, NumberFormatInfo.InvariantInfo), o => o.ToString(null, NumberFormatInfo.InvariantInfo),
                    (string s, Type t, out ulong r) => UInt64.TryParse(s, UNumberStyles, NumberFormatInfo.InvariantInfo, out r));

            public static readonly TypeDefinition<sbyte> SByteConverter = new TypeDefinition<sbyte>("sbyte",
                    (s, t) => sbyte.Parse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo), o => o.ToString(null, NumberFormatInfo.InvariantInfo),
                    (string s, Type t, out sbyte r) => sbyte.TryParse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out r));

            public static readonly TypeDefinition<byte> ByteConverter = new TypeDefinition<byte>("byte",
                    (s, t) => byte.Parse(s, UNumberStyles, NumberFormatInfo.InvariantInfo), o => o.ToString(null, NumberFormatInfo.InvariantInfo),
                    (string s, Type t, out byte r) => Byte.TryParse(s, UNumberStyles, NumberFormatInfo.InvariantInfo, out r));

            /// <summary>
            /// Decimal is written with the general invariant format, so trailing zeros kept in the
            /// value, as in 1.50m, are written as "1.50".
            /// </summary>
            public static readonly TypeDefinition<decimal> DecimalConverter = new TypeDefinition<decimal>("decimal",
                    (s, t) => Decimal.Parse(s, DecimalNumberStyles, NumberFormatInfo.InvariantInfo), o => o.ToString(null, NumberFormatInfo.InvariantInfo),
                    (string s, Type t, out decimal r) => Decimal.TryParse(s, DecimalNumberStyles, NumberFormatInfo.InvariantInfo, out r));

            /// <summary>
            /// ParseExact allows surrounding whitespace, TryParseExact uses RoundtripKind alone; in
            /// both, RoundtripKind keeps the Utc, Local or Unspecified kind shown by the "o" text.
            /// </summary>
            public static readonly TypeDefinition<DateTime> DateTimeConverter = new TypeDefinition<DateTime>("datetime",
                    (s, t) => DateTime.ParseExact(s, DateTimeFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.RoundtripKind), o => o.ToString(DateTimeFormat, DateTimeFormatInfo.InvariantInfo),
                    (string s, Type t, out DateTime r) => DateTime.TryParseExact(s, DateTimeFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.RoundtripKind, out r));

            /// <summary>
            /// Both directions use the "c" pattern, so only that layout is accepted, e.g.
            /// "00:00:01.5000000".
            /// </summary>
            public static readonly TypeDefinition<TimeSpan> TimeSpanConverter = new TypeDefinition<TimeSpan>("timespan",
                    (s, t) => TimeSpan.ParseExact(s, TimeSpanFormat, DateTimeFormatInfo.InvariantInfo), o => o.ToString(TimeSpanFormat, DateTimeFormatInfo.InvariantInfo),
                    (string s, Type t, out TimeSpan r) => TimeSpan.TryParseExact(s, TimeSpanFormat, DateTimeFormatInfo.InvariantInfo, out r));

            /// <summary>
            /// The "o" pattern writes the offset, e.g. +03:00, so the parsed value keeps the same
            /// offset; ParseExact allows surrounding whitespace, TryParseExact allows none.
            /// </summary>
            public static readonly TypeDefinition<DateTimeOffset> DateTimeOffsetConverter = new TypeDefinition<DateTimeOffset>("datetimeoffset",
                    (s, t) => DateTimeOffset.ParseExact(s, DateTimeOffsetFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite), o => o.ToString(DateTimeOffsetFormat, DateTimeFormatInfo.InvariantInfo),
                    (string s, Type t, out DateTimeOffset r) => DateTimeOffset.TryParseExact(s, DateTimeOffsetFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out r));

            /// <summary>
            /// Only the "D" hyphenated layout is accepted; other GUID layouts fail ParseExact and
            /// TryParseExact.
            /// </summary>
            public static readonly TypeDefinition<Guid> GuidConverter = new TypeDefinition<Guid>("guid",
                    (s, t) => Guid.ParseExact(s, GuidFormat), o => o.ToString(GuidFormat),
                    (string s, Type t, out Guid r) => Guid.TryParseExact(s, GuidFormat, out r));

            /// <summary>
            /// Null passes through both ways, and RelativeOrAbsolute lets relative paths such as
            /// "a/b" parse as well as absolute URIs.
            /// </summary>
            public static readonly TypeDefinition<Uri> UriConverter = new TypeDefinition<Uri>("uri",
                (s, t) => s == null ? null : new Uri(s, UriKind.RelativeOrAbsolute), o => o == null ? null : o.ToString(),
                (string s, Type t, out Uri r) =>
                {
                    if (s == null)
                    {
                        r = null;
                        return true;
                    }
                    return Uri.TryCreate(s, UriKind.RelativeOrAbsolute, out r);
                });

            public static readonly TypeDefinition<Version> VersionConverter = new TypeDefinition<Version>("version",
                (s, t) => s == null ? null : Version.Parse(s), o => o == null ? null : o.ToString(),
                (string s, Type t, out Version r) =>
                {
                    if (s == null)
                    {
                        r = null;
                        return true;
                    }
                    return Version.TryParse(s, out r);
                });

            //floating points
            public static readonly TypeDefinition<float> SingleConverter = new TypeDefinition<float>("single",
                (s, t) =>
                {
                    // The infinity tokens are checked before general parsing so that "INF" and
                    // "-INF" read back what the serializer writes.
                    if (s == NegativeInfinity)
                        return Single.NegativeInfinity;
                    if (s == PositiveInfinity)
                        return Single.PositiveInfinity;
                    return Single.Parse(s, NumberFormatInfo.InvariantInfo);
                }
                , o =>
                {
                    // Infinities are written as the tokens above, and finite values use "R" so the
                    // string parses back to the same float.
                    if (Single.IsNegativeInfinity(o))
                        return NegativeInfinity;
                    if (Single.IsPositiveInfinity(o))
                        return PositiveInfinity;
                    return o.ToString("R", NumberFormatInfo.InvariantInfo);
                },
                (string s, Type t, out float r) =>
                {
                    if (s == NegativeInfinity)
                    {
                        r = Single.NegativeInfinity;
                        return true;
                    }
                    if (s == PositiveInfinity)
                    {
                        r = Single.PositiveInfinity;
                        return true;
                    }
                    // Strings other than the exact tokens go through TryParse with
                    // FloatingPointNumberStyles.
                    return Single.TryParse(s, FloatingPointNumberStyles, NumberFormatInfo.InvariantInfo, out r);
                });

            /// <summary>
            /// Same token and "R" round-trip scheme as the single definition, applied to double.
            /// </summary>
            public static readonly TypeDefinition<double> DoubleConverter = new TypeDefinition<double>("double",
                (s, t) =>
                {
                    if (s == NegativeInfinity)
                        return Double.NegativeInfinity;
                    if (s == PositiveInfinity)
                        return Double.PositiveInfinity;
                    return Double.Parse(s, NumberFormatInfo.InvariantInfo);
                }
                , o =>
                {
                    if (Double.IsNegativeInfinity(o))
                        return NegativeInfinity;
                    if (Double.IsPositiveInfinity(o))
                        return PositiveInfinity;
                    return o.ToString("R", NumberFormatInfo.InvariantInfo);
                },
                (string s, Type t, out double r) =>
                {
                    if (s == NegativeInfinity)
                    {
                        r = Double.NegativeInfinity;
                        return true;
                    }
                    if (s == PositiveInfinity)
                    {
                        r = Double.PositiveInfinity;
                        return true;
                    }
                    return Double.TryParse(s, FloatingPointNumberStyles, NumberFormatInfo.InvariantInfo, out r);
                });
        }
        /// <summary>
        /// Read-only registry of every definition; ValidateType and callers search it by name or by
        /// exact Type, and each entry has a distinct name and a distinct CLR type, so at most one
        /// entry matches either search.
        /// </summary>
        public static readonly IList<ITypeDefinition> Converters = new ReadOnlyCollection<ITypeDefinition>(new List<ITypeDefinition>(new ITypeDefinition[] 
        { 
            PrivateConverters.BoolConverter,
            PrivateConverters.ByteConverter,
            PrivateConverters.CharConverter,
            PrivateConverters.DateTimeConverter,
            PrivateConverters.DateTimeOffsetConverter,
            PrivateConverters.DecimalConverter,
            PrivateConverters.DoubleConverter,
            PrivateConverters.GuidConverter,
            PrivateConverters.Int16Converter,
            PrivateConverters.Int32Converter,
            PrivateConverters.Int64Converter,
            PrivateConverters.SByteConverter,
            PrivateConverters.SingleConverter,
            PrivateConverters.StringConverter,
            PrivateConverters.TimeSpanConverter,
            PrivateConverters.UInt16Converter,
            PrivateConverters.UInt32Converter,
            PrivateConverters.UInt64Converter,
            PrivateConverters.UriConverter,
            PrivateConverters.VersionConverter,
            new ListTypeDefinition<sbyte>("sbyte[]", PrivateConverters.SByteConverter, ";"),
            new StringListTypeDefinition("string[]",';'),
            new ListTypeDefinition<byte>("byte[]", PrivateConverters.ByteConverter, ";"),
            new ListTypeDefinition<short>("short[]", PrivateConverters.Int16Converter, ";"),
            new ListTypeDefinition<int>("int[]", PrivateConverters.Int32Converter, ";"),
            new ListTypeDefinition<long>("long[]", PrivateConverters.Int64Converter, ";"),
            new ListTypeDefinition<ushort>("ushort[]", PrivateConverters.UInt16Converter, ";"),
            new ListTypeDefinition<uint>("uint[]", PrivateConverters.UInt32Converter, ";"),
            new ListTypeDefinition<ulong>("ulong[]", PrivateConverters.UInt64Converter, ";"),
            new ListTypeDefinition<float>("single[]", PrivateConverters.SingleConverter, ";"),
            new ListTypeDefinition<decimal>("decimal[]", PrivateConverters.DecimalConverter, ";"),
            new ListTypeDefinition<double>("double[]", PrivateConverters.DoubleConverter, ";"),
            new ListTypeDefinition<Guid>("guid[]", PrivateConverters.GuidConverter, ";"),
        }));
        /// <summary>
        /// Built from Converters, so it must stay declared after Converters: static fields
        /// initialize in textual order, and Converters would still be null if this came first.
        /// </summary>
        public static readonly ICollection<Type> LegalTypes = new ReadOnlyCollection<Type>(new List<Type>(Converters.Select(c => c.Type)));
    }
}
