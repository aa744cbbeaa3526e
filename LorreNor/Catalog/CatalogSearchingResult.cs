using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Устаревший тип данных. Хранит результаты поиска в логическом каталоге расширений по определенным критериям.
	/// </summary>
	[Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.")]
	public class CatalogSearchingResult
	{
		/// <summary>
		/// Создает объект, который хранит контейнеры, найденные в ходе поиска.
		/// </summary>
		/// <param name="foundItems">Найденные контейнеры: возвращается значение <see cref="FoundItems"/>.</param>
		public CatalogSearchingResult(IEnumerable<ICatalogItem> foundItems)
		{
			// A null sequence is rejected. An empty one is accepted and means the search found
			// nothing.
			if (foundItems == null)
				throw new ArgumentNullException(nameof(foundItems));

			// The sequence is copied once, so later changes to the source are not seen by
			// FoundItems.
			items = foundItems.ToList();
		}

		/// <summary>
		/// Создает объект, который хранит информацию об исключениях, возникших в ходе поиска.
		/// </summary>
		/// <param name="exceptions">Исключения, возникшие в ходе поиска.</param>
		public CatalogSearchingResult(IEnumerable<Exception> exceptions)
		{
			if (exceptions == null)
				throw new ArgumentNullException(nameof(exceptions));

			// The sequence is copied once. The params overload passes a copy of its array through
			// here.
			this.exceptions = exceptions.ToList();
		}

		/// <summary>
		/// Создает объект, который хранит информацию об исключениях, возникших в ходе поиска.
		/// </summary>
		/// <param name="exceptions">Исключения, возникшие в ходе поиска.</param>
		public CatalogSearchingResult(params Exception[] exceptions) : this(exceptions.ToList()) {}

		/// <summary>
		/// Возвращает коллекцию контейнеров, соот­ветствующих критериям поиска.
		/// </summary>
		public IEnumerable<ICatalogItem> FoundItems => items?.ToList() ?? new List<ICatalogItem>();

		/// <summary>
		/// Возвращает коллекцию исключений, возникших при поиске.
		/// </summary>
		public IEnumerable<Exception> SearchExceptions => exceptions?.ToList() ?? new List<Exception>();

		/// <summary>
		/// Записи о найденных контейнерах по заданному критерию.
		/// </summary>
		protected readonly List<ICatalogItem> items;
		/// <summary>
		/// Both getters return a new list on each call, so changing what they return leaves this
		/// object unchanged.
		/// </summary>
		private readonly List<Exception> exceptions;
	}
}
