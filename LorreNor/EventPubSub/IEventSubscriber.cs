using System;

#nullable enable 

namespace LorreNor.EventPubSub
{
    /// <summary>Этот интерфейс предназначден для реализации подписчиками - получателями событий.</summary>
    public interface IEventSubscriber
    {
        /// <summary>Этот метод вызывается каждый раз при регистрации подписки на получение событий.</summary>
        void OnSubscriberRegistered(Guid subID);

        /// <summary>Этот метод вызывается каждый раз при отмене регистрации подписки на получение событий.</summary>
        void OnSubscriberUnregistered();
            
        /// <summary>Этот метод вызывается каждый раз при публикации нового сообщения о событии.</summary>
        /// <param name="e">Опубликованное сообщение о событии.</param>
        void OnNewEventPublished(EventMessage e );        
    }
}
