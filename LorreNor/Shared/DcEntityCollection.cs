/*
 * Owns a new DataContext named after the container's runtime full type name, and replaces every
 * added item with a DcEntityItem<T> whose owner is that context.
 */
using System;

namespace LorreNor.Shared
{
	[Serializable]
	public class DcEntityCollection : DataContextHelper
	{
		public DcEntityCollection(IDataContextContainer container)
			:
			base(new DataContext(container.GetType().FullName))
		{
		}

		protected override IDataContextItem WrapItemOnAdd(IDataContextItem item)
		{
			// поиск подходящей по types.Type типизации.
			var typedDataType = typeof(DcEntityItem<>).MakeGenericType(new[] { item.ItemType });
			// The DcEntityItem<T> constructor takes an ITypedDataContextItem<T>, so an item that
			// is not typed as its own ItemType finds no constructor and Activator throws.
			return (IDataContextItem)Activator.CreateInstance(typedDataType, new Object[] { item, InternalContext });
		}

		protected override ITypedDataContextItem<TItemType> WrapItemOnAdd<TItemType>(ITypedDataContextItem<TItemType> item)
		{
			return new DcEntityItem<TItemType>(item, InternalContext);
		}

        /// <summary>
        /// Being declared in the derived class, this overload wins over the base
        /// Acquire&lt;TItem&gt;(name, localOnly) whenever both apply. Example:
        /// Acquire&lt;bool&gt;("x", true) adds "x" with the value true.
        /// </summary>
        public ITypedDataContextItem<TItem> Acquire<TItem>(String name, TItem defaultValue)
        {
            IDataContextItem item;
            // Сначала проверяем на наличие в контекст
            if (!InternalContext.TryGetItem(name, out item))
            {
                // Если не нашли, то пытаемся добавить.
                return Add(name, defaultValue);
            }

            return (ITypedDataContextItem<TItem>)item;
        }


	}
}
