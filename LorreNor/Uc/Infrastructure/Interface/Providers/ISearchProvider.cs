using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Search;

namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	/// <summary>
	/// Поставщик поиска по своим источникам.
	/// </summary>
	public interface ISearchProvider
	{
		/// <summary>
		/// Источники поиска поставщика.
		/// </summary>
		List<SearchSource> Sources { get; }

		/// <summary>
		/// Поиск всех вхождений в заданных источниках.
		/// </summary>
		IEnumerable<SearchResult> SearchAllIn(List<SearchSource> sources, SearchOptions options, String expression);

		/// <summary>
		/// Поиск первого вхождения в источнике.
		/// </summary>
		Boolean SearchFirst(SearchSource source, SearchOptions options, String expression, out SearchResult result);

		/// <summary>
		/// Поиск следующего вхождения после предыдущего результата.
		/// </summary>
		Boolean SearchNext(SearchResult previous, SearchOptions options, String expression, out SearchResult result);

		/// <summary>
		/// Переводит фокус на найденный элемент.
		/// </summary>
		Boolean SetFocus(SearchResult searchResult);
	}
}
