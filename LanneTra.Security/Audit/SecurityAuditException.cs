/*
 * Exception subclass that adds no state of its own, carrying only the message and optional inner
 * exception the base class already holds.
 */
using System;
using System.Runtime.Serialization;

namespace LanneTra.Security.Audit
{
    [Serializable]
    public class SecurityAuditException: Exception
    {
        public SecurityAuditException()
        {
        }

        public SecurityAuditException(string message) : base(message)
        {
        }

        public SecurityAuditException(string message, Exception inner): base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data; the base constructor restores the message
        /// and inner exception.
        /// </summary>
        protected SecurityAuditException(
            SerializationInfo info, 
            StreamingContext context) : base(info, context)
        {
        }
    }
}
