/*
 * A serializable exception that adds no members of its own: its four constructors pass a message,
 * an inner exception or serialized state straight to Exception, so callers can tell it apart only
 * by its type.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Класс ошибки
    /// </summary>
    [Serializable]
    public class GenericMetadataDuplicateException : Exception
    {
        public GenericMetadataDuplicateException()
        { }
        public GenericMetadataDuplicateException(string message) : base(message)
        { }
        public GenericMetadataDuplicateException(string message, Exception inner) : base(message, inner)
        { }
        protected GenericMetadataDuplicateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
