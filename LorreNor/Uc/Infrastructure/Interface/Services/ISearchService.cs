using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Search;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис поиска подсистемы.
	/// </summary>
	public interface ISearchService : ISearchProvider
	{
		/// <summary>
		/// Поиск во всех источниках всех поставщиков.
		/// </summary>
		IEnumerable<SearchResult> SearchAll(SearchOptions options, String expression);

		/// <summary>
		/// Регистрация поставщика поиска.
		/// </summary>
		void Register(ISearchProvider provider);

		/// <summary>
		/// Отмена регистрации поставщика поиска.
		/// </summary>
		void UnRegister(ISearchProvider provider);

		/// <summary>
		/// Проверка регистрации поставщика поиска.
		/// </summary>
		Boolean Contains(ISearchProvider provider);
	}
}
