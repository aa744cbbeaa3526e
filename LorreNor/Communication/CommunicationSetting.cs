using System;
using System.Diagnostics;

namespace LorreNor.Communication
{
    /// <summary>
    /// Представляет пару параметров конфигурирования коммуникационного канала.
    /// </summary>
    [DebuggerStepThrough]
    [DebuggerDisplay("Key = {Key}, Value={Value}")]
    [Serializable]
    public readonly struct CommunicationSetting : IEquatable<CommunicationSetting>
    {
        private readonly string key;
        private readonly object value;

        /// <summary>
        /// Создается новый экземпляр класса <see cref="CommunicationSetting"/> 
        /// с указанием ключа и значения для устанавливаемого параметра.
        /// </summary>
        /// <param name="key">Ключ-идентификатор устанавливаемого параметра.</param>
        /// <param name="value">Значение устанавливаемого параметра.</param>
        public CommunicationSetting(string key, object value)
        {
            // An empty key is rejected just like null, so every constructed setting has a
            // non-empty key. A default(CommunicationSetting) value skips this constructor and
            // still has a null key.
            if (string.IsNullOrEmpty(key)) throw new ArgumentNullException(nameof(key));

            this.key = key;
            this.value = value;
        }

        /// <summary>
        /// Получает значение ключа параметра.
        /// </summary>
        public string Key => key;

        /// <summary>
        /// Получает значение параметра.
        /// </summary>
        public object Value => value;

        /// <summary>
        /// Определяет, равен ли текущий объект <see cref="CommunicationSetting"/> другому.
        /// </summary>
        /// <param name="other">Параметр, с которым необходимо сравнить объект</param>
        /// <returns>
        /// Значение true, если объекты равны, в противном случае — значение false.
        /// </returns>
        public bool Equals(CommunicationSetting other)
        {
            // Keys are compared ordinally and case-sensitively. Values are compared with
            // object.Equals, so two boxed equal numbers match, but two distinct reference objects
            // match only if their type overrides Equals.
            return string.Equals(key, other.key, StringComparison.Ordinal) && Equals(value, other.value);
        }

        /// <summary>
        /// Определяет, равен ли текущий объект <see cref="CommunicationSetting"/> другому.
        /// </summary>
        /// <param name="obj">Параметр, с которым необходимо сравнить объект</param>
        /// <returns>
        /// Значение true, если объекты равны, в противном случае — значение false.
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is CommunicationSetting setting && Equals(setting);
        }

        /// <summary>
        /// Возвращает хэш-код объекта <see cref="CommunicationSetting"/>.
        /// </summary>
        /// <returns>Хэш-код объекта <see cref="CommunicationSetting"/>.</returns>
        public override int GetHashCode()
        {
            // The key hash is multiplied by 397 and XORed with the value hash. For example, with
            // key hash 1 and value hash 2 the result is 397 ^ 2 = 399. Null parts contribute 0, so
            // a default instance hashes to 0.
            return ((key != null ? key.GetHashCode() : 0) * 397) ^ (value != null ? value.GetHashCode() : 0);
        }
    }
}
