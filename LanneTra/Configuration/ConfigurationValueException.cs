using System;
using System.Runtime.Serialization;

namespace LanneTra.Configuration
{
    /// <summary>
    /// Исключение, которое выбрасывается при нарушении ссылочной целостности, возникновения некорректного состояния данных
    /// и других несовместимостей в процессе обработки конфигурации.
    /// </summary>
    [Serializable]
    public class ConfigurationValueException : ConfigurationException
    {
        /// <summary>
        /// Инициализация экземпляра.
        /// </summary>
        public ConfigurationValueException()
        {
        }

        /// <summary>
        /// Инициализация экземпляра с указанием текста исключительной ситуации.
        /// </summary>
        /// <param name="message">Текст исключительной ситуации.</param>
        public ConfigurationValueException(string message) : base(message)
        {
        }

        /// <summary>
        /// Инициализация экземпляра с указанием текста исключительной ситуации и внутренней исключительной ситуации, которая привела к данной ситуации (или является причиной данной исключительной ситуации).
        /// </summary>
        /// <param name="message">Текст исключительной ситуации.</param>
        /// <param name="inner">Внутренняя исключительная ситуация.</param>
        public ConfigurationValueException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Инициализация экземпляра с указанием данных, для последующей десериализации.
        /// </summary>
        /// <param name="info">Хранилище данных.</param>
        /// <param name="context">Контекст сериализации.</param>
        protected ConfigurationValueException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
