using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// The exception that is thrown when there is an Infrastructure related communication error.<br/>
    /// Usually a ServerConnectionError or ConfigurationException.
    /// </summary>
    [Serializable]
    public class InfrastructureCommunicationException : Exception
    {
        //
        // For guidelines regarding the creation of new exception types, see
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconstandardexceptionclasses.asp
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="InfrastructureCommunicationException"/> class.
        /// </summary>
        public InfrastructureCommunicationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InfrastructureCommunicationException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InfrastructureCommunicationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InfrastructureCommunicationException"/> class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter
        /// is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public InfrastructureCommunicationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InfrastructureCommunicationException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The <paramref name="info"/> parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or <see cref="Exception.HResult"/> is zero (0).</exception>
        protected InfrastructureCommunicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
