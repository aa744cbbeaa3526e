/*
 * Holds a list-valued property whose items live in one private List shared with a proxy that is
 * exposed as the property's value. Callers edit items through PropertyValue, while the property
 * reports that it cannot be set to a new list. Serialization copies the items into an array.
 * Deserialization refills the same list in place, so a proxy obtained earlier sees the current
 * contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace LorreNor.GenericPlatform.Entities
{
    [Serializable]
    [DebuggerDisplay("ListProperty: {Name} ({typeof(TValueType)})")]
    internal sealed class ListValueProperty<TMetadata, TValueType> : ValueProperty<TMetadata, TValueType>, IReadOnlyValueContainer<IList<TValueType>>
        where TMetadata : PropertyMetadata
        where TValueType : AbstractPublishingType,new()
    {
        /// <summary>
        /// Single backing store for the items; it is never reassigned, since the proxy holds the
        /// same instance.
        /// </summary>
        private readonly List<TValueType> storedValue;
        private readonly ListProxy listProxy;

        internal ListValueProperty(TMetadata metadata)
            : base(metadata)
        {
            storedValue = new List<TValueType>();
            // The proxy wraps this exact list, so writes through PropertyValue change storedValue
            // directly.
            listProxy = new ListProxy(this,  storedValue);
        }

        internal ListValueProperty(TMetadata metadata, IEnumerable<TValueType> values)
            : base(metadata)
        {
            // Copies the given sequence, so later changes to the caller's collection do not show
            // up here; a null sequence throws.
            storedValue = new List<TValueType>(values);
            listProxy = new ListProxy(this, storedValue);
        }

        [Obsolete("Данный метод должен быть удален")]
        internal override bool TryGetStringValueInternal(out string value, out string message)
        {
            value = null;
            message = "Не поддерживается в списочном свойстве";
            return false;
        }

        [Obsolete("Данный метод должен быть удален")]
        internal override bool TrySetStringValueInternal(string value, out string message)
        {
            message = "Не поддерживается в списочном свойстве";
            return false;
        }

        internal override IReadOnlyValueContainer GetInternalValueContainer()
        {
            return ValueContainer.CreateReadOnly(storedValue);
        }

        internal override Property.SerializedProperty GetSerializedProperty()
        {
            // ToArray takes a snapshot, so the serialized form does not change when the list is
            // edited afterwards.
            return new SerializedProperty(Name, typeof(TValueType), storedValue.ToArray());
        }

        internal override void SetSerializedProperty(ISerializedProperty item)
        {
            // The stored value must be a sequence of TValueType, otherwise the cast throws
            // InvalidCastException before the list is touched.
            var values = (IEnumerable<TValueType>)item.PropertyValue;
            // Clearing and refilling, rather than replacing the list, keeps the proxy and any
            // PropertyValue reference already handed out pointing at current data; a null sequence
            // would throw in AddRange after the list was already cleared.
            storedValue.Clear();
            storedValue.AddRange(values);
        }

        object IReadOnlyValueContainer.ObjectValue => listProxy;

        public IList<TValueType> PropertyValue => listProxy;

        /// <summary>
        /// Only the list reference is fixed; its contents can still be changed through the proxy.
        /// </summary>
        public bool CanSet => false;


        /// <summary>
        /// Pass-through view onto the owner's list: every member forwards to the same List, so it
        /// adds no checks or change tracking of its own.
        /// </summary>
        [Serializable]
        private class ListProxy : IList<TValueType>, IList
        {
            private readonly ListValueProperty<TMetadata, TValueType> owner;
            private readonly List<TValueType> list;

            public ListProxy(ListValueProperty<TMetadata, TValueType> owner, List<TValueType> list)
            {
                this.owner = owner;
                this.list = list;
            }

            void ICollection.CopyTo(Array array, int index)
            {
                ((ICollection)list).CopyTo(array, index);
            }

            public int Count => list.Count;

            object ICollection.SyncRoot
            {
                get { return ((ICollection)list).SyncRoot; }
            }

            bool ICollection.IsSynchronized
            {
                get { return ((ICollection)list).IsSynchronized; }
            }

            public bool IsReadOnly => ((IList)list).IsReadOnly;

            bool IList.IsFixedSize
            {
                get { return ((IList)list).IsFixedSize; }
            }

            public void Add(TValueType item)
            {
                list.Add(item);
            }

            int IList.Add(object value)
            {
                // The non-generic path lets List check the runtime type, throwing
                // ArgumentException for a value that is not a TValueType.
                return ((IList)list).Add(value);
            }

            bool IList.Contains(object value)
            {
                return ((IList)list).Contains(value);
            }

            public void Clear()
            {
                list.Clear();
            }


            int IList.IndexOf(object value)
            {
                return ((IList)list).IndexOf(value);
            }

            void IList.Insert(int index, object value)
            {
                ((IList)list).Insert(index, value);
            }

            void IList.Remove(object value)
            {
                ((IList)list).Remove(value);
            }


            public bool Contains(TValueType item)
            {
                return list.Contains(item);
            }

            public void CopyTo(TValueType[] array, int arrayIndex)
            {
                list.CopyTo(array,arrayIndex);
            }

            public bool Remove(TValueType item)
            {
                return list.Remove(item);
            }

            public TValueType this[int index]
            {
                get { return list[index]; }
                set { list[index]=value; }
            }

            object IList.this[int index]
            {
                get { return ((IList) list)[index]; }
                set { ((IList)list)[index]=value; }
            }


            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public IEnumerator<TValueType> GetEnumerator()
            {
                // The List enumerator throws InvalidOperationException if the list changes during
                // enumeration, including a refill by SetSerializedProperty.
                return list.GetEnumerator();
            }

            public int IndexOf(TValueType item)
            {
                return list.IndexOf(item);
            }

            public void Insert(int index, TValueType item)
            {
                list.Insert(index, item);
            }

            public void RemoveAt(int index)
            {
                list.RemoveAt(index);
            }

        }


    }
}
