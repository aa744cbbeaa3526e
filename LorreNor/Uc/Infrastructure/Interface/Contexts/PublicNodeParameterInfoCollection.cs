/*
 * Read-only collection of PublicNodeParameterInfo items, filled once at construction and wrapped
 * in a ReadOnlyCollection. Contains, CopyTo, Count and enumeration forward to that wrapper, while
 * Add, Clear and Remove are implemented explicitly and throw UnauthorizedAccessException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorreNor.GenericHost;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    [Serializable]
    public class PublicNodeParameterInfoCollection : ICollection<PublicNodeParameterInfo>
    {
        /// <summary>
        /// Produces an empty collection: Count is 0 and enumeration yields nothing.
        /// </summary>
        public PublicNodeParameterInfoCollection()
        {
            internalCollection = new List<PublicNodeParameterInfo>().AsReadOnly();
        }

        public PublicNodeParameterInfoCollection(IEnumerable<PublicNodeParameterInfo> enumerable)
        {
            // The items are copied into a new list, so later changes to the source sequence do not
            // show here; a null sequence makes the List constructor throw ArgumentNullException.
            internalCollection = new List<PublicNodeParameterInfo>(enumerable).AsReadOnly();
        }

        #region ICollection<PublicNodeParameterInfo> Members

        /// <summary>
        /// Explicit interface members are reachable only through an ICollection reference, and each
        /// mutator throws instead of changing the contents.
        /// </summary>
        void ICollection<PublicNodeParameterInfo>.Add(PublicNodeParameterInfo item)
        {
            throw new UnauthorizedAccessException();
        }

        void ICollection<PublicNodeParameterInfo>.Clear()
        {
            throw new UnauthorizedAccessException();
        }


        bool ICollection<PublicNodeParameterInfo>.Remove(PublicNodeParameterInfo item)
        {
            throw new UnauthorizedAccessException();
        }

        bool ICollection<PublicNodeParameterInfo>.IsReadOnly
        {
            get { return true; }
        }

        public bool Contains(PublicNodeParameterInfo item)
        {
            // Membership uses the default equality of PublicNodeParameterInfo, as List.Contains
            // does.
            return internalCollection.Contains(item);
        }

        public void CopyTo(PublicNodeParameterInfo[] array, int arrayIndex)
        {
            // Follows the usual array-copy rules, so a null array, a negative index or too little
            // room after arrayIndex throws.
            internalCollection.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return internalCollection.Count; }
        }

        #endregion

        #region IEnumerable<PublicNodeParameterInfo> Members

        public IEnumerator<PublicNodeParameterInfo> GetEnumerator()
        {
            return internalCollection.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return internalCollection.GetEnumerator();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Assigned only in the constructors; the ReadOnlyCollection wrapper keeps the inner list
        /// from being changed through it.
        /// </summary>
        private ReadOnlyCollection<PublicNodeParameterInfo> internalCollection;

        #endregion
    }
}
