/*
 * Provides string, HTTP-content, dictionary, array and sequence helpers as static and extension
 * methods, plus an equality comparer that lets SortedSet<T> instances serve as dictionary keys by
 * content. The helpers are independent of one another: the token overload of TryToSpan delegates
 * to the string overload, and the dictionary helpers work on a plain Dictionary without any
 * locking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LanneTra.Security.Authorization;

namespace LanneTra
{
    /// <summary>
    /// Члены новых платформ, которых нет в .NET Framework 4.8, в виде расширений.
    /// </summary>
    internal static class FrameworksOverlapExtensions
    {
        /// <summary>
        /// Остаток строки после префикса заданной длины ("operation:17" и 10 дают "17"); короче префикса - пусто.
        /// </summary>
        public static string TryToSpan(string value, int prefixLength) =>
            value == null || value.Length <= prefixLength ? string.Empty : value.Substring(prefixLength);

        /// <summary>
        /// Reads the token's text and cuts it the same way as the string overload, so a token
        /// "operation:" with prefix 10 also yields an empty string.
        /// </summary>
        public static string TryToSpan(SecurityActivityToken token, int prefixLength) => TryToSpan(token.Token, prefixLength);

        /// <summary>
        /// The token is checked once before the read starts; cancelling after that point does not
        /// stop or abandon the returned task.
        /// </summary>
        public static Task<string> ReadAsStringAsync(this HttpContent content, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return content.ReadAsStringAsync();
        }

        /// <summary>
        /// As with the string read, only an already-cancelled token throws
        /// OperationCanceledException here.
        /// </summary>
        public static Task<Stream> ReadAsStreamAsync(this HttpContent content, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return content.ReadAsStreamAsync();
        }

        /// <summary>
        /// A missing key gives default(TValue): null for reference types, 0 for numbers.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;

        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;

        /// <summary>
        /// A duplicate key returns false and keeps the value already stored.
        /// </summary>
        public static bool TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
                return false;
            dictionary.Add(key, value);
            return true;
        }

        /// <summary>
        /// The factory runs only when the key is absent; if it throws, nothing is added.
        /// </summary>
        public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Func<TValue> factory)
        {
            if (!dictionary.TryGetValue(key, out var value))
                dictionary.Add(key, value = factory());
            return value;
        }

        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }

        /// <summary>
        /// Capacity only presizes the dictionary; a duplicate key makes Add throw
        /// ArgumentException, and the partly filled result is not returned.
        /// </summary>
        public static Dictionary<TKey, TValue> ToDictionary<TSource, TKey, TValue>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector, int capacity)
        {
            var result = new Dictionary<TKey, TValue>(capacity);
            foreach (var item in source)
                result.Add(keySelector(item), valueSelector(item));
            return result;
        }

        /// <summary>
        /// Массив, упорядоченный по возрастанию (строки - порядково).
        /// </summary>
        public static string[] AsSorted(this string[] array)
        {
            // Sorts a clone, so the caller's array keeps its order; the ordinal comparer puts "B"
            // before "a" because code 66 is below 97.
            var result = (string[])array.Clone();
            Array.Sort(result, StringComparer.Ordinal);
            return result;
        }

        /// <summary>
        /// Первый элемент или null для пустой последовательности значимых типов.
        /// </summary>
        public static T? FirstOrNull<T>(this IEnumerable<T> source) where T : struct
        {
            // Returns at the first item, so a sequence [0] gives 0 rather than null and only an
            // empty sequence gives null.
            foreach (var item in source)
                return item;
            return null;
        }
    }

    /// <summary>
    /// Сравнение отсортированных множеств по составу (для ключей словаря).
    /// </summary>
    internal sealed class FastSortedSetComparer<T> : IEqualityComparer<SortedSet<T>>
    {
        public static readonly FastSortedSetComparer<T> Instance = new FastSortedSetComparer<T>();

        /// <summary>
        /// Counts are compared first; then elements are compared pairwise in enumeration order,
        /// which for two sorted sets means equal membership.
        /// </summary>
        public bool Equals(SortedSet<T> x, SortedSet<T> y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x is null || y is null || x.Count != y.Count) return false;
            return x.SequenceEqual(y, EqualityComparer<T>.Default);
        }

        public int GetHashCode(SortedSet<T> obj)
        {
            unchecked
            {
                // Starts from the count and mixes each element by multiply-by-397 then XOR,
                // wrapping on overflow; for ints {1,2}: 2, then 2*397^1 = 795, then 795*397^2 =
                // 315613.
                int hash = obj.Count;
                foreach (var item in obj)
                    hash = (hash * 397) ^ EqualityComparer<T>.Default.GetHashCode(item);
                return hash;
            }
        }
    }
}
