/*
 * Converts a TimeSpan to text in the invariant constant format and parses that exact shape back.
 */
using System;
using System.Globalization;
namespace LorreNor.GenericPlatform.Entities
{
    [Serializable]
    public sealed class TimeSpan2StringConverter : ITypeConverter<TimeSpan, string>
    {
        /// <summary>
        /// The constant format is [-][d.]hh:mm:ss[.fffffff]. For example, 1 day, 2 h, 3 min and 4 s
        /// becomes "1.02:03:04".
        /// </summary>
        private const string TimeSpanFormat = "c";
        public System.Type ConverterType
        {
            get
            {
                return typeof(ITypeConverter<TimeSpan, string>);
            }
        }

        public string One2Two(TimeSpan value)
        {
            return value.ToString(TimeSpanFormat, DateTimeFormatInfo.InvariantInfo);
        }

        public bool TryOne2Two(TimeSpan value, out string result)
        {
            result = value.ToString(TimeSpanFormat, DateTimeFormatInfo.InvariantInfo);
            return true;
        }

        public TimeSpan Two2One(string value)
        {
            // Throws on text that does not match the constant format.
            return TimeSpan.ParseExact(value, TimeSpanFormat, DateTimeFormatInfo.InvariantInfo);
        }

        public bool TryTwo2One(string value, out TimeSpan result)
        {
            // Returns false instead of throwing when the text does not match the constant format.
            return TimeSpan.TryParseExact(value, TimeSpanFormat, DateTimeFormatInfo.InvariantInfo, out result);
        }

    }
}
