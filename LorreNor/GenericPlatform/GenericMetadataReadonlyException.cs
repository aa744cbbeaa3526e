/*
 * A serializable exception with no members of its own beyond the four usual constructors, each
 * handing its message, inner exception or serialized state unchanged to Exception, so it is
 * recognised only by its type.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Класс ошибки
    /// </summary>
    [Serializable]
    public class GenericMetadataReadonlyException : Exception
    {
        public GenericMetadataReadonlyException()
        { }
        public GenericMetadataReadonlyException(string message) : base(message)
        { }
        public GenericMetadataReadonlyException(string message, Exception inner) : base(message, inner)
        { }
        protected GenericMetadataReadonlyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
