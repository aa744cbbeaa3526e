/*
 * Exposes a read-only list of search conditions, with one UserCondition built per navigator column
 * and given that column's position. Conditions reach their column through GetNavigatorColumn,
 * which reads the column list until Disconnect drops it. After that the lookup throws, and
 * IsDisconnected reports the state. Every member that would change the list, and CopyTo too,
 * throws NotSupportedException.
 */
#region using
using System;
using System.Collections.Generic;
using System.Collections;

#pragma warning disable 1591
#endregion

namespace LorreNor.Navigator {

    #region UserConditionList

    /// <summary>
    ///     Коллекция условий поиска.
    /// </summary>
    /// <remarks>
    ///     <para>В текущей версии изменение условий используя эту коллекцию&#160;— <b>не поддерживается</b>.</para>
    /// </remarks>
    public sealed class UserConditionList : IList<UserCondition> {
        /// <summary>
        /// Not readonly because Disconnect sets it to null, and null is what marks the disconnected
        /// state.
        /// </summary>
        private IList<NavigatorColumn> columns;
        private readonly List<UserCondition> userColumns;

        internal readonly NavigatorListInfoCollection UserListCollection;

        internal UserConditionList(IList<NavigatorColumn> columns, NavigatorListInfoCollection listInfoCollection) {
            if (columns == null) throw new ArgumentNullException("columns");
            userColumns = new List<UserCondition>(columns.Count);
            this.columns = columns;
            UserListCollection = listInfoCollection;
            // Condition i is paired with column i, and the list is filled only here, so Count
            // stays the construction-time column count even after Disconnect.
            for (var i = 0; i < this.columns.Count; i++) userColumns.Insert(i, new UserCondition(this, i));
        }

        #region IList<UserCondition> members

        public IEnumerator<UserCondition> GetEnumerator() {
            return userColumns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public void Add(UserCondition item) {
            throw new NotSupportedException();
        }

        public void Clear() {
            throw new NotSupportedException();
        }

        public bool Contains(UserCondition item) {
            return userColumns.Contains(item);
        }

        public void CopyTo(UserCondition[] array, int arrayIndex) {
            throw new NotSupportedException();
        }

        public bool Remove(UserCondition item) {
            throw new NotSupportedException();
        }

        public int Count {
            get { return userColumns.Count; }
        }

        public bool IsReadOnly {
            get { return true; }
        }

        public int IndexOf(UserCondition item) {
            // Reads the item's own Index instead of searching userColumns, so a null item throws
            // rather than returning -1.
            return item.Index;
        }

        public void Insert(int index, UserCondition item) {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index) {
            throw new NotSupportedException();
        }

        public UserCondition this[int index] {
            get { return userColumns[index]; }
            set { throw new NotSupportedException(); }
        }
        #endregion

        internal NavigatorColumn GetNavigatorColumn(int index) {
            // Guards every column lookup after Disconnect; an out-of-range index is left to the
            // underlying list to reject.
            if (columns == null) throw new InvalidOperationException("Текущая коллекция условий более недоступна т.к. была выполнена процедура перезагрузки шаблонов.");
            return columns[index];
        }

        /// <summary>
        /// Zero-column instance with a null UserListCollection, so it holds no conditions and Count
        /// is 0.
        /// </summary>
        internal static readonly UserConditionList Empty = new UserConditionList(new NavigatorColumn[] { }, null);

        internal void Disconnect() {
            columns = null;
        }

        public bool IsDisconnected {
            get { return columns == null; }
        }
    }
    #endregion
}
