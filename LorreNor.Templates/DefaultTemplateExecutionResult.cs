/*
 * Collects the outcome of a template run: a success flag and result context fixed at construction,
 * plus messages and exceptions appended later. Both lists are created lazily on first add, and the
 * getters wrap whatever list exists, or a shared empty array, in a read-only view, so callers
 * cannot add through them. Exceptions are not serialized, so after deserialization
 * ExecutionExceptions reads empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorreNor.Shared;

namespace LorreNor.Templates
{

    [Serializable]
    public sealed class DefaultTemplateExecutionResult : ITemplateExecutionResult
    {
        [NonSerialized]
        private List<Exception> exceptions;

        private List<ExecutionResultMessage> messages;
        /// <summary>
        /// Shared empty fallbacks; they are only ever handed out wrapped read-only, so no caller
        /// can alter them.
        /// </summary>
        private static readonly IList<ExecutionResultMessage> NullMessages = new ExecutionResultMessage[0];
        private static readonly IList<Exception> NullExceptions = new Exception[0];

        public DefaultTemplateExecutionResult(IDataContext resultContext, bool success = true)
        {
            Success = success;
            ResultContext = resultContext;
        }

        public DefaultTemplateExecutionResult(IDataContext resultContext, bool success, params Exception[] exceptions)
        {
            Success = success;
            ResultContext = resultContext;

            // A null params array, passed explicitly, yields an empty list instead of throwing.
            this.exceptions = new List<Exception>(exceptions ?? NullExceptions);
        }

        public bool Success { get; private set; }

        public IDataContext ResultContext { get; private set; }

        public IList<ExecutionResultMessage> Messages
        {
            get
            {
                var source = messages;

                // The wrapper is a live view over the list, so later AddMessage calls show through
                // it; but a wrapper taken while the field was null sits over NullMessages and
                // stays empty.
                return new ReadOnlyCollection<ExecutionResultMessage>(source ?? NullMessages);
            }
        }

        public IList<Exception> ExecutionExceptions
        {
            get
            {
                var source = exceptions;

                return new ReadOnlyCollection<Exception>(source ?? NullExceptions);
            }
        }

        public void AddMessage(ExecutionResultMessage message)
        {
            messages = messages ?? new List<ExecutionResultMessage>();

            // A null message is stored as the shared undefined message rather than rejected,
            // unlike AddException.
            messages.Add(message ?? ExecutionResultMessage.UndefinedExecutionResultMessage);
        }

        public void AddException(Exception exception)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));

            exceptions = exceptions ?? new List<Exception>();
            exceptions.Add(exception);
        }
    }

}
