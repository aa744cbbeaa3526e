/*
 * Derives from InvalidOperationException and offers the usual message and inner-exception
 * constructors, plus format-and-argument constructors that run String.Format. The protected
 * constructor supports deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.Shared
{
    [Serializable]
    public class ProviderCollectionIsRemovedException : InvalidOperationException
    {
        public ProviderCollectionIsRemovedException()
        {
        }

        public ProviderCollectionIsRemovedException(string message)
            : base(message)
        {
        }

        public ProviderCollectionIsRemovedException(string format, object arg)
            : base(String.Format(format, arg))
        {
        }

        public ProviderCollectionIsRemovedException(string format, params object[] args)
            : base(String.Format(format, args))
        {
        }

        /// <summary>
        /// An Exception as the second argument binds to this constructor rather than the format
        /// overload, because Exception is more specific than object.
        /// </summary>
        public ProviderCollectionIsRemovedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ProviderCollectionIsRemovedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
