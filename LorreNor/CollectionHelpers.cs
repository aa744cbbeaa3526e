/*
 * Adds a lookup for keyed collections that returns false on a missing key instead of throwing.
 */
namespace LorreNor
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;

    internal static class CollectionHelpers
    {
        public static bool TryGet<TKey, TValue>(this KeyedCollection<TKey, TValue> dictionary, TKey key, out TValue value)
        {
            if (dictionary == null)
                throw new ArgumentNullException("dictionary");

            // On a miss the caller receives default(TValue), such as null or zero.
            value = default(TValue);
            if (!dictionary.Contains(key))
                return false;

            value = dictionary[key];
            return true;
		}
    }
}
