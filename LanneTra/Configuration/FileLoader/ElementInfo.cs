/*
 * Immutable name and attribute map of one XML element, with attributes keyed by XmlElementName;
 * only this assembly can fill it, because the constructor is internal.
 */
using System.Collections.Generic;

namespace LanneTra.Configuration.FileLoader
{
    using System.Diagnostics;

    [DebuggerDisplay("{Name}")]
    public readonly struct ElementInfo
    {
        public readonly XmlElementName Name;

        public readonly IReadOnlyDictionary<XmlElementName, string> Attributes;

        internal ElementInfo(XmlElementName name,
                               IReadOnlyDictionary<XmlElementName, string> attributes)
        {
            Name = name;
            Attributes = attributes;
        }
    }
}
