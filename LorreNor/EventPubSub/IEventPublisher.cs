using System;

#nullable enable 

namespace LorreNor.EventPubSub
{
    /// <summary>Этот интерфейс предназначден для реализации публикаторами сообщений о событиях.</summary>
    public interface IEventPublisher
    {
        /// <summary>Этот метод вызывается каждый раз при регистрации публикотора.</summary>
        void OnPublisherRegistered(Guid pubID, IPublicationChannel pubChannel);

        /// <summary>Этот метод вызывается каждый раз при отмене регистрации публикотора.</summary>
        void OnPublisherUnregistered();
    }
}
