using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform.Automation
{
    /// <summary>
    /// Именованные параметры контекста: значение хранится вместе с типом, под которым его
    /// записали, и читается только как этот тип (или его базовый тип).
    /// </summary>
    public sealed class NamedParameters
    {
        private readonly object sync = new object();
        private readonly Dictionary<string, KeyValuePair<Type, object>> values = new Dictionary<string, KeyValuePair<Type, object>>(StringComparer.Ordinal);

        /// <summary>
        /// Получение значения параметра.
        /// </summary>
        /// <returns>false, если параметра нет или его тип не приводится к <typeparamref name="TType"/>.</returns>
        public bool TryGetValue<TType>(string name, out TType value)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            lock (sync)
            {
                if (values.TryGetValue(name, out KeyValuePair<Type, object> entry) && typeof(TType).IsAssignableFrom(entry.Key))
                {
                    value = (TType)entry.Value;
                    return true;
                }
            }
            value = default(TType);
            return false;
        }

        /// <summary>
        /// Значение параметра.
        /// </summary>
        /// <exception cref="KeyNotFoundException">Параметра с таким именем и типом нет.</exception>
        public TType GetValue<TType>(string name)
        {
            if (!TryGetValue(name, out TType value))
                throw new KeyNotFoundException($"Параметр [{name}] типа [{typeof(TType).FullName}] не задан.");
            return value;
        }

        /// <summary>
        /// Запись значения параметра с типом <typeparamref name="TType"/>.
        /// </summary>
        public void SetValue<TType>(string name, TType value)
        {
            SetValue(name, value, typeof(TType));
        }

        /// <summary>
        /// Запись значения параметра с заданным типом.
        /// </summary>
        public void SetValue(string name, object value, Type type)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (value != null && !type.IsInstanceOfType(value))
                throw new ArgumentException($"Значение типа [{value.GetType().FullName}] не является [{type.FullName}].", nameof(value));
            if (value == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                throw new ArgumentNullException(nameof(value));

            lock (sync)
                values[name] = new KeyValuePair<Type, object>(type, value);
        }
    }
}
