/*
 * Filters a work item's locator down to the objects that carry SmartPartAttribute plus every
 * object added through this collection. It does this by giving the base a filter that checks a
 * shared set of references. OnAdding puts each object into the set before the base asks the
 * filter, and OnRemoved takes it out again. So a view added here passes the filter without the
 * attribute and drops out of view once removed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.Collections
{
    /// <summary>
    /// The smart parts of a work item: the items marked with [SmartPart] and every object added
    /// through this collection (views need not carry the attribute).
    /// </summary>
    internal sealed class SmartPartCollection : ManagedObjectCollection<object>
    {
        /// <summary>
        /// The set compares by reference, so objects that override Equals stay distinct. The filter
        /// lambda captures the same set, which is why the private constructor receives the set as a
        /// parameter instead of reading this field.
        /// </summary>
        private readonly HashSet<object> added;

        public SmartPartCollection(ILifetimeContainer container, IReadWriteLocator locator, IBuilder<BuilderStage> builder)
            : this(container, locator, builder, new HashSet<object>(ReferenceComparer.Instance))
        {
        }

        private SmartPartCollection(ILifetimeContainer container, IReadWriteLocator locator, IBuilder<BuilderStage> builder, HashSet<object> added)
            : base(container, locator, builder, SearchMode.Local, null, item => IsSmartPart(item, added))
        {
            this.added = added;
        }

        protected override void OnAdding(object item)
        {
            lock (added)
                added.Add(item);
        }

        protected override void OnRemoved(object item)
        {
            lock (added)
                added.Remove(item);
            base.OnRemoved(item);
        }

        private static bool IsSmartPart(object item, HashSet<object> added)
        {
            if (item == null)
                return false;
            lock (added)
            {
                if (added.Contains(item))
                    return true;
            }
            // With inherit set to true, the attribute on a base class also counts.
            return item.GetType().IsDefined(typeof(SmartPartAttribute), true);
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
