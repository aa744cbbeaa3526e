using System;

namespace LorreNor.Uc.Infrastructure.Library.EntityTranslators
{
    /// <summary>
    /// Base class for all entity translators which simply map one entity to another. Mapping is in both directions
    /// </summary>
    public abstract class FlexibleEntityMapperTranslator<TBusinessEntity, TServiceEntity> : EntityMapperTranslator<TBusinessEntity, TServiceEntity>
    {
        /// <summary>
        /// Accepts any source assignable to the expected type, such as a List where an IList is
        /// expected. The target type must still match exactly.
        /// </summary>
        public override bool CanTranslate(Type targetType, Type sourceType)
        {
            if (targetType == typeof(TBusinessEntity) && typeof(TServiceEntity).IsAssignableFrom(sourceType))
                return true;
            if (targetType == typeof(TServiceEntity) && typeof(TBusinessEntity).IsAssignableFrom(sourceType))
                return true;

            return false;
        }
    }
}
