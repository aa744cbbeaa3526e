namespace LorreNor.Shared
{
    using System;

    /// <summary>Типизированный контейнер сервисов.</summary>
    /// <typeparam name="TService">Тип сервиса.</typeparam>
    internal sealed class PrivateServiceContainer<TService> : ServiceContainer
    {
        /// <summary>Экземпляр сервиса.</summary>
        private readonly TService service;

        /// <summary>Тип сервиса.</summary>
        /// <remarks>Этот тип может не равен реальному типу сервиса.</remarks>
        private readonly Type serviceType;

        /// <summary>Инициализирует экземпляр класса <see cref="PrivateServiceContainer{TService}"/>.</summary>
        /// <param name="service">Экземпляр сервиса.</param>
        public PrivateServiceContainer(TService service)
        {
            this.service = service;
            // typeof(TService) is the contract the container was created for; it can differ from
            // service.GetType() when a derived instance is wrapped.
            this.serviceType = typeof(TService);
        }


        /// <summary>Получает экземпляр сервиса.</summary>
        public TService Service => this.service;

        /// <summary>Получает тип сервиса с актуальным типом.</summary>
        public Type ServiceType => this.serviceType;

        /// <summary>Метод для получения компонента из контейнера.</summary>
        /// <returns>Экземпляр компонента.</returns>
        public override object GetService() => this.service;
    }
}
