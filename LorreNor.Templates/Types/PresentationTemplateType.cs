using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LorreNor.Templates.Types
{
    /// <summary>
    /// A presentation template: the columns (headers) of the data grid and the references that link
    /// a column to another query.
    /// </summary>
    [Serializable]
    public class PresentationTemplateType : ITemplateType
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlIgnore] public ITemplateContainerType Owner { get; set; }
        [XmlIgnore] public string Address { get; set; }
        [XmlIgnore] public string Path { get; set; }

        [XmlElement("Header")]
        public List<HeaderType> Header { get; set; } = new List<HeaderType>();

        [XmlElement("Reference")]
        public List<ReferenceType> Reference { get; set; } = new List<ReferenceType>();
    }

    /// <summary>
    /// A grid column: data column name, caption and tooltip, display format, position in the
    /// header rows, conditional cell appearances, and an optional reference.
    /// </summary>
    [Serializable]
    public class HeaderType
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Caption { get; set; }
        [XmlAttribute] public string TooltipText { get; set; }
        [XmlAttribute] public string Format { get; set; }
        [XmlAttribute] public string ReferenceName { get; set; }
        [XmlAttribute] public int Row { get; set; }
        [XmlAttribute] public bool ShowInHeadline { get; set; }

        [XmlElement("Appearance")]
        public List<HeaderAppearanceType> Appearance { get; set; } = new List<HeaderAppearanceType>();
    }

    /// <summary>
    /// A conditional appearance of a column's cells: when the cell value compares to <see cref="Value"/>
    /// by <see cref="ConditionOperator"/> (an Infragistics ConditionOperator value), the cell shows
    /// the image and background colour; the caption explains it in the tooltip.
    /// </summary>
    [Serializable]
    public class HeaderAppearanceType
    {
        [XmlAttribute] public int ConditionOperator { get; set; }
        [XmlAttribute] public string Value { get; set; }
        [XmlAttribute] public string Caption { get; set; }
        [XmlAttribute] public string ImageName { get; set; }
        [XmlAttribute] public string ResourceManagerName { get; set; }
        [XmlAttribute] public string BackColor { get; set; }
    }

    /// <summary>
    /// A reference: the query (by address, on the given sites) whose ReferenceColumn matches the
    /// value of this template's DataColumn.
    /// </summary>
    [Serializable]
    public class ReferenceType
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string ReferenceAddress { get; set; }
        [XmlAttribute] public string DataColumn { get; set; }
        [XmlAttribute] public string ReferenceColumn { get; set; }
        [XmlAttribute] public string Sites { get; set; }
    }
}
