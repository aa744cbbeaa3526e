using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreNor.Shared
{
	/// <summary>
	/// Ограничивает возможность добавлять в контекст данных она перечень типов.
	/// </summary>
	public class SimpleTypeInDataContextItemStartegy : IStrategy
	{
		/// <summary>
		/// Простые типы .net которые можно сохранить в контексты данных при локализованной политике.
		/// </summary>
		public static readonly ICollection<Type> LegalTypes = new ReadOnlyCollection<Type>(new List<Type>(new[]
 			{
				typeof(Boolean),
				typeof(Char),
				typeof(SByte),
				typeof(Byte),
				typeof(Int16),
				typeof(Int32),
				typeof(Int64),
				typeof(UInt16),
				typeof(UInt32),
				typeof(UInt64),
				typeof(Single),
				typeof(Double),
				typeof(Decimal),
				typeof(DateTime),
				typeof(DateTimeOffset),
				typeof(TimeSpan),
				typeof(String),
				typeof(Guid),
				typeof(Version),
				typeof(DBNull)
			}));
		/// <inheritdoc/>
		public string InstanceType
		{
			// Strategies hold no state, so one instance can be reused across several chains.
			get { return GetType().FullName; }
		}
		/// <inheritdoc/>
		public void ExecutePreHandler(IStrategyContext context)
		{
			var dataContext = (DataContextStrategyContext)context;
			var itemType = dataContext.DataContextItem.ItemType;
			// Only an exact type match counts: derived types, enums and nullable forms of these
			// types are rejected.
			if (!LegalTypes.Contains(itemType))
			{
				throw new InvalidOperationException(string.Format("Контекст данных с именем: [{0}] поддерживает только элементы хранящие простые типы данных.", dataContext.DataContext.Name));
			}
		}
		/// <inheritdoc/>
		public void ExecutePostHandler(IStrategyContext context)
		{
			// nothing just a stub.
		}
	}
}
