using System;
using System.Collections.Generic;

namespace LorreNor.Templates.Types
{
    /// <summary>
    /// Container of query templates; reportCode names the print form the query can feed (empty
    /// when the query has no report).
    /// </summary>
    [Serializable]
    public class QueryTemplateContainerType : ITemplateContainerType
    {
        public string reportCode;

        public string Version { get; set; }
        public string Hash { get; set; }
        public ITemplateType DefaultTemplate { get; set; }
        public ITemplateType CurrentTemplate { get; set; }
        public IList<ITemplateType> Templates { get; } = new List<ITemplateType>();

        public ITemplateContainerType Owner { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Path { get; set; }
    }
}
