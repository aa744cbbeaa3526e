/*
 * Request-processing error that derives directly from Exception, not DataUnitException, so
 * handlers catching DataUnitException do not catch it.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Ошибка обработки запросов
    /// </summary>
    [Serializable]
    public class DataUnitProviderExecuteException : Exception
    {
        public DataUnitProviderExecuteException() { }

        public DataUnitProviderExecuteException(string message) : base(message) { }

        /// <summary>
        /// Keeps the underlying failure as InnerException.
        /// </summary>
        public DataUnitProviderExecuteException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Restores the message and inner exception during deserialization.
        /// </summary>
        protected DataUnitProviderExecuteException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
