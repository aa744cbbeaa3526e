/*
 * Tree node for one XML element, carrying its ElementInfo and collecting the child handlers,
 * fragment adapters and element builders registered for it, plus the confirmed builder and the
 * inner XML once known.
 */
using System.Collections.Generic;

namespace LanneTra.Configuration.FileLoader
{
    using System.Diagnostics;
    using System.Xml;

    [DebuggerDisplay("{ElementInfo}/")]
    internal class ElementContext : Node
    {
        public readonly ElementInfo ElementInfo;
        public readonly ElementContext ParentElement;
        public readonly List<ChildHandlerAdapter> ChildHandlers;
        /// <summary>
        /// FactoryAdapter implements IEquatable, so the default dictionary comparer uses its Equals
        /// and cached hash, and adapters over the same delegates share one entry.
        /// </summary>
        public readonly Dictionary<FactoryAdapter, FragmentAdapter> FragmentAdapters;
        public readonly List<ElementBuilder> ElementBuilders;

        public ElementBuilder ConfirmedElementBuilder;
        public string InnerXml;

        public ElementContext(IXmlLineInfo xmlLineInfo, ElementInfo elementInfo, Node parent, int id)
            : base(xmlLineInfo, parent, id)
        {
            // Null when there is no parent node or the parent is not an ElementContext.
            ParentElement = parent as ElementContext;
            ElementInfo = elementInfo;
            ChildHandlers = new List<ChildHandlerAdapter>();
            FragmentAdapters = new Dictionary<FactoryAdapter, FragmentAdapter>();
            ElementBuilders = new List<ElementBuilder>();
        }

        public override string Name
        {
            get { return ElementInfo.Name.LocalName; }
        }
    }
}
