using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LorreNor.Templates.Types
{
    /// <summary>
    /// Container of query templates; reportCode names the print form the query can feed (empty
    /// when the query has no report). QueryTemplate holds the templates, CurrentTemplate the one
    /// chosen.
    /// </summary>
    [Serializable]
    [XmlRoot("QueryTemplateContainer")]
    public class QueryTemplateContainerType : ITemplateContainerType
    {
        [XmlAttribute]
        public string reportCode;

        [XmlElement("QueryTemplate")]
        public List<QueryTemplateType> QueryTemplate { get; set; } = new List<QueryTemplateType>();

        [XmlAttribute] public string Version { get; set; }
        [XmlAttribute] public string Hash { get; set; }
        [XmlIgnore] public ITemplateType DefaultTemplate { get; set; }
        [XmlIgnore] public ITemplateType CurrentTemplate { get; set; }
        [XmlIgnore] public IList<ITemplateType> Templates { get; } = new List<ITemplateType>();

        [XmlIgnore] public ITemplateContainerType Owner { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlIgnore] public string Address { get; set; }
        [XmlIgnore] public string Path { get; set; }
    }

    /// <summary>
    /// A query template: the data source it reads (Source), the largest number of rows it returns
    /// (MaxRows, 0 for no limit) and its columns.
    /// </summary>
    [Serializable]
    public class QueryTemplateType : ITemplateType
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlAttribute] public string Source { get; set; }
        [XmlAttribute] public int MaxRows { get; set; }
        [XmlIgnore] public ITemplateContainerType Owner { get; set; }
        [XmlIgnore] public string Address { get; set; }
        [XmlIgnore] public string Path { get; set; }

        [XmlElement("Column")]
        public List<QueryTemplateColumnType> Column { get; set; } = new List<QueryTemplateColumnType>();
    }

    /// <summary>
    /// A column of a query: its name in the source, its template type name (int, string, date ...,
    /// see <see cref="TemplateTypeInfo.TryFromName"/>) and its caption.
    /// </summary>
    [Serializable]
    public class QueryTemplateColumnType
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Type { get; set; }
        [XmlAttribute] public string Caption { get; set; }
    }
}
