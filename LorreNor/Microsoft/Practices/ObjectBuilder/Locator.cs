/*
 * A thread-safe keyed object store chained to an optional parent locator. Writes only ever affect
 * the local dictionary. Reads check it under the lock and then, in Up mode, ask the parent outside
 * the lock, recursing up the chain. DependencyResolutionLocatorKey supplies a type-plus-id key
 * with value equality for use in such stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// Where a locator looks for a key: only in itself, or also in its parent locators.
    /// </summary>
    public enum SearchMode
    {
        /// <summary>
        /// Up is what the overloads without a SearchMode argument use.
        /// </summary>
        Up,
        Local
    }

    /// <summary>
    /// A read-only store of objects by key, chained to a parent locator.
    /// </summary>
    public interface IReadableLocator : IEnumerable<KeyValuePair<object, object>>
    {
        int Count { get; }
        IReadableLocator ParentLocator { get; }
        bool Contains(object key);
        bool Contains(object key, SearchMode options);
        object Get(object key);
        object Get(object key, SearchMode options);
        TItem Get<TItem>(object key);
        TItem Get<TItem>(object key, SearchMode options);
    }

    /// <summary>
    /// A locator that can also be written to.
    /// </summary>
    public interface IReadWriteLocator : IReadableLocator
    {
        void Add(object key, object value);
        bool Remove(object key);
    }

    /// <summary>
    /// Keeps objects by key. A lookup in <see cref="SearchMode.Up"/> mode goes on to the parent
    /// locators when the key is not held here.
    /// </summary>
    public class Locator : IReadWriteLocator
    {
        private readonly Dictionary<object, object> references = new Dictionary<object, object>();
        /// <summary>
        /// Null for a root locator. It is only read from, never written through.
        /// </summary>
        private readonly IReadableLocator parentLocator;
        private readonly object syncRoot = new object();

        public Locator()
            : this(null)
        {
        }

        public Locator(IReadableLocator parentLocator)
        {
            this.parentLocator = parentLocator;
        }

        public int Count
        {
            get { lock (syncRoot) return references.Count; }
        }

        public IReadableLocator ParentLocator
        {
            get { return parentLocator; }
        }

        /// <summary>
        /// An existing key is overwritten rather than rejected. Null values are refused, so a null
        /// from this locator's own dictionary never means a stored null.
        /// </summary>
        public void Add(object key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (value == null) throw new ArgumentNullException("value");
            lock (syncRoot)
                references[key] = value;
        }

        /// <summary>
        /// Removes only the local entry. The same key held by a parent stays visible to lookups in
        /// Up mode.
        /// </summary>
        public bool Remove(object key)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (syncRoot)
                return references.Remove(key);
        }

        public bool Contains(object key)
        {
            return Contains(key, SearchMode.Up);
        }

        public bool Contains(object key, SearchMode options)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (syncRoot)
            {
                if (references.ContainsKey(key))
                    return true;
            }
            // The parent is consulted outside this locator's lock, so a deep chain never holds
            // more than one locator's lock at a time.
            return options == SearchMode.Up && parentLocator != null && parentLocator.Contains(key, SearchMode.Up);
        }

        public object Get(object key)
        {
            return Get(key, SearchMode.Up);
        }

        public object Get(object key, SearchMode options)
        {
            if (key == null) throw new ArgumentNullException("key");
            object result;
            lock (syncRoot)
            {
                if (references.TryGetValue(key, out result))
                    return result;
            }
            // A local hit wins over the parent, so a child can shadow a parent's value under the
            // same key.
            if (options == SearchMode.Up && parentLocator != null)
                return parentLocator.Get(key, SearchMode.Up);
            return null;
        }

        public TItem Get<TItem>(object key)
        {
            return Get<TItem>(key, SearchMode.Up);
        }

        public TItem Get<TItem>(object key, SearchMode options)
        {
            object value = Get(key, options);
            // A value of the wrong type is treated like a missing key: a string stored under the
            // key, read with Get<int>, yields 0.
            return value is TItem ? (TItem)value : default(TItem);
        }

        public IEnumerator<KeyValuePair<object, object>> GetEnumerator()
        {
            List<KeyValuePair<object, object>> snapshot;
            lock (syncRoot)
                snapshot = new List<KeyValuePair<object, object>>(references);
            return snapshot.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Locator key made of a type and an optional id.
    /// </summary>
    public sealed class DependencyResolutionLocatorKey : IEquatable<DependencyResolutionLocatorKey>
    {
        private readonly Type type;
        private readonly string id;

        public DependencyResolutionLocatorKey()
            : this(null, null)
        {
        }

        public DependencyResolutionLocatorKey(Type type, string id)
        {
            this.type = type;
            this.id = id;
        }

        public Type Type
        {
            get { return type; }
        }

        public string ID
        {
            get { return id; }
        }

        public bool Equals(DependencyResolutionLocatorKey other)
        {
            // Type is compared with ==, and the id is compared ordinally and case-sensitively. Two
            // null ids are equal, so a key with no id only matches another key with no id.
            return other != null && type == other.type && string.Equals(id, other.id, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DependencyResolutionLocatorKey);
        }

        public override int GetHashCode()
        {
            // Null parts hash as 0, which matches Equals treating two nulls as equal.
            int hash = type == null ? 0 : type.GetHashCode();
            return (hash * 397) ^ (id == null ? 0 : id.GetHashCode());
        }

        public override string ToString()
        {
            return (type == null ? "<null>" : type.FullName) + "/" + (id ?? "<null>");
        }
    }
}
