namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Результат поиска по компонентам
    /// </summary>
    public interface ISearchByPartsResult
    {
        /// <summary>
        /// Описание ошибки поиска по компонентам по стандарту HTTP
        /// </summary>
        string Error { get; set; }

        /// <summary>
        /// Подробное описание причины ошибки поиска по компонентам.
        /// Если ошибка не определена — содержит 'безмолвную' ошибку.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Адресный объект
        /// </summary>
        IAddressItem AddressItem { get; set; }

        /// <summary>
        /// Последний найденный объект адреса
        /// </summary>
        IAddressItem LastFoundItem { get; set; }
    }
}
