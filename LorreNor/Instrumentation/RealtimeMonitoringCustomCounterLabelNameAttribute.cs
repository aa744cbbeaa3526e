/*
 * Marks a field or property holding a label name; it carries no data, so its XML hook adds no
 * attributes.
 */
using System;
using System.Xml;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// Поле/свойство с именем атрибута.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class RealtimeMonitoringCustomCounterLabelNameAttribute : RealtimeMonitoringMetadataBaseAttribute {
        protected override void WriteXmlInternal(XmlWriter writer) {}
    }
}
