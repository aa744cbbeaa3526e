/*
 * Tags a field or property with a fixed label value and writes it as the XML attribute "lbn"
 * through the overridden WriteXmlInternal hook. The constructor rejects blank names, so the
 * written value is never empty.
 */
using System;
using System.Diagnostics;
using System.Xml;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// (опциональный) Label на поле/свойстве.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    [DebuggerDisplay("CountersLabel={labelName}")]
    public sealed class RealtimeMonitoringCountersLabelAttribute : RealtimeMonitoringMetadataBaseAttribute {
        private readonly string labelName;
        /// <summary>
        /// Пометка поля/свойство с конкретным значением label.
        /// </summary>
        /// <param name="labelName"></param>
        public RealtimeMonitoringCountersLabelAttribute(string labelName) {
            // Null, empty or whitespace-only names throw ArgumentException before the field is
            // assigned.
            if(string.IsNullOrWhiteSpace(labelName))
                throw new ArgumentException("Value cannot be null or whitespace.", "labelName");
            this.labelName = labelName;
        }
        /// <summary>
        /// Конкретное значение label.
        /// </summary>
        public string LabelName { get { return labelName; } }
        /// <summary>
        /// Adds exactly one attribute to the element the writer currently has open.
        /// </summary>
        protected override void WriteXmlInternal(XmlWriter writer) {
            writer.WriteAttributeString("lbn", labelName);
        }
    }
}
