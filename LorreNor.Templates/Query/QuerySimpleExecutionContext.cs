using System;
using LorreNor.Shared;

namespace LorreNor.Templates.Query
{
    /// <summary>
    /// Execution context built straight from template addresses, without conditions entered by
    /// the user (the navigator's LoadAndExecute).
    /// </summary>
    [Serializable]
    public class QuerySimpleExecutionContext : QueryExecutionContext
    {
        public QuerySimpleExecutionContext(string queryAddress, string sites, string[] conditionAddresses, IDataContext parameters, bool bounded)
            : base(queryAddress, conditionAddresses, parameters)
        {
            Sites = sites;
            Bounded = bounded;
        }

        public string Sites { get; }

        public bool Bounded { get; }
    }
}
