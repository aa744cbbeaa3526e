using System;
using System.Diagnostics;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Сервис записи данных инструментирования.
    /// </summary>
    /// <remarks>
    /// Интерфейс <see cref="IInstrumentationService" /> предоставляет методы для записи данных об инструментировании и мониторинге.
    /// </remarks>   
    public interface IInstrumentationService
    {
        /// <summary>
        /// Создает новую запись в журнале с заполнением полей на основании заданного шаблона.
        /// </summary>
        /// <param name="template">Шаблон для заполнения полей записи в журнале.</param>
        /// <returns>Экземпляр созданной записи в журнале.</returns>        
        [Obsolete("Тип LogEntry считается устаревшим. Используйте метод CreateProfilingEntry", false)]
        LogEntry CreateLogEntry(LogEntryTemplate template);

        /// <summary>
        /// Записывает сообщение в журнал событий.
        /// </summary>
        /// <param name="logEntry">Сообщение, которое необходимо записать.</param>
        /// <returns>Экземпляр записанного сообщения.</returns>        
        [Obsolete("Тип LogEntry считается устаревшим. Используйте ProfilingEntry", false)]
        LogEntry Write(LogEntryTemplate logEntry);

        /// <summary>
        /// Записывает сообщение в журнал событий.
        /// </summary>
        /// <param name="logEntry">Сообщение, которое необходимо записать.</param>
        /// <param name="prepareEntry">Параметры сообщения, переопределяющие параметры, указанные в шаблоне.</param>
        /// <returns>Экземпляр записанного сообщения.</returns>
        [Obsolete("Тип LogEntry считается устаревшим. Используйте ProfilingEntry", false)]
        LogEntry Write(LogEntryTemplate logEntry, Action<LogEntry> prepareEntry);

        /// <summary>
        /// Создает метод профилирования с заданным шаблоном.
        /// </summary>
        /// <param name="template">Шаблон для заполнения полей метода профилирования.</param>
        /// <returns>Новый экземпляр метода профилирования.</returns>
        IProfilingEntry CreateProfilingEntry(ProfilingEntryTemplate template);

        /// <summary>
        /// Creates an entry from loose parameters instead of a template. messageLevel and
        /// messagePriority are plain ints, so nothing here limits their range.
        /// </summary>
        IProfilingEntry CreateProfilingEntry(TraceEventType eventType, int messageLevel, string messageType,
                                             int messagePriority);

        /// <summary>
        /// Same as the overload above, but also names the settings section the entry reads its
        /// configured parameters from.
        /// </summary>
        IProfilingEntry CreateProfilingEntry(TraceEventType eventType, int messageLevel, string messageType,
                                             int messagePriority,
                                             string settingsName);

        /// <summary>
        /// settingsRequirement states whether the named settings must exist, may be missing, or
        /// must be absent for the entry to be created.
        /// </summary>
        IProfilingEntry CreateProfilingEntry(TraceEventType eventType, int messageLevel, string messageType,
                                             int messagePriority,
                                             string settingsName, SettingsRequirements settingsRequirement);

        /// <summary>
        /// Записывает метод профилирования в журнал событий.
        /// </summary>
        /// <param name="profilingEntry">Экземпляр <see cref="IProfilingEntry"/>, который необходимо записать.</param>
        void Write(IProfilingEntry profilingEntry);

        /// <summary>
        /// Записывает счетчики, показывающие текущее состояние элемента.
        /// </summary>
        /// <remarks>
        /// Счетчики относятся к разделу мониторинга в реальном времени.
        /// </remarks>
        /// <param name="counters">Экземпляр <see cref="RealtimeMonitoringCustomCounters"/>.</param>
        void Write(RealtimeMonitoringCustomCounters counters);
    }

}
