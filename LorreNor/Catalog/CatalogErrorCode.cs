using System.Diagnostics.Contracts;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Коды ошибок операций, связанных с использованием логического каталога.
    /// </summary>
    public enum CatalogErrorCode
    {
        /// <summary>
        /// Zero value, so an unset code reads as Undefined rather than as a real error.
        /// </summary>
        Undefined,

        #region Ошибки стадии разбора адреса

        /// <summary>
        /// Адрес задан некорректно: неподдерживаемая схема. 
        /// Сервис поддерживает лишь схему отсюда<see cref="CatalogAddressSchemas"/>.
        /// </summary>
        InvalidScheme,

        /// <summary>
        /// Адрес задан некорректно: в адресе присутствовали папки текущего/вышестоящего каталога.
        /// Сервис не поддерживает поиск элементов относительно определенного адреса.
        /// </summary>
        RelativeAddressNotSupported,

        /// <summary>
        /// Адрес задан некорректно: сервис поддерживает запрос на текущий каталог(обычно, продакшн), но не на совокупность.
        /// </summary>
        EntireAddressNotSupported,

        /// <summary>
        /// Адрес задан некорректно: сервис поддерживает запрос на совокупность, но не на текущий каталог(обычно, продакшн).
        /// </summary>
        LocalAddressNotSupported,

        /// <summary>
        /// Общая ошибка валидности адреса.
        /// </summary>
        InvalidAddress,

        #endregion Ошибки стадии разбора адреса

        /// <summary>
        /// В адресе присутствовали излишние элементы.
        /// </summary>
        InvalidRequest,

        // Общие ошибки результата

        /// <summary>
        /// Поиск до конца не отработал.
        /// </summary>
        FailedResult,

        /// <summary>
        /// Запрашиваемый ресурс не найден.
        /// </summary>
        NoResults,

        /// <summary>
        /// Запрашиваемый ресурс не уникален.
        /// </summary>
        MultipleResults,

        /// <summary>
        /// Ошибка инфраструктуры каталога (сервис каталога не вернул результат).
        /// </summary>
        CatalogInfrastructureError,

        /// <summary>
        /// Запрос к каталогу выполнен с ошибкой.
        /// </summary>
        CatalogRequestFailed,
    }
}
