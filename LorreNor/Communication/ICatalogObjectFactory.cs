using System;
using System.Diagnostics.Contracts;

using LorreNor.Catalog;

namespace LorreNor.Communication
{
    /// <summary>
    /// Фабрика клиентских объектов для заданного клиентского контракта по каталогу.
    /// </summary>
    public interface ICatalogObjectFactory
    {
        /// <summary>
        /// Получает идентификатор фабрики клиентских объектов.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Создает клиентский объект, реализующий заданный клиентский контракт, по его адресу в каталоге.
        /// </summary>
        /// <typeparam name="TService">Тип клиентского контракта.</typeparam>
        /// <param name="serviceAddress">Адрес серверной службы в каталоге.</param>
        /// <returns>Клиентский объект, реализующий заданный клиентский контракт.</returns>
        TService Create<TService>(string serviceAddress) where TService : class;

        /// <summary>
        /// Создает клиентский объект, реализующий заданный клиентский контракт, по его адресу в каталоге.
        /// </summary>
        /// <param name="contractType">Тип клиентского контракта.</param>
        /// <param name="serviceAddress">Адрес серверной службы в каталоге.</param>
        /// <returns>Клиентский объект, реализующий заданный клиентский контракт.</returns>
        object Create(Type contractType, string serviceAddress);

        /// <summary>
        /// Создает клиентский объект, реализующий заданный клиентский контракт, по его адресу в каталоге и имени транспортного канала связи.
        /// </summary>
        /// <typeparam name="TService">Тип клиентского контракта.</typeparam>
        /// <param name="serviceAddress">Адрес серверной службы в каталоге.</param>
        /// <param name="channelName">Имя транспортного канала связи. Если не задано, то используется транспортный канал, обрабатывающий входящие сообщения.</param>
        /// <returns>Клиентский объект, реализующий заданный клиентский контракт.</returns>
        TService Create<TService>(string serviceAddress, string channelName) where TService : class;

        /// <summary>
        /// Создает клиентский объект, реализующий заданный клиентский контракт, по его адресу в каталоге и имени транспортного канала связи.
        /// </summary>
        /// <param name="contractType">Тип клиентского контракта.</param>
        /// <param name="serviceAddress">Адрес серверной службы в каталоге.</param>
        /// <param name="channelName">Имя транспортного канала связи. Если не задано, то используется транспортный канал, обрабатывающий входящие сообщения.</param>
        /// <returns>Клиентский объект, реализующий заданный клиентский контракт.</returns>
        object Create(Type contractType, string serviceAddress, string channelName);
    }
}
