/*
 * Bridges the generic IEntityTranslator methods to two abstract non-generic methods that take
 * System.Type values, so a subclass implements each check and translation once. The generic
 * Translate casts the returned object to TTarget, which throws InvalidCastException if a subclass
 * returns another type.
 */
using System;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.EntityTranslators
{
    public abstract class BaseTranslator : IEntityTranslator
    {
        #region IEntityTranslator Members

        bool IEntityTranslator.CanTranslate<TTarget, TSource>()
        {
            return CanTranslate(typeof(TTarget), typeof(TSource));
        }


        TTarget IEntityTranslator.Translate<TTarget>(IEntityTranslatorService service, object source)
        {
            return (TTarget)Translate(service, typeof(TTarget), source);
        }

        #endregion

        public abstract bool CanTranslate(Type targetType, Type sourceType);
        public abstract object Translate(IEntityTranslatorService service, Type targetType, object source);
    }
}
