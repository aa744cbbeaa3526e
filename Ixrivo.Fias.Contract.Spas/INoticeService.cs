using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Сервис для работы с заявлениями об установлении местоположения объектов адресации
    /// </summary>
    public interface INoticeService
    {
        /// <summary>
        /// Создать экземпляр <see cref="INotice"/>  
        /// </summary>
        /// <returns></returns>
        INotice CreateNotice(Action<IStructuredAddress, IStructuredAddressFactory> fillStructuredAddress = null);

        /// <summary>
        /// Создать заявление
        /// </summary>
        /// <returns></returns>
        System.Threading.Tasks.Task<long> AddNoticeAsync(INotice notice, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Получить статус заявления об установлении местоположения объекта
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        System.Threading.Tasks.Task<INoticeResult> GetNoticeResultAsync(long id, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Создать фильтр
        /// </summary>
        /// <returns></returns>
        INoticeFilterObject GetFilterObject();

        /// <summary>
        /// Получить спиок заявлений об установлении местоположения объекта
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<INoticeItem>> GetNoticeItemsAsync(INoticeFilterObject filter, System.Threading.CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Источник запроса
    /// </summary>
    public enum NoticeSourceType
    {
        /// <summary>
        /// Плаформенный REST API
        /// </summary>
        RestApi = 0,

        /// <summary>
        /// СМЭВ
        /// </summary>
        Smev = 1
    }
}
