/*
 * Collects, as compile-time constants, the warning texts and error flags for obsolete members of
 * the logical catalog.
 */
using System;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Сообщения и признаки устаревания элементов логического каталога.
    /// </summary>
    internal static class CatalogCompatibility
    {
        /// <summary>
        /// The text matches the literal in the Obsolete attributes on the Uri-based catalog
        /// methods.
        /// </summary>
        internal const string ObsoleteUriMethodMessage = "Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.";

        internal const string ObsoleteContractClassMessage = "Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.";

        /// <summary>
        /// A false flag makes ObsoleteAttribute produce a compiler warning rather than an error.
        /// </summary>
        internal const bool ObsoleteContractFlag = false;

        /// <summary>
        /// Matches the Obsolete text on the methods of ICatalogFactoryService.
        /// </summary>
        internal const string ObsoleteFactoryServiceMethodMessage = "Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.";

        internal const string ObsoleteFactoryServiceMessage = "Сервис фабрики логического каталога устарел. Необходимо использовать сервис логического каталога ICatalogService.";

        internal const bool ObsoleteFactoryServiceMethodFlag = false;

        internal const bool ObsoleteFactoryServiceFlag = false;
    }
}
