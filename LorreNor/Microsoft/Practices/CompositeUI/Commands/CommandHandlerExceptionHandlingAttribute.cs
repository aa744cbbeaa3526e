/*
 * Carries per-exception-type settings: a priority, a handled flag, an optional user message and an
 * optional policy address. It can be applied many times to a class or a method.
 */
namespace Microsoft.Practices.CompositeUI.Commands
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class CommandHandlerExceptionHandlingAttribute : Attribute
    {
        public CommandHandlerExceptionHandlingAttribute(int priority, Type exceptionType, bool handled)
        {
            Priority = priority;
            this.ExceptionType = exceptionType;
            Handled = handled;
        }

        public CommandHandlerExceptionHandlingAttribute(int priority, Type exceptionType, string userMessage, bool handled)
        {
            Priority = priority;
            this.ExceptionType = exceptionType;
            UserMessage = userMessage;
            Handled = handled;
        }

        /// <summary>
        /// This overload leaves Handled at its default of false; the other two leave PolicyAddress
        /// null.
        /// </summary>
        public CommandHandlerExceptionHandlingAttribute(int priority, Type exceptionType, string userMessage, string policyAddress)
        {
            Priority = priority;
            this.ExceptionType = exceptionType;
            UserMessage = userMessage;
            PolicyAddress = policyAddress;
        }

        public int Priority {get;set;}
        public Type ExceptionType { get; set; }
        public bool Handled {get;set;}
        public string UserMessage {get;set;}

        public string PolicyAddress {get;set;}

        /// <summary>
        /// No constructor sets this, so it can only be given as a named argument where the
        /// attribute is applied; otherwise it is false.
        /// </summary>
        public bool LookupTypeInInnerExceptions {get;set;}

    }
}
