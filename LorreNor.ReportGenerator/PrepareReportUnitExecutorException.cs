using System;
using System.Runtime.Serialization;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Представляет исключение возникающее при ошибке поиска элементов подготовки отчета в каталоге.
    /// </summary>
    [Serializable]
    public class PrepareReportUnitExecutorException: Exception
    {
        /// <summary>
        /// Содержит значение сообщения об ошибке по умолчанию.
        /// </summary>
        private const string DefaultMessage = "Ошибка поиска элементов подготовки отчета в каталоге.";

        /// <summary>
        /// Инициализирует новый экземпляр исключения.
        /// </summary>
        public PrepareReportUnitExecutorException()
            : this(DefaultMessage)
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр исключения.
        /// </summary>
        /// <param name="message">
        /// Сообщение об ошибке.
        /// </param>
        public PrepareReportUnitExecutorException(String message):
            base(message)
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр исключения.
        /// </summary>
        /// <param name="message">
        /// Сообщение об ошибке.
        /// </param>
        /// <param name="innerException">
        /// Исключение, вызвавшее текущее исключение.
        /// <para>
        /// Если задано значение <see langword="not null"/>, текущее исключение возникает в блоке <see langword="catch"/>, 
        /// перехватывающем исключение <em>innerException</em>.
        /// </para>
        /// </param>
        public PrepareReportUnitExecutorException(String message, Exception innerException):
            base(message, innerException)
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="PrepareReportUnitExecutorException"/> с сериализованными данными.
        /// </summary>
        /// <param name="info">
        /// Объект <see cref="SerializationInfo"/>, который содержит сериализованные данные об исключении.
        /// </param>
        /// <param name="context">
        /// Объект <see cref="StreamingContext"/>, который содержит контекстные сведения об источнике или назначении.
        /// </param>
        protected PrepareReportUnitExecutorException(SerializationInfo info, StreamingContext context):
            base(info, context)
        {
        }
    }
}
