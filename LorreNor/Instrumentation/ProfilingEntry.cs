/*
 * Implements the live IProfilingEntry that belongs to one InstrumentationService. The constructor
 * reads the service's monitoring level, assigns an increasing OrderId shared across all entries,
 * stamps EventTime and starts a stopwatch. Callers then add checkpoints, compare containers and
 * snapshots to a lock-protected item list, and may change the event type or raise the
 * sensitive-data level. Write fixes Duration and passes the entry to service.Write. Parameter
 * lookups go through the service's settings, using the settings name given at construction unless
 * another is passed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Метод профилирования, который копит сообщение и элементы мониторинга и при записи
    /// передает их своему сервису инструментирования.
    /// </summary>
    internal sealed class ProfilingEntry : IProfilingEntry
    {
        /// <summary>
        /// Shared by every ProfilingEntry; Interlocked.Increment hands out unique, increasing ids
        /// starting at 1, even when entries are created concurrently.
        /// </summary>
        private static long orderSequence;

        private readonly InstrumentationService service;
        private readonly List<IRealtimeMonitoringNamedItem> items = new List<IRealtimeMonitoringNamedItem>();
        /// <summary>
        /// Started at construction, so both Duration and each checkpoint's "Elapsed" value measure
        /// from the entry's creation.
        /// </summary>
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private readonly string settingsName;
        private TraceEventType eventType;
        private ProfilingSensitiveDataLevel sensitiveDataLevel;
        /// <summary>
        /// Null until Write; until then Duration reads the running stopwatch.
        /// </summary>
        private TimeSpan? duration;

        internal ProfilingEntry(InstrumentationService service, TraceEventType eventType, int messageLevel, string messageType, int messagePriority, string settingsName, bool isEnabled)
        {
            this.service = service ?? throw new ArgumentNullException(nameof(service));
            this.eventType = eventType;
            this.settingsName = settingsName;
            MessageLevel = messageLevel;
            MessageType = messageType;
            MessagePriority = messagePriority;
            IsEnabled = isEnabled;
            // Read once here, so a later change in the service's level does not affect this entry.
            MonitoringLevel = service.GetMonitoringLevel();
            OrderId = Interlocked.Increment(ref orderSequence);
            EventTime = DateTime.Now;
        }

        public bool IsEnabled { get; }

        public int MessageLevel { get; }

        public int MonitoringLevel { get; }

        [Obsolete("Данное свойство устарело", true)]
        public ProfilingSensitiveDataLevel SensitiveDataLevel
        {
            get { return sensitiveDataLevel; }
        }

        public int MessagePriority { get; }

        public long GroupId { get; set; }

        public long CorrelationId { get; set; }

        public Guid GlobalUId { get; set; }

        public Guid GlobalGroupUId { get; set; }

        public Guid GlobalCorrelationUId { get; set; }

        public long OrderId { get; }

        public TraceEventType EventType
        {
            get { return eventType; }
        }

        public string MessageType { get; set; }

        public DateTime EventTime { get; set; }

        public TimeSpan Duration
        {
            // Before Write this is live elapsed time; after Write it is fixed. For example, Write
            // at 120 ms keeps reading 120 ms later on, and a second Write overwrites it with the
            // newer elapsed time.
            get { return duration ?? stopwatch.Elapsed; }
        }

        public string MessageText { get; set; }

        public bool IsRealMessage
        {
            get { return true; }
        }

        /// <summary>
        /// Элементы мониторинга в порядке добавления.
        /// </summary>
        internal IList<IRealtimeMonitoringNamedItem> Items
        {
            // A read-only wrapper over the same list, not a copy, so items added later show
            // through it.
            get { return items.AsReadOnly(); }
        }

        internal string SettingsName
        {
            get { return settingsName; }
        }

        public bool TryGetOptions<TOptions>(out TOptions options)
        {
            options = default(TOptions);
            return false;
        }

        public void ChangeEventType(TraceEventType newEventType)
        {
            eventType = newEventType;
        }

        public IRealtimeMonitoringPropertiesItem CreateCheckpoint(string name, string description)
        {
            var checkpoint = new RealtimeMonitoringPropertiesItem(name, description);
            // Each checkpoint records "Elapsed" as the stopwatch time since the entry was created;
            // it is formatted with the invariant culture by FormatValue.
            checkpoint.Add(new RealtimeMonitoringScalarItem("Elapsed", stopwatch.Elapsed));
            // The checkpoint is attached before it is returned, so anything the caller adds to it
            // later, until sealing, ends up in this entry.
            Add(checkpoint);
            return checkpoint;
        }

        public IRealtimeMonitoringPropertiesItem CreateCheckpoint(string name, TraceEventType eventType, string description)
        {
            // The cast holds because the two-argument overload always creates a
            // RealtimeMonitoringPropertiesItem.
            var checkpoint = (RealtimeMonitoringPropertiesItem)CreateCheckpoint(name, description);
            checkpoint.EventType = eventType;
            return checkpoint;
        }

        public IRealtimeMonitoringCompareContainer CreateCompareContainer(string name, string description)
        {
            var container = new RealtimeMonitoringCompareContainer(name, description);
            Add(container);
            return container;
        }

        public void Add(IRealtimeMonitoringNamedItem snapshot)
        {
            if (snapshot == null)
                throw new ArgumentNullException(nameof(snapshot));
            // Locking on the list serializes concurrent Add calls from different threads.
            lock (items)
                items.Add(snapshot);
        }

        public bool HasSettings()
        {
            // Without a construction settings name this returns false without asking the service.
            return settingsName != null && service.HasSettings(settingsName);
        }

        public bool HasConfiguredParameter(string name)
        {
            return settingsName != null && HasConfiguredParameter(settingsName, name);
        }

        public TType GetConfiguredParameterOrDefault<TType>(string name)
        {
            TType value;
            // A failed lookup and a stored default value both return default(TType); use
            // TryGetConfiguredParameter to tell them apart.
            return TryGetConfiguredParameter(name, out value) ? value : default(TType);
        }

        public bool TryGetConfiguredParameter<TType>(string name, out TType value)
        {
            if (settingsName == null)
            {
                value = default(TType);
                return false;
            }
            return TryGetConfiguredParameter(settingsName, name, out value);
        }

        /// <summary>
        /// An explicit settings name is passed to the service as is; the construction name is not
        /// used.
        /// </summary>
        public bool HasSettings(string settingsName)
        {
            return service.HasSettings(settingsName);
        }

        public bool HasConfiguredParameter(string settingsName, string name)
        {
            IInstrumentationSettings settings;
            // Returns true only when the named settings exist and also contain the parameter.
            return service.TryGetSettings(settingsName, out settings) && settings.HasParameter(name);
        }

        public TType GetConfiguredParameterOrDefault<TType>(string settingsName, string name)
        {
            TType value;
            return TryGetConfiguredParameter(settingsName, name, out value) ? value : default(TType);
        }

        public bool TryGetConfiguredParameter<TType>(string settingsName, string name, out TType value)
        {
            IInstrumentationSettings settings;
            if (service.TryGetSettings(settingsName, out settings))
                return settings.TryGetParameter(name, out value);
            value = default(TType);
            return false;
        }

        public ProfilingSensitiveDataLevel UpgradeSensitiveDataLevel(ProfilingSensitiveDataLevel level)
        {
            // The level only ever rises: a request lower than the stored level leaves it
            // unchanged, and the stored level is what gets returned.
            if (level > sensitiveDataLevel)
                sensitiveDataLevel = level;
            return sensitiveDataLevel;
        }

        public void Write()
        {
            // Duration is fixed before handing over, so the service sees the final value.
            duration = stopwatch.Elapsed;
            service.Write(this);
        }
    }
}
