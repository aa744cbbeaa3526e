/*
 * Base exception for data-unit errors. It offers the usual constructors: empty, message, message
 * with inner exception, and a protected one for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Ошибка работы с вычислительным блоком
    /// </summary>
    [Serializable]
    public class DataUnitException : Exception
    {
        public DataUnitException() { }

        public DataUnitException(string message) : base(message) { }

        public DataUnitException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Rebuilds the message and inner exception from serialized data, and derived exceptions
        /// chain to it.
        /// </summary>
        protected DataUnitException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
