/*
 * Keeps a set of objects, compared by reference, in insertion order, using the list itself as the
 * lock. Dispose takes a snapshot, empties the container, and then disposes each IDisposable item,
 * the last added first. Enumeration runs over a copy, so it is unaffected by concurrent changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// Owns the objects put into it and disposes them, the last added first, when it is disposed.
    /// </summary>
    public interface ILifetimeContainer : IEnumerable<object>, IDisposable
    {
        int Count { get; }
        void Add(object item);
        bool Contains(object item);
        void Remove(object item);
    }

    public class LifetimeContainer : ILifetimeContainer
    {
        private readonly List<object> items = new List<object>();

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        /// <summary>
        /// An object already held (same reference) is ignored and keeps its original position,
        /// which fixes its disposal order. Distinct objects that are equal by Equals are both kept.
        /// </summary>
        public void Add(object item)
        {
            if (item == null) throw new ArgumentNullException("item");
            lock (items)
            {
                if (!ContainsInternal(item))
                    items.Add(item);
            }
        }

        public bool Contains(object item)
        {
            lock (items)
                return ContainsInternal(item);
        }

        /// <summary>
        /// Removes only the first match by reference. An item not held is ignored, and a removed
        /// item is not disposed.
        /// </summary>
        public void Remove(object item)
        {
            lock (items)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (ReferenceEquals(items[i], item))
                    {
                        items.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        private bool ContainsInternal(object item)
        {
            foreach (object o in items)
                if (ReferenceEquals(o, item))
                    return true;
            return false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path releases the items.
            if (!disposing)
                return;
            object[] snapshot;
            lock (items)
            {
                // The snapshot and clear happen under the lock and the disposal happens outside
                // it. By the time any item's Dispose runs, the container is already empty. Adding
                // A, B and C disposes C, then B, then A.
                snapshot = items.ToArray();
                items.Clear();
            }
            for (int i = snapshot.Length - 1; i >= 0; i--)
            {
                IDisposable disposable = snapshot[i] as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        public IEnumerator<object> GetEnumerator()
        {
            // Copies the items under the lock, so callers enumerate a stable snapshot while other
            // threads add or remove.
            lock (items)
                return new List<object>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
