using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LorreNor.Navigator;

namespace LorreNor.Templates.Types
{
    /// <summary>
    /// Container of condition templates (the conditions a user may set on a query); QueryConditionTemplate
    /// holds the templates, CurrentTemplate the one chosen.
    /// </summary>
    [Serializable]
    [XmlRoot("QueryConditionTemplateContainer")]
    public class QueryConditionTemplateContainerType : ITemplateContainerType
    {
        [XmlElement("QueryConditionTemplate")]
        public List<QueryConditionTemplateType> QueryConditionTemplate { get; set; } = new List<QueryConditionTemplateType>();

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
    /// A condition template: its patterns (one condition on one query column each) and its plans
    /// (named sets of patterns the user switches between). Filled with the user's choices, the same
    /// type travels in <see cref="Query.QueryExecutionContext.Conditions"/>.
    /// </summary>
    [Serializable]
    public class QueryConditionTemplateType : ITemplateType
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlIgnore] public ITemplateContainerType Owner { get; set; }
        [XmlIgnore] public string Address { get; set; }
        [XmlIgnore] public string Path { get; set; }

        [XmlElement("Pattern")]
        public List<QueryConditionTemplatePattern> Pattern { get; set; } = new List<QueryConditionTemplatePattern>();

        [XmlElement("Plan")]
        public List<QueryConditionTemplatePlanType> Plan { get; set; } = new List<QueryConditionTemplatePlanType>();

        /// <summary>
        /// The patterns a plan shows: with Replace its own, with Extend also those no plan names;
        /// without a plan (null), every pattern.
        /// </summary>
        public IEnumerable<QueryConditionTemplatePattern> GetPlanPatterns(QueryConditionTemplatePlanType plan)
        {
            if (plan == null)
                return Pattern;
            return Pattern.Where(p => plan.Pattern.Contains(p.Name)
                                      || plan.ExtendMode == QueryConditionTemplatePlanTypeExtendMode.Extend && !Plan.Any(other => other.Pattern.Contains(p.Name)));
        }
    }

    /// <summary>
    /// One condition on the query column <see cref="Column"/>: the operators and group functions it
    /// offers, and the operator, values, sort order and function it starts with (or, filled, that the
    /// user chose). A pattern without the "none" operator must be set.
    /// </summary>
    [Serializable]
    public class QueryConditionTemplatePattern
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Column { get; set; }
        [XmlAttribute] public string UfName { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlAttribute] public bool Hidden { get; set; }
        [XmlAttribute] public QueryConditionTemplatePatternShareMode ShareMode { get; set; }
        [XmlAttribute] public string WhereOperator { get; set; }
        [XmlAttribute] public string GroupFunction { get; set; }
        [XmlAttribute] public string SortOrder { get; set; }
        /// <summary>Address of the template of the user lists that may be bound to the column, or null.</summary>
        [XmlAttribute] public string ListTemplateAddress { get; set; }

        [XmlElement("Operator")]
        public List<QueryConditionTemplateOperationType> Operator { get; set; } = new List<QueryConditionTemplateOperationType>();

        [XmlElement("Function")]
        public List<QueryConditionTemplateOperationType> Function { get; set; } = new List<QueryConditionTemplateOperationType>();

        [XmlElement("Value")]
        public List<string> Value { get; set; } = new List<string>();
    }

    /// <summary>
    /// An operator or group function: id (the engine knows it by this), caption, image key, how many
    /// values it takes (MaxOccurs -1: any number), the pattern each value must match and whether the
    /// security policy lets it run.
    /// </summary>
    [Serializable]
    public class QueryConditionTemplateOperationType
    {
        [XmlAttribute] public string Id { get; set; }
        [XmlAttribute] public string Caption { get; set; }
        [XmlAttribute] public string Image { get; set; }
        [XmlAttribute] public int MinOccurs { get; set; }
        [XmlAttribute] public int MaxOccurs { get; set; }
        [XmlAttribute] public string Pattern { get; set; }
        [XmlAttribute] public OperatorPermission Permission { get; set; }
    }

    /// <summary>A plan: a named set of patterns, by name.</summary>
    [Serializable]
    public class QueryConditionTemplatePlanType
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string DisplayName { get; set; }
        [XmlAttribute] public string Description { get; set; }
        [XmlAttribute] public QueryConditionTemplatePlanTypeExtendMode ExtendMode { get; set; }

        [XmlElement("Pattern")]
        public List<string> Pattern { get; set; } = new List<string>();
    }

    /// <summary>How a condition plan extends the conditions shown before it is chosen.</summary>
    public enum QueryConditionTemplatePlanTypeExtendMode
    {
        /// <summary>The plan's patterns replace the shown ones.</summary>
        Replace,
        /// <summary>The plan's patterns are added to the shown ones.</summary>
        Extend
    }

    /// <summary>Whether a condition pattern is shared between the plans that name it.</summary>
    public enum QueryConditionTemplatePatternShareMode
    {
        /// <summary>Each plan keeps its own values of the pattern.</summary>
        None,
        /// <summary>All plans share the pattern's values.</summary>
        Shared
    }
}
