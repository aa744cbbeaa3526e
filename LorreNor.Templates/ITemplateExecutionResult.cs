/*
 * Result of running a template: a success flag, a result data context, and lists of messages and
 * exceptions that can be appended to after creation.
 */
using System;
using System.Collections.Generic;

using LorreNor.Shared;

namespace LorreNor.Templates
{

    public interface ITemplateExecutionResult
    {
        bool Success { get; }


        IDataContext ResultContext { get; }


        IList<ExecutionResultMessage> Messages { get; }


        IList<Exception> ExecutionExceptions { get; }


        void AddMessage(ExecutionResultMessage message);


        void AddException(Exception exception);
    }
}
