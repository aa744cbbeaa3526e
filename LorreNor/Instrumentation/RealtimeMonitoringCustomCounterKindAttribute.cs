using System;
using System.Xml;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// Поле/свойство с kind'ом COUNTER'а.
    /// <remarks>Тип ключа для COUNTER. Рекомендуемый тип: <see cref="Enum"/>.</remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class RealtimeMonitoringCustomCounterKindAttribute : RealtimeMonitoringMetadataBaseAttribute {
        /// <summary>
        /// Writes no XML attributes; it only marks the member that holds the COUNTER kind.
        /// </summary>
        protected override void WriteXmlInternal(XmlWriter writer) {}
    }
}
