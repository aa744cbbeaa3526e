using System;
using System.Collections.Generic;
using System.Globalization;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library.EntityTranslators;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Translates with the first registered translator that can; a value already of the target
    /// type is returned as it is.
    /// </summary>
    public class EntityTranslatorService : IEntityTranslatorService
    {
        private readonly List<IEntityTranslator> translators = new List<IEntityTranslator>();

        public bool CanTranslate(Type targetType, Type sourceType)
        {
            if (targetType == null) throw new ArgumentNullException("targetType");
            if (sourceType == null) throw new ArgumentNullException("sourceType");
            return IsAssignable(targetType, sourceType) || FindTranslator(targetType, sourceType) != null;
        }

        public bool CanTranslate<TTarget, TSource>()
        {
            return CanTranslate(typeof(TTarget), typeof(TSource));
        }

        public object Translate(Type targetType, object source)
        {
            if (targetType == null) throw new ArgumentNullException("targetType");
            if (source == null) throw new ArgumentNullException("source");
            Type sourceType = source.GetType();
            if (IsAssignable(targetType, sourceType))
                return source;
            IEntityTranslator translator = FindTranslator(targetType, sourceType);
            if (translator == null)
                throw new EntityTranslatorException(string.Format(CultureInfo.CurrentCulture,
                    "No translator is available to translate from type {0} to type {1}.", sourceType, targetType));
            return translator.Translate(this, targetType, source);
        }

        public TTarget Translate<TTarget>(object source)
        {
            return (TTarget)Translate(typeof(TTarget), source);
        }

        public void RegisterEntityTranslator(IEntityTranslator translator)
        {
            if (translator == null) throw new ArgumentNullException("translator");
            lock (translators)
                translators.Add(translator);
        }

        public void RemoveEntityTranslator(IEntityTranslator translator)
        {
            if (translator == null) throw new ArgumentNullException("translator");
            lock (translators)
                translators.Remove(translator);
        }

        private IEntityTranslator FindTranslator(Type targetType, Type sourceType)
        {
            lock (translators)
            {
                foreach (IEntityTranslator translator in translators)
                    if (translator.CanTranslate(targetType, sourceType))
                        return translator;
            }
            return null;
        }

        private static bool IsAssignable(Type targetType, Type sourceType)
        {
            return targetType.IsAssignableFrom(sourceType);
        }
    }
}
