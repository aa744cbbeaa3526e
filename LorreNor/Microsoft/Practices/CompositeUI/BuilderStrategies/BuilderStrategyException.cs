/*
 * Exception type for builder strategy failures, with the usual constructors: none, a message, a
 * message with an inner exception, and the protected serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace Microsoft.Practices.CompositeUI.BuilderStrategies
{
    [Serializable]
    public class BuilderStrategyException : Exception
    {
        public BuilderStrategyException()
        {
        }

        public BuilderStrategyException(string message) : base(message)
        {
        }

        public BuilderStrategyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Together with the Serializable attribute, this lets the exception be rebuilt when it is
        /// deserialized.
        /// </summary>
        protected BuilderStrategyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
