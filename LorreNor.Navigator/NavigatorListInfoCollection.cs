/*
 * Wraps a private List of navigator list entries behind IList and forwards every member to it
 * without extra checks. Order, duplicates and null entries therefore follow List behavior.
 */
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.Navigator
{
    public sealed class NavigatorListInfoCollection: IList<NavigatorListInfo> {
        private readonly List<NavigatorListInfo> listInfo;


        // --- Constructors/initializers


        public NavigatorListInfoCollection() {
            listInfo = new List<NavigatorListInfo>();
        }


        /// <summary>
        /// Appends the items in enumeration order, after any existing entries.
        /// </summary>
        public void AddRange(IEnumerable<NavigatorListInfo> items) {
            listInfo.AddRange(items);
        }


        // --- Methods


        public int Count => listInfo.Count;


        public bool IsReadOnly => false;


        public void Add(NavigatorListInfo item) {
            listInfo.Add(item);
        }


        public void Clear() {
            listInfo.Clear();
        }


        /// <summary>
        /// NavigatorListInfo does not override Equals, so matching is by reference.
        /// </summary>
        public bool Contains(NavigatorListInfo item) {
            return listInfo.Contains(item);
        }


        public void CopyTo(NavigatorListInfo[] array, int arrayIndex) {
            listInfo.CopyTo(array, arrayIndex);
        }


        /// <summary>
        /// Removes only the first matching entry and returns false when none matches.
        /// </summary>
        public bool Remove(NavigatorListInfo item) {
            return listInfo.Remove(item);
        }


        public NavigatorListInfo this[int index] {
            get => listInfo[index];
            set => listInfo[index] = value;
        }



        public int IndexOf(NavigatorListInfo item) {
            return listInfo.IndexOf(item);
        }


        public void Insert(int index, NavigatorListInfo item) {
            listInfo.Insert(index, item);
        }


        public void RemoveAt(int index) {
            listInfo.RemoveAt(index);
        }


        IEnumerator IEnumerable.GetEnumerator() {
            return listInfo.GetEnumerator();
        }


        /// <summary>
        /// The enumerator comes from the inner list, so changing the collection while enumerating
        /// makes the next MoveNext throw.
        /// </summary>
        public IEnumerator<NavigatorListInfo> GetEnumerator() {
            return listInfo.GetEnumerator();
        }
    }
}
