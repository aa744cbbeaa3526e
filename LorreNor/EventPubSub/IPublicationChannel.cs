using System;
using System.Collections.Generic;

#nullable enable 

namespace LorreNor.EventPubSub
{
    /// <summary>Этот интерфейс описывает возможности канала публикации сообщенй о событиях.</summary>
    public interface IPublicationChannel
    {
        /// <summary>Этот метод публикует сообщение о событии. Данное сообщение доставляется подписчикам, зарегистрированным в системе публикаций и подписок на сообщения о событиях.</summary>
        /// <param name="eventAttributes">Атрибуты связанные с событием и используемые для фильтрации.</param>
        EventMessage? PublishEvent( IDictionary<String, Object> eventAttributes );

        /// <summary>Этот метод возвращает количетво сообщений о событиих опубликованных в текущем локальном контексте.</summary>
        long TotalEventPublished { get; } 

        /// <summary>Это свойство возвращает признак возможности публикации сообщений о событиях.</summary>
        bool CanPublish { get; } 

        /// <summary>Этот метод возвращает уникальный идентификатор публикатора сообщений о событиях. </summary>
        Guid PubID { get; }

        /// <summary>Этот метод возвращает область видимости публикатора. </summary>
        EventScope Scope { get; }
    }
}
