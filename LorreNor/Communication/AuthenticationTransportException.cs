/*
 * Exception for authentication failures at the transport layer; it adds no members and passes each
 * constructor's arguments straight to TransportException, including the serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.Communication
{

    [Serializable]
    public class AuthenticationTransportException : TransportException
    {
        public AuthenticationTransportException()
        {
        }
      
        public AuthenticationTransportException(string message) : base(message)
        {
        }

        public AuthenticationTransportException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets serialized instances be rebuilt; all state is restored by the base.
        /// </summary>
        protected AuthenticationTransportException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
