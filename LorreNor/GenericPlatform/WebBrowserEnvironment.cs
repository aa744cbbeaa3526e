/*
 * Gives a browser script module its runtime services, plus access to the caller's services only
 * when the caller runs in the same domain as the module. The constructor records the module's
 * domain address, and also the caller's if the caller's provider reports a sandbox environment.
 * TryGetCallerService compares the two addresses before looking a service up.
 */
using System;
using System.Diagnostics;
using LorreNor.GenericHost;
using LorreNor.GenericPlatform.Communication;
using LorreNor.Shared;

namespace LorreNor.GenericPlatform
{

    /// <summary>
    /// Состояние окружения. При создании устанавливается в поддомен своего родителя.
    /// </summary>
    [DebuggerDisplay("Environment")]
    public sealed class WebBrowserEnvironment : IDisposable
    {
        private readonly string callerDomainAddress;
        private readonly string moduleDomainAddress;

        internal WebBrowserEnvironment(GenericServiceCaller serviceCaller, SandboxTemporaryEnvironment temporaryEnvironment)
        {
            ServiceCaller = serviceCaller ?? throw new ArgumentNullException(nameof(serviceCaller));
            Runtime = temporaryEnvironment.GetReadOnlyPublicServices();
            moduleDomainAddress = temporaryEnvironment.DomainConfig.DomainAddress;

            SandboxEnvironmentInfo environmentInfo;
            // If the caller reports no sandbox environment, callerDomainAddress stays null.
            if (serviceCaller.ServiceProvider.TryGetSandboxDomainEnvironment(out environmentInfo))
            {
                callerDomainAddress = environmentInfo.SandboxDomainConfig.DomainAddress;
            }
        }

        /// <summary>
        /// Доступные рантайм сервисы. только для чтения
        /// </summary>
        public IReadOnlyServiceCollection Runtime { get; }

        /// <summary>
        /// Сервис вызова
        /// </summary>
        internal GenericServiceCaller ServiceCaller { get; }

        /// <summary>
        /// Объект, вызывающий 
        /// </summary>
        /// <typeparam name="TService">Тип гарантированно доступного сервиса в контексте доменного вызова</typeparam>
        /// <param name="service">Экземпляр сервиса</param>
        /// <returns>True - действительно объект доступен, False - в противном случае</returns>
        public bool TryGetCallerService<TService>(out TService service)
        {
            // Addresses are compared ignoring case. Two null addresses count as equal, while a
            // null caller address against a set module address refuses access.
            if (!string.Equals(callerDomainAddress, moduleDomainAddress, StringComparison.OrdinalIgnoreCase))
            {
                service = default(TService);
                return false;
            }

            GenericServiceCaller caller = ServiceCaller;
            if (caller is null)
            {
                service = default(TService);
                return false;
            }

            var serviceCollection = caller.ServiceProvider;
            if (serviceCollection is null)
            {
                service = default(TService);
                return false;
            }

            object providerService = serviceCollection.GetService(typeof(TService));
            TService typedResult;
            // A missing service and a service of another type both give false with a default
            // value.
            if (providerService is TService temp)
            {
                typedResult = temp;
            }
            else
            {
                service = default(TService);
                return false;
            }

            service = typedResult;
            return true;
        }

        #region Dispose

        public void Dispose()
        {
        }

        #endregion Dispose
    }


}
