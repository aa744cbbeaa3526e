/*
 * Base type for result messages carrying an event type, a numeric code and string parameters. The
 * protected constructor gives an error-level message with code 0 and no parameters, which is also
 * what the shared UndefinedExecutionResultMessage instance holds; subclasses set the properties
 * through protected setters. Equality, which the array helpers use to skip duplicates, requires
 * the same runtime type, event type, code and element-wise equal parameters.
 */
using System;
using System.Diagnostics;

namespace LorreNor.Templates
{

    [Serializable]
    public class ExecutionResultMessage : IEquatable<ExecutionResultMessage>
    {
        protected const uint UndefinedErrorCode = 0;
        protected const string UndefinedErrorMessage = "Неустановленная ошибка.";

        public static readonly ExecutionResultMessage UndefinedExecutionResultMessage =
            new ExecutionResultMessage();

        protected static readonly string[] EmptyParameters = Array.Empty<string>();

        protected ExecutionResultMessage()
        {
            EventType = TraceEventType.Error;
            GlobalMessageCode = UndefinedErrorCode;
            Parameters = EmptyParameters;
        }

        public TraceEventType EventType { get; protected set; }

        public uint GlobalMessageCode { get; protected set; }

        public string[] Parameters { get; protected set; }

        public bool Equals(ExecutionResultMessage other)
        {
            if (other == null) return false;

            // Exact type match, so a subclass never equals its base even with equal fields.
            if (other.GetType() != GetType()) return false;
            if (EventType != other.EventType) return false;
            if (GlobalMessageCode != other.GlobalMessageCode) return false;

            // Two null parameter arrays count as equal; one null against an empty array does not.
            if (Parameters == null && other.Parameters == null) return true;
            if (Parameters == null) return false;
            if (other.Parameters == null) return false;

            if (Parameters.Length != other.Parameters.Length) return false;

            for (var i = 0; i < Parameters.Length; i++)
            {
                if (!string.Equals(Parameters[i], other.Parameters[i])) return false;
            }

            return true;
        }

        public override string ToString()
        {
            return UndefinedErrorMessage;
        }
    }

}
