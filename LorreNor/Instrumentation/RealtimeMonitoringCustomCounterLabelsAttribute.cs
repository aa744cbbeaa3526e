/*
 * Marks a field or property that defines labels; with no settings of its own, its XML hook leaves
 * the writer untouched.
 */
using System;
using System.Xml;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// Поле/свойство с defining'ом LABELs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class RealtimeMonitoringCustomCounterLabelsAttribute : RealtimeMonitoringMetadataBaseAttribute {
        protected override void WriteXmlInternal(XmlWriter writer) {}
    }
}
