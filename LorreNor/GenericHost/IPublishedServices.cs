using System;

#nullable enable

namespace LorreNor.GenericHost
{
    /// <summary> Данный класс предоставляет сервис для получения сервисов в каталоге публицированных сервисов. </summary>
    public interface IPublishedServices : ITypedPublishedServices 
    {
        /// <summary> Этот метод получает сервис указанного типа ключа из репозитория сервисов. </summary>
        TContract GetService<TContract>() where TContract : IPublishedService;

        /// <summary> Этот метод получает сервис указанного типа ключа из репозитория сервисов. </summary>
        bool TryGetService<TContract>(out TContract service)  where TContract : IPublishedService;        
    }

    /// <summary> Данный класс предоставляет сервис для получения сервисов в контейнере сервисов. </summary>
    public interface ITypedPublishedServices 
    {
        /// <summary> Этот метод получает сервис указанного типа ключа из контейнера сервисов. </summary>
        object? GetService(Type serviceType);

        /// <summary> Этот метод получает сервис указанного типа ключа из репозитория сервисов. </summary>
        bool TryGetService(Type serviceType, out object? service);        
    }

}
