using LorreNor.Communication.Transport;

#nullable enable

namespace LorreNor.EventPubSub
{
    /// <summary>Этот класс описывает сервис распространения конверта сообщения о событии IEventPubSubService в системе распределения классов.</summary>
    internal interface IEventMessageDistributor
    {
        /// <summary>Этот метод пытается получить исходящий конверт. Конверт предназначен для доставки запросов от клиента к серверу.</summary>
        /// <param name="channelInfo">Информация о канале транспорта, в её структуре можно получить контекст обмена.</param>
        /// <param name="envelope">Сформированный конверт.</param>
        /// <returns>Если в результате выполнения сервиса произошла ошибка, то данный метод возвращает false.</returns>
        bool TryGetOutgoingEnvelopeClientToServer (TransportChannelInfo? channelInfo, out EventMessageEnvelope? envelope);

        /// <summary>Этот метод обрабатывает входящий конверт на сервере.</summary>
        /// <param name="envelope">Входящий конверт.</param>
        void ProcessIncomingEnvelopeOnServer ( EventMessageEnvelope envelope );

        /// <summary>Этот метод получает исходящий конверт.</summary>
        /// <param name="clientEnvelopeToReplyTo">Конверт полученный с клиента, для которого необходимо получить ответ.</param>
        EventMessageEnvelope? GetOutgoingEnvelopeServerToClient(EventMessageEnvelope clientEnvelopeToReplyTo);

        /// <summary>Этот метод обрабатывает входящий конверт на клиенте.</summary>
        /// <param name="envelope">Входящий конверт.</param>
        /// <param name="channelInfo">Информация о канале транспорта, в её структуре можно получить контекст обмена.</param>
        void ProcessIncomingEnvelopeOnClient(EventMessageEnvelope envelope, TransportChannelInfo? channelInfo);

        /// <summary>Этот метод вызывается каждый раз при публикации нового сообщения о событии.</summary>
        /// <param name="e">Опубликованное сообщение о событии.</param>
        void OnNewEventPublished(EventMessage e);

        /// <summary>Остановить потоки.</summary>
        void StopAllThreads();
    }
}
