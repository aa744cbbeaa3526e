using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using LorreNor.ThesAccess.Library;

namespace LorreNor.ThesAccess.Controls
{
    internal static class Utils
    {
        /// <summary>
        /// Форматирует строку значения в соответсвтии с заданным типом
        /// </summary>
        /// <param name="value">Значение поля</param>
        /// <param name="valueTypeName">Тип значение поля</param>
        /// <returns>Отформатированная строка</returns>
        public static string FormatFilterValue(object value, string valueTypeName)
        {
            Type valueType = LorreNor.ThesAccess.Utils.ConvertTypeDescriptionToTypeObject(valueTypeName);
            return FormatFilterValue(value, valueType);
        }

        /// <summary>
        /// Форматирует строку значения в соответсвтии с заданным типом
        /// </summary>
        /// <param name="value">Значение поля</param>
        /// <param name="valueType">Тип значение поля</param>
        /// <returns></returns>
        public static string FormatFilterValue(object value, Type valueType)
        {
            // Strings and dates are quoted; the DateTime branch formats with the current culture.
            if (typeof(string).Equals(valueType))
                return string.Format("\"{0}\"", (string)value);
            else if (typeof(DateTime).Equals(valueType))
                return string.Format("\"{0}\"", ((DateTime)value).ToString());
            else if (typeof(double).Equals(valueType) || typeof(float).Equals(valueType))//чтобы правильно выбиралась культура
                return value.ToString().Replace(",", ".");

            // Any other type falls back to ToString, so a null value throws here.
            return value.ToString();
        }

        /// <summary>
        /// Создание условия фильтрации
        /// </summary>
        /// <param name="propertyName">Имя фильтруемого свойства</param>
        /// <param name="condition">Тип услоыв</param>
        /// <param name="propertyValue">Значение фильтруемого свойства</param>
        /// <param name="propertyTypeDesc">Тип данных фильтруемого свойства</param>
        /// <returns>Возвращает объект типа Filter</returns>
        public static IFilter CreateControlFilter(string propertyName, ConditionType condition, string propertyValue, Type propertyType)
        {
            //обработка массива
            if (ConditionType.In == condition)
            {
                // For In the value is split into a sequence of the given type, and the type switch
                // below is skipped.
                IEnumerable data = CreateEnumerateValues.EnumerateValues(propertyValue, propertyType);
                return new ControlFilter<IEnumerable>(propertyName, condition, data);
            }


            IFilter controlFilter = null;




            // Each branch handles IsNull and IsNotNull first, so their value string is never
            // parsed.
            if (typeof(Int32).Equals(propertyType))
            {
                if (!CreateControlFilterForNullCondition<Int32>(propertyName, condition, propertyValue, out controlFilter))
                    controlFilter = new ControlFilter<Int32>(propertyName, condition, Convert.ToInt32(propertyValue));
            }
            else if (typeof(Int16).Equals(propertyType))
            {
                if (!CreateControlFilterForNullCondition<Int16>(propertyName, condition, propertyValue, out controlFilter))
                    controlFilter = new ControlFilter<Int16>(propertyName, condition, Convert.ToInt16(propertyValue));
            }
            else if (typeof(Byte).Equals(propertyType))
            {
                if (!CreateControlFilterForNullCondition<Byte>(propertyName, condition, propertyValue, out controlFilter))
                    controlFilter = new ControlFilter<Byte>(propertyName, condition, Convert.ToByte(propertyValue));
            }
            else if (typeof(Int64).Equals(propertyType))
            {
                if (!CreateControlFilterForNullCondition<Int64>(propertyName, condition, propertyValue, out controlFilter))
                    controlFilter = new ControlFilter<Int64>(propertyName, condition, Convert.ToInt64(propertyValue));
            }
            else if (typeof(string).Equals(propertyType))
            {
                if (!CreateControlFilterForNullCondition<string>(propertyName, condition, propertyValue, out controlFilter))
                    controlFilter = new ControlFilter<string>(propertyName, condition, TrimEdgeChar(propertyValue, "\""));
            }
            else if (typeof(DateTime).Equals(propertyType))
            {
                if (!CreateControlFilterForNullCondition<DateTime>(propertyName, condition, propertyValue, out controlFilter))
                    controlFilter = new ControlFilter<DateTime>(propertyName, condition, ConvetStringToDateTime(propertyValue));
            }
            else if (typeof(double).Equals(propertyType))
            {
                if (!CreateControlFilterForNullCondition<double>(propertyName, condition, propertyValue, out controlFilter))
                    controlFilter = new ControlFilter<double>(propertyName, condition, ConvetStringToDouble(propertyValue));
            }
            else if (typeof(float).Equals(propertyType))
            {
                if (!CreateControlFilterForNullCondition<float>(propertyName, condition, propertyValue, out controlFilter))
                    controlFilter = new ControlFilter<float>(propertyName, condition, ConvetStringToFloat(propertyValue));
            }
            else if (typeof(Boolean).Equals(propertyType))
            {
                if (!CreateControlFilterForNullCondition<Boolean>(propertyName, condition, propertyValue, out controlFilter))
                    controlFilter = new ControlFilter<Boolean>(propertyName, condition, Convert.ToBoolean(propertyValue));
            }

            // Stays null only when the type matched no branch, and that case turns into the
            // exception.
            if (controlFilter != null)
                return controlFilter;
            else
                throw new InvalidOperationException(string.Format("Обработка типа {0} не поддерживается", propertyType.Name));
        }

