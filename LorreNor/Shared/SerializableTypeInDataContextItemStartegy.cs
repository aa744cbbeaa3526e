using System;

namespace LorreNor.Shared
{
	/// <summary>
	/// Ограничивает возможность добавлять в контекст данных не сериализуемые
	/// элементы и не сериализуемые типы.
	/// </summary>
	public class SerializableTypeInDataContextItemStartegy : IStrategy
	{
		/// <inheritdoc/>
		public string InstanceType
		{
			get { return GetType().FullName; }
		}
		/// <inheritdoc/>
		public void ExecutePreHandler(IStrategyContext context)
		{
			var dataContext = (DataContextStrategyContext)context;
			// DataContextItem is dereferenced without a check, so this strategy fits events that
			// carry an item: a null item throws NullReferenceException.
			var itemType = dataContext.DataContextItem.ItemType;
			// Both the item object's own class and its declared value type must be marked
			// serializable.
			if (dataContext.DataContextItem.GetType().IsSerializable == false
				|| itemType.IsSerializable == false)
			{
				// The veto is an exception, not a null Existing, so the operation stops before the
				// wrapped context is changed.
				throw new InvalidOperationException(string.Format("Контекст данных с именем: [{0}] поддерживает только сериализуемые элементы.", dataContext.DataContext.Name));
			}
		}
		/// <inheritdoc/>
		public void ExecutePostHandler(IStrategyContext context)
		{
			// nothing just a stub.
		}
	}
}
