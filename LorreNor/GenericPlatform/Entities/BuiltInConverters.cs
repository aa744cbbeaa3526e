using System;
using System.Globalization;
using System.Runtime.Serialization;
namespace LorreNor.GenericPlatform.Entities
{
    #region Boolean2StringConverter
    /// <summary>Конвертер типа Bool</summary>
    [Serializable]
    public sealed class Boolean2StringConverter : ITypeConverter<bool, string>, ITypeConverter
    {
        /// <inheritdoc />
        public Type ConverterType
        {
            // ConverterType reports the closed generic interface, so callers can look up the
            // converter by its value and string types.
            get { return typeof(ITypeConverter<bool, string>); }
        }
        /// <summary>Высокоуровневый метод конвертации Bool to String</summary>
        public string One2Two(bool value)
        {
            // The invariant culture produces "True" or "False" no matter what the thread culture
            // is.
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>Низкоуровневый метод конвертации Bool to String</summary>
        public bool TryOne2Two(bool value, out string result)
        {
            result = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }
        /// <summary>Высокоуровневый метод конвертации String to Bool</summary>
        public bool Two2One(string value)
        {
            // Boolean.Parse ignores case and surrounding whitespace, so "true" and " FALSE " are
            // both accepted. A null or any other text throws.
            return System.Boolean.Parse(value);
        }
        /// <summary>Низкоуровневый метод конвертации String to Bool</summary>
        public bool TryTwo2One(string value, out bool result)
        {
            return System.Boolean.TryParse(value, out result);
        }
    }
    #endregion
    #region Byte2StringConverter
    /// <summary>Конвертер типа Byte</summary>
    [Serializable]
    public sealed class Byte2StringConverter : ITypeConverter<byte, string>, ITypeConverter
    {
        /// <inheritdoc />
        public Type ConverterType
        {
            get { return typeof(ITypeConverter<byte, string>); }
        }
        /// <summary>Высокоуровневый метод конвертации Byte to String</summary>
        public string One2Two(byte value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>Низкоуровневый метод конвертации Byte to String</summary>
        public bool TryOne2Two(byte value, out string result)
        {
            result = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }
        /// <summary>Высокоуровневый метод конвертации String to Byte</summary>
        public byte Two2One(string value)
        {
            // This overload uses the default integer style, so it accepts sign and surrounding
            // whitespace but not a decimal point, unlike TryTwo2One.
            return byte.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>Низкоуровневый метод конвертации String to Byte</summary>
        public bool TryTwo2One(string value, out byte result)
        {
            // With AllowDecimalPoint, an integral parse accepts a fractional part only if it is
            // all zeros. "12.0" gives 12, while "12.5" fails. Values outside 0..255 also fail.
            return byte.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo, out result);
        }
    }
    #endregion
    #region DateTime2StringConverter
    /// <summary>Конвертер типа DateTime</summary>
    [Serializable]
    public sealed class DateTime2StringConverter : ITypeConverter<DateTime, string>, ITypeConverter
    {
        /// <inheritdoc />
        public Type ConverterType
        {
            get { return typeof(ITypeConverter<DateTime, string>); }
        }
        /// <summary>Формат сктроки, в который конвертируется дата-время.</summary>
        private const string DateTimeFormat = "o";
        /// <summary>Высокоуровневый метод конвертации DateTime to String</summary>
        public string One2Two(DateTime value)
        {
            // The "o" format is fixed-width and culture-independent. It includes a trailing "Z"
            // for UTC values, an offset for local values, and nothing for Unspecified, so the Kind
            // can be read back.
            return value.ToString(DateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }
        /// <summary>Низкоуровневый метод конвертации DateTime to String</summary>
        public bool TryOne2Two(DateTime value, out string result)
        {
            result = value.ToString(DateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>Высокоуровневый метод конвертации String to DateTime</summary>
        public DateTime Two2One(string value)
        {
            // RoundtripKind restores the Kind from the suffix written by "o". The whitespace flags
            // accept padding around the text, but any other layout fails because the match is
            // exact.
            return DateTime.ParseExact(value, DateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.RoundtripKind);
        }
        /// <summary>Низкоуровневый метод конвертации String to DateTime</summary>
        public bool TryTwo2One(string value, out DateTime result)
        {
            return DateTime.TryParseExact(value, DateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AllowLeadingWhite | System.Globalization.DateTimeStyles.AllowTrailingWhite | System.Globalization.DateTimeStyles.RoundtripKind, out result);
        }
    }
    #endregion
    #region Decimal2StringConverter
    /// <summary>Конвертер типа Decimal</summary>
    [Serializable]
    public sealed class Decimal2StringConverter : ITypeConverter<decimal, string>, ITypeConverter
    {
        /// <inheritdoc />
        public Type ConverterType
        {
            get { return typeof(ITypeConverter<decimal, string>); }
        }
        /// <summary>Высокоуровневый метод конвертации Decimal to String</summary>
        public string One2Two(decimal value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>Низкоуровневый метод конвертации Decimal to String</summary>
        public bool TryOne2Two(decimal value, out string result)
        {
            // NumberFormatInfo.InvariantInfo and CultureInfo.InvariantCulture produce the same
            // text, so One2Two and TryOne2Two agree.
            result = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>Высокоуровневый метод конвертации String to Decimal</summary>
        public decimal Two2One(string value)
        {
            // No thousands separators or exponent are allowed. "1,000" and "1e3" are rejected,
            // while " -1.5 " parses as -1.5.
            return decimal.Parse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo);
        }
        /// <summary>Низкоуровневый метод конвертации String to Decimal</summary>
        public bool TryTwo2One(string value, out decimal result)
        {
            return decimal.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo, out result);
        }
    }
    #endregion
    #region Double2StringConverter
    /// <summary>Конвертер типа Double</summary>
    [Serializable]
    public sealed class Double2StringConverter : ITypeConverter<double, string>, ITypeConverter
    {
        /// <inheritdoc />
        public Type ConverterType
        {
            get { return typeof(ITypeConverter<double, string>); }
        }
        /// <summary>Высокоуровневый метод конвертации Double to String</summary>
        public string One2Two(double value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>Низкоуровневый метод конвертации Double to String</summary>
        public bool TryOne2Two(double value, out string result)
        {
            result = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>Высокоуровневый метод конвертации String to Double</summary>
        public double Two2One(string value)
        {
            // Exponent notation is allowed, so text such as "1E+20" parses with these
            // styles.
            return double.Parse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo);
        }
        /// <summary>Низкоуровневый метод конвертации String to Double</summary>
        public bool TryTwo2One(string value, out double result)
        {
            // The same styles as Two2One, with failure reported as false instead of an exception.
            return double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo, out result);
        }
    }
    #endregion
    #region Float2StringConverter
    /// <summary>Конвертер типа Float</summary>
    [Serializable]
    public sealed class Float2StringConverter : ITypeConverter<float, string>, ITypeConverter
    {
        /// <inheritdoc />
        public Type ConverterType
        {
            get { return typeof(ITypeConverter<float, string>); }
        }
        /// <summary>Высокоуровневый метод конвертации Float to String</summary>
        public string One2Two(float value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>Низкоуровневый метод конвертации Float to String</summary>
        public bool TryOne2Two(float value, out string result)
        {
            result = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>Высокоуровневый метод конвертации String to Float</summary>
        public float Two2One(string value)
        {
            // Exponent notation is accepted here as well, so "1E+20" parses.
            return float.Parse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo);
        }
        /// <summary>Низкоуровневый метод конвертации String to Float</summary>
        public bool TryTwo2One(string value, out float result)
        {
            return float.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo, out result);
        }
    }
    #endregion
    #region Guid2StringConverter
    /// <summary>Конвертер типа Guid</summary>
    [Serializable]
    public sealed class Guid2StringConverter : ITypeConverter<Guid, string>, ITypeConverter
    {
        /// <inheritdoc />
        public Type ConverterType
        {
            get { return typeof(ITypeConverter<Guid, string>); }
        }
        /// <summary>Высокоуровневый метод конвертации Guid to String</summary>
        public string One2Two(Guid value)
        {
            // The "N" format is 32 hex digits with no hyphens, upper-cased here. This gives one
            // spelling for every value, for example 0000…0000 of 32 characters.
            return value.ToString("N").ToUpperInvariant();
        }
        /// <summary>Низкоуровневый метод конвертации Guid to String</summary>
        public bool TryOne2Two(Guid value, out string result)
        {
            result = value.ToString("N").ToUpperInvariant();
            return true;
        }
        /// <summary>Высокоуровневый метод конвертации String to Guid</summary>
        public Guid Two2One(string value)
        {
            // Guid.Parse accepts the "N" text written above as well as the hyphenated and braced
            // forms, so it is more lenient than the writer.
            return System.Guid.Parse(value);
        }
        /// <summary>Низкоуровневый метод конвертации String to Guid</summary>
        public bool TryTwo2One(string value, out Guid result)
        {
            return System.Guid.TryParse(value, out result);
        }
    }
    #endregion
    #region Int2StringConverter
    /// <summary>Конвертер типа Int32</summary>
    [Serializable]
    public sealed class Int2StringConverter : ITypeConverter<int, string>, ITypeConverter
    {
        /// <inheritdoc />
        public Type ConverterType
        {
            get { return typeof(ITypeConverter<int, string>); }
        }
        /// <summary>Высокоуровневый метод конвертации Int32 to String</summary>
        public string One2Two(int value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>Низкоуровневый метод конвертации Int32 to String</summary>
        public bool TryOne2Two(int value, out string result)
        {
            result = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>Высокоуровневый метод конвертации String to Int32</summary>
        public int Two2One(string value)
        {
            // A fractional part is accepted only when it is zero. "7.00" gives 7, while "7.5" and
            // values outside the Int32 range fail.
            return int.Parse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo);
        }
        /// <summary>Низкоуровневый метод конвертации String to Int32</summary>
        public bool TryTwo2One(string value, out int result)
        {
            return int.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo, out result);
        }
    }
    #endregion
    #region Long2StringConverter
    /// <summary>Конвертер типа Int64</summary>
    [Serializable]
    public sealed class Long2StringConverter : ITypeConverter<long, string>, ITypeConverter
    {
        /// <inheritdoc />
        public Type ConverterType
        {
            get { return typeof(ITypeConverter<long, string>); }
        }
        /// <summary>Высокоуровневый метод конвертации Int64 to String</summary>
        public string One2Two(long value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>Низкоуровневый метод конвертации Int64 to String</summary>
        public bool TryOne2Two(long value, out string result)
        {
            result = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>Высокоуровневый метод конвертации String to Int64</summary>
        public long Two2One(string value)
        {
            // The same rule as for Int32 applies: "7.00" gives 7, while "7.5" and values outside
            // the Int64 range fail.
            return long.Parse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo);
        }
        /// <summary>Низкоуровневый метод конвертации String to Int64</summary>
        public bool TryTwo2One(string value, out long result)
        {
            return long.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo, out result);
        }
    }
    #endregion
}
