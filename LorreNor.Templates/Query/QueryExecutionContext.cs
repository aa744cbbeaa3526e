using System;
using LorreNor.Shared;
using LorreNor.Templates.Types;

namespace LorreNor.Templates.Query
{
    /// <summary>
    /// What a query template is executed with: the query template address, the addresses of the
    /// condition templates applied to it, the parameter values and, when the user set them, the
    /// conditions themselves.
    /// </summary>
    [Serializable]
    public class QueryExecutionContext
    {
        public QueryExecutionContext(string queryAddress, string[] conditionAddresses, IDataContext parameters)
        {
            if (string.IsNullOrEmpty(queryAddress))
                throw new ArgumentNullException(nameof(queryAddress));
            QueryAddress = queryAddress;
            ConditionAddresses = conditionAddresses ?? new string[0];
            Parameters = parameters;
        }

        public string QueryAddress { get; }

        public string[] ConditionAddresses { get; }

        /// <summary>Parameter values of the query, or null.</summary>
        public IDataContext Parameters { get; }

        /// <summary>
        /// The conditions the user set (a condition template filled with the chosen operators, values,
        /// sort orders and functions), or null: the defaults of the condition templates then apply.
        /// </summary>
        public QueryConditionTemplateType Conditions { get; set; }
    }
}
