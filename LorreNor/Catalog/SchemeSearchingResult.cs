using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Описывает результат, полученный в результате поиска элемента схемы по определенному адресу.
	/// </summary>
	[Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.", true)]
	public sealed class SchemeSearchingResult
	{
		/// <summary>
		/// Создает объект, хранящий безуспешный результат поиска.
		/// </summary>
		/// <param name="exceptions">Исключения, возникшие в ходе поиска.</param>
		public SchemeSearchingResult(params Exception[] exceptions) : this(exceptions.ToList()) {}

		/// <summary>
		/// Создает объект, хранящий безуспешный результат поиска.
		/// </summary>
		/// <param name="exceptions">Исключения, возникшие в ходе поиска.</param>
		public SchemeSearchingResult(IEnumerable<Exception> exceptions)
		{
			if (exceptions == null)
				throw new ArgumentNullException(nameof(exceptions));

			// The sequence is copied once. An empty sequence gives a result with no errors
			// recorded.
			this.exceptions = exceptions.ToList();
		}

		/// <summary>
		/// Создает объект, хранящий успешный результат поиска.
		/// </summary>
		/// <param name="searchChunks">Полные пути к найденному элементу схемы.</param>
		public SchemeSearchingResult(params SchemeResultChain[] searchChunks) : this(searchChunks.ToList()) {}

		/// <summary>
		/// Создает объект, хранящий успешный результат поиска.
		/// </summary>
		/// <param name="searchChunks">Полные пути к найденному элементу схемы.</param>
		public SchemeSearchingResult(IEnumerable<SchemeResultChain> searchChunks)
		{
			if (searchChunks == null)
				throw new ArgumentNullException(nameof(searchChunks));

			// Each chain here is a separate full path to the found item, so several chains mean
			// the item was reached by several addresses.
			this.searchChunks = searchChunks.ToList();
		}

		/// <summary>
		/// Полные пути к найденному элементу схемы.
		/// </summary>
		public IEnumerable<SchemeResultChain> SearchChunks => searchChunks.ToList();

		/// <summary>
		/// Исключения, возникшие в ходе поиска.
		/// </summary>
		public IEnumerable<Exception> Exceptions => exceptions.ToList();

		/// <summary>
		/// The getters copy these lists, so callers cannot change the stored chains or errors.
		/// </summary>
		private readonly List<SchemeResultChain> searchChunks = new List<SchemeResultChain>();
		private readonly List<Exception> exceptions = new List<Exception>();
	}
}
