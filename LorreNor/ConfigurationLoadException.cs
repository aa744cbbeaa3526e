using System;
using System.Runtime.Serialization;

namespace LorreNor
{
    /// <summary>
    /// Исключение для процедур загрузки конфигурации.
    /// </summary>
    [Serializable]
    public sealed class ConfigurationLoadException: InvalidOperationException
    {
        /// <summary>
        /// These are left null and 0 by the constructors that take no location. A line value of 0
        /// therefore means no line was given.
        /// </summary>
        private readonly string fileName;
        private readonly int line;

        /// <summary>
        /// Конструктор без параметров - полезен для внутренней отладки.c
        /// </summary>
        public ConfigurationLoadException() :
            base("Ошибка загрузки конфигурационных данных")
        {
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public ConfigurationLoadException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке и исключением вызвавшим данную ошибку.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerException">Исключение вызвавшее данную ошибку.</param>
        public ConfigurationLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Attaches the source file and line where loading failed, so they can be reported.
        /// </summary>
        public ConfigurationLoadException(string message, string fileName, int line)
            : base(message)
        {
            this.fileName = fileName;
            this.line = line;
        }

        public ConfigurationLoadException(string message, string fileName, int line, Exception innerException)
            : base(message, innerException)
        {
            this.fileName = fileName;
            this.line = line;
        }

        #region serialization

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        /// <param name="info">Данные, хранимые в потоке.</param>
        /// <param name="context">Контекст сериализации.</param>
        private ConfigurationLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the keys "fn" and "ln", which must match the ones written in GetObjectData.
            // Renaming either key breaks deserialization of data that was already stored.
            fileName = info.GetString("fn");
            line = info.GetInt32("ln");
        }

        /// <summary>
        /// Метод для создания снимка исключения.
        /// </summary>
        /// <param name="info">Данные, хранимые в потоке.</param>
        /// <param name="context">Контекст сериализации.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("fn", fileName);
            info.AddValue("ln", line);
        }

        #endregion //serialization
    }
}
