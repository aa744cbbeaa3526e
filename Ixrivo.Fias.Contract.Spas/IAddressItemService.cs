using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Сервис работы с адресными объектами
    /// </summary>
    public interface IAddressItemService
    {
        /// <summary>
        /// return top-level address objects list.
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<IAddressItem>> GetRegionsAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// return details of the specified address object.
        /// </summary>
        /// <param name="objectId">ID of the object that details are queried.</param>
        /// <returns></returns>
        Task<IAddressDetails> GetDetailsAsync(long objectId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Получить Адресные объекты по фильтру FilterObject.
        /// Filter will be serialized into FilterObject.
        /// </summary>
        /// <param name="filter">Filter assigns search properties</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IAddressItem>> GetAddressItemsAsync(IFilterObject filter, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Получить Адресный объект по Id
        /// </summary>
        /// <param name="objectId">Id адресного объекта</param>
        /// <param name="addressType">Тип адреса. Административный или Муниципальный.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IAddressItem>> GetAddressItemAsync(long objectId, AddressType addressType, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Получить Адресный объект по глобальному уникальному идентификатору
        /// </summary>
        /// <param name="objectGuid">Глобальный уникальный идентификатор адресного объекта</param>
        /// <param name="addressType">Тип адреса. Административный или Муниципальный.</param>
        /// <returns></returns>
        Task<IEnumerable<IAddressItem>> GetAddressItemAsync(Guid objectGuid, AddressType addressType, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Получить типы адресных объектов
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IFiasType>> GetFiasTypesAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Является ли дочерний объект порожденным родительским
        /// </summary>
        /// <param name="ancestor"></param>
        /// <param name="descendant"></param>
        /// <param name="addressType">Тип адреса. Административный или Муниципальный.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<bool> IsDescendantAsync(long ancestor, long descendant, AddressType addressType,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Есть ли объекты в иерархии
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="upToLevel"></param>
        /// <param name="addressType">Тип адреса. Административный или Муниципальный.</param>
        /// <returns></returns>
        Task<bool> HasDescendantsAsync(long parent, int upToLevel, AddressType addressType,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Получить адресные объекты по кадастровому номеру
        /// </summary>
        /// <param name="cadastralNumber"></param>
        /// <param name="addressType"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IAddressItem>> GetAddressItemAsync(string cadastralNumber, AddressType addressType, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Создать фильтр для поиска в web-ресурсах
        /// </summary>
        /// <returns></returns>
        IFilterObject CreateFilterObject();
    }
}
