/*
 * Builds immutable typed aspects through the Create overloads and collects them in
 * AspectDictionary, which groups them first by kind and then by key and keeps one aspect for each
 * pair. Overloads without a priority use DefaultPriority, and overloads without a converter pass
 * null, so ConvertedValue and the string forms fall back to the raw typed value. When two aspects
 * share a kind and key, the dictionary chooses between them only by comparing priorities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

#nullable enable

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Аспект объекта: именованное значение определенного вида с приоритетом.
    /// </summary>
    public static class Aspect
    {
        /// <summary>
        /// Приоритет аспекта по умолчанию.
        /// </summary>
        public const int DefaultPriority = 0;

        /// <summary>
        /// The overload with every argument; the other three forward to the same constructor with
        /// DefaultPriority and/or a null converter filled in.
        /// </summary>
        public static IAspect<TValue> Create<TValue>(string key, string aspectKind, TValue typedValue, int priority, Func<TValue, object>? converter)
        {
            return new TypedAspect<TValue>(key, aspectKind, typedValue, priority, converter);
        }

        public static IAspect<TValue> Create<TValue>(string key, string aspectKind, TValue typedValue, int priority)
        {
            return new TypedAspect<TValue>(key, aspectKind, typedValue, priority, null);
        }

        public static IAspect<TValue> Create<TValue>(string key, string aspectKind, TValue typedValue)
        {
            return new TypedAspect<TValue>(key, aspectKind, typedValue, DefaultPriority, null);
        }

        public static IAspect<TValue> Create<TValue>(string key, string aspectKind, TValue typedValue, Func<TValue, object>? converter)
        {
            return new TypedAspect<TValue>(key, aspectKind, typedValue, DefaultPriority, converter);
        }

        /// <summary>
        /// Kind and key must not be null, but the typed value may be, and nothing can change after
        /// construction.
        /// </summary>
        [Serializable]
        private sealed class TypedAspect<TValue> : IAspect<TValue>
        {
            /// <summary>
            /// The converter is optional. When it is null, the stored value is used unchanged for
            /// ConvertedValue and for formatting.
            /// </summary>
            private readonly Func<TValue, object>? converter;

            public TypedAspect(string key, string aspectKind, TValue typedValue, int priority, Func<TValue, object>? converter)
            {
                AspectKey = key ?? throw new ArgumentNullException(nameof(key));
                AspectKind = aspectKind ?? throw new ArgumentNullException(nameof(aspectKind));
                TypedValue = typedValue;
                Priority = priority;
                this.converter = converter;
            }

            public string AspectKind { get; }

            public string AspectKey { get; }

            public TValue? TypedValue { get; }

            public object? AspectValue => TypedValue;

            /// <summary>
            /// The converter runs on each read, so its result is not cached. A converter that
            /// returns a new object each time gives a different instance on every access.
            /// </summary>
            public object? ConvertedValue => converter != null ? converter(TypedValue!) : TypedValue;

            public int Priority { get; }

            public string? GetStringValue()
            {
                return GetStringValue(null, CultureInfo.CurrentCulture);
            }

            /// <summary>
            /// Formats the converted value rather than the raw one. If it implements IFormattable,
            /// the format and provider are applied. Otherwise plain ToString is used and both are
            /// ignored. A null converted value gives null rather than an empty string.
            /// </summary>
            public string? GetStringValue(string? format, IFormatProvider? formatProvider)
            {
                var value = ConvertedValue;
                if (value == null)
                    return null;
                var formattable = value as IFormattable;
                return formattable != null ? formattable.ToString(format, formatProvider) : value.ToString();
            }

            /// <summary>
            /// Uses the current culture with no format. A null string value concatenates as empty,
            /// so kind "Color" and key "Main" with no value give "Color[Main]=".
            /// </summary>
            public override string ToString()
            {
                return AspectKind + "[" + AspectKey + "]=" + GetStringValue();
            }
        }
    }

    /// <summary>
    /// Набор аспектов объекта. Для пары (вид, ключ) хранится один аспект — с наибольшим приоритетом.
    /// </summary>
    [Serializable]
    public sealed class AspectDictionary : IEnumerable<IAspect>
    {
        /// <summary>
        /// The outer map is keyed by aspect kind and the inner map by aspect key. Both use ordinal
        /// comparison, so keys differing only in case are separate entries.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, IAspect>> aspects = new Dictionary<string, Dictionary<string, IAspect>>(StringComparer.Ordinal);

        /// <summary>
        /// Количество аспектов.
        /// </summary>
        public int Count
        {
            // Adds up the inner map sizes on every call. Nothing is cached.
            get
            {
                var count = 0;
                foreach (var kind in aspects.Values)
                    count += kind.Count;
                return count;
            }
        }

        /// <summary>
        /// Добавляет аспект; при совпадении вида и ключа остается аспект с большим приоритетом
        /// (при равном — добавленный последним).
        /// </summary>
        public void AddAspect(IAspect aspect)
        {
            if (aspect == null)
                throw new ArgumentNullException(nameof(aspect));
            // The inner map for a kind is created the first time that kind appears.
            if (!aspects.TryGetValue(aspect.AspectKind, out var byKey))
            {
                byKey = new Dictionary<string, IAspect>(StringComparer.Ordinal);
                aspects.Add(aspect.AspectKind, byKey);
            }
            // A replacement is refused only when the existing priority is strictly higher. For
            // example, if the stored aspect has priority 5, a new one with priority 3 is dropped,
            // while a new one with priority 5 or 7 replaces it.
            if (byKey.TryGetValue(aspect.AspectKey, out var existing) && existing.Priority > aspect.Priority)
                return;
            byKey[aspect.AspectKey] = aspect;
        }

        /// <summary>
        /// Walks kinds and then keys lazily in Dictionary enumeration order. Adding an aspect while
        /// enumerating makes Dictionary throw InvalidOperationException.
        /// </summary>
        public IEnumerator<IAspect> GetEnumerator()
        {
            foreach (var kind in aspects.Values)
                foreach (var aspect in kind.Values)
                    yield return aspect;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
