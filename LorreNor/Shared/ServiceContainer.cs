namespace LorreNor.Shared
{
    using System;
    using System.Collections.Concurrent;
    using System.Reflection;

    /// <summary>Контейнер сервисов.</summary>
    internal abstract class ServiceContainer
    {
        /// <summary>Тип внутреннего контейнера.</summary>
        private static readonly Type PrivateServiceType = typeof(PrivateServiceContainer<>);

        /// <summary>Тип делегата метода фабрики для создания экземпляра контейнера определённого типа.</summary>
        private static readonly Type FactoryMethodType = typeof(Func<object, ServiceContainer>);

        /// <summary>Описание метода создания контейнера.</summary>
        private static readonly MethodInfo FactoryMethod =
            typeof(ServiceContainer).GetMethod("CreatePrivateInternal", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>Набор фабрик.</summary>
        private static readonly ConcurrentDictionary<Type, Func<object, ServiceContainer>> Factories =
            new ConcurrentDictionary<Type, Func<object, ServiceContainer>>();


        /// <summary>Метод для создания внутреннего контейнера компонента типа <paramref name="serviceType"/>. При наличии в кешированных
        /// фабриках на заявленный тип сервиса используется описанная фабрика.
        /// </summary>
        /// <param name="serviceType">Тип контракта сервиса.</param>
        /// <param name="serviceInstance">Экземпляр компонента для обёртки.</param>
        /// <returns>Экземпляр созданного контейнера.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="serviceType"/> равен null.
        /// ИЛИ <paramref name="serviceInstance"/> равен null.
        /// </exception>
        /// <exception cref="InvalidOperationException">Ошибка при создании.</exception>
        /// <exception cref="InvalidOperationException">Тип <paramref name="serviceInstance"/> не может быть приведен к типу <paramref name="serviceType"/>.</exception>
        public static ServiceContainer CreatePrivate(Type serviceType, object serviceInstance)
        {
            if (serviceType == null)
                throw new ArgumentNullException("serviceType");
            
            if (serviceInstance == null)
                throw new ArgumentNullException("serviceInstance");

            // IsInstanceOfType is checked here so the cast inside CreatePrivateInternal cannot
            // fail; a type mismatch surfaces as InvalidOperationException with both type names
            // instead of an InvalidCastException from the factory.
            if (!serviceType.IsInstanceOfType(serviceInstance))
                throw new InvalidOperationException("Тип сервиса [" + serviceInstance.GetType() + "] не может быть приведен к типу контракта [" + serviceType + "].");

            Func<object, ServiceContainer> factory;
            // One factory per contract type is cached, so reflection and delegate binding are paid
            // only on the first request for each type.
            if (!Factories.TryGetValue(serviceType, out factory))
            {
                MethodInfo genericMethod = FactoryMethod.MakeGenericMethod(serviceType);
                // Passing false makes CreateDelegate return null instead of throwing on a binding
                // failure, which the null check below turns into InvalidOperationException.
                Delegate genericDelegate = Delegate.CreateDelegate(FactoryMethodType, genericMethod, false);
                factory = (Func<object, ServiceContainer>)genericDelegate
                    ?? throw new InvalidOperationException("Не удалось создать фабрику контейнера сервиса с типом: [" + serviceType + "]");
                // Two threads may both build a factory for the same type; TryAdd keeps the first
                // and the other result is simply used once, which is harmless because both are
                // equivalent.
                _ = Factories.TryAdd(serviceType, factory);
            }

            // The container is typed by the contract type, not by the runtime type of the
            // instance, so a derived instance is wrapped as its contract.
            return factory.Invoke(serviceInstance);
        }

        /// <summary>Метод для создания типизированного контейнера.</summary>
        /// <typeparam name="TService">Тип сервиса.</typeparam>
        /// <param name="service">Экземпляр компонента для обёртки.</param>
        /// <returns>Экземпляр созданного контейнера.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="service"/> равен null.</exception>
        public static PrivateServiceContainer<TService> CreatePrivate<TService>(TService service)
            => service == null
                ? throw new ArgumentNullException("service")
                : new PrivateServiceContainer<TService>(service);

        /// <summary>Метод для получения типа <see cref="PrivateServiceContainer{TService}"/> по типу службы.</summary>
        /// <param name="type">Тип обслуживания.</param>
        /// <returns>Тип контейнера.</returns>
        public static Type MakePrivateType(Type type) => PrivateServiceType.MakeGenericType(type);

        /// <summary>Метод для получения типа <see cref="PrivateServiceContainer{TService}"/> по типу службы.</summary>
        /// <typeparam name="TService">Тип обслуживания.</typeparam>
        /// <returns>Тип контейнера.</returns>
        public static Type MakePrivateType<TService>() => typeof(PrivateServiceContainer<TService>);

        /// <summary>Метод фабрики создания экземпляра внутреннего типизированного контейнера.</summary>
        /// <typeparam name="TService">Тип сервиса.</typeparam>
        /// <param name="service">Экземпляр компонента.</param>
        /// <returns>Экземпляр типизированного контейнера.</returns>
        private static ServiceContainer CreatePrivateInternal<TService>(object service) => new PrivateServiceContainer<TService>((TService)service);

        /// <summary>Метод для получения компонента из контейнера.</summary>
        /// <returns>Экземпляр компонента.</returns>
        public abstract object GetService();
    }
}
