using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Search;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис поиска Клиента мультиподсистем: хранит поставщиков поиска всех подсистем.
	/// </summary>
	public interface ISearchInternalService : ISearchProvider
	{
		/// <summary>
		/// Поиск во всех источниках всех поставщиков.
		/// </summary>
		IEnumerable<SearchResult> SearchAll(SearchOptions options, String expression);

		/// <summary>
		/// Регистрация поставщика поиска подсистемы.
		/// </summary>
		void Register(Guid internalSubsystemId, ISearchProvider provider);

		/// <summary>
		/// Отмена регистрации поставщика поиска подсистемы.
		/// </summary>
		void UnRegister(Guid internalSubsystemId, ISearchProvider provider);

		/// <summary>
		/// Проверка регистрации поставщика поиска.
		/// </summary>
		Boolean Contains(Guid internalSubsystemId, ISearchProvider provider);
	}
}
