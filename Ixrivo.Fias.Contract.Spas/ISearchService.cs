using Ixrivo.Fias.Contract.Spas;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Сервис поиска по адресному справочнику
    /// </summary>
    public interface ISearchService
    {
        /// <summary>
        /// Поиск адресных объектов
        /// </summary>
        /// <param name="searchString">Строка поиска, min=3 симв.</param>
        /// <param name="addressType">Тип адреса. Административный или Муниципальный.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IAddressItem>> SearchAddressItemsAsync(string searchString, AddressType addressType,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Поиск адресной подсказки
        /// </summary>
        /// <param name="searchString">Строка поиска, min=3 симв.</param>
        /// <param name="addressType">Тип адреса. Административный или Муниципальный.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IAddressHintItem>> GetAddressHintAsync(string searchString, AddressType addressType,
            CancellationToken cancellationToken = default(CancellationToken));
    }
}
