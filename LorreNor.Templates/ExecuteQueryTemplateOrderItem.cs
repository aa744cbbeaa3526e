using System;
using System.Data;
using LorreNor.Templates.Query;

namespace LorreNor.Templates
{
    /// <summary>
    /// Order item that runs a query template on the engine. The engine fills Result with the
    /// returned rows and sets Bounded when the row count was cut at the template's limit.
    /// </summary>
    [Serializable]
    public class ExecuteQueryTemplateOrderItem : TemplateEngineOrderItem
    {
        public ExecuteQueryTemplateOrderItem(QueryExecutionContext executionContext)
        {
            if (executionContext == null)
                throw new ArgumentNullException(nameof(executionContext));
            ExecutionContext = executionContext;
        }

        public QueryExecutionContext ExecutionContext { get; }

        public DataTable Result { get; set; }

        public bool Bounded { get; set; }
    }
}
