using System;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// Данный тип считается устаревшим. Используйте: IInstrumentationService и IProfilingEntry
    /// </summary>
    [Obsolete("Данный тип считается устаревшим. Используйте: IInstrumentationService и IProfilingEntry", true)]
    public sealed class LogScope : LogScope2State {
        /// <summary>
        /// Создание записи в журнале о входе/выходе.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="startEntry"></param>
        public LogScope(ILoggerService service, LogEntry startEntry) : base(service, startEntry) { }
        /// <summary>
        /// Создание записи в журнале о входе/выходе.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="startEntry"></param>
        /// <param name="finishEntry"></param>
        public LogScope(ILoggerService service, LogEntry startEntry, LogEntry finishEntry) : base(service, startEntry, finishEntry) { }
    }
}
