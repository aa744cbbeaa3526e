using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Collections.ObjectModel;

namespace LorreNor.Communication
{
    using LorreNor.GenericHost;
    using LorreNor.Communication.Transport;

    /// <summary>
    /// Представляет сервис, предоставляющий операции создания окружения для серверов.
    /// </summary>
    [Obsolete("Данный интерфейс устарел и более не должен применяться", true)]
    public interface IServerContextService : IPublishedService
    {
        /// <summary>
        /// Возвращает список путей ко всем сборкам, представляющим собой серверные контракты.
        /// </summary>
        ReadOnlyCollection<String> ServiceContractAssemblies { get; }

        /// <summary>
        /// Возвращает описатель среды, предоставляющий операции доступа к компонентам.
        /// </summary>
        /// <returns> Описатель среды, предоставляющий операции доступа к компонентам.</returns>
        ServerContext GetContext();

        /// <summary>
        /// Пытается возвратить описатель среды, предоставляющий операции доступа к компонентам.
        /// </summary>
        /// <param name="value"> Возвращаемый описатель среды. По умолчанию <see langword="null"/></param>
        /// <returns> <see langword="true"/> - если описатель удачно получен, иначе - <see langword="false"/>.</returns>
        Boolean TryGetContext(out ServerContext value);

        /// <summary>
        /// Получает список всех открытых транспортных каналов связи.
        /// </summary>
        /// <returns>Список всех открытых транспортных каналов связи.</returns>
        IEnumerable<TransportChannelInfo> GetOpenedChannels();

        /// <summary>
        /// Открывает транспортный канал связи с заданными настройками.
        /// </summary>
        /// <param name="channelName">Имя транспортного канала связи.</param>
        /// <param name="settings">Настройки коммуникаций.</param>
        void OpenTransportChannel(String channelName, params CommunicationSetting[] settings);

        /// <summary>
        /// Закрывает открытый транспортный канал связи.
        /// </summary>
        /// <param name="channelName">Имя транспортного канала связи.</param>
        void CloseTransportChannel(String channelName);
    }
}
