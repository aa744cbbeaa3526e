/*
 * Provides the host's published-service publisher for a root collection. When none is registered,
 * it falls back to a wrapper that serves only types marked IPublishedService. It also holds a
 * one-slot mailbox for the last hosting request.
 */
using System;

using LorreNor.Shared;

#nullable enable

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Доступ к сервисам, опубликованным хостом.
    /// </summary>
    public static class GenericHostHelpers
    {
        /// <summary>
        /// Возвращает публикатор сервисов хоста для корневой коллекции сервисов: зарегистрированный в ней
        /// <see cref="IPublishedServices"/>, а если его нет - саму коллекцию в роли публикатора.
        /// </summary>
        public static IPublishedServices GetRootPublisher(IReadOnlyServiceCollection serviceCollection)
        {
            if (serviceCollection == null) throw new ArgumentNullException(nameof(serviceCollection));
            // A publisher registered in the collection wins; otherwise a new wrapper is created on
            // each call.
            if (serviceCollection.TryGet(out IPublishedServices publisher))
                return publisher;
            return new ServiceCollectionPublisher(serviceCollection);
        }

        private sealed class ServiceCollectionPublisher : IPublishedServices
        {
            private readonly IReadOnlyServiceCollection serviceCollection;

            public ServiceCollectionPublisher(IReadOnlyServiceCollection serviceCollection)
            {
                this.serviceCollection = serviceCollection;
            }

            public TContract GetService<TContract>() where TContract : IPublishedService
                => this.serviceCollection.Get<TContract>();

            public bool TryGetService<TContract>(out TContract service) where TContract : IPublishedService
                => this.serviceCollection.TryGet(out service);

            public object? GetService(Type serviceType)
            {
                // Types not marked IPublishedService are refused even if the collection holds
                // them; the generic members get the same check from their constraint.
                if (!typeof(IPublishedService).IsAssignableFrom(serviceType))
                    throw new ArgumentException("Тип [" + serviceType + "] не является опубликованным сервисом хоста.", nameof(serviceType));
                return this.serviceCollection.Get(serviceType);
            }

            public bool TryGetService(Type serviceType, out object? service)
            {
                service = null;
                // For a non-published type this returns false with service null and never queries
                // the collection.
                return typeof(IPublishedService).IsAssignableFrom(serviceType) && this.serviceCollection.TryGet(serviceType, out service);
            }
        }
    }

    /// <summary>
    /// Сервис хостинга процесса: хранит последний запрос к хосту до его получения приложением.
    /// </summary>
    public sealed class HostingService : IHostingService
    {
        private HostingRequest? actualRequest;

        public void SendRequest(HostingRequest request)
        {
            // This is a plain write: a new request replaces any pending one not yet taken, so only
            // the latest survives.
            this.actualRequest = request ?? throw new ArgumentNullException(nameof(request));
        }

        public bool TryToGetActualRequest(out HostingRequest request)
        {
            // Exchange reads and clears the slot atomically, so each request is handed out once; a
            // second call returns false until SendRequest runs again.
            request = System.Threading.Interlocked.Exchange(ref this.actualRequest, null)!;
            return request != null;
        }
    }
}
