/*
 * Presents an IDataContext as a dictionary keyed by each item's Name, without storing items
 * itself. Pair-based and key-based members forward to the wrapped context. The rule Key ==
 * Value.Name is checked before adding, testing or removing a pair, so a key never disagrees with
 * its item. The indexer reuses TryGetValue for lookups, while Keys and Values build snapshot
 * copies of the context's current items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LorreNor.Shared
{
    /// <summary>
    /// Realization of IDictionary&lt;string, IDataContextItem&gt; interface based on DataContext object.
    /// </summary>
    public class DataContextAsDictionary : IDictionary<string, IDataContextItem>
    {
        private readonly IDataContext context;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="context">DataContext object</param>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public DataContextAsDictionary(IDataContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context", "context is null.");

            this.context = context;
        }

        #region Implementation of IEnumerable<KeyValuePair<string,IDataContextItem>>

        public IEnumerator<KeyValuePair<string, IDataContextItem>> GetEnumerator()
        {
            // Pairs are projected lazily from the context during enumeration, and each key is
            // taken from item.Name.
            return context.Select(item => new KeyValuePair<string, IDataContextItem>(item.Name, item)).GetEnumerator();
        }

        #endregion

        #region Implementation of IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Implementation of ICollection<KeyValuePair<string,IDataContextItem>>

        /// <exception cref="InvalidOperationException">Key and Item.Name must be equal.</exception>
        public void Add(KeyValuePair<string, IDataContextItem> item)
        {
            // Only the item reaches the context, so the key is redundant. Rejecting a mismatch
            // keeps the dictionary view consistent with what is stored.
            if (item.Key != item.Value.Name)
                throw new InvalidOperationException("Key and Item.Name must be equal.");

            context.Add(item.Value);
        }

        public void Clear()
        {
            context.Clear();
        }

        /// <exception cref="InvalidOperationException">Key and Item.Name must be equal.</exception>
        public bool Contains(KeyValuePair<string, IDataContextItem> item)
        {
            if (item.Key != item.Value.Name)
                throw new InvalidOperationException("Key and Item.Name must be equal.");

            // After the name check, the test is on the item itself, not on the key.
            return context.Contains(item.Value, true);
        }

        /// <exception cref="ArgumentException">array is null or empty</exception>
        /// <exception cref="ArgumentException">array is shorter than arrayIndex</exception>
        public void CopyTo(KeyValuePair<string, IDataContextItem>[] array, int arrayIndex)
        {
            if (array == null || array.Length == 0)
                throw new ArgumentException("array is null or empty.", "array");

            if (array.Length <= arrayIndex)
                throw new ArgumentException("array is shorter than arrayIndex.", "arrayIndex");

            int len = array.Length;
            foreach (IDataContextItem item in context)
            {
                // This is the same bounded copy as the collection wrapper. With a 3-slot array and
                // arrayIndex 1, only the first two items are written as name/item pairs, and the
                // rest are skipped.
                array[arrayIndex++] = new KeyValuePair<string, IDataContextItem>(item.Name, item);
                if (arrayIndex == len)
                    break;
            }
        }

        /// <exception cref="InvalidOperationException">Key and Item.Name must be equal.</exception>
        public bool Remove(KeyValuePair<string, IDataContextItem> item)
        {
            if (item.Key != item.Value.Name)
                throw new InvalidOperationException("Key and Item.Name must be equal.");

            // Removal goes by key, so the pair's item instance is not compared with the stored one
            // here.
            return context.Remove(item.Key);
        }

        public int Count
        {
            get { return context.Count; }
        }

        public bool IsReadOnly
        {
            get { return context.IsReadOnly; }
        }

        #endregion

        #region Implementation of IDictionary<string,IDataContextItem>

        public bool ContainsKey(string key)
        {
            // Uses the same fixed true flag as TryGetValue, so ContainsKey and the indexer agree
            // on which keys exist.
            return context.Contains(key, true);
        }

        /// <exception cref="ArgumentNullException">value is null.</exception>
        /// <exception cref="InvalidOperationException">Key and value.Name must be equal.</exception>
        public void Add(string key, IDataContextItem value)
        {
            if (value == null)
                throw new ArgumentNullException("value", "value is null.");

            if (key != value.Name)
                throw new InvalidOperationException("Key and value.Name must be equal.");

            context.Add(value);
        }

        public bool Remove(string key)
        {
            return context.Remove(key);
        }

        public bool TryGetValue(string key, out IDataContextItem value)
        {
            return context.TryGetItem(key, true, out value);
        }

        /// <exception cref="KeyNotFoundException">THe key: [{0}] not found.</exception>
        public IDataContextItem this[string key]
        {
            get
            {
                IDataContextItem value;
                // A missing key throws KeyNotFoundException instead of returning null, as
                // IDictionary indexers do.
                if (!TryGetValue(key, out value))
                    throw new KeyNotFoundException(string.Format("THe key: [{0}] not found.", key));

                return value;
            }

            set
            {
                if (value == null)
                    throw new ArgumentNullException("value", "value is null.");

                if (key != value.Name)
                    throw new InvalidOperationException("Key and value.Name must be equal.");

                IDataContextItem check;
                // If the key is absent, the value is added. If a different instance is stored
                // under the key, it is removed before the new one is added, so both are never held
                // at once. If the same instance is already stored, nothing changes.
                if (!TryGetValue(key, out check))
                    context.Add(value);
                else if (!ReferenceEquals(check, value))
                {
                    context.Remove(check);
                    context.Add(value);
                }
            }
        }

        public ICollection<string> Keys
        {
            get
            {
                // Each call copies the names into a new list and wraps it read-only. The result is
                // a snapshot: later context changes do not alter it, and callers cannot modify it.
                var items = new Collection<string>();
                foreach (IDataContextItem item in context)
                    items.Add(item.Name);

                return new ReadOnlyCollection<string>(items);
            }
        }

        public ICollection<IDataContextItem> Values
        {
            get
            {
                var items = new Collection<IDataContextItem>();
                foreach (IDataContextItem item in context)
                    items.Add(item);

                return new ReadOnlyCollection<IDataContextItem>(items);
            }
        }

        #endregion
    }
}
