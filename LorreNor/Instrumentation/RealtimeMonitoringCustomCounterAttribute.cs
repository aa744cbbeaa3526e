using System;
using System.Xml;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// Тип атрибут на типе, представляющий объявление COUNTER'а.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
    public sealed class RealtimeMonitoringCustomCounterAttribute : RealtimeMonitoringMetadataBaseAttribute {
        /// <summary>
        /// Writes no XML attributes; applying it to a class or struct is what declares the COUNTER
        /// type.
        /// </summary>
        protected override void WriteXmlInternal(XmlWriter writer) {}
    }
}
