using Ixrivo.Fias.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Расширение сервисов для <see cref="INoticeFactory"/>
    /// </summary>
    public static class NoticeFactoryExtension
    {

        /// <summary>
        /// Добавить <see cref="INoticeFactory"/>
        /// </summary>
        /// <param name="services">Конфигурация сервиса</param>
        /// <returns>Конфигурация сервиса с <see cref="INoticeFactory"/></returns>
        public static IServiceCollection AddNoticeFactory(this IServiceCollection services)
        {
            // The structured address factory is registered first because NoticeFactory takes it in
            // its constructor; the notice factory is a singleton, so one instance is shared by
            // every consumer.
            return services.AddStructuredAddressFactory().AddSingleton<INoticeFactory, NoticeFactory>();
        }

        /// <summary>
        /// Создать <see cref="INoticeFactory"/>
        /// </summary>
        /// <returns>Интерфейс <see cref="INoticeFactory"/></returns>
        public static INoticeFactory Create()
        {
            // Builds the same graph without a container, with its own structured address factory
            // instance.
            return new NoticeFactory(StructuredAddressFactoryExtension.Create());
        }
    }
}
