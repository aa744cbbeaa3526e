/*
 * Exposes the address factory either through a DI container as one shared singleton or by direct
 * construction.
 */
using Ixrivo.Fias.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Ixrivo.Fias.Contract.Spas
{
    public static class StructuredAddressFactoryExtension
    {
        public static IServiceCollection AddStructuredAddressFactory(this IServiceCollection services)
            => services.AddSingleton<IStructuredAddressFactory, StructuredAddressFactory>();

        /// <summary>
        /// Each call yields a separate instance.
        /// </summary>
        public static IStructuredAddressFactory Create()
            => new StructuredAddressFactory();
    }
}
