using System;
using System.Runtime.Serialization;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Представляет исключение возникающее при невозможности присоединить действие по подготовке отчета.
    /// </summary>
    [Serializable]
    public class PrepareReportUnitActionBindException: Exception
    {
        /// <summary>
        /// Содержит значение сообщения об ошибке по умолчанию.
        /// </summary>
        private const string DefaultMessage = "Действие по подготовке отчета не может быть присоединено.";

        /// <summary>
        /// Инициализирует новый экземпляр исключения.
        /// </summary>
        public PrepareReportUnitActionBindException()
            : this(DefaultMessage)
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр исключения.
        /// </summary>
        /// <param name="message">
        /// Сообщение об ошибке.
        /// </param>
        public PrepareReportUnitActionBindException(String message):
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
        public PrepareReportUnitActionBindException(String message, Exception innerException):
            base(message, innerException)
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="PrepareReportUnitActionBindException"/> с сериализованными данными.
        /// </summary>
        /// <param name="info">
        /// Объект <see cref="SerializationInfo"/>, который содержит сериализованные данные об исключении.
        /// </param>
        /// <param name="context">
        /// Объект <see cref="StreamingContext"/>, который содержит контекстные сведения об источнике или назначении.
        /// </param>
        protected PrepareReportUnitActionBindException(SerializationInfo info, StreamingContext context):
            base(info, context)
        {
        }
    }
}
