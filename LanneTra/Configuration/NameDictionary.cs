/*
 * Maps names to items with case-insensitive keys while remembering the casing each name was first
 * stored with.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
    internal class NameDictionary<TItem>
    {
        private readonly Dictionary<string, StoreItem> items;

        public NameDictionary()
        {
            this.items = new Dictionary<string, StoreItem>(
                StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// On a hit, name is replaced with the stored casing: after storing "Port", looking up
        /// "PORT" sets name to "Port".
        /// </summary>
        public bool TryGet(ref string name, out TItem item)
        {
            if (!items.TryGetValue(name, out StoreItem storeItem))
            {
                item = default;
                return false;
            }

            name = storeItem.ItemName;
            item = storeItem.ItemValue;
            return true;
        }

        /// <summary>
        /// Adds only a new name and then returns true with storedItem left at default. For an
        /// existing name the stored item is kept and returned in storedItem, and name is rewritten
        /// to its stored casing.
        /// </summary>
        public bool TryAdd(ref string name, TItem item, out TItem storedItem)
        {
            if (items.TryGetValue(name, out StoreItem storeItem))
            {
                name = storeItem.ItemName;
                storedItem = storeItem.ItemValue;
                return false;
            }

            items.Add(name, new StoreItem(name, item));
            storedItem = default;
            return true;
        }

        /// <summary>
        /// Visits items in the dictionary's enumeration order.
        /// </summary>
        public void ForEach(Action<TItem> action)
        {
            foreach (KeyValuePair<string, StoreItem> pair in items)
            {
                action.Invoke(pair.Value.ItemValue);
            }
        }

        private readonly struct StoreItem
        {
            public readonly string ItemName;
            public readonly TItem ItemValue;

            public StoreItem(string itemName, TItem itemValue)
            {
                ItemName = itemName;
                this.ItemValue = itemValue;
            }
        }
    }
}
