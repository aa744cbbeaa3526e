/*
 * Decides which log and profiling entries are written and sends the written ones to Trace under
 * the Instrumentation category. A message is written when its level is at or below the monitoring
 * level, and at any level when its event type is Critical, Error or Warning. A profiling entry
 * gets its enabled state when it is created. Write(IProfilingEntry) later turns an enabled entry
 * into a LogEntry that carries its duration and recorded items. Each LogEntry passed to Append
 * gets the next order id from a shared counter. No named settings sections exist, so the
 * settings-based checks find none for any name.
 */
using System;
using System.Diagnostics;
using System.Globalization;

#pragma warning disable 618 // LogEntry/LogEntryTemplate устарели, но остаются форматом журнала.

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Сервис инструментирования процесса: создает методы профилирования, отбирает их по уровню
    /// инструментирования и пишет в журнал в виде <see cref="LogEntry"/>.
    /// </summary>
    /// <remarks>
    /// Записи попадают в <see cref="Trace"/> (категория Instrumentation).
    /// Сообщения об ошибках, критических сбоях и предупреждениях пишутся при любом уровне.
    /// </remarks>
    public class InstrumentationService : IInstrumentationService, IInternalInstrumentationService
    {
        /// <summary>
        /// Incremented atomically in Append, so entries written from several threads get distinct,
        /// increasing ids starting at 1.
        /// </summary>
        private long orderId;
        /// <summary>
        /// Compared against message levels: a message at level 3 is written at monitoring level 3
        /// or higher but not at 2.
        /// </summary>
        private int monitoringLevel;

        /// <summary>
        /// Создает сервис с уровнем инструментирования <paramref name="monitoringLevel"/>
        /// (1 — только журнал, 4 — отладка).
        /// </summary>
        public InstrumentationService(int monitoringLevel)
        {
            this.monitoringLevel = monitoringLevel;
        }

        /// <summary>
        /// Создает сервис с уровнем <see cref="InstrumentationLevel.Support"/>.
        /// </summary>
        public InstrumentationService()
            : this((int)InstrumentationLevel.Support)
        {
        }

        /// <summary>
        /// Уровень инструментирования.
        /// </summary>
        public int MonitoringLevel
        {
            get { return monitoringLevel; }
            // A change applies to later checks; profiling entries already created keep the enabled
            // state they got when made.
            set { monitoringLevel = value; }
        }

        /// <summary>
        /// Именованный раздел настроек; разделов у сервиса нет.
        /// </summary>
        internal bool TryGetSettings(string name, out IInstrumentationSettings value)
        {
            // Reports no section for any name, which makes HasSettings false and the
            // settings-based ShouldProfile overloads false.
            value = null;
            return false;
        }

        #region IInstrumentationService

        [Obsolete("Тип LogEntry считается устаревшим. Используйте метод CreateProfilingEntry", false)]
        public LogEntry CreateLogEntry(LogEntryTemplate template)
        {
            if (template == null)
                throw new ArgumentNullException(nameof(template));
            return new LogEntry(template);
        }

        [Obsolete("Тип LogEntry считается устаревшим. Используйте ProfilingEntry", false)]
        public LogEntry Write(LogEntryTemplate logEntry)
        {
            return Write(logEntry, null);
        }

        [Obsolete("Тип LogEntry считается устаревшим. Используйте ProfilingEntry", false)]
        public LogEntry Write(LogEntryTemplate logEntry, Action<LogEntry> prepareEntry)
        {
            if (logEntry == null)
                throw new ArgumentNullException(nameof(logEntry));
            // A template that already is a LogEntry is used as is rather than wrapped, so the
            // caller's own object is changed and returned.
            var entry = logEntry as LogEntry ?? new LogEntry(logEntry);
            // prepareEntry runs before the level check, so it can change the Severity or Level
            // that decide whether the entry is written.
            if (prepareEntry != null)
                prepareEntry(entry);
            if (ShouldWrite(entry.Severity, (int)entry.Level))
                Append(entry);
            // The entry is returned whether or not it was written.
            return entry;
        }

        public IProfilingEntry CreateProfilingEntry(ProfilingEntryTemplate template)
        {
            if (template == null)
                throw new ArgumentNullException(nameof(template));
            // The template's settings name is kept, but the requirement is always Optional.
            return CreateProfilingEntry(template.EventType, template.MessageLevel, template.MessageType, template.MessagePriority, template.SettingsName, SettingsRequirements.Optional);
        }

        public IProfilingEntry CreateProfilingEntry(TraceEventType eventType, int messageLevel, string messageType, int messagePriority)
        {
            return CreateProfilingEntry(eventType, messageLevel, messageType, messagePriority, null, SettingsRequirements.Optional);
        }

        public IProfilingEntry CreateProfilingEntry(TraceEventType eventType, int messageLevel, string messageType, int messagePriority, string settingsName)
        {
            return CreateProfilingEntry(eventType, messageLevel, messageType, messagePriority, settingsName, SettingsRequirements.Optional);
        }

        public IProfilingEntry CreateProfilingEntry(TraceEventType eventType, int messageLevel, string messageType, int messagePriority, string settingsName, SettingsRequirements settingsRequirement)
        {
            // A null settings name never has settings, and with no sections defined hasSettings is
            // false for any name.
            var hasSettings = settingsName != null && HasSettings(settingsName);
            // Required therefore yields the shared null entry, while Unacceptable always passes
            // the check below.
            if (settingsRequirement == SettingsRequirements.Required && !hasSettings)
                return NullProfilingEntry.NullEntry;
            if (settingsRequirement == SettingsRequirements.Unacceptable && hasSettings)
                return NullProfilingEntry.NullEntry;
            // The enabled state is fixed here; Write later checks only this flag and does not test
            // the level again.
            var enabled = ShouldWrite(eventType, messageLevel) || (hasSettings && ShouldProfile(messageType, settingsName));
            return new ProfilingEntry(this, eventType, messageLevel, messageType, messagePriority, settingsName, enabled);
        }

        public void Write(IProfilingEntry profilingEntry)
        {
            if (profilingEntry == null)
                throw new ArgumentNullException(nameof(profilingEntry));
            if (!profilingEntry.IsEnabled)
                return;
            // The level is clamped into the Normal to Debug range, so a level below Normal is
            // written as Normal and one above Debug as Debug.
            var level = Math.Min(Math.Max(profilingEntry.MessageLevel, (int)InstrumentationLevel.Normal), (int)InstrumentationLevel.Debug);
            var template = new LogEntryTemplate(0, 0, profilingEntry.EventType, (InstrumentationLevel)level,
                profilingEntry.MessageType, profilingEntry.MessageText, null, profilingEntry.MessagePriority);
            var entry = new LogEntry(template);
            entry.MessageType = profilingEntry.MessageType;
            entry.TimeStamp = profilingEntry.EventTime;
            // Uses invariant culture with up to three decimals, so 12.34567 becomes "12.346 ms"
            // and 5 becomes "5 ms" in any locale.
            entry.ExtendedProperties["Duration"] = profilingEntry.Duration.TotalMilliseconds.ToString("0.###", CultureInfo.InvariantCulture) + " ms";
            // Only the concrete ProfilingEntry exposes recorded items; other implementations are
            // logged without them.
            var recorded = profilingEntry as ProfilingEntry;
            if (recorded != null)
            {
                var index = 0;
                foreach (var item in recorded.Items)
                {
                    // An unnamed item becomes Item plus its index, and a name already present gets
                    // #index appended. For example, an item named Duration at index 0 becomes
                    // Duration#0, because Duration was set above.
                    var key = string.IsNullOrEmpty(item.Name) ? "Item" + index : item.Name;
                    if (entry.ExtendedProperties.ContainsKey(key))
                        key = key + "#" + index;
                    entry.ExtendedProperties[key] = ItemText(item);
                    index++;
                }
            }
            Append(entry);
        }

        public void Write(RealtimeMonitoringCustomCounters counters)
        {
            if (counters == null)
                throw new ArgumentNullException(nameof(counters));
            // Only the counter set's name is traced; its values are not written.
            Trace.WriteLine("Counters [" + counters.Name + "]", "Instrumentation");
        }

        #endregion

        #region IInternalInstrumentationService

        public int GetMonitoringLevel()
        {
            return monitoringLevel;
        }

        public bool HasSettings(string settingsName)
        {
            IInstrumentationSettings value;
            return TryGetSettings(settingsName, out value);
        }

        public bool ShouldProfile(int messageLevel, int messagePriority, string messageType)
        {
            // Only the level is compared; priority and message type do not affect the result.
            return messageLevel <= monitoringLevel;
        }

        public bool ShouldProfile(string messageType, string settingsName)
        {
            // Gives the same result as HasSettings, so the message type plays no part.
            return HasSettings(settingsName);
        }

        public bool ShouldProfile(string messageType, string settingsName, Func<IInstrumentationSettings, bool> preconditions)
        {
            IInstrumentationSettings value;
            if (!TryGetSettings(settingsName, out value))
                return false;
            // A null precondition accepts any section that is found.
            return preconditions == null || preconditions(value);
        }

        #endregion

        private bool ShouldWrite(TraceEventType eventType, int messageLevel)
        {
            // Critical, Error and Warning bypass the level check, so a warning at level 4 is
            // written even at monitoring level 1.
            if (eventType == TraceEventType.Critical || eventType == TraceEventType.Error || eventType == TraceEventType.Warning)
                return true;
            return messageLevel <= monitoringLevel;
        }

        private void Append(LogEntry entry)
        {
            entry.OrderId = System.Threading.Interlocked.Increment(ref orderId);
            Trace.WriteLine(entry.ToString(), "Instrumentation");
        }

        private static string ItemText(IRealtimeMonitoringNamedItem item)
        {
            // Scalar items report their Text; any other item falls back to ToString.
            var scalar = item as RealtimeMonitoringScalarItem;
            if (scalar != null)
                return scalar.Text;
            return item.ToString();
        }
    }
}
