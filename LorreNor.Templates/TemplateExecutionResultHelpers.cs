/*
 * Null-tolerant extensions for inspecting a result's exceptions: HasExceptions tests for any, and
 * AggregateExceptions turns them into one exception.
 */
using System;

namespace LorreNor.Templates
{

    public static class TemplateExecutionResultHelpers
    {
        public static bool HasExceptions(this ITemplateExecutionResult result)
        {
            if (result == null) return false;

            return result.ExecutionExceptions != null && result.ExecutionExceptions.Count != 0;
        }

        public static Exception AggregateExceptions(this ITemplateExecutionResult result, string aggregateMessage = null)
        {
            if (result == null) return null;
            if (result.ExecutionExceptions == null || result.ExecutionExceptions.Count == 0) return null;
            // A single exception is returned as is, not wrapped, so it can be caught by its own
            // type; two or more become an AggregateException, which carries the message only when
            // it isn't blank.
            if (result.ExecutionExceptions.Count == 1) return result.ExecutionExceptions[0];

            return string.IsNullOrWhiteSpace(aggregateMessage)
                ? new AggregateException(result.ExecutionExceptions)
                : new AggregateException(aggregateMessage, result.ExecutionExceptions);
        }

    }

}
