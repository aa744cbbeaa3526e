using System;
using System.Runtime.Serialization;

namespace LorreNor.Uc.Infrastructure.Library.EntityTranslators
{
    /// <summary>
    /// No translator can translate the value to the type asked for.
    /// </summary>
    [Serializable]
    public class EntityTranslatorException : Exception
    {
        public EntityTranslatorException()
        {
        }

        public EntityTranslatorException(string message)
            : base(message)
        {
        }

        public EntityTranslatorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected EntityTranslatorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
