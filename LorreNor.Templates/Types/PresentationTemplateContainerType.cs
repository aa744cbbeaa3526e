/*
 * Holds presentation templates for XML serialization: only the attributed members and the
 * PresentationTemplate list are written and read, so every XmlIgnore member keeps its default
 * after loading.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LorreNor.Templates.Types
{
    /// <summary>
    /// Container of presentation templates as the engine returns it: PresentationTemplate holds
    /// the templates themselves, CurrentTemplate the one chosen (or null).
    /// </summary>
    [Serializable]
    [XmlRoot("PresentationTemplateContainer")]
    public class PresentationTemplateContainerType : ITemplateContainerType
    {
        /// <summary>
        /// Each PresentationTemplate element sits straight under the root, with no wrapping
        /// element.
        /// </summary>
        [XmlElement("PresentationTemplate")]
        public List<PresentationTemplateType> PresentationTemplate { get; set; } = new List<PresentationTemplateType>();

        [XmlAttribute] public string Version { get; set; }
        [XmlAttribute] public string Hash { get; set; }
        [XmlIgnore] public ITemplateType DefaultTemplate { get; set; }
        [XmlIgnore] public ITemplateType CurrentTemplate { get; set; }
        /// <summary>
        /// Get-only and separate from PresentationTemplate: filling one leaves the other unchanged,
        /// and after loading it is empty.
        /// </summary>
        [XmlIgnore] public IList<ITemplateType> Templates { get; } = new List<ITemplateType>();

        [XmlIgnore] public ITemplateContainerType Owner { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlIgnore] public string Address { get; set; }
        [XmlIgnore] public string Path { get; set; }
    }
}
