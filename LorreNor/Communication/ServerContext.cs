using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Содержит информацию о состоянии коммуникационного серверного контекста.
    /// </summary>
    [Serializable]
    public sealed class ServerContext
    {
        /// <summary>
        /// Создает серверный коммуникационный контекст на основе заданного
        /// набора транспортных правил и списка каналов
        /// </summary>
        /// <param name="transportRules">Набор коммуникационных правил.</param>
        /// <param name="channelList">Список используемых каналов.</param>
        public ServerContext(TransportRules transportRules, TransportChannelList channelList)
        {
            // Both parts are required, so Channels and TransportRules are never null. For an empty
            // setup, pass TransportRules.Empty and TransportChannelList.Empty.
            if (transportRules == null) throw new ArgumentNullException(nameof(transportRules));
            if (channelList == null) throw new ArgumentNullException(nameof(channelList));

            this.TransportRules = transportRules;
            Channels = channelList;
        }

        /// <summary>
        /// Получает набор коммуникационных правил сервера.
        /// </summary>
        public TransportRules TransportRules { get; private set; }

        /// <summary>
        /// Получает состояние каналов сервера.
        /// </summary>
        public TransportChannelList Channels { get; private set; }
    }
}
