/*
 * InvalidOperationException subtype with plain, formatted and inner-exception constructors, plus
 * the serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.Shared
{
    [Serializable]
    public class ReadOnlyException : InvalidOperationException
    {
        public ReadOnlyException()
        {
        }

        public ReadOnlyException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Example: ReadOnlyException("Item {0}", 5) gets the message "Item 5", formatted with the
        /// current culture.
        /// </summary>
        public ReadOnlyException(string format, object arg)
            : base(String.Format(format, arg))
        {
        }

        public ReadOnlyException(string format, params object[] args)
            : base(String.Format(format, args))
        {
        }

        public ReadOnlyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ReadOnlyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
