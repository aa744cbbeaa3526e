/*
 * Translates objects between types through registered translators. A lookup walks the translators
 * in registration order and takes the first whose CanTranslate accepts the type pair, so earlier
 * registrations win. One-dimensional arrays are handled here without a translator: when the
 * element types can be translated, each element is translated through the same lookup, so nested
 * arrays recurse. The service passes itself to each translator.
 */
using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Сервис преобразования сущностей: хранит зарегистрированные преобразователи и ищет
    /// первый, способный выполнить преобразование.
    /// </summary>
    public class EntityTranslatorService : IEntityTranslatorService
    {
        private readonly List<IEntityTranslator> translators = new List<IEntityTranslator>();

        public bool CanTranslate(Type targetType, Type sourceType)
        {
            if (targetType == null) throw new ArgumentNullException("targetType");
            if (sourceType == null) throw new ArgumentNullException("sourceType");

            // A translatable array pair answers true without consulting the translators for the
            // array types themselves.
            return IsArrayConversionPossible(targetType, sourceType) || FindTranslator(targetType, sourceType) != null;
        }

        public bool CanTranslate<TTarget, TSource>()
        {
            return CanTranslate(typeof(TTarget), typeof(TSource));
        }

        public object Translate(Type targetType, object source)
        {
            if (targetType == null) throw new ArgumentNullException("targetType");
            if (source == null) throw new ArgumentNullException("source");

            // The source's runtime type is used, so a derived object is matched by its own type,
            // not by the type the caller declared.
            Type sourceType = source.GetType();
            if (IsArrayConversionPossible(targetType, sourceType))
                return TranslateArray(targetType, (Array)source);

            IEntityTranslator translator = FindTranslator(targetType, sourceType);
            if (translator == null)
                throw new EntityTranslatorException(string.Format("Не найден преобразователь из [{0}] в [{1}].", sourceType.FullName, targetType.FullName));

            return translator.Translate(this, targetType, source);
        }

        public TTarget Translate<TTarget>(object source)
        {
            return (TTarget)Translate(typeof(TTarget), source);
        }

        public void RegisterEntityTranslator(IEntityTranslator translator)
        {
            if (translator == null) throw new ArgumentNullException("translator");
            // Duplicates are not checked: registering the same translator twice stores it twice,
            // and RemoveEntityTranslator drops only the first occurrence.
            translators.Add(translator);
        }

        public void RemoveEntityTranslator(IEntityTranslator translator)
        {
            if (translator == null) throw new ArgumentNullException("translator");
            translators.Remove(translator);
        }

        private IEntityTranslator FindTranslator(Type targetType, Type sourceType)
        {
            foreach (IEntityTranslator translator in translators)
            {
                if (translator.CanTranslate(targetType, sourceType))
                    return translator;
            }
            return null;
        }

        private bool IsArrayConversionPossible(Type targetType, Type sourceType)
        {
            // Only rank-1 arrays on both sides qualify. Example: int[,] never counts, and string[]
            // to int[] counts only when some translator maps string to int.
            return targetType.IsArray && sourceType.IsArray && targetType.GetArrayRank() == 1 && sourceType.GetArrayRank() == 1
                && CanTranslate(targetType.GetElementType(), sourceType.GetElementType());
        }

        private object TranslateArray(Type targetType, Array source)
        {
            Type elementType = targetType.GetElementType();
            // The result has the target element type and the source's length. Null elements are
            // passed through as null without any translator call.
            Array result = Array.CreateInstance(elementType, source.Length);
            for (int i = 0; i < source.Length; i++)
            {
                object item = source.GetValue(i);
                result.SetValue(item == null ? null : Translate(elementType, item), i);
            }
            return result;
        }
    }
}
