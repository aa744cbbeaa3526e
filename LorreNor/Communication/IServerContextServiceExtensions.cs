using System;
using System.Diagnostics.CodeAnalysis;

namespace LorreNor.Communication
{
    /// <summary>
    /// Класс, содержащий методы-расширения интерфейса <see cref="IServerContextService"/>
    /// </summary>
    [Obsolete("Интерфейс IServerContextService устарел и более не должен применяться",true)]
    [SuppressMessage("ReSharper", "UnusedMethodReturnValue.Global")]
    public static class IServerContextServiceExtensions
    {
        /// <summary>
        /// Выполняет попытку открытия транспортного канала с учетом серверного коммуникационного контекста
        /// </summary>
        /// <param name="service"></param>
        /// <param name="settings">Параметры конфигурации коммуникационного канала.</param>
        [Obsolete("Интерфейс IServerContextService устарел и более не должен применяться", true)]
        public static bool OpenTransportChannels(this IServerContextService service, params CommunicationSetting[] settings)
        {
            // This null check runs before TryGetContext, which is reached through the extension
            // receiver.
            if (service == null) throw new ArgumentNullException(nameof(service));

            // Получаем текущий контекст
            if (!service.TryGetContext(out ServerContext serverContext))
            {
                // Without a current server context, no channel is opened and the method returns
                // false.
                return false;
            }

            // One channel is opened for every channel registered in the context, and the same
            // settings are passed to each. Any exception from OpenTransportChannel stops the loop,
            // leaving the channels already opened in place.
            foreach (var chInfo in serverContext.Channels)
            {
                // Открываем канал с переданными настройками
                service.OpenTransportChannel(chInfo.Name, settings);
            }

            return true;
        }

        /// <summary>
        /// Выполняет попытку закрытия транспортного канала с учетом серверного коммуникационного контекста
        /// </summary>
        /// <param name="service"></param>
        [Obsolete("Интерфейс IServerContextService устарел и более не должен применяться", true)]
        public static bool CloseTransportChannels(this IServerContextService service)
        {
            if (service == null) throw new  ArgumentNullException(nameof(service));

            // Получаем текущий контекст
            if (!service.TryGetContext(out ServerContext _))
            {
                // Without a context, nothing is closed, even if some channels are open.
                return false;
            }

            // Закрываем все каналы
            foreach (var chInfo in service.GetOpenedChannels())
            {
                // Closing works from the service's list of opened channels, not from the context's
                // channel list, so channels opened by other means are closed too.
                service.CloseTransportChannel(chInfo.Name);
            }

            return true;
        }
    }
}
