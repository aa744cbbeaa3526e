/*
 * Defines the exception type for configuration errors, with the usual four constructors: none, a
 * message, a message with an inner exception, and one for serialization.
 */
using System;
using System.Runtime.Serialization;
namespace LanneTra.Configuration
{
    /// <summary>
    /// Represents a configuration error.
    /// </summary>
    [Serializable]
    public class ConfigurationException : Exception
    {

        public ConfigurationException()
        {
        }

        public ConfigurationException(string message)
          : base(message)
        {
        }

        public ConfigurationException(string message, Exception inner)
          : base(message, inner)
        {
        }

        /// <summary>
        /// Lets serialization rebuild the exception, which the Serializable attribute above
        /// requires.
        /// </summary>
        protected ConfigurationException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }
}
