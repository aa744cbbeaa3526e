/*
 * Holds a list of command elements that callers fill with Add, empty with Clear and query through
 * predicates or read-only views. The list starts empty, or is taken from the Values of an element
 * snapshot passed to the protected constructor or to SetDataContainer. SetDataContainer swaps the
 * whole container in one assignment, so views handed out earlier keep pointing at the old one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LorreNor.GenericPlatform
{
    internal class GenericCommandBuffer<TElement>
        where TElement : GenericCommandElement
    {
        private volatile IList<TElement> dataContainer;
        private volatile IGenericCommandElements<TElement> elements;

        public GenericCommandBuffer()
        {
            dataContainer = new List<TElement>();
        }

        protected GenericCommandBuffer(IGenericCommandElements<TElement> commandElements)
        {
            elements = commandElements ?? throw new ArgumentNullException(nameof(commandElements));
            // Uses the snapshot's Values as the container, or a fresh empty list when Values is
            // null.
            dataContainer = (IList<TElement>)commandElements.Values ?? new List<TElement>();
        }

        public bool HasData
        {
            get { return dataContainer.Count > 0; }
        }

        public void Clear()
        {
            dataContainer.Clear();
        }

        public IEnumerable<TElement> SelectValues()
        {
            // Returns the container itself rather than a copy, so later Add and Clear calls show
            // through.
            return dataContainer;
        }

        public IEnumerable<TElement> SelectValues(Func<TElement, bool> localCondition)
        {
            // Filtering is deferred: the condition runs only when the result is enumerated,
            // against whatever the container holds at that moment.
            return dataContainer.Where(localCondition);
        }

        public ReadOnlyCollection<TElement> GetReadOnlyCollection()
        {
            return new ReadOnlyCollection<TElement>(dataContainer);
        }

        public bool HasValue(Func<TElement, bool> localCondition)
        {
            for (var i = 0; i < dataContainer.Count; i++)
            {
                var item = dataContainer[i];
                // Stops at the first match; an empty container gives false.
                if (localCondition(item)) return true;
            }

            return false;
        }

        public void Add(TElement commandInstance)
        {
            dataContainer.Add(commandInstance);
        }

        public void SetDataContainer(IGenericCommandElements<TElement> newElements)
        {
            elements = newElements ?? throw new ArgumentNullException("newElements");
            dataContainer = (IList<TElement>)newElements.Values ?? new List<TElement>();
        }
    }
}
