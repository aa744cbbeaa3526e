using System;
using System.Xml;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// Поле/свойство с defining'ом LABEL.
    /// <remarks>Значение атрибута. Тип ограничим юниконовским <see langword="string"/>.</remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class RealtimeMonitoringCustomCounterLabelValueAttribute : RealtimeMonitoringMetadataBaseAttribute {
        /// <summary>
        /// Writes no XML attributes; it only marks the member that holds the LABEL value. Its type
        /// is expected to be string.
        /// </summary>
        protected override void WriteXmlInternal(XmlWriter writer) {}
    }
}
