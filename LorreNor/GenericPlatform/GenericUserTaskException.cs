/*
 * A serializable exception that the task nodes' TryExecute methods return when no handler was
 * supplied or when a handler throws; the parameterless form supplies a fixed default message and
 * the other constructors forward to Exception.
 */
using System;
using System.Runtime.Serialization;
using LorreNor.Instrumentation;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Класс ошибки механизма задач.
    /// </summary>
    [Serializable]
    public class GenericUserTaskException : Exception
    {
        /// <summary>
        /// Only this constructor adds a message of its own; the others pass the caller's arguments
        /// through.
        /// </summary>
        public GenericUserTaskException() : base("Ошибка работы с элементами задач")
        { }
        public GenericUserTaskException(string message) : base(message)
        { }
        public GenericUserTaskException(string message, Exception innerException) : base(message, innerException)
        { }
        protected GenericUserTaskException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