        /// <summary>
        /// Создание условия фильтрации
        /// </summary>
        /// <param name="propertyName">Имя фильтруемого свойства</param>
        /// <param name="condition">Тип услоыв</param>
        /// <param name="propertyValue">Значение фильтруемого свойства</param>
        /// <param name="propertyTypeDesc">Тип данных фильтруемого свойства</param>
        /// <returns>Возвращает объект типа Filter</returns>
        public static IFilter CreateControlFilter(string propertyName, ConditionType condition, string propertyValue, string propertyValueType)
        {
            Type valueType = LorreNor.ThesAccess.Utils.ConvertTypeDescriptionToTypeObject(propertyValueType);
            return CreateControlFilter(propertyName, condition, propertyValue, valueType);
        }

        /// <summary>
        /// Обработка случая условий фильтрации IsNull и IsNotNull 
        /// </summary>
        /// <typeparam name="T">Тип значения поля фильтрации</typeparam>
        /// <param name="propertyName">Имя свойства по которому фильтруется</param>
        /// <param name="condition">Тип условия</param>
        /// <param name="propertyValue">Значение свойства по которому фильтруется</param>
        /// <param name="controlFilter">Фильтр</param>
        /// <returns>Возвращает флаг: удался ли разбор выражения или нет</returns>
        private static bool CreateControlFilterForNullCondition<T>(string propertyName, ConditionType condition, string propertyValue, out IFilter controlFilter)
        {
            controlFilter = null;
            // Null checks carry default(T) as their value, because the comparison does not use it.
            if (ConditionType.IsNull == condition || ConditionType.IsNotNull == condition)
            {
                // значение паматра не имеет значения: IsNull или IsNotNull должны быть проигнорированы
                controlFilter = new ControlFilter<T>(propertyName, condition, default(T));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Формирует для описания управляющего элемента 
        /// описание свойства типа PropertyDescriptor
        /// на основе заданного представления колонки
        /// </summary>
        /// <param name="displayColumn">Исключение</param>
        /// <returns>Свойство</returns>
        public static PropertyDescriptor CreateClassifierProperty(IDisplayColumn displayColumn)
        {
            if (displayColumn == null)
                throw new ArgumentNullException("displayColumn");

            return Utils.CreateClassifierProperty(
                displayColumn.PropertyName,
                displayColumn.PropertyType,
                displayColumn.ColumnCaption);
        }

        /// <summary>
        /// Формирует для описания управляющего элемента описания свойства типа PropertyDescriptor
        /// </summary>
        /// <param name="propertyName">Имя свойства</param>
        /// <param name="propertyType">Тип свойства</param>
        /// <param name="caption">Заголовок</param>
        /// <returns>Свойство</returns>
        public static PropertyDescriptor CreateClassifierProperty(
            string propertyName,
            Type propertyType,
            string caption)
        {
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException("propertyName");

            if (propertyType == null)
                throw new ArgumentNullException("propertyType");

            // Value types map to nullable descriptors so a cell can hold no value; string is
            // already nullable.
            if (typeof(Int32).Equals(propertyType))
                return new ClassifierProperty<int?>(propertyName, caption);
            else if (typeof(Int16).Equals(propertyType))
                return new ClassifierProperty<Int16?>(propertyName, caption);
            else if (typeof(Byte).Equals(propertyType))
                return new ClassifierProperty<Byte?>(propertyName, caption);
            else if (typeof(Int64).Equals(propertyType))
                return new ClassifierProperty<Int64?>(propertyName, caption);
            else if (typeof(string).Equals(propertyType))
                return new ClassifierProperty<string>(propertyName, caption);
            else if (typeof(DateTime).Equals(propertyType))
                return new ClassifierProperty<DateTime?>(propertyName, caption);
            else if (typeof(double).Equals(propertyType))
                return new ClassifierProperty<double?>(propertyName, caption);
            else if (typeof(float).Equals(propertyType))
                return new ClassifierProperty<float?>(propertyName, caption);
            else if (typeof(bool).Equals(propertyType))
                return new ClassifierProperty<bool?>(propertyName, caption);

            // Any type not listed above is rejected, including decimal and Guid.
            throw new InvalidOperationException(string.Format("Обработка типа {0} не поддерживается", propertyType.Name));

        }

        /// <summary>
        /// Формирует для описания управляющего элемента 
        /// описание свойства типа PropertyDescriptor
        /// </summary>
        /// <param name="propertyName">Имя свойства</param>
        /// <param name="propertyType">Тип свойства (CLSTYPE)</param>
        /// <param name="caption">Заголовок ячейки таблицы данных</param>
        /// <returns></returns>
        public static PropertyDescriptor CreateClassifierProperty(
            string propertyName,
            string propertyType,
            string caption)
        {
            Type type = LorreNor.ThesAccess.Utils.ConvertTypeDescriptionToTypeObject(propertyType);
            return CreateClassifierProperty(propertyName, type, caption);
        }

        /// <summary>
        /// Конвертация CLR-типа данных в ANSI-строку
        /// </summary>
        /// <param name="type">CLR-тип данных</param>
        /// <returns></returns>
        public static string ConvertTypeNameToANSI(Type type)
        {
            // Types not listed fall back to the lower-cased CLR name, for example Double becomes
            // "double" and DateTime becomes "datetime".
            if (typeof(Int32).Equals(type))
                return "int";
            else if (typeof(Int16).Equals(type))
                return "short";
            else if (typeof(Int64).Equals(type))
                return "long";
            else if (typeof(float).Equals(type))
                return "float";
            else if (typeof(bool).Equals(type))
                return "bool";

            return type.Name.ToLower();
        }
        /// <summary>
        /// Конвертация CLR-типа данных в ANSI-строку
        /// </summary>
        /// <param name="type">CLR-тип данных</param>
        /// <returns></returns>
        public static string ConvertTypeNameToANSI(string typeName)
        {
            Type type = LorreNor.ThesAccess.Utils.ConvertTypeDescriptionToTypeObject(typeName);
            return ConvertTypeNameToANSI(type);
        }

        /// <summary>
        /// Обрезка краевых символов строки
        /// </summary>
        /// <param name="val">Первоначальный строкей</param>
        /// <param name="trimmingChar">Набор обрезаемых символов</param>
        /// <returns>Новая строка</returns>
        internal static string TrimEdgeChar(string val, string trimmingChar)
        {
            return TrimEdgeChar(val, trimmingChar, trimmingChar);
        }

        /// <summary>
        /// Обрезка заданных начального и конечного символов строки
        /// </summary>
        internal static string TrimEdgeChar(string val, string startChar, string endChar)
        {
            // One character is cut from each end, whatever the lengths of startChar and endChar. A
            // single "\"" both starts and ends with a quote and becomes empty, while a null val
            // throws.
            if (val.StartsWith(startChar) && val.EndsWith(endChar))
                val = val.Substring(1, val.Length - 2);
            return val;
        }

        internal static float ConvetStringToFloat(string strValue)
        {
            // Float and double are parsed with the invariant culture, so the decimal separator
            // is a dot on every machine.
            return Convert.ToSingle(strValue, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static double ConvetStringToDouble(string strValue)
        {
            return Convert.ToDouble(strValue, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static DateTime ConvetStringToDateTime(string strValue)
        {
            // Dates are unquoted first, to match the quoted output of FormatFilterValue.
            return Convert.ToDateTime(TrimEdgeChar(strValue, "\"", "\""));
        }

    }//end of class Utils

    
}
