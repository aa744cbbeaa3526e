using System;
using System.Collections.Generic;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Сервис записи сообщений в журнал инструментирования.
    /// </summary>    
    [Obsolete("Данный сервис считается устаревшим. Для инструментирования рекомендуется использовать: IInstrumentationService", true)]
    public interface ILoggerService
    {
        /// <summary>
        /// Свойство позволяет проверить необходимость записи в журнал инструментирования.
        /// </summary>
        bool InstrumentationEnabled { get; }

        /// <summary>
        /// Свойство позволяет узнать уровень записи в журнал событий и профилирования.
        /// </summary>
        InstrumentationLevel Level { get; }

        /// <summary>
        /// Возвращает признак, записи события в журнал.
        /// </summary>
        /// <param name="logEntryLevel">Уровень очередного события.</param>
        /// <returns>Необходимость, записи события в журнал.</returns>
        bool ShouldLog(InstrumentationLevel logEntryLevel);

        /// <summary>
        /// Возвращает признак, записи события в журнал.
        /// </summary>
        /// <param name="logEntry">Событие.</param>
        /// <returns>Необходимость, записи события в журнал.</returns>
        /// <remarks>
        /// Метод является обязательным к использованию, если производится формирование записи в журнал. В процессе формирования 
        /// записи в журнал используется <see cref="LorreNor.Instrumentation.LogEntry" />, что требует за срок жизни 
        /// этого класса записать его в журнал, либо для анализа переданного события его так же требуется создать. 
        /// Что приводит к неконтролируемому выделению памяти. Для корректной работы вызывающей стороне рекомендуется 
        /// передавать записанное в журнал событие.        
        /// </remarks>
        bool ShouldLog(LogEntry logEntry);

        /// <summary>
        /// Формирует событие в журнале. 
        /// </summary>
        /// <param name="logEntry">Событие.</param>
        void Write(LogEntry logEntry);

        /// <summary>
        /// Формирует событие в журнале. 
        /// </summary>
        /// <param name="logEntry">Событие.</param>
        /// <param name="orderedID">Уникальный порядковый номер события в журнале.</param>
        void Write(LogEntry logEntry, out long orderedID);

        /// <summary>
        /// Formats an extended property key-value pair.
        /// </summary>
        /// <param name="extendedPropertyName">Property name.</param>
        /// <param name="value">Property value.</param>
        /// <returns>Key-Value pair.</returns>
        KeyValuePair<string, string> Format(string extendedPropertyName, object value);

        /// <summary>
        /// Formats exception and inner exception info.
        /// </summary>
        /// <param name="ex">Exception.</param>
        /// <param name="wrappedEx">Wrapped exception.</param>
        LogExceptionInfo Format(Exception ex, Exception wrappedEx, bool handled);
    }
}
