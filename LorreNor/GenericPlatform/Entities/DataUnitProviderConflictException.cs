/*
 * Provider-conflict error that derives from DataUnitException, so handlers catching the base type
 * also receive it. It can carry the provider instance context, but only code in the same assembly
 * can attach one, because those constructors are internal.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Ошибка конфликта провайдеров
    /// </summary>
    [Serializable]
    public class DataUnitProviderConflictException : DataUnitException
    {
        /// <summary>
        /// Контекст провайдера данных
        /// </summary>
        [NonSerialized]
        private readonly DataUnitProviderInstanceContext context;

        /// <summary>
        /// Leaves context null and keeps the default exception message.
        /// </summary>
        public DataUnitProviderConflictException() { }

        /// <summary>
        /// Конструктор ошибки конфликта провайдеров
        /// </summary>
        internal DataUnitProviderConflictException(DataUnitProviderInstanceContext context) : base("Возник конфликт провайдеров")
        {
            this.context = context;
        }

        /// <summary>
        /// Stores the context and keeps the underlying failure as InnerException under the fixed
        /// conflict message.
        /// </summary>
        internal DataUnitProviderConflictException(DataUnitProviderInstanceContext context, Exception inner) : base("Возник конфликт провайдеров", inner)
        {
            this.context = context;
        }

        /// <summary>
        /// The context field is marked NonSerialized, so an exception rebuilt through this
        /// constructor has a null context.
        /// </summary>
        protected DataUnitProviderConflictException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
