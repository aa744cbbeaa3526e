using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace LorreNor.Shared
{
    /// <summary>
    /// DataContext extenders.
    /// </summary>
    public static class DataContextExtender
    {
        #region Check item names

        /// <summary>
        /// Verifies that all items in the list contain unique names.
        /// </summary>
        /// <param name="items">Items collection</param>
        /// <returns>bool result</returns>
        /// <exception cref="ArgumentNullException">items is null</exception>
        public static bool CheckItemNames(this IEnumerable<IDataContextItem> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            // Set.Add returns false for a name already seen, so All stops at the first duplicate;
            // an empty list returns true.
            var names = new Set<string>();
            return items.All(item => names.Add(item.Name));
        }

        /// <summary>
        /// Verifies that all items in the list contain unique names and not contained in the DataContext.
        /// </summary>
        /// <param name="items">Items collection</param>
        /// <param name="context">DataContext object</param>
        /// <returns>bool result</returns>
        /// <exception cref="ArgumentNullException">items is null</exception>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static bool CheckItemNames(this IEnumerable<IDataContextItem> items, IDataContext context)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            if (context == null)
                throw new ArgumentNullException("context");

            var names = new Set<string>();
            // Each name must be both new within the list and absent from the context; the true
            // argument is passed through to the context's Contains.
            return items.All(item => names.Add(item.Name) && !context.Contains(item.Name, true));
        }

        #endregion

        #region Equality compartion

        /// <summary>
        /// Verifies that the two collections are equal to a ReadOnly property. Case matter.
        /// </summary>
        /// <param name="items1">Items collection</param>
        /// <param name="items2">Items collection</param>
        /// <returns>bool result</returns>
        /// <exception cref="ArgumentNullException">items1 is null</exception>
        /// <exception cref="ArgumentNullException">items2 is null</exception>
        public static bool Compare(this IEnumerable<IDataContextItem> items1, IEnumerable<IDataContextItem> items2)
        {
            if (items1 == null)
                throw new ArgumentNullException("items1");

            if (items2 == null)
                throw new ArgumentNullException("items2");

            // Order matters: the same items in a different order compare as unequal. The comparer
            // also checks ReadOnly.
            return items1.SequenceEqual(items2, new DataContextItemEqualityComparer(true));
        }

		private class DataContextItemEqualityComparer : EqualityComparer<IDataContextItem>
		{
			private readonly bool checkReadonly;

			public DataContextItemEqualityComparer(bool checkReadonly)
			{
				this.checkReadonly = checkReadonly;
			}

			public override bool Equals(IDataContextItem x, IDataContextItem y)
			{
				// A null item is never equal to anything, not even another null, so two sequences
				// holding null at the same position compare as unequal.
				if (x == null)
					return false;

				if (y == null)
					return false;

				if (ReferenceEquals(x, y))
					return true;

				// Values are compared with Equals, so reference types without an Equals override
				// match only when they are the same instance.
				bool res = x.ItemValue == null ? y.ItemValue == null : x.ItemValue.Equals(y.ItemValue);

				if (checkReadonly)
					return x.Name == y.Name && x.ItemType == y.ItemType && (res && x.IsReadOnly == y.IsReadOnly);

				return x.Name == y.Name && x.ItemType == y.ItemType && res;
			}

			public override int GetHashCode(IDataContextItem obj)
			{
				// The hash uses only the name, which stays consistent with Equals because equal
				// items must have equal names.
				if (obj == null || obj.Name == null) return 0;

				return obj.Name.GetHashCode();
			}
		}

		#endregion

		#region Add

		/// <summary>
		/// Add new Typed Data Context Item in the DataContext.
		/// </summary>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item name</param>
		/// <param name="itemType">Item type</param>
		/// <returns>Data Context Item</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static IDataContextItem Add(this IDataContext context, string name, Type itemType)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			// The item type is known only at run time, so the generic item type is closed by
			// reflection; a null itemType fails here.
			Type createType = typeof(TypedDataContextItem<>).MakeGenericType(new[] { itemType });
			// This needs a TypedDataContextItem constructor that takes only the name; otherwise
			// Activator throws MissingMethodException.
			IDataContextItem contextItem = (IDataContextItem)Activator.CreateInstance(createType, name);
			context.Add(contextItem);
			return contextItem;
		}

		/// <summary>
		/// Add new Typed Data Context Item in the DataContext.
		/// </summary>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item name</param>
		/// <param name="itemType">Item type</param>
		/// <param name="value">Item value</param>
		public static IDataContextItem Add(this IDataContext context, string name, Type itemType, object value)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			Type createType = typeof(TypedDataContextItem<>).MakeGenericType(new[] { itemType });
			// value must be assignable to itemType for the constructor to bind; otherwise
			// Activator throws at run time.
			IDataContextItem contextItem = (IDataContextItem)Activator.CreateInstance(createType, name, value);
			context.Add(contextItem);
			return contextItem;
		}

		/// <summary>
		/// Add new Typed Data Context Item in the DataContext.
		/// </summary>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item name</param>
		/// <param name="itemType">Item type</param>
		/// <param name="value">Item value</param>
		/// <param name="isReadOnly">Item value is readonly</param>
		public static IDataContextItem Add(this IDataContext context, string name, Type itemType, object value, bool isReadOnly)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			Type createType = typeof(TypedDataContextItem<>).MakeGenericType(new[] { itemType });
			// The name, value and isReadOnly arguments must match a constructor of the item type,
			// or Activator throws at run time.
			IDataContextItem contextItem = (IDataContextItem)Activator.CreateInstance(createType, name, value, isReadOnly);
			context.Add(contextItem);
			return contextItem;
		}

        /// <summary>
        /// Add new Typed Data Context Item in the DataContext.
        /// </summary>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item name</param>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static ITypedDataContextItem<TItemType> Add<TItemType>(this IDataContext context, string name)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            ITypedDataContextItem<TItemType> contextItem = new TypedDataContextItem<TItemType>(name);
            context.Add(contextItem);
            return contextItem;
        }

        /// <summary>
        /// Add new Typed Data Context Item in the DataContext.
        /// </summary>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item name</param>
        /// <param name="value">Item value</param>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static ITypedDataContextItem<TItemType> Add<TItemType>(this IDataContext context, string name, TItemType value)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            ITypedDataContextItem<TItemType> contextItem = new TypedDataContextItem<TItemType>(name, value);
            context.Add(contextItem);
            return contextItem;
        }

        /// <summary>
        /// Add new Typed Data Context Item in the DataContext.
        /// </summary>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item name</param>
        /// <param name="value">Item value</param>
        /// <param name="isReadOnly">Item value is readonly.</param>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static ITypedDataContextItem<TItemType> Add<TItemType>(this IDataContext context, string name, TItemType value, bool isReadOnly)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            ITypedDataContextItem<TItemType> contextItem = new TypedDataContextItem<TItemType>(name, value, isReadOnly);
            context.Add(contextItem);
            return contextItem;
        }

        #endregion

        #region GetItem and Acquire

        /// <summary>
        /// Get the item from the DataContext if exists with the given name or create the new Typed Data Context Item in the DataContext.  
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <returns>Data Context Item</returns>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static ITypedDataContextItem<TItem> Acquire<TItem>(this IDataContext context, string name)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            IDataContextItem value;
            // A found item with another item type makes the cast throw InvalidCastException
            // instead of adding a new item.
            return context.TryGetItem(name, out value) ? (ITypedDataContextItem<TItem>)value : context.Add<TItem>(name);
        }

        /// <summary>
        /// Get the item from the DataContext if exists with the given name or create the new Typed Data Context Item in the DataContext.  
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
        /// <returns>Data Context Item</returns>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static ITypedDataContextItem<TItem> Acquire<TItem>(this IDataContext context, string name, bool localOnly)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            IDataContextItem value;
            // When nothing is found in the searched scope, the new item is always added to this
            // context, whatever localOnly was.
            return context.TryGetItem(name, localOnly, out value)
                ? (ITypedDataContextItem<TItem>)value
                : context.Add<TItem>(name);
        }

        /// <summary>
        /// Get the item from the DataContext if exists with the given name or create the new Typed Data Context Item in the DataContext.
        /// </summary>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="itemType">Item Type</param>
        /// <returns>Data Context Item</returns>
        /// <exception cref="ArgumentNullException">context is null</exception>
        /// <exception cref="InvalidCastException">item.ItemType != itemType</exception>
        public static IDataContextItem Acquire(this IDataContext context, string name, Type itemType)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            IDataContextItem value;
            // The item type is checked only for an item already present; a new item is created
            // with itemType.
            if (!context.TryGetItem(name, out value))
                return context.Add(name, itemType);
            // The check needs exact type identity, so an item of a derived or base type is
            // rejected.
            if (value.ItemType != itemType)
                throw new InvalidCastException();

            return value;
        }

        /// <summary>
        /// Get the item from the DataContext if exists with the given name or create the new Typed Data Context Item in the DataContext.
        /// </summary>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
        /// <param name="itemType">Item Type</param>
        /// <returns>Data Context Item</returns>
        /// <exception cref="ArgumentNullException">context is null</exception>
        /// <exception cref="InvalidCastException">item.ItemType != itemType</exception>
        public static IDataContextItem Acquire(this IDataContext context, string name, bool localOnly, Type itemType)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            IDataContextItem value;
            // When nothing is found, the new item goes into this context even if localOnly was
            // false.
            if (!context.TryGetItem(name, localOnly, out value))
                return context.Add(name, itemType);
            if (value.ItemType != itemType)
                throw new InvalidCastException();

            return value;
        }

        /// <summary>
        /// Get the item from the DataContext with the given name.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <returns>Data Context Item</returns>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static ITypedDataContextItem<TItem> GetItem<TItem>(this IDataContext context, string name)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            // A wrong TItem makes this cast throw InvalidCastException; what happens for a missing
            // name depends on the context's GetItem.
            return (ITypedDataContextItem<TItem>)context.GetItem(name);
        }

        #endregion

        #region GetItemValue

        /// <summary>
		/// Get the value from the item from the DataContext with the given name.
		/// </summary>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <returns>Item value</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static object GetItemValue(this IDataContext context, string name)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			return context.GetItem(name).ItemValue;
		}

		/// <summary>
		/// Get the value from item from the DataContext with the given name.
		/// </summary>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
		/// <returns>Item value</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static object GetItemValue(this IDataContext context, string name, bool localOnly)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			return context.GetItem(name, localOnly).ItemValue;
		}

		/// <summary>
		/// Get the value from the item from the DataContext with the given name.
		/// </summary>
		/// <typeparam name="TItem">Item type</typeparam>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <returns>Item value</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static TItem GetItemValue<TItem>(this IDataContext context, string name)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			var item = context.GetItem(name);
			// A wrong TItem makes this cast throw InvalidCastException.
			return ((ITypedDataContextItem<TItem>)item).ContextItemValue;
		}

		/// <summary>
		/// Get the value from item from the DataContext with the given name.
		/// </summary>
		/// <typeparam name="TItem">Item type</typeparam>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
		/// <returns>Item value</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static TItem GetItemValue<TItem>(this IDataContext context, string name, bool localOnly)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			var item = context.GetItem(name, localOnly);
			return ((ITypedDataContextItem<TItem>)item).ContextItemValue;
		}

		/// <summary>
		/// Get the value from item from the DataContext with the given name or default value.
		/// </summary>
		/// <typeparam name="TItem">Item type</typeparam>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="defaultValue">Item default value</param>
		/// <returns>Item value or default value</returns>
		public static TItem GetItemValueOrDefault<TItem>(this IDataContext context, string name, TItem defaultValue)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			// This passes false for localOnly, so the search covers the context hierarchy.
			return GetItemValueOrDefault(context, name, defaultValue, false);
		}

		/// <summary>
		/// Get the value from item from the DataContext with the given name or default value.
		/// </summary>
		/// <typeparam name="TItem">Item type</typeparam>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="defaultValue">Item default value</param>
		/// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
		/// <returns>Item value or default value</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static TItem GetItemValueOrDefault<TItem>(this IDataContext context, string name, TItem defaultValue, bool localOnly)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			IDataContextItem item;
			// A stored null value never passes the is test, so null returns defaultValue even when
			// the item exists.
			return context.TryGetItem(name, localOnly, out item) && item.ItemValue is TItem ? (TItem)item.ItemValue : defaultValue;
		}

		/// <summary>
		/// Get the value from item from the DataContext with the given name or default value.
		/// </summary>
		/// <typeparam name="TItem">Item type</typeparam>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <returns>Data Context Item value or TItem default value</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static TItem GetItemValueOrDefault<TItem>(this IDataContext context, string name)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			// Without a default, a missing item or a value of another type returns default(TItem),
			// such as 0 or null.
			return GetItemValueOrDefault(context, name, default(TItem), false);
		}

		/// <summary>
		/// Get the value from item from the DataContext with the given name or default value.
		/// </summary>
		/// <typeparam name="TItem">Item type</typeparam>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
		/// <returns>Data Context Item value or TItem default value</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static TItem GetItemValueOrDefault<TItem>(this IDataContext context, string name, bool localOnly)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			return GetItemValueOrDefault(context, name, default(TItem), localOnly);
		}

        /// <summary>
        /// Tries to get item from the DataContext with the given name.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="item">Data Context Item</param>
        /// <returns>bool result</returns>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static bool TryGetItem<TItem>(this IDataContext context, string name, out ITypedDataContextItem<TItem> item)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            item = null;
            IDataContextItem value;
            if (!context.TryGetItem(name, out value)) return false;
            // An item that exists but has another type gives false, and item is set to null.
            item = value as ITypedDataContextItem<TItem>;
            return item != null;
        }

		/// <summary>
		/// Tries to get the value from item from the DataContext with the given name.
		/// </summary>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="value">Item value</param>
		/// <returns>bool result</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static bool TryGetItemValue(this IDataContext context, string name, out object value)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			value = null;
			IDataContextItem item;
			if (!context.TryGetItem(name, out item)) return false;
			value = item.ItemValue;
			return true;
		}

		/// <summary>
		/// Tries to get the value from item from the DataContext with the given name.
		/// </summary>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
		/// <param name="value">Item value</param>
		/// <returns>bool result</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static bool TryGetItemValue(this IDataContext context, string name, bool localOnly, out object value)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			value = null;
			IDataContextItem item;
			if (!context.TryGetItem(name, localOnly, out item)) return false;
			value = item.ItemValue;
			return true;
		}

		/// <summary>
		/// Tries to get the value from item from the DataContext with the given name.
		/// </summary>
		/// <typeparam name="TItem">Item type</typeparam>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="value">Item value</param>
		/// <returns>bool result</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static bool TryGetItemValue<TItem>(this IDataContext context, string name, out TItem value)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			value = default(TItem);
			IDataContextItem item;
			if (!context.TryGetItem(name, out item)) return false;
			var typedItem = item as ITypedDataContextItem<TItem>;
			// A name held by an item of another type returns false, the same as a missing name,
			// and value stays default(TItem).
			if (typedItem == null) return false;
			value = typedItem.ContextItemValue;
			return true;
		}

		/// <summary>
		/// Tries to get the value from item from the DataContext with the given name.
		/// </summary>
		/// <typeparam name="TItem">Item type</typeparam>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
		/// <param name="value">Item value</param>
		/// <returns>bool result</returns>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static bool TryGetItemValue<TItem>(this IDataContext context, string name, bool localOnly, out TItem value)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			value = default(TItem);
			IDataContextItem item;
			if (!context.TryGetItem(name, localOnly, out item)) return false;
			var typedItem = item as ITypedDataContextItem<TItem>;
			if (typedItem == null) return false;
			value = typedItem.ContextItemValue;
			return true;
		}

		#endregion

		#region SetItemValue

		/// <summary>
		/// Acquire Item Value.
		/// </summary>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="value">Item value</param>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static void SetItemValue(this IDataContext context, string name, object value)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			// A null value throws NullReferenceException at GetType. The runtime type is used, so
			// an existing item of another type makes Acquire throw InvalidCastException.
			context.Acquire(name, value.GetType()).ItemValue = value;
		}

		/// <summary>
		/// Acquire Item Value.
		/// </summary>
		/// <param name="context">DataContext</param>
		/// <param name="name">Item Name</param>
		/// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
		/// <param name="value">Item value</param>
		/// <exception cref="ArgumentNullException">context is null</exception>
		public static void SetItemValue(this IDataContext context, string name, object value, bool localOnly)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			context.Acquire(name, localOnly, value.GetType()).ItemValue = value;
		}

		/// <summary>
        /// Acquire Item Value.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="value">Item value</param>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static void SetItemValue<TItem>(this IDataContext context, string name, TItem value)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            // An existing item with this name but another type makes Acquire throw
            // InvalidCastException.
            ITypedDataContextItem<TItem> contextItem = context.Acquire<TItem>(name);
            contextItem.ContextItemValue = value;
        }

        /// <summary>
        /// Acquire Item Value.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
        /// <param name="value">Item value</param>
        /// <exception cref="ArgumentNullException">context is null</exception>
        public static void SetItemValue<TItem>(this IDataContext context, string name, TItem value, bool localOnly)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            // If nothing is found in the searched scope, the item is created in this context.
            ITypedDataContextItem<TItem> contextItem = context.Acquire<TItem>(name, localOnly);
            contextItem.ContextItemValue = value;
        }

        #endregion

        #region Context Item extenders

        /// <summary>
        /// Checks for NamedDataContextItem exists.
        /// </summary>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name.</param>
        /// <returns>bool result</returns>
        public static bool ContainsContextItemValue(this IDataContext context, string name)
        {
            return new DataContextHelper(context).Contains(name);
        }

        /// <summary>
        /// Gets the value from specified NamedDataContextItem in the DataContextManager.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <returns>a value for specified NamedDataContextItem if it exists otherwise an exception</returns>
        public static TItem GetContextItemValue<TItem>(this IDataContext context, string name)
        {
            return new DataContextHelper(context).GetContextItemValue<TItem>(name);
        }

        /// <summary>
        /// Gets the value from specified NamedDataContextItem in the DataContextManager.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
        /// <returns>a value for specified NamedDataContextItem if it exists otherwise an exception</returns>
        public static TItem GetContextItemValue<TItem>(this IDataContext context, string name, bool localOnly)
        {
            return new DataContextHelper(context).GetContextItemValue<TItem>(name, localOnly);
        }

        /// <summary>
        /// Sets the value for specified NamedDataContextItem in the DataContextManager.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="value">Item value</param>
        public static void SetContextItemValue<TItem>(this IDataContext context, string name, TItem value)
        {
            new DataContextHelper(context).SetContextItemValue<TItem>(name, value);
        }

        /// <summary>
        /// Sets the value for specified NamedDataContextItem in the DataContextManager.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="value">Item value</param>
        /// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
        public static void SetContextItemValue<TItem>(this IDataContext context, string name, TItem value, bool localOnly)
        {
            new DataContextHelper(context).SetContextItemValue<TItem>(name, value, localOnly);
        }

        /// <summary>
        /// Tries to get the value from specified NamedDataContextItem in the DataContextManager.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="value">Item value</param>
        /// <returns>If the specified NamedDataContextItem is found returns true otherwise false.</returns>
        public static bool TryGetContextItemValue<TItem>(this IDataContext context, string name, out TItem value)
        {
            return new DataContextHelper(context).TryGetContextItemValue(name, out value);
        }

        /// <summary>
        /// Tries to get the value from specified NamedDataContextItem in the DataContextManager.
        /// </summary>
        /// <typeparam name="TItem">Item type</typeparam>
        /// <param name="context">DataContext</param>
        /// <param name="name">Item Name</param>
        /// <param name="localOnly">Defines the search behavior. If true then only the current context will be searched otherwise the searching will be carried out in a context hierarchy.</param>
        /// <param name="value">Item value</param>
        /// <returns>If the specified NamedDataContextItem is found returns true otherwise false.</returns>
        public static bool TryGetContextItemValue<TItem>(this IDataContext context, string name, bool localOnly, out TItem value)
        {
            return new DataContextHelper(context).TryGetContextItemValue(name, localOnly, out value);
        }

        #endregion

        #region Set

        /// <summary>
		/// Generic hash set
		/// </summary>
		/// <typeparam name="TElement">The type of items in the collection</typeparam>
		internal class Set<TElement>
		{
			#region Fields

			private int[] buckets;
			private readonly IEqualityComparer<TElement> comparer;
			private int count;
			private int freeList;
			private Slot<TElement>[] slots;

			#endregion

			#region Constructors

			/// <summary>
			/// Hash set using the default equality comparer
			/// </summary>
			public Set()
				: this(null)
			{
			}

			/// <summary>
			/// Instantiate a new Set using the supplied equality comparer
			/// </summary>
			/// <param name="comparer">Comparer to use when comparing items</param>
			public Set(IEqualityComparer<TElement> comparer)
			{
				if (comparer == null)
				{
					comparer = EqualityComparer<TElement>.Default;
				}
				this.comparer = comparer;
				// The table starts with 7 buckets and 7 slots; both grow together, so slot and
				// bucket counts stay equal.
				buckets = new int[7];
				slots = new Slot<TElement>[7];
				// -1 means no freed slot is waiting for reuse.
				freeList = -1;
			}

			#endregion

			#region Public Functionality

			/// <summary>
			/// Add an item to the collection
			/// </summary>
			/// <param name="value">Value to add</param>
			/// <returns>True if new value inserted, false if value already existed</returns>
			public bool Add(TElement value)
			{
				// Find with add true inserts only when the value is missing, so Add returns true
				// only for a new value.
				return !Find(value, true);
			}

            /// <summary>
            /// Check if collection contains a value
            /// </summary>
            /// <param name="value">Value to check</param>
            /// <returns>True if contains value, false otherwise</returns>
            public bool Contains(TElement value)
            {
                return Find(value, false);
            }

			private bool Find(TElement value, bool add)
			{
				int hashCode = InternalGetHashCode(value);
				// Buckets store index plus one, so 0 marks an empty bucket and -1 after the
				// subtraction ends the chain.
				for (int i = buckets[hashCode % buckets.Length] - 1; i >= 0; i = slots[i].next)
				{
					if ((slots[i].hashCode == hashCode) && comparer.Equals(slots[i].value, value))
					{
						return true;
					}
				}
				if (add)
				{
					int index;
					// Slots freed by Remove are reused first, so count is not increased for them.
					if (freeList >= 0)
					{
						index = freeList;
						freeList = slots[index].next;
					}
					else
					{
						// Growth happens only when every slot has been used; this must run before
						// the bucket is chosen below, because Resize changes buckets.Length.
						if (count == slots.Length)
						{
							Resize();
						}
						index = count;
						count++;
					}
					// The bucket is worked out again after a possible Resize, since the old index
					// may point past the new array.
					int bucket = hashCode % buckets.Length;
					slots[index].hashCode = hashCode;
					slots[index].value = value;
					slots[index].next = buckets[bucket] - 1;
					buckets[bucket] = index + 1;
				}
				return false;
			}

			internal int InternalGetHashCode(TElement value)
			{
				if (value != null)
				{
					// Clearing the sign bit keeps the value non-negative, so the modulo always
					// gives a valid bucket index.
					return comparer.GetHashCode(value) & 0x7fffffff;
				}
				return 0;
			}

			/// <summary>
			/// Remove an item from the set
			/// </summary>
			/// <param name="value">Value to remove</param>
			/// <returns>True if found and removed successfully</returns>
			public bool Remove(TElement value)
			{
				int hashCode = InternalGetHashCode(value);
				int bucket = hashCode % buckets.Length;
				int last = -1;
				for (int i = buckets[bucket] - 1; i >= 0; last = i, i = slots[i].next)
				{
					if ((slots[i].hashCode == hashCode) && comparer.Equals(slots[i].value, value))
					{
						// The slot being removed is either at the head of its bucket or in the
						// middle of a chain, so one of two links is updated.
						if (last < 0)
						{
							buckets[bucket] = slots[i].next + 1;
						}
						else
						{
							slots[last].next = slots[i].next;
						}
						// Hash -1 can never match a real hash, which is always zero or more, so a
						// freed slot is never found by Find.
						slots[i].hashCode = -1;
						slots[i].value = default(TElement);
						slots[i].next = freeList;
						freeList = i;
						return true;
					}
				}
				return false;
			}

			private void Resize()
			{
				// The size doubles plus one, for example 7, then 15, then 31; despite the name,
				// these are not always prime.
				int prime = (count * 2) + 1;
				int[] numArray = new int[prime];
				Slot<TElement>[] slotArray = new Slot<TElement>[prime];
				// Resize runs only when no slot is free, so the first count slots are all in use
				// and all are chained again.
				Array.Copy(slots, 0, slotArray, 0, count);
				for (int i = 0; i < count; i++)
				{
					// Each chain is built again from scratch for the new size, with the same
					// stored-hash modulo that Find uses.
					int bucket = slotArray[i].hashCode % prime;
					slotArray[i].next = numArray[bucket] - 1;
					numArray[bucket] = i + 1;
				}
				buckets = numArray;
				slots = slotArray;
			}

			#endregion

			#region Slot Implementation

			internal struct Slot<T1>
			{
				internal int hashCode;
				internal T1 value;
				internal int next;
			}

			#endregion
		}

		#endregion
	}
}
