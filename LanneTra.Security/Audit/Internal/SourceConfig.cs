/*
 * Holds the filter settings for one event source: the source's own mode, a mode per event type,
 * and event configurations looked up by event type and name. All lookups ignore case, and adding
 * an entry under an existing key replaces it, so the last SetEventTypeMode or Append for a key
 * wins. Instances are filled by ToSourceConfig and then by
 * SecurityAuditConfigurationStorage.AppendEvent.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Security.Audit.Internal
{
    [Serializable]
    internal sealed class SourceConfig : ConfigBase
    {
        private readonly Dictionary<SourceConfigEventKey, EventConfig> events;
        private readonly Dictionary<string, SecurityAuditSourceMode> eventTypeModes;

        public SourceConfig(long version, string sourceType, SecurityAuditSourceMode mode) : base(version)
        {
            Mode = mode;
            SourceType = sourceType;

            events = new Dictionary<SourceConfigEventKey, EventConfig>();
            eventTypeModes = new Dictionary<string, SecurityAuditSourceMode>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Имя источника
        /// </summary>
        public string SourceType { get; }

        /// <summary>
        /// Режим логирования источника
        /// </summary>
        public SecurityAuditSourceMode Mode { get; }

        /// <summary>
        /// Установить режим логирования типа события
        /// </summary>
        public void SetEventTypeMode(string eventType, SecurityAuditSourceMode eventTypeMode)
        {
            eventTypeModes[eventType] = eventTypeMode;
        }

        /// <summary>
        /// Добавить конфигурацию события
        /// </summary>
        public void Append(EventConfig eventConfig)
        {
            // The key pairs event type with event name, so two events with the same name under
            // different types are stored separately.
            SourceConfigEventKey sourceConfigEventKey = new(eventConfig.EventType, eventConfig.Name);
            events[sourceConfigEventKey] = eventConfig;
        }

        /// <summary>
        /// Попытаться получить режим логирования типа события
        /// </summary>
        public bool TryGetEventTypeMode(string eventType, out SecurityAuditSourceMode eventTypeMode)
        {
            return eventTypeModes.TryGetValue(eventType, out eventTypeMode);
        }

        /// <summary>
        /// Попытаться получить конфигурацию события
        /// </summary>
        public bool TryGetEvent(string eventType, string eventName, out EventConfig eventConfig)
        {
            SourceConfigEventKey sourceConfigEventKey = new(eventType, eventName);
            return events.TryGetValue(sourceConfigEventKey, out eventConfig);
        }

        /// <summary>
        /// Composite dictionary key whose equality and hash both use OrdinalIgnoreCase, which keeps
        /// the two consistent as Dictionary requires.
        /// </summary>
        [Serializable]
        internal readonly struct SourceConfigEventKey : IEquatable<SourceConfigEventKey>
        {
            public readonly string EventType;
            public readonly string EventName;

            public SourceConfigEventKey(string eventType, string eventName)
            {
                EventType = eventType;
                EventName = eventName;
            }

            public bool Equals(SourceConfigEventKey other)
            {
                return string.Equals(EventType, other.EventType, StringComparison.OrdinalIgnoreCase)
                            && string.Equals(EventName, other.EventName, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                return obj is SourceConfigEventKey key && Equals(key);
            }

            public override int GetHashCode()
            {
                // Multiplication binds tighter than XOR, so the type hash is scaled by 397 before
                // the name hash is mixed in; ("Login", "User") and ("LOGIN", "user") compare equal
                // and produce the same hash, while swapping type and name generally produces a
                // different one.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(EventType) * 397 ^
                       StringComparer.OrdinalIgnoreCase.GetHashCode(EventName);
            }
        }
    }
}
