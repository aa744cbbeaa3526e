using System;
using System.Diagnostics.Contracts;

namespace LorreNor.Catalog
{
	/// <summary>Сервис доступа к каталогу.</summary>
	public interface ICatalogService
	{
        /// <summary>
        /// Выполняет запрос каталога.
        /// 
        /// </summary>
        /// <param name="address">Адрес.</param>
        /// <param name="result">Результат запроса.</param>
        [Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
        bool TryToSearchItems(Uri address, out CatalogSearchingResult result);
        /// <summary>
        /// Поиск, удовлетворяющий адресу.
        /// </summary>
        /// <param name="address">Адрес.</param>
        CatalogSearchResult Search(CatalogAddress address);
    }
}
