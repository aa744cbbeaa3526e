/*
 * An InvalidOperationException subtype whose constructors either take a message directly or build
 * it with String.Format from a format and arguments. The protected constructor restores an
 * instance during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.Shared
{
    [Serializable]
    public class ProviderCollectionIsFixedException : InvalidOperationException
    {
        public ProviderCollectionIsFixedException()
        {
        }

        public ProviderCollectionIsFixedException(string message)
            : base(message)
        {
        }

        public ProviderCollectionIsFixedException(string format, object arg)
            : base(String.Format(format, arg))
        {
        }

        /// <summary>
        /// A malformed format string makes String.Format throw FormatException instead of this
        /// exception being created.
        /// </summary>
        public ProviderCollectionIsFixedException(string format, params object[] args)
            : base(String.Format(format, args))
        {
        }

        public ProviderCollectionIsFixedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ProviderCollectionIsFixedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
