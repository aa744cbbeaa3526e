using System;
using LorreNor.Shared;

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Временное окружение домена песочницы: собственная коллекция сервисов поверх родительской,
    /// в которой опубликованы сведения об окружении домена (<see cref="SandboxEnvironmentInfo"/>).
    /// Наружу окружение отдает свои сервисы только для чтения.
    /// </summary>
    public sealed class SandboxTemporaryEnvironment
    {
        private readonly IServiceCollection services;

        public SandboxTemporaryEnvironment(IReadOnlyServiceCollection parentServices, SandboxDomainConfig domainConfig)
        {
            this.DomainConfig = domainConfig ?? throw new ArgumentNullException(nameof(domainConfig));
            this.services = new RootServiceCollection(parentServices);
            this.services.Add(new SandboxEnvironmentInfo(domainConfig));
        }

        /// <summary>
        /// Настройки домена окружения.
        /// </summary>
        public SandboxDomainConfig DomainConfig { get; }

        /// <summary>
        /// Сервисы окружения (с родительскими) только для чтения.
        /// </summary>
        public IReadOnlyServiceCollection GetReadOnlyPublicServices()
        {
            return ServiceCollectionAdapterFactory.CreateAdapter(this.services);
        }
    }
}
