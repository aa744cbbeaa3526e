/*
 * Wraps an IServiceCollection in a read-only collection view that forwards Contains, Get, TryGet,
 * Resolve and GetService unchanged to the wrapped collection. On construction it captures
 * environment info when the collection holds an IEnvironmentInfoService. Its
 * IServiceCollectionContainer member works only when the wrapped collection implements that
 * contract itself, and then takes the box from it.
 */
namespace LorreNor.Shared
{
    using System;
    using System.Diagnostics;
    using LorreNor.CompositeEnvironment;
    using static LorreNor.CompositeEnvironment.EnviSupport;

    /// <summary>Утилиты для адаптирования контейнеров служб. Реализует обратную совместимость.</summary>
    internal static class ServiceCollectionAdapterFactory
    {
        /// <summary>Метод создания адаптера контейнера служб в режиме обратной совместимости.</summary>
        /// <remarks>Преобразует реализации контрактов. Потери производительности при использовании адаптера, могут быть значительными.</remarks>
        /// <param name="serviceCollection">Контейнер данных.</param>
        /// <returns>Экземпляр адаптера контейнера служб.</returns>
        public static IReadOnlyServiceCollection CreateAdapter(IServiceCollection serviceCollection)
            => new TemporaryServiceCollectionAdapter(serviceCollection);

        /// <summary>Класс адаптера для обратной совместимости. Будет удален в будущих версиях!</summary>
        [DebuggerDisplay("TemporaryServiceCollectionAdapter: {this.info}")]
        private sealed class TemporaryServiceCollectionAdapter : IServiceCollectionContainer, IReadOnlyServiceCollection, IServiceProvider
        {
            /// <summary>Информация о сервисной модели.</summary>
            private EnvironmentInfo info;

            /// <summary>Контейнер служб.</summary>
            private readonly IServiceCollection serviceCollection;

            /// <summary>Инициализирует экземпляр класса <see cref="ServiceCollectionAdapterFactory.TemporaryServiceCollectionAdapter"/>.</summary>
            /// <param name="serviceCollection">Контейнер служб.</param>
            internal TemporaryServiceCollectionAdapter(IServiceCollection serviceCollection)
            {
                // Null is rejected here, so every forwarding member can dereference
                // serviceCollection without its own check.
                if (serviceCollection == null)
                    throw new ArgumentNullException("serviceCollection");

                this.serviceCollection = serviceCollection;
                // Info stays null when the collection holds no IEnvironmentInfoService. It is read
                // once here, is not refreshed, and is used only by the debugger display.
                if (serviceCollection.TryGet(out IEnvironmentInfoService srv))
                {
                    this.info = srv.GetInfo();
                }
            }

            /// <summary>
            /// The out info comes from the wrapped collection's own TryGet and is null if it has
            /// none. The box comes from the inner container, and the info that container reports is
            /// discarded.
            /// </summary>
            ServiceCollectionBox IServiceCollectionContainer.GetServiceCollectionBox(out IEnvironmentInfoService info)
            {
                // The adapter has no box of its own, so a wrapped collection that is not a
                // container leads to InvalidOperationException naming both types.
                if (!(this.serviceCollection is IServiceCollectionContainer container))
                {
                    throw new InvalidOperationException("Ошибка получения компонентов в среде \"" + GetType().FullName + "\". Родитель \"" + this.serviceCollection.GetType().FullName + "\" не реализует контракт \"" + typeof(IServiceCollectionContainer).FullName + "\".");
                }

                _ = this.serviceCollection.TryGet(out info);
                return container.GetServiceCollectionBox(out IEnvironmentInfoService _);
            }

            #region IReadOnlyServiceCollection Members

            /// <summary>
            /// This member and those below are pure pass-throughs, with no caching or type
            /// conversion in the adapter.
            /// </summary>
            public bool Contains(Type serviceType) => this.serviceCollection.Contains(serviceType);

            public bool Contains<TService>() => this.serviceCollection.Contains<TService>();

            public object Get(Type serviceType) => this.serviceCollection.Get(serviceType);

            public TService Get<TService>() => this.serviceCollection.Get<TService>();

            public bool TryGet(Type serviceType, out object serviceInstance) => this.serviceCollection.TryGet(serviceType, out serviceInstance);

            public bool TryGet<TService>(out TService serviceInstance) => this.serviceCollection.TryGet(out serviceInstance);

            public object Resolve(Type serviceType) => this.serviceCollection.Resolve(serviceType);

            public TService Resolve<TService>() => this.serviceCollection.Resolve<TService>();

            # endregion

            #region IServiceProvider Members

            public object GetService(Type serviceType) => this.serviceCollection.GetService(serviceType);

            #endregion
        }
    }
}
