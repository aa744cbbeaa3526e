/*
 * Exception deriving directly from Exception, unrelated to DataUnitException and to
 * System.NotImplementedException, so catching either of those does not catch it.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform.Entities
{
    [Serializable]
    public class DataUnitProviderNotImplementedException : Exception
    {
        public DataUnitProviderNotImplementedException() { }

        public DataUnitProviderNotImplementedException(string message) : base(message) { }

        public DataUnitProviderNotImplementedException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Restores the base state during deserialization, and the type adds no fields of its own.
        /// </summary>
        protected DataUnitProviderNotImplementedException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
