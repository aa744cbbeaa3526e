/*
 * Wraps an IDataContext, forwards every IDataContext member to it, and adds typed access,
 * get-or-add (Acquire) and reflective item creation on top. Each Add path builds a
 * TypedDataContextItem and passes it through the virtual WrapItemOnAdd hook. It stores the hook's
 * result in InternalContext and returns that same stored object, so subclasses change what is
 * stored only by overriding the hook. Reads come straight from InternalContext, with a cast or an
 * `as` test for the requested type. SetItemValue and SetContextItemValue go through Acquire, so
 * setting a missing name creates its item first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace LorreNor.Shared
{
	/// <summary>
	/// Класс помощник для работы с подсистемой Data Context.
	/// </summary>
	[DebuggerDisplay("DataContextHelper: {this.Name} Count = {Count}")]
	[DebuggerTypeProxy(typeof(DataContextDebugView))]
	[Serializable]
	public class DataContextHelper : IDataContextContainer, IDataContext
	{
		/// <summary>
		/// A null context is rejected here, which lets the other members dereference
		/// InternalContext without their own checks.
		/// </summary>
		public DataContextHelper(IDataContext context)
		{
			if (context == null) throw new ArgumentNullException("context");
			InternalContext = context;
		}

		/// <summary>
		/// The items live in this context, not in the helper. Derived classes may replace it
		/// through the protected setter.
		/// </summary>
		public IDataContext InternalContext
		{ get; protected set; }

		/// <summary>
		/// Базовая функция обертывания добавляемого элемента.
		/// Может быть перегружена в производном классе.
		/// </summary>
		protected virtual ITypedDataContextItem<TItemType> WrapItemOnAdd<TItemType>(ITypedDataContextItem<TItemType> item)
		{
			// The base behaviour stores items unchanged. DataContextWrapperHelper and
			// DcEntityCollection override both overloads to store another object instead.
			return item;
		}

		/// <summary>
		/// This untyped hook is used by Add(name, Type...), Add(IDataContextItem) and AddRange. Its
		/// result is what gets stored and what the Add overloads return.
		/// </summary>
		protected virtual IDataContextItem WrapItemOnAdd(IDataContextItem item)
		{
			return item;
		}

		/// <summary>
		/// Обертывание добавляемой последовательности.
		/// </summary>
		protected IEnumerable<IDataContextItem> WrapItemsOnAddRange(IEnumerable<IDataContextItem> items)
		{
			// The null check runs at call time because this method is not an iterator. Select is
			// lazy, though: WrapItemOnAdd runs for each item only while InternalContext.AddRange
			// enumerates the result, and again on any further enumeration.
			if (items == null) throw new ArgumentNullException("items", "items is null.");
			return items.Select(WrapItemOnAdd);
		}

		protected IEnumerable<ITypedDataContextItem<TItemType>> WrapItemsOnAddRange<TItemType>(IEnumerable<ITypedDataContextItem<TItemType>> items)
		{
			if (items == null) throw new ArgumentNullException("items", "items is null.");
			return items.Select(WrapItemOnAdd<TItemType>);
		}

        /// <summary>
        /// Closes TypedDataContextItem&lt;&gt; over itemType at runtime and lets Activator pick the
        /// (string) constructor. A null itemType makes MakeGenericType throw. The wrapped item is
        /// both the one stored and the one returned.
        /// </summary>
        public virtual IDataContextItem Add(String name, Type itemType)
        {
            // поиск подходящей по types.Type типизации.
            Type typedDataType = typeof(TypedDataContextItem<>).MakeGenericType(new[] { itemType });
            IDataContextItem item = (IDataContextItem)Activator.CreateInstance(typedDataType, new Object[] { name });
            item = WrapItemOnAdd(item);
            InternalContext.Add(item);
            return item;
        }

        public virtual IDataContextItem Add(String name, Type itemType, Object value)
        {
            // поиск подходящей по types.Type типизации.
            Type typedDataType = typeof(TypedDataContextItem<>).MakeGenericType(new[] { itemType });
            // Passing the value selects the (string, T) constructor. A value with no matching
            // constructor makes Activator throw MissingMethodException.
            IDataContextItem item = (IDataContextItem)Activator.CreateInstance(typedDataType, new Object[] { name, value });
            item = WrapItemOnAdd(item);
            InternalContext.Add(item);
            return item;
        }

        public virtual IDataContextItem Add(String name, Type itemType, Object value, Boolean isReadOnly)
        {
            // поиск подходящей по types.Type типизации.
            Type typedDataType = typeof(TypedDataContextItem<>).MakeGenericType(new[] { itemType });
            IDataContextItem item = (IDataContextItem)Activator.CreateInstance(typedDataType, new Object[] { name, value, isReadOnly });
            item = WrapItemOnAdd(item);
            InternalContext.Add(item);
            return item;
        }

        /// <summary>
        /// This compile-time typed path uses no reflection. Overload resolution binds WrapItemOnAdd
        /// to the generic hook because the argument is already an
        /// ITypedDataContextItem&lt;TItemType&gt;.
        /// </summary>
        public virtual ITypedDataContextItem<TItemType> Add<TItemType>(String name)
        {
            ITypedDataContextItem<TItemType> item = new TypedDataContextItem<TItemType>(name);
            item = WrapItemOnAdd(item);
            InternalContext.Add(item);
            return item;
        }

        public virtual ITypedDataContextItem<TItemType> Add<TItemType>(String name, TItemType value)
        {
            ITypedDataContextItem<TItemType> item = new TypedDataContextItem<TItemType>(name, value);
            item = WrapItemOnAdd(item);
            InternalContext.Add(item);
            return item;
        }

        public virtual ITypedDataContextItem<TItemType> Add<TItemType>(String name, TItemType value, Boolean isReadOnly)
        {
            ITypedDataContextItem<TItemType> item = new TypedDataContextItem<TItemType>(name, value, isReadOnly);
            item = WrapItemOnAdd(item);
            InternalContext.Add(item);
            return item;
        }


        /// <summary>
        /// Returns false at the first name seen twice and true otherwise, including for an empty
        /// sequence. List.Contains compares names with ordinal string equality, and two null names
        /// count as a duplicate. Example: the names a, b, a return false on the third item.
        /// </summary>
        public static bool CheckItemsForUniqueName(IEnumerable<IDataContextItem> items)
        {
            List<string> listOfNames = new List<string>(10);
            foreach (IDataContextItem itm in items)
            {
                if (listOfNames.Contains(itm.Name))  
                    return false;
                listOfNames.Add(itm.Name);
            }
            return true;
        }

        /// <summary>
        /// This is a hard cast: an item stored under another type throws InvalidCastException. What
        /// happens for a missing name is up to InternalContext.GetItem.
        /// </summary>
        public virtual ITypedDataContextItem<TItem> GetTypedItem<TItem>(string name)
        {
            return (ITypedDataContextItem<TItem>)InternalContext.GetItem(name);
        }

        /// <summary>
        /// Returns false with item set to null both when the name is absent and when the found item
        /// is not typed as TItem, so a false result does not tell the two cases apart.
        /// </summary>
        public virtual bool TryGetTypedItem<TItem>(string name, out ITypedDataContextItem<TItem> item)
        {
            item = null;

            IDataContextItem outItem;

            var found = InternalContext.TryGetItem(name, out outItem);

            if (!found)
            {
                return false;
            }

            item = outItem as ITypedDataContextItem<TItem>;

            return item != null;
        }

        /// <summary>
        /// Получает типизированное значение, добавляя значение в
        /// случае, если оно не было найдено по имени.
        /// Необходимо соблюдать контракт для дальнейшего неисключительного поведения Acquire.
        /// При возникновении исключения Acquire не будет возвращать не вызывающее исключение.
        /// </summary>
        /// <param name="name">Имя значния</param>
        /// <returns>Значение.</returns>
        public ITypedDataContextItem<TItem> Acquire<TItem>(string name)
        {
            // A miss adds the new item to InternalContext itself. An existing item is cast without
            // a type check, so an item stored with another type throws InvalidCastException rather
            // than being replaced.
            IDataContextItem item;
            // Сначала проверяем на наличие в контекст
            if (!InternalContext.TryGetItem(name, out item)) 
            {
                // Если не нашли, то пытаемся добавить.
                return Add<TItem>(name);
            }

            return (ITypedDataContextItem<TItem>)item;
        }

        /// <summary>
        /// Получает типизированное значение, добавляя значение в
        /// случае, если оно не было найдено по имени.
        /// Необходимо соблюдать контракт для дальнейшего неисключительного поведения Acquire.
        /// При возникновении исключения Acquire не будет возвращать не вызывающее исключение.
        /// </summary>
        /// <param name="name">Имя значения</param>
        /// <param name="localOnly">Проверять только в локальном контексте.</param>
        /// <returns>Значение.</returns>
        public ITypedDataContextItem<TItem> Acquire<TItem>(string name, bool localOnly)
        {
            // Works like the overload above, except that localOnly is passed to the lookup.
            IDataContextItem item;
            // Сначала проверяем на наличие в контекст
            if (!InternalContext.TryGetItem(name,localOnly, out item))
            {
                // Если не нашли, то пытаемся добавить.
                return Add<TItem>(name);
            }

            return (ITypedDataContextItem<TItem>)item;
        }

        /// <summary>
        /// Получает типизированное значение, добавляя значение в
        /// случае, если оно не было найдено по имени.
        /// Необходимо соблюдать контракт для дальнейшего неисключительного поведения Acquire.
        /// При возникновении исключения Acquire не будет возвращать не вызывающее исключение.
        /// </summary>
        /// <param name="name">Имя значния</param>
        /// <returns>Значение.</returns>
        public IDataContextItem Acquire(String name, Type itemType)
        {
            // Unlike the generic Acquire, this overload requires the existing ItemType to equal
            // itemType exactly. Example: an item created for Object and asked for with
            // typeof(String) throws InvalidCastException, because subtypes do not match.
            IDataContextItem item;
           
            if (!InternalContext.TryGetItem(name, out item))
            {
                return Add(name, itemType);
            }

            if (item.ItemType != itemType)
            {
                throw new InvalidCastException();
            }

            return item;
        }

        /// <summary>
        /// Получает типизированное значение, добавляя значение в
        /// случае, если оно не было найдено по имени.
        /// Необходимо соблюдать контракт для дальнейшего неисключительного поведения Acquire.
        /// При возникновении исключения Acquire не будет возвращать не вызывающее исключение.
        /// </summary>
        /// <param name="name">Имя значения</param>
        /// <param name="localOnly">Проверять только в локальном контексте.</param>
        /// <returns>Значение.</returns>
        public IDataContextItem Acquire(String name, Boolean localOnly, Type itemType)
        {
            IDataContextItem item;

            if (!InternalContext.TryGetItem(name, localOnly, out item))
            {
                return Add(name, itemType);
            }

            if (item.ItemType != itemType)
            {
                throw new InvalidCastException();
            }

            return item;
        }

		public virtual object GetItemValue(string name)
		{
			return InternalContext.GetItem(name).ItemValue;
		}

		public virtual object GetItemValue(string name, bool localOnly)
		{
			return InternalContext.GetItem(name, localOnly).ItemValue;
		}

        /// <summary>
        /// value is reset to null first, so a caller sees null on a miss. On a hit, the stored
        /// ItemValue is returned with true, and that value may itself be null.
        /// </summary>
        public virtual bool TryGetItemValue(string name, out object value) {
            value = null;
            IDataContextItem outValue;
            if (!InternalContext.TryGetItem(name, out outValue)) return false;
            value = outValue.ItemValue;
            return true;
        }

        public virtual bool TryGetItemValue(string name, bool localOnly, out object value) {
            value = null;
            IDataContextItem outValue;
            if (!InternalContext.TryGetItem(name, localOnly, out outValue)) return false;
            value = outValue.ItemValue;
            return true;
        }


        /// <summary>
        /// The cast throws InvalidCastException when the item was stored under another type, even
        /// if its value would fit TItem.
        /// </summary>
        public virtual TItem GetContextItemValue<TItem>(string name)
		{
			var item = InternalContext.GetItem(name);
			return ((ITypedDataContextItem<TItem>)item).ContextItemValue;
		}

		public virtual TItem GetContextItemValue<TItem>(string name, bool localOnly)
		{
			var item = InternalContext.GetItem(name, localOnly);
			return ((ITypedDataContextItem<TItem>)item).ContextItemValue;
		}

		public virtual TItem GetContextItemValueOrDefault<TItem>(string name)
		{
			return GetContextItemValueOrDefault<TItem>(name, false);
		}

		/// <summary>
		/// Tests the runtime value rather than the item's type. Example: an item typed Object that
		/// holds "abc", read as String, gives "abc", while TryGetContextItemValue&lt;String&gt;
		/// needs the item itself to be an ITypedDataContextItem&lt;String&gt;. A missing name, a
		/// null value or a value of another type all give default(TItem).
		/// </summary>
		public virtual TItem GetContextItemValueOrDefault<TItem>(string name, bool localOnly)
		{
			IDataContextItem item;
			if (InternalContext.TryGetItem(name, localOnly, out item))
			{
				if (item.ItemValue is TItem) return (TItem)item.ItemValue;
			}
			return default(TItem);
		}

		/// <summary>
		/// Returns false, with value set to default(TItem), on a miss and when the item is not
		/// typed as TItem. A true result may still carry a null value.
		/// </summary>
		public virtual bool TryGetContextItemValue<TItem>(string name, out TItem value)
		{
			value = default(TItem);
			IDataContextItem item;
			if (!InternalContext.TryGetItem(name,out item)) return false;

			var typedItem = item as ITypedDataContextItem<TItem>;
			if (typedItem == null) return false;

			value = typedItem.ContextItemValue;
			return true;

		}

		public virtual bool TryGetContextItemValue<TItem>(string name, bool localOnly, out TItem value)
		{
			value = default(TItem);
			IDataContextItem item;
			if (!InternalContext.TryGetItem(name, localOnly, out item)) return false;

			var typedItem = item as ITypedDataContextItem<TItem>;
			if (typedItem == null) return false;

			value = typedItem.ContextItemValue;
			return true;
		}

		/// <summary>
		/// Null is rejected because the item type comes from value.GetType(), the runtime type, and
		/// Acquire then demands an exact match. Example: setting a String on an item added for
		/// Object throws InvalidCastException, while a missing name gets a new String item.
		/// </summary>
		public virtual void SetItemValue(string name, object value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			Acquire(name, value.GetType()).ItemValue = value;
		}

		public virtual void SetItemValue(string name, object value, bool localOnly)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			Acquire(name, localOnly, value.GetType()).ItemValue = value;
		}

		/// <summary>
		/// The static TItem, not the value's runtime type, decides the item type here, and there is
		/// no null check. An existing item of another type still throws InvalidCastException in
		/// Acquire.
		/// </summary>
		public virtual void SetContextItemValue<TItem>(string name, TItem value)
		{
			var typedReadOnly = this.Acquire<TItem>(name);
			typedReadOnly.ContextItemValue = value;
		}

		public virtual void SetContextItemValue<TItem>(string name, TItem value, bool localOnly)
		{
			var typedReadOnly = Acquire<TItem>(name, localOnly);
			typedReadOnly.ContextItemValue = value;
		}

        #region IDataContext
        /// <summary>
        /// Имя инкапсулированного Data Context.
        /// </summary>
        public virtual string Name
        {
            get { return InternalContext.Name; }
        }
        /// <summary>
        /// Проверяет должен ли быть виден родительский контекст.
        /// </summary>
        public virtual bool HideParentContext
        {
            get { return InternalContext.HideParentContext; }
        }
        /// <summary>
        /// Возвращает ссылку на родительский контекст, если он имеется.
        /// </summary>
        public virtual IDataContext ParentContext
        {
            get { return InternalContext.ParentContext; }
        }
        /// <summary>
        /// Возвращает кол-во элементов в контексте.
        /// </summary>
        public virtual int Count
        {
            get { return InternalContext.Count; }
        }
        /// <summary>
        /// Создает дочерний контекст.
        /// </summary>
        /// <param name="name">Имя дочернего контекста.</param>
        /// <returns>Дочерний контекст.</returns>
        public virtual IDataContext CreateChildContext(string name)
        {
            // The child comes straight from InternalContext, so items added to it later do not
            // pass through this helper's WrapItemOnAdd.
            return InternalContext.CreateChildContext(name);
        }

        public virtual IDataContext CreateChildContext(string name, bool hideParentContext)
        {
            return InternalContext.CreateChildContext(name, hideParentContext);
        }

        public virtual void Add(IDataContextItem item)
        {
            // Direct adds are wrapped too, so every add route stores the hook's result. The
            // caller's reference stays the original object, not the stored one.
            InternalContext.Add(WrapItemOnAdd(item));
        }

        public virtual void AddRange(IEnumerable<IDataContextItem> items)
        {
            InternalContext.AddRange(WrapItemsOnAddRange(items));
        }

        public virtual bool Remove(IDataContextItem item)
        {
            // The given object is forwarded as is. When WrapItemOnAdd substitutes items, the
            // stored object is the substitute, and whether the original still matches is decided
            // by InternalContext.
            return InternalContext.Remove(item);
        }

        public virtual bool Remove(string name)
        {
            return InternalContext.Remove(name);
        }

        public virtual void Clear()
        {
            InternalContext.Clear();
        }

        public virtual bool Contains(string name)
        {
            return InternalContext.Contains(name);
        }

        public virtual bool Contains(string name, bool localOnly)
        {
            return InternalContext.Contains(name, localOnly);
        }

        public virtual bool Contains(IDataContextItem item, bool localOnly)
        {
            return InternalContext.Contains(item, localOnly);
        }

        public virtual IDataContextItem GetItem(string name)
        {
            return InternalContext.GetItem(name);
        }

        public virtual IDataContextItem GetItem(string name, bool localOnly)
        {
           return InternalContext.GetItem(name, localOnly);
        }

        public virtual bool TryGetItem(string name, out IDataContextItem item)
        {
            return InternalContext.TryGetItem(name, out item);
        }

        public virtual bool TryGetItem(string name, bool localOnly, out IDataContextItem item)
        {
            return InternalContext.TryGetItem(name, localOnly, out item);
        }

        public virtual bool IsReadOnly
        {
            get { return InternalContext.IsReadOnly; }
        }

        public virtual bool IsDisposed
        {
            get { return InternalContext.IsDisposed; }
        }

        public IEnumerator<IDataContextItem> GetEnumerator()
        {
            // Yields the items as stored, which are the wrapped objects rather than what callers
            // passed to Add.
            return InternalContext.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return InternalContext.GetEnumerator();
        }
        #endregion

    }
}
