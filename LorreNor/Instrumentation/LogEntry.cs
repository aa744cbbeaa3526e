/*
 * Holds the older journal record types. LogEntry builds on a template and adds a creation
 * timestamp, an order number, a message type and free-form string properties, then renders them
 * all as text. LogScope2State writes a start entry through an ILoggerService when it is
 * constructed, and an optional finish entry on its first Dispose; each entry is written only if
 * the service's ShouldLog accepts it. LogExceptionInfo and ProfilingEntryTemplate only carry the
 * values passed to their constructors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Запись журнала.
    /// </summary>
    [Serializable]
    [Obsolete("Данный тип считается устаревшим. Используйте: IProfilingEntry")]
    public class LogEntry : LogEntryTemplate
    {
        /// <summary>
        /// Created once per entry and handed out as the same instance by ExtendedProperties, so
        /// properties that callers add go straight into what ToString prints.
        /// </summary>
        private readonly Dictionary<string, string> extendedProperties = new Dictionary<string, string>();

        /// <summary>
        /// Создает запись по шаблону.
        /// </summary>
        public LogEntry(LogEntryTemplate template)
            : base(template)
        {
            // The timestamp is local time at construction, not at writing; callers can overwrite
            // it through the setter.
            TimeStamp = DateTime.Now;
        }

        /// <summary>
        /// Время записи.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Порядковый номер записи в журнале.
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Тип сообщения (для записей, построенных из методов профилирования).
        /// </summary>
        public string MessageType { get; set; }

        /// <summary>
        /// Дополнительные параметры записи.
        /// </summary>
        public IDictionary<string, string> ExtendedProperties
        {
            get { return extendedProperties; }
        }

        /// <summary>
        /// Заменяет текст сообщения.
        /// </summary>
        public void SetMessage(string message)
        {
            _message = message;
        }

        public override string ToString()
        {
            // MessageType falls back to Title only when it is null, not when it is empty; for
            // example, MessageType null and Title "Db" gives "[Db]". The timestamp uses the
            // round-trip "O" format.
            var text = TimeStamp.ToString("O") + " " + Severity + " [" + (MessageType ?? Title) + "] " + Message;
            // Each extended property goes on its own line, indented two spaces as "Key: Value", in
            // the dictionary's enumeration order.
            foreach (var item in extendedProperties)
                text += Environment.NewLine + "  " + item.Key + ": " + item.Value;
            return text;
        }
    }

    /// <summary>
    /// Отформатированные сведения об исключении.
    /// </summary>
    [Serializable]
    public class LogExceptionInfo
    {
        public LogExceptionInfo(Exception exception, Exception wrappedException, bool handled)
        {
            Exception = exception;
            WrappedException = wrappedException;
            Handled = handled;
            // The text is captured once here, so later reads of Text do not reflect anything added
            // to the exception afterwards; a null exception gives an empty string.
            Text = exception == null ? string.Empty : exception.ToString();
        }

        public Exception Exception { get; }

        public Exception WrappedException { get; }

        public bool Handled { get; }

        public string Text { get; }
    }

    /// <summary>
    /// Область журналирования с записью о входе и выходе.
    /// </summary>
    [Obsolete("Данный тип считается устаревшим. Используйте: IInstrumentationService и IProfilingEntry", true)]
    public abstract class LogScope2State : IDisposable
    {
        private readonly ILoggerService service;
        private readonly LogEntry finishEntry;
        private bool disposed;

        protected LogScope2State(ILoggerService service, LogEntry startEntry)
            : this(service, startEntry, null)
        {
        }

        protected LogScope2State(ILoggerService service, LogEntry startEntry, LogEntry finishEntry)
        {
            // A null service throws before the start entry is checked or written.
            this.service = service ?? throw new ArgumentNullException(nameof(service));
            if (startEntry == null)
                throw new ArgumentNullException(nameof(startEntry));
            // A null finish entry is allowed; Dispose then writes nothing.
            this.finishEntry = finishEntry;
            // The start entry is written in the constructor, so the scope is logged as opened as
            // soon as the object exists.
            if (service.ShouldLog(startEntry))
                service.Write(startEntry);
        }

        public void Dispose()
        {
            // The flag ensures the finish entry is written at most once, however many times
            // Dispose is called.
            if (disposed)
                return;
            disposed = true;
            // The finish entry is checked against ShouldLog at dispose time, separately from the
            // start entry's check.
            if (finishEntry != null && service.ShouldLog(finishEntry))
                service.Write(finishEntry);
        }
    }

    /// <summary>
    /// Шаблон метода профилирования.
    /// </summary>
    [Serializable]
    public class ProfilingEntryTemplate
    {
        public ProfilingEntryTemplate(TraceEventType eventType, int messageLevel, string messageType, int messagePriority)
        {
            EventType = eventType;
            MessageLevel = messageLevel;
            MessageType = messageType;
            MessagePriority = messagePriority;
        }

        public TraceEventType EventType { get; }

        public int MessageLevel { get; }

        public string MessageType { get; }

        public int MessagePriority { get; }

        /// <summary>
        /// SettingsName is the only member that can change after construction; the other values are
        /// fixed by the constructor.
        /// </summary>
        public string SettingsName { get; set; }
    }

    /// <summary>
    /// Параметры метода профилирования.
    /// </summary>
    [Serializable]
    public class ProfilingOptions
    {
    }
}
