/*
 * Caches reflection data about a type in per-T static fields, and compares two spans element by
 * element with an optional equality comparer.
 */
using System;
using System.Collections.Generic;

namespace LanneTra
{
    /// <summary>
    /// Кэш сведений о типе T.
    /// </summary>
    internal static class TypeOf<T>
    {
        /// <summary>
        /// Each closed generic type, such as TypeOf&lt;int&gt;, gets its own fields, set once.
        /// </summary>
        public static readonly Type Raw = typeof(T);

        public static readonly string FullName = typeof(T).FullName;

        public static readonly string Name = typeof(T).Name;
    }

    internal static class EnumerableExtensions
    {
        /// <summary>
        /// Поэлементное сравнение двух последовательностей; без сравнителя - по умолчанию для T.
        /// </summary>
        public static bool SequenceEqual<T>(ReadOnlySpan<T> first, ReadOnlySpan<T> second, IEqualityComparer<T> comparer)
        {
            if (first.Length != second.Length)
                return false;
            // A null comparer falls back to the default for T; two empty spans return true.
            comparer = comparer ?? EqualityComparer<T>.Default;
            for (int i = 0; i < first.Length; i++)
            {
                if (!comparer.Equals(first[i], second[i]))
                    return false;
            }
            return true;
        }
    }
}
