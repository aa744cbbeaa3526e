namespace LorreNor.Shared
{
	using System;

	/// <summary>
	/// Хранит значение элемента контекста.
	/// </summary>
	/// <typeparam name="TItem">Type of item.</typeparam>
	/// <remarks>
	/// Выполняет невиртуализованные задачи хандлинга значения, которые не должны перекрываться в TypedDataContextItem.
	/// </remarks>
	[Serializable]
	public sealed class RealDataContextContainer<TItem> : ITypedDataContextItem<TItem>
	{
		/// <summary>
		/// Plain storage with no validation; read-only and validation behaviour sit in the wrapping
		/// TypedDataContextItem.
		/// </summary>
		string name;
		TItem contextItemValue;
		/// <summary>
		/// Gets the value of context item.
		/// </summary>
		/// <value>
		///	value.
		/// </value>
		public TItem ContextItemValue
		{
			get { return contextItemValue; }
			set { contextItemValue = value; }
		}
		public ITypedDataContextItem<TItem> TypedReadOnly
		{
			// Read-only views are not made by this storage; TypedDataContextItem builds them
			// itself.
			get { throw new NotSupportedException(); }
		}
		public string Name 
		{ 
			get { return name; }
			set { name = value; }
		}
		public Type ItemType
		{
			get { return typeof(TItem); }
		}
		public object ItemValue
		{
			get { return ContextItemValue; }
			// A value of another type throws InvalidCastException; null is accepted only when
			// TItem allows null.
			set { ContextItemValue = (TItem)value; }
		}
		public bool IsReadOnly
		{
			// This storage is always writable; read-only state comes from the wrapper's setter
			// strategy.
			get { return false; }
		}
		public IDataContextItem ReadOnly
		{
			get { throw new NotSupportedException(); }
		}
	}
}
