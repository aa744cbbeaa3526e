using System;
using LorreNor.Shared;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Публичные сервисы песочницы UI-юнита: контексты, модель и сервисы, которые хранитель
    /// (guardian) добавляет для построения модели и элемента управления, поверх сервисов окружения.
    /// </summary>
    public sealed class SandboxPublicServiceCollectionAdapter : IReadOnlyServiceCollection
    {
        private readonly IServiceCollection services;

        /// <summary>
        /// Создает адаптер над коллекцией сервисов окружения песочницы.
        /// </summary>
        public SandboxPublicServiceCollectionAdapter(IServiceCollection services)
        {
            this.services = services ?? throw new ArgumentNullException(nameof(services));
        }

        /// <summary>
        /// Добавляет сервис под его типом.
        /// </summary>
        public void Add<TService>(TService service)
        {
            services.Add<TService>(service);
        }

        /// <summary>
        /// Добавляет сервис под заданным типом.
        /// </summary>
        public void Add(Type serviceType, object service)
        {
            services.Add(serviceType, service);
        }

        /// <summary>
        /// Возвращает сервис заданного типа или строит его из сервисов коллекции.
        /// </summary>
        public object Resolve(Type serviceType)
        {
            return services.Resolve(serviceType);
        }

        /// <inheritdoc />
        public TService Resolve<TService>() => services.Resolve<TService>();

        /// <inheritdoc />
        public bool Contains(Type serviceType) => services.Contains(serviceType);

        /// <inheritdoc />
        public bool Contains<TService>() => services.Contains<TService>();

        /// <inheritdoc />
        public object Get(Type serviceType) => services.Get(serviceType);

        /// <inheritdoc />
        public TService Get<TService>() => services.Get<TService>();

        /// <inheritdoc />
        public bool TryGet(Type serviceType, out object serviceInstance) => services.TryGet(serviceType, out serviceInstance);

        /// <inheritdoc />
        public bool TryGet<TService>(out TService serviceInstance) => services.TryGet(out serviceInstance);

        /// <inheritdoc />
        public object GetService(Type serviceType)
        {
            return services.GetService(serviceType);
        }
    }

    /// <summary>
    /// Контекст сценария, в котором хранитель строит элемент управления UI-юнита.
    /// </summary>
    public sealed class ScenarioContext
    {
    }
}
