/*
 * Builds a tree of monitoring items. A base class holds a name and a seal flag and writes each
 * item as an XML element with a "name" attribute, extra attributes, and then content supplied by
 * the subclass. Scalar items turn their value into invariant-culture text once, at creation.
 * Properties items keep ordered children, add up their lengths, seal them recursively and write
 * them as nested elements. A compare container groups left/right values into child properties
 * items named "left<>right".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Общая часть элементов мониторинга: имя и признак запечатывания.
    /// </summary>
    internal abstract class RealtimeMonitoringItemBase : IRealtimeMonitoringNamedItem
    {
        private string name;

        protected RealtimeMonitoringItemBase(string name)
        {
            // A null name is stored as an empty string, both here and in the setter.
            this.name = name ?? string.Empty;
        }

        public string Name
        {
            get { return name; }
            set
            {
                // Once an item is sealed it cannot be renamed; this throws instead.
                if (IsSealed)
                    throw new InvalidOperationException("Элемент мониторинга [" + name + "] запечатан.");
                name = value ?? string.Empty;
            }
        }

        public bool IsSealed { get; private set; }

        public abstract long Len { get; }

        public void WriteXml(XmlWriter stream)
        {
            WriteXml(stream, new KeyValuePair<string, string>[0]);
        }

        public void WriteXml(XmlWriter stream, params KeyValuePair<string, string>[] attributes)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            // The order matters: XmlWriter needs attributes before any child content, so
            // subclasses can still write attributes at the start of WriteContent.
            stream.WriteStartElement(ElementName);
            stream.WriteAttributeString("name", name);
            if (attributes != null)
                foreach (var attribute in attributes)
                    stream.WriteAttributeString(attribute.Key, attribute.Value);
            WriteContent(stream);
            stream.WriteEndElement();
        }

        /// <summary>
        /// The base version only sets the flag; RealtimeMonitoringPropertiesItem overrides it to
        /// seal its children as well.
        /// </summary>
        public virtual void Seal()
        {
            IsSealed = true;
        }

        protected abstract string ElementName { get; }

        protected abstract void WriteContent(XmlWriter stream);

        protected void CheckNotSealed()
        {
            if (IsSealed)
                throw new InvalidOperationException("Элемент мониторинга [" + name + "] запечатан.");
        }
    }

    /// <summary>
    /// Скалярное значение мониторинга (снимок значения на момент создания).
    /// </summary>
    internal sealed class RealtimeMonitoringScalarItem : RealtimeMonitoringItemBase, IRealtimeMonitoringScalarItem
    {
        private readonly string text;

        public RealtimeMonitoringScalarItem(string name, object value)
            : base(name)
        {
            Value = value;
            // The text is computed once, so later changes to a mutable value are not reflected in
            // Text or Len, even though Value still refers to the same object.
            text = FormatValue(value);
        }

        public object Value { get; }

        public string Text
        {
            get { return text; }
        }

        public override long Len
        {
            // Len counts the characters of the formatted text.
            get { return text.Length; }
        }

        protected override string ElementName
        {
            get { return "value"; }
        }

        protected override void WriteContent(XmlWriter stream)
        {
            stream.WriteString(text);
        }

        public override string ToString()
        {
            return Name + "=" + text;
        }

        internal static string FormatValue(object value)
        {
            // Null gives an empty string. IFormattable is checked before IEnumerable, so numbers
            // and dates use the invariant culture; for example, 1.5 gives "1.5" under any current
            // culture.
            if (value == null)
                return string.Empty;
            var formattable = value as IFormattable;
            if (formattable != null)
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            var enumerable = value as IEnumerable;
            // A string is excluded here and falls through to ToString. Other sequences are
            // formatted element by element, recursively; for example, {1, {2, 3}} gives "[1, [2,
            // 3]]".
            if (enumerable != null && !(value is string))
            {
                var parts = new List<string>();
                foreach (var item in enumerable)
                    parts.Add(FormatValue(item));
                return "[" + string.Join(", ", parts) + "]";
            }
            return value.ToString();
        }
    }

    /// <summary>
    /// Набор именованных элементов (контрольная точка, детальная информация).
    /// </summary>
    internal class RealtimeMonitoringPropertiesItem : RealtimeMonitoringItemBase, IRealtimeMonitoringPropertiesItem
    {
        /// <summary>
        /// Children are kept in the order they were added; the XML and ToString output follow that
        /// order.
        /// </summary>
        private readonly List<IRealtimeMonitoringNamedItem> items = new List<IRealtimeMonitoringNamedItem>();

        public RealtimeMonitoringPropertiesItem(string name, string description)
            : base(name)
        {
            Description = description;
            // Local time at creation, not at writing.
            Time = DateTime.Now;
        }

        public string Description { get; }

        public DateTime Time { get; }

        public System.Diagnostics.TraceEventType? EventType { get; set; }

        public override long Len
        {
            get
            {
                // Only the children's lengths are summed; the name and description do not count,
                // and an empty item gives 0.
                long len = 0;
                foreach (var item in items)
                    len += item.Len;
                return len;
            }
        }

        public void Add(IRealtimeMonitoringNamedItem snapshot)
        {
            if (snapshot == null)
                throw new ArgumentNullException(nameof(snapshot));
            // A null snapshot is rejected before the seal check; a sealed item then rejects any
            // addition.
            CheckNotSealed();
            items.Add(snapshot);
        }

        public IEnumerator<IRealtimeMonitoringNamedItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override void Seal()
        {
            // Sealing recurses, so a sealed checkpoint also locks every nested item against
            // renaming and adding.
            base.Seal();
            foreach (var item in items)
                item.Seal();
        }

        protected override string ElementName
        {
            get { return "properties"; }
        }

        protected override void WriteContent(XmlWriter stream)
        {
            // These attributes must come before the child elements written below, because
            // XmlWriter does not accept attributes after content.
            if (!string.IsNullOrEmpty(Description))
                stream.WriteAttributeString("description", Description);
            if (EventType.HasValue)
                stream.WriteAttributeString("eventType", EventType.Value.ToString());
            foreach (var item in items)
                item.WriteXml(stream);
        }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var item in items)
                parts.Add(item.ToString());
            // For example, name "Load", description "db" and children a=1 and b=2 give "Load (db):
            // a=1; b=2".
            var head = string.IsNullOrEmpty(Description) ? Name : Name + " (" + Description + ")";
            return parts.Count == 0 ? head : head + ": " + string.Join("; ", parts);
        }
    }

    /// <summary>
    /// Контейнер пар сравниваемых значений.
    /// </summary>
    internal sealed class RealtimeMonitoringCompareContainer : RealtimeMonitoringPropertiesItem, IRealtimeMonitoringCompareContainer
    {
        public RealtimeMonitoringCompareContainer(string name, string description)
            : base(name, description)
        {
        }

        public void Add(IRealtimeMonitoringNamedItem left, IRealtimeMonitoringNamedItem right)
        {
            // A missing side adds an empty name; for example, left "Old" and right null give a
            // pair named "Old<>".
            var pair = new RealtimeMonitoringPropertiesItem((left != null ? left.Name : string.Empty) + "<>" + (right != null ? right.Name : string.Empty), null);
            if (left != null)
                pair.Add(left);
            if (right != null)
                pair.Add(right);
            // Uses the inherited single-item Add, so a sealed container rejects the pair here,
            // after the pair has been built.
            Add(pair);
        }
    }
}
