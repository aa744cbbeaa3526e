/*
 * Marks a field or property as holding a timestamp; it has no settings, so its XML hook writes
 * nothing.
 */
using System;
using System.Xml;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// (опциональный) поле/свойство с меткой времени.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class RealtimeMonitoringCountersTimestampAttribute : RealtimeMonitoringMetadataBaseAttribute {
        protected override void WriteXmlInternal(XmlWriter writer) { }
    }
}
