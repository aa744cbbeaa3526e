using System;
using LorreNor.AttributeFilter;

#nullable enable 

namespace LorreNor.EventPubSub
{
    /// <summary>Этот класс описывает сервис организации подписок на события, сигнализирующие изменения в системе.</summary>
    public interface IEventPubSubService
    {
        /// <summary>Этот метод регистрирует публикатора сообщений о событиях в текущей локальной области видимости.</summary>
        /// <param name="publisher">Интерфейс, реализуемый публикатором событий.</param>
        /// <param name="publisherScope">Область видимости публикатора.</param>
        void RegisterPublisher ( IEventPublisher publisher, EventScope publisherScope );

        /// <summary>Этот метод отменяет регистрацию публикатора сообщений о событиях в текущей локальной области видимости.</summary>
        /// <param name="publisher">Интерфейс, реализуемый публикатором событий.</param>
        void UnregisterPublisher ( IEventPublisher publisher );


        /// <summary>Этот метод регистрирует подписчика на сообщения о событиях в текущей локальной области видимости.</summary>
        /// <param name="subscriber">Интерфейс, реализуемый подписчиком получателем событий.</param>
        /// <param name="filter">Фильтр по атрибутам подписки на сообщения о событиях.</param>
        /// <param name="subscriberScope">Область видимости подписчика.</param>
        void RegisterSubscriber(IEventSubscriber subscriber, IAttributeFilter? filter, EventScope subscriberScope);

        /// <summary>Этот метод регистрирует подписчика на сообщения о событиях в текущей локальной области видимости.</summary>
        /// <param name="subscriber">Интерфейс, реализуемый подписчиком получателем событий.</param>
        /// <param name="filter">Фильтр по атрибутам подписки на сообщения о событиях.</param>
        /// <param name="quarantineInterval">Интервал квантования (создания карантинной очереди).</param>
        /// <param name="subscriberScope">Область видимости подписчика.</param>
        void RegisterSubscriber(IEventSubscriber subscriber, IAttributeFilter? filter, TimeSpan quarantineInterval, EventScope subscriberScope);

        /// <summary>Этот метод регистрирует подписчика на сообщения о событиях в текущей локальной области видимости.</summary>
        /// <param name="subscriberType">Тип подписчика получателя событий.</param>
        /// <param name="filter">Фильтр по атрибутам подписки на сообщения о событиях.</param>
        /// <param name="subscriberScope">Область видимости подписчика.</param>
        Guid RegisterSubscriber(Type subscriberType, IAttributeFilter? filter, EventScope subscriberScope);

        /// <summary>Этот метод регистрирует подписчика на сообщения о событиях в текущей локальной области видимости.</summary>
        /// <param name="subscriberType">Тип подписчика получателя событий.</param>
        /// <param name="filter">Фильтр по атрибутам подписки на сообщения о событиях.</param>
        /// <param name="quarantineInterval">Интервал квантования (создания карантинной очереди).</param>
        /// <param name="subscriberScope">Область видимости подписчика.</param>
        Guid RegisterSubscriber(Type subscriberType, IAttributeFilter? filter, TimeSpan quarantineInterval, EventScope subscriberScope);

        /// <summary>Этот метод регистрирует подписчика на сообщения о событиях в текущей локальной области видимости.</summary>
        /// <param name="filter">Фильтр по атрибутам подписки на сообщения о событиях.</param>
        /// <param name="subscriberScope">Область видимости подписчика.</param>
        /// <typeparam name="TSub">Тип подписчика получателя событий.</typeparam>
        Guid RegisterSubscriber<TSub>(IAttributeFilter? filter, EventScope subscriberScope) where TSub : IEventSubscriber;

        /// <summary>Этот метод регистрирует подписчика на сообщения о событиях в текущей локальной области видимости.</summary>
        /// <param name="filter">Фильтр по атрибутам подписки на сообщения о событиях.</param>
        /// <param name="quarantineInterval">Интервал квантования (создания карантинной очереди).</param>
        /// <param name="subscriberScope">Область видимости подписчика.</param>
        /// <typeparam name="TSub">Тип подписчика получателя событий.</typeparam>
        Guid RegisterSubscriber<TSub>(IAttributeFilter? filter, TimeSpan quarantineInterval, EventScope subscriberScope) where TSub : IEventSubscriber;
        

        /// <summary>Этот метод повторно регистрирует подписчика на сообщения о событиях в текущей локальной области видимости.</summary>
        /// <param name="subID">Уникальный идентификатор подписки на сообщения о событиях.</param>
        void ReregisterSubscriber(Guid subID);

        /// <summary>Этот метод отменяет регистрацию подписчика на сообщения о событиях в текущей локальной области видимости.</summary>
        /// <param name="subscriber">Интерфейс, реализуемый подписчиком получателем событий.</param>
        void UnregisterSubscriber(IEventSubscriber? subscriber);

        /// <summary>Этот метод отменяет регистрацию подписчика на сообщения о событиях в текущей локальной области видимости.</summary>
        /// <param name="subID">Уникальный идентификатор подписки на сообщения о событиях.</param>
        void UnregisterSubscriber(Guid subID);


        /// <summary>Этот метод возвращает признак принадлежности подписчика к перечню зарегистрированных подписчиков.</summary>
        /// <param name="subscriber">Интерфейс, реализуемый подписчиком получателем событий.</param>
        bool GetIsSubscriberRegistered(IEventSubscriber subscriber);

        /// <summary>Этот метод возвращает признак принадлежности подписчика к перечню зарегистрированных подписчиков.</summary>
        /// <param name="subID">Уникальный идентификатор подписки на сообщения о событиях.</param>
        bool GetIsSubscriberRegistered(Guid subID);


        /// <summary>Этот метод возвращает признак принадлежности публикатора к перечню зарегистрированных публикаторов.</summary>
        /// <param name="publisher">Интерфейс, реализуемый публикатором событий.</param>
        bool GetIsPublisherRegistered(IEventPublisher publisher);

        /// <summary>Этот метод возвращает признак принадлежности публикатора к перечню зарегистрированных публикаторов.</summary>
        /// <param name="pubID">Уникальный идентификатор публикатор сообщений о событиях.</param>
        bool GetIsPublisherRegistered(Guid pubID);


        /// <summary>Этот метод возвращает признак нахождения подписчика в карантине.</summary>
        /// <param name="subID">Уникальный идентификатор подписки на сообщения о событиях.</param>
        bool GetIsSubscriberInQuarantine(Guid subID);

        /// <summary>Этот метод возвращает признак нахождения подписчика в карантине.</summary>
        /// <param name="subscriber">Интерфейс, реализуемый подписчиком получателем событий.</param>
        bool GetIsSubscriberInQuarantine(IEventSubscriber subscriber);

        /// <summary>Этот метод возвращает ключ по которому сервис опубликован для распределния в IDistributorService.</summary>
        Guid ServiceKey { get; }
    }
}
