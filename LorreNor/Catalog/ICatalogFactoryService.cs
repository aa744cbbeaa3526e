using System;
using System.Diagnostics.Contracts;

namespace LorreNor.Catalog
{
    /// <summary>Сервис предоставляет методы управления элементами типа фабрика.</summary>
    [Obsolete("Сервис фабрики логического каталога устарел. Необходимо использовать сервис логического каталога ICatalogService.", false)]
    public interface ICatalogFactoryService
    {
        /// <summary>Пытается создать экземпляры объектов для указанного типа иерархии.</summary>
        /// <param name="address">Адрес к объекту.</param>
        /// <param name="type">Тип объекта.</param>
        /// <param name="options">Опции создания объекта.</param>
        /// <param name="result">Результат создания экземпляров объекта.</param>
        /// <returns>
        /// Отображение успешно ли создались экземпляры к объекту.
        /// </returns>
        [Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
        bool TryCreateInstances(Uri address, Type type, CatalogCreationOptions options, out CatalogCreationResult result);

        /// <summary>
        /// Same signature as ICatalogService.Search; it stays here only so existing callers keep
        /// compiling.
        /// </summary>
        [Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
        CatalogSearchResult Search(CatalogAddress address);
    }
}
