using System;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
    /// <summary>
    /// Translates entities between two types (a business entity and a service entity).
    /// </summary>
    public interface IEntityTranslator
    {
        bool CanTranslate(Type targetType, Type sourceType);
        bool CanTranslate<TTarget, TSource>();
        object Translate(IEntityTranslatorService service, Type targetType, object source);
        TTarget Translate<TTarget>(IEntityTranslatorService service, object source);
    }

    /// <summary>
    /// Holds the entity translators and picks the one that can translate a value to the type asked
    /// for.
    /// </summary>
    public interface IEntityTranslatorService
    {
        bool CanTranslate(Type targetType, Type sourceType);
        bool CanTranslate<TTarget, TSource>();
        object Translate(Type targetType, object source);
        TTarget Translate<TTarget>(object source);
        void RegisterEntityTranslator(IEntityTranslator translator);
        void RemoveEntityTranslator(IEntityTranslator translator);
    }
}
