/*
 * Builds context items without adding them to any context. The Type-based overloads close
 * TypedDataContextItem<> over itemType at runtime and let Activator choose the (name), (name,
 * value) or (name, value, isReadOnly) constructor. A null itemType, or a value with no matching
 * constructor, throws. The generic overloads call the same constructors directly.
 */
using System;

namespace LorreNor.Shared
{
	/// <summary>
	/// Фабрика создания элементов контекста.
    /// Для непосредственного использования.
    /// Используйте фабрику как основу для своих известных типов фабрик.
    /// Если вы создаете элемент с известным типом в виде Type - используйте Абстрактную фабрику.
	/// </summary>
	public static class DataContextItemFactory
	{

        public static IDataContextItem CreateItem(string name, Type itemType)
        {
            // No WrapItemOnAdd hook runs here. Passing the result to a helper's
            // Add(IDataContextItem) applies that helper's wrapping.
            Type typedDataType = typeof(TypedDataContextItem<>).MakeGenericType(new[] { itemType });
            return (IDataContextItem)Activator.CreateInstance(typedDataType, new Object[] { name });
        }

        public static IDataContextItem CreateItem(string name, Type itemType, Object value)
        {
            Type typedDataType = typeof(TypedDataContextItem<>).MakeGenericType(new[] { itemType });
            return (IDataContextItem)Activator.CreateInstance(typedDataType, new Object[] { name, value });
        }

        public static IDataContextItem CreateItem(string name, Type itemType, Object value, Boolean isReadOnly)
        {
            Type typedDataType = typeof(TypedDataContextItem<>).MakeGenericType(new[] { itemType });
            return (IDataContextItem)Activator.CreateInstance(typedDataType, new Object[] { name, value, isReadOnly });
        }

        public static ITypedDataContextItem<TItemType> CreateItem<TItemType>(string name) {
            return new TypedDataContextItem<TItemType>(name);
        }

        public static ITypedDataContextItem<TItemType> CreateItem<TItemType>(string name, TItemType value) {
            return new TypedDataContextItem<TItemType>(name, value);
        }

        public static ITypedDataContextItem<TItemType> CreateItem<TItemType>(string name, TItemType value, Boolean isReadOnly) {
            return new TypedDataContextItem<TItemType>(name, value, isReadOnly);
        }

    }

}
