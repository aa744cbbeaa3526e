/*
 * Converts a short to an invariant-culture string and parses such strings back. Parsing accepts a
 * sign, surrounding whitespace and a decimal point.
 */
using System;
using System.Globalization;
namespace LorreNor.GenericPlatform.Entities
{
    [Serializable]
    public sealed class Short2StringConverter : ITypeConverter<short,string>
    {
        public System.Type ConverterType
        {
            get
            {
                return typeof(ITypeConverter<short,string>);
            }
        }

        public string One2Two(short value)
        {
            // Invariant formatting gives, for example, -5 as "-5" regardless of the current
            // culture.
            return value.ToString(NumberFormatInfo.InvariantInfo);
        }

        public bool TryOne2Two(short value, out string result)
        {
            result = value.ToString(NumberFormatInfo.InvariantInfo);
            return true;
        }
        
        public short Two2One(string value)
        {
            // Allowing a decimal point means "12.0" parses to 12, while "12.5" and out-of-range
            // text such as "40000" throw. Thousands separators are rejected.
            return short.Parse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo);
        }

        public bool TryTwo2One(string value, out short result)
        {
            // Returns false with a result of 0 for the inputs that Two2One rejects, instead of
            // throwing.
            return short.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, NumberFormatInfo.InvariantInfo, out result);
        }
    }
}
