/*
 * A decorator over a typed context item. Name, type, value and the read-only flag are all
 * forwarded to the inner item, and Owner adds a link to the context that the item was added to.
 */
using System;
using System.Diagnostics;

namespace LorreNor.Shared
{
	[DebuggerDisplay("DcEntityItem<{ItemType}>: '{Name}'={ItemValue}")]
	[Serializable]
	public class DcEntityItem<T> : ITypedDataContextItem<T>
	{
		public DcEntityItem(ITypedDataContextItem<T> item, IDataContext owner)
		{
			if (item == null) throw new ArgumentNullException("item");
			if (owner == null) throw new ArgumentNullException("owner");
			this.item = item;
			this.owner = owner;
		}

		readonly ITypedDataContextItem<T> item;
		readonly IDataContext owner;

		public IDataContext Owner
		{
			get { return owner; }
		}

		public IDataContext ItemAsDataContext
		{
			get
			{
				// Non-null only when the inner value is an IDataContextContainer, in which case
				// that container's InternalContext is returned. A null value yields null.
				var container = item.ItemValue as IDataContextContainer;
				return container != null ? container.InternalContext : null;
			}
		}

		public T ContextItemValue
		{
			get { return item.ContextItemValue; }
			set { item.ContextItemValue = value; }
		}

		#region Возвращает дефолтную реализацию методов.
		public string Name
		{
			get { return item.Name; }
		}

		public Type ItemType
		{
			get { return item.ItemType; }
		}

		public object ItemValue
		{
			get { return item.ItemValue; }
			set { item.ItemValue = value; }
		}

		public bool IsReadOnly
		{
			get { return item.IsReadOnly; }
		}

		/// <summary>
		/// Both read-only views return this same instance, and its value setters still forward to
		/// the inner item.
		/// </summary>
		public ITypedDataContextItem<T> TypedReadOnly
		{
			get { return this; }
		}

		public IDataContextItem ReadOnly
		{
			get { return this; }
		}
		#endregion

	}
}
