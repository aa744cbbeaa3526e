/*
 * Decorates DataContextHelper so that every add, typed or untyped, stores the result of one
 * caller-supplied converter instead of the original item.
 */
using System;

namespace LorreNor.Shared
{
	/// <summary>
	/// Представляет собой реализацию паттерна Декоратор над DataContextWrapper.
	/// </summary>
	[Serializable]
	public class DataContextWrapperHelper : DataContextHelper
	{
		private readonly Converter<IDataContextItem, IDataContextItem> wrapper;

		public DataContextWrapperHelper(IDataContext context, Converter<IDataContextItem, IDataContextItem> wrapper)
			:
			base(context)
		{
			if (wrapper == null) throw new ArgumentNullException("wrapper");
			this.wrapper = wrapper;
		}

		protected override ITypedDataContextItem<TItemType> WrapItemOnAdd<TItemType>(ITypedDataContextItem<TItemType> item)
		{
			// The converter's result is cast back to the typed interface, so for typed adds it
			// must return an ITypedDataContextItem<TItemType>; otherwise InvalidCastException is
			// thrown.
			return (ITypedDataContextItem<TItemType>)wrapper((IDataContextItem)item);
		}

		protected override IDataContextItem WrapItemOnAdd(IDataContextItem item)
		{
			return wrapper(item);
		}
	}
}
