using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// The exception that is thrown when there is a communication error in the Generic Platform.<br/>
    /// Usually a NetworkConfigurationError, ServerCommunicationFailure or ServerAuthenticationFailure.
    /// </summary>
    [Serializable]
    public class GenericCommunicationException : LorreNor.Communication.CommunicationException
    {
        //
        // For guidelines regarding the creation of new exception types, see
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconstandardexceptionclasses.asp
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericCommunicationException"/> class.
        /// </summary>
        public GenericCommunicationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericCommunicationException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public GenericCommunicationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericCommunicationException"/> class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter
        /// is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public GenericCommunicationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericCommunicationException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected GenericCommunicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
