using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// The exception that is thrown when a module or service need to be taken out of service pending an update.
    /// </summary>
    [Serializable]
    public class OutOfServiceException : Exception
    {
        //
        // For guidelines regarding the creation of new exception types, see
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconerrorraisinghandlingguidelines.asp
        // and
        //    http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconstandardexceptionclasses.asp
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="OutOfServiceException"/> class.
        /// </summary>
        public OutOfServiceException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutOfServiceException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public OutOfServiceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutOfServiceException"/> class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter
        /// is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public OutOfServiceException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutOfServiceException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected OutOfServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
