using System;
using System.Diagnostics;
using System.Xml;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// Counter на поле/свойстве.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    [DebuggerDisplay("Counter: type={counterType}, name={counterName}, labels={labels.Length}")]
    public sealed class RealtimeMonitoringCounterAttribute : RealtimeMonitoringMetadataBaseAttribute {

        private readonly string counterType;
        private readonly string counterName;
        private readonly string[] labels;

        /// <summary>
        /// Имя типа счетчика и имя саммого счетчика. При желании можно указать еще и лейблы.
        /// </summary>
        public RealtimeMonitoringCounterAttribute(string counterType, string counterName)
        : this(counterType, counterName, Array.Empty<string>()) { }

        /// <summary>
        /// Все как и в перегрузке, но добавляем лейблы.
        /// </summary>
        public RealtimeMonitoringCounterAttribute(
            string counterType,
            string counterName,
            string[] labels
        ) {
            // Null, empty and whitespace-only type or name are all rejected here, so the XML
            // attributes "ct" and "cn" always get real text.
            if(string.IsNullOrWhiteSpace(counterType))
                throw new ArgumentException("Value cannot be null or whitespace.", "counterType");
            if(string.IsNullOrWhiteSpace(counterName))
                throw new ArgumentException("Value cannot be null or whitespace.", "counterName");
            // An empty array is accepted and means no labels; only null is rejected.
            if(labels == null)
                throw new ArgumentNullException("labels");
            this.counterType = counterType;
            this.counterName = counterName;
            // The caller's array is stored as given, and Labels returns that same instance.
            this.labels = labels;
        }

        /// <summary>
        /// Тип счетчика в мониторринге.
        /// </summary>
        public string CounterType { get { return counterType; } }
        /// <summary>
        /// Отображаемое имя счетчика.
        /// </summary>
        public string CounterName { get { return counterName; } }
        /// <summary>
        /// Лейблы счетчика.
        /// </summary>
        public string[] Labels { get { return labels; } }

        protected override void WriteXmlInternal(XmlWriter writer) {
            // The short XML attribute names "ct" and "cn" are the output format; renaming them
            // changes the metadata that readers parse.
            writer.WriteAttributeString("ct", counterType);
            writer.WriteAttributeString("cn", counterName);
            
            // "lb" is left out when there are no labels. Each label is wrapped in brackets and
            // joined with commas, e.g. {"host","dc"} gives "[host],[dc]". A label that itself
            // contains "],[" cannot be told apart after joining.
            if(labels != null && labels.Length != 0)
                writer.WriteAttributeString("lb", "[" + string.Join("],[", labels) + "]");
        }
    }
}
