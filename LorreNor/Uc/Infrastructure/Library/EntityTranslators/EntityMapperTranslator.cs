using System;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.EntityTranslators
{
    /// <summary>
    /// Base class for all entity translators which simply map one entity to another. Mapping is in both directions
    /// </summary>
    public abstract class EntityMapperTranslator<TBusinessEntity, TServiceEntity> : BaseTranslator
    {
        /// <summary>
        /// This method performs the translation from a business entity to a service entity
        /// </summary>
        protected abstract TServiceEntity BusinessToService(IEntityTranslatorService service,
            TBusinessEntity value);

        /// <summary>
        /// This method performs the translation from a service entity to a business entity
        /// </summary>
        protected abstract TBusinessEntity ServiceToBusiness(IEntityTranslatorService service,
            TServiceEntity value);

        /// <summary>
        /// Only the exact type pair matches in either direction; a derived source type is rejected.
        /// </summary>
        public override bool CanTranslate(Type targetType, Type sourceType)
        {
            if (targetType == typeof(TBusinessEntity) && sourceType == typeof(TServiceEntity))
                return true;
            if (targetType == typeof(TServiceEntity) && sourceType == typeof(TBusinessEntity))
                return true;

            return false;
        }

        /// <summary>
        /// The direction is chosen from the target type alone, and the source is then cast. A
        /// mismatched source throws InvalidCastException. If both type parameters are the same
        /// type, ServiceToBusiness always wins.
        /// </summary>
        public override object Translate(IEntityTranslatorService service, Type targetType, object source)
        {
            if (targetType == typeof(TBusinessEntity))
                return ServiceToBusiness(service, (TServiceEntity)source);
            if (targetType == typeof(TServiceEntity))
                return BusinessToService(service, (TBusinessEntity)source);

            // Reached only when the target is neither of the two mapped types.
            throw new EntityTranslatorException();
        }
    }
}
