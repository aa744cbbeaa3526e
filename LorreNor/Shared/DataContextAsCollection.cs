/*
 * Exposes an IDataContext as an ICollection of its items. Every member forwards to the wrapped
 * context, so count, read-only state, membership and enumeration are read live from it, and no
 * items are cached here.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.Shared
{
    /// <summary>
    /// Realization of one-way collection of DataContexItem interface objects based on DataContext object.
    /// </summary>
    [Serializable]
    public sealed class DataContextAsCollection : ICollection<IDataContextItem>
    {
        /// <summary>
        /// Set once in the constructor and non-null from then on, so no member below checks it
        /// again.
        /// </summary>
        private readonly IDataContext context;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="context">DataContext object</param>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public DataContextAsCollection(IDataContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context", "context is null.");

            this.context = context;
        }

        #region Implementation of ICollection<IDataContextItem>

        public void Add(IDataContextItem item)
        {
            context.Add(item);
        }

        public void Clear()
        {
            context.Clear();
        }

        public bool Contains(IDataContextItem item)
        {
            // Membership uses the context's item check with its second flag fixed to true, the
            // same value the dictionary wrapper passes for its key and item lookups.
            return context.Contains(item, true);
        }

        /// <exception cref="ArgumentException">array is null or empty</exception>
        /// <exception cref="ArgumentException">array is shorter than arrayIndex</exception>
        public void CopyTo(IDataContextItem[] array, int arrayIndex)
        {
            if (array == null || array.Length == 0)
                throw new ArgumentException("array is null or empty.", "array");

            // Only the upper bound is checked here. The loop below then stops at the array's end
            // rather than failing on a short array.
            if (array.Length <= arrayIndex)
                throw new ArgumentException("array is shorter than arrayIndex.", "arrayIndex");

            int len = array.Length;
            // Example: a 5-slot array, arrayIndex 3 and a context of 4 items fills slots 3 and 4
            // and then breaks. The last two items are not copied and no error is raised. An empty
            // context leaves the array untouched.
            foreach (IDataContextItem item in context)
            {
                array[arrayIndex++] = item;
                if (arrayIndex == len)
                    break;
            }
        }

        public int Count
        {
            get { return context.Count; }
        }

        public bool IsReadOnly
        {
            get { return context.IsReadOnly; }
        }

        public bool Remove(IDataContextItem item)
        {
            return context.Remove(item);
        }

        #endregion

        #region Implementation of IEnumerable<IDataContextItem>

        public IEnumerator<IDataContextItem> GetEnumerator()
        {
            return context.GetEnumerator();
        }

        #endregion

        #region Implementation of IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return context.GetEnumerator();
        }

        #endregion
    }
}
