using System;
using System.Collections.Generic;

namespace LorreNor.Shared.Json.Utilities
{
	/// <summary>
	/// Вспомогательные методы для коллекций.
	/// </summary>
	internal static class CollectionUtils
	{
		/// <summary>
		/// Добавляет элементы в конец списка.
		/// </summary>
		public static void AddRange<T>(IList<T> initial, IEnumerable<T> collection)
		{
			if (initial == null)
				throw new ArgumentNullException(nameof(initial));

			if (collection == null)
				return;

			foreach (T value in collection)
				initial.Add(value);
		}
	}
}
