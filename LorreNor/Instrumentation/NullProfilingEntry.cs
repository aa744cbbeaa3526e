/*
 * Implements IProfilingEntry as a null object. It reports itself disabled, returns zero, empty or
 * default values from every getter, discards every setter, and reports false from all Has and Try
 * lookups. The only instance is the shared NullEntry. The checkpoint and compare-container
 * factories still return fresh objects that are never kept, so callers can fill them without null
 * checks. Write does nothing.
 */
using System;
using System.Diagnostics;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Выключенный метод профилирования: ничего не копит и ничего не записывает.
    /// </summary>
    public sealed class NullProfilingEntry : IProfilingEntry
    {
        /// <summary>
        /// Общий экземпляр выключенного метода профилирования.
        /// </summary>
        public static readonly IProfilingEntry NullEntry = new NullProfilingEntry();

        /// <summary>
        /// The private constructor makes NullEntry the only instance.
        /// </summary>
        private NullProfilingEntry()
        {
        }

        public bool IsEnabled
        {
            // With IsEnabled false, ProfilingEntryHelper.AddMonitoringItem skips adding snapshots,
            // and SuitLevelConditions returns false for this entry.
            get { return false; }
        }

        public int MessageLevel
        {
            get { return 0; }
        }

        public int MonitoringLevel
        {
            get { return 0; }
        }

        [Obsolete("Данное свойство устарело", true)]
        public ProfilingSensitiveDataLevel SensitiveDataLevel
        {
            get { return ProfilingSensitiveDataLevel.Unknown; }
        }

        public int MessagePriority
        {
            get { return 0; }
        }

        public long GroupId
        {
            get { return 0; }
            // The setter discards the value, so the shared instance stays unchanged for every
            // caller that holds it.
            set { }
        }

        public long CorrelationId
        {
            get { return 0; }
            set { }
        }

        public Guid GlobalUId
        {
            get { return Guid.Empty; }
            set { }
        }

        public Guid GlobalGroupUId
        {
            get { return Guid.Empty; }
            set { }
        }

        public Guid GlobalCorrelationUId
        {
            get { return Guid.Empty; }
            set { }
        }

        public long OrderId
        {
            get { return 0; }
        }

        public TraceEventType EventType
        {
            // Always Verbose, because ChangeEventType below is a no-op.
            get { return TraceEventType.Verbose; }
        }

        public string MessageType
        {
            get { return string.Empty; }
            set { }
        }

        public DateTime EventTime
        {
            // DateTime.MinValue stands for "no event time", since the setter ignores assignments.
            get { return DateTime.MinValue; }
            set { }
        }

        public TimeSpan Duration
        {
            get { return TimeSpan.Zero; }
        }

        public string MessageText
        {
            get { return string.Empty; }
            set { }
        }

        public bool IsRealMessage
        {
            // This returns false, whereas ProfilingEntry returns true; callers can use it to tell
            // the two apart.
            get { return false; }
        }

        public bool TryGetOptions<TOptions>(out TOptions options)
        {
            options = default(TOptions);
            return false;
        }

        public void ChangeEventType(TraceEventType newEventType)
        {
        }

        public IRealtimeMonitoringPropertiesItem CreateCheckpoint(string name, string description)
        {
            // Точка не прикрепляется к записи: вызывающий код может наполнять ее, но она никуда не попадет.
            return new RealtimeMonitoringPropertiesItem(name, description);
        }

        /// <summary>
        /// The eventType argument is ignored, so the returned checkpoint's EventType stays null,
        /// unlike ProfilingEntry's overload.
        /// </summary>
        public IRealtimeMonitoringPropertiesItem CreateCheckpoint(string name, TraceEventType eventType, string description)
        {
            return new RealtimeMonitoringPropertiesItem(name, description);
        }

        public IRealtimeMonitoringCompareContainer CreateCompareContainer(string name, string description)
        {
            // The container is not attached to anything, so values added to it are lost.
            return new RealtimeMonitoringCompareContainer(name, description);
        }

        /// <summary>
        /// Any snapshot is ignored, including null; ProfilingEntry.Add throws on null instead.
        /// </summary>
        public void Add(IRealtimeMonitoringNamedItem snapshot)
        {
        }

        public bool HasSettings()
        {
            return false;
        }

        public bool HasConfiguredParameter(string name)
        {
            return false;
        }

        public TType GetConfiguredParameterOrDefault<TType>(string name)
        {
            return default(TType);
        }

        public bool TryGetConfiguredParameter<TType>(string name, out TType value)
        {
            value = default(TType);
            return false;
        }

        public bool HasSettings(string settingsName)
        {
            return false;
        }

        public bool HasConfiguredParameter(string settingsName, string name)
        {
            return false;
        }

        public TType GetConfiguredParameterOrDefault<TType>(string settingsName, string name)
        {
            return default(TType);
        }

        public bool TryGetConfiguredParameter<TType>(string settingsName, string name, out TType value)
        {
            value = default(TType);
            return false;
        }

        public ProfilingSensitiveDataLevel UpgradeSensitiveDataLevel(ProfilingSensitiveDataLevel level)
        {
            // Returns the requested level unchanged, since there is no stored level to raise.
            return level;
        }

        /// <summary>
        /// Nothing reaches any instrumentation service.
        /// </summary>
        public void Write()
        {
        }
    }
}
