using System;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Реализация интерфейса IFormatProvider для замены анлийских слов true и false русскими да и нет
    /// </summary>
    public sealed class BooleanFormatProvider : IFormatProvider, ICustomFormatter
    {
        private readonly string trueValue;
        private readonly string falseValue;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="trueValue">Значение когда аргумент равен true</param>
        /// <param name="falseValue">Значение когда аргумент равен false</param>
        public BooleanFormatProvider(string trueValue, string falseValue)
        {
            this.trueValue = trueValue;
            this.falseValue = falseValue;
        }

        /// <summary>
        /// стандартный конструктор, значения — «да» и «нет» 
        /// </summary>
        public BooleanFormatProvider()
        {
            trueValue = "да";
            falseValue = "нет";
        }

        public object GetFormat(Type formatType)
        {
            // Only the ICustomFormatter request is answered, so string.Format routes each argument
            // through Format; any other request returns null and falls back to default formatting.
            if (formatType == typeof(ICustomFormatter)) return this;

            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Any non-null argument that is not a bool gets this fixed text instead of its own
            // value, so the provider should only be used where every argument is a bool.
            if (arg != null && arg.GetType() != typeof(bool)) return "Unexpected data type";

            var argVal = arg as bool?;

            // A null argument yields an empty string rather than either word.
            if (!argVal.HasValue) return string.Empty;

            return argVal.Value ? trueValue : falseValue;
        }
    }
}
