/*
 * Supplies the filter object factory either by registering it in a dependency injection container
 * or by building one directly without a container.
 */
using Ixrivo.Fias.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Ixrivo.Fias.Contract.Spas
{
    public static class FilterObjectFactoryExtension
    {
        public static IServiceCollection AddFilterObjectFactory(this IServiceCollection services)
        {
            // A singleton lifetime makes every resolution from the provider share one factory
            // instance.
            return services.AddSingleton<IFilterObjectFactory, FilterObjectFactory>();
        }

        public static IFilterObjectFactory Create()
        {
            return new FilterObjectFactory();
        }
    }
}
