using System;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;
using LorreNor.Shared;

namespace Shell
{
    /// <summary>
    /// Сервис пакетов платформы хоста: предсобытие жизненного цикла (например, "ApplicationHost.Show") применяется
    /// как событие стратегий, если оно связано с цепочкой; объект события - конфигурация, переданная вызывающим.
    /// </summary>
    internal sealed class HostPlatformPackageService : IGenericPlatformPackageService
    {
        private readonly IStrategyEventService strategyEventService;

        public HostPlatformPackageService(IStrategyEventService strategyEventService)
        {
            this.strategyEventService = strategyEventService ?? throw new ArgumentNullException(nameof(strategyEventService));
        }

        public void OnPreEvent(string eventName, IServiceCollection serviceCollection, object configuration, IProfilingEntry profilingEntry)
        {
            if (string.IsNullOrEmpty(eventName)) throw new ArgumentNullException(nameof(eventName));
            this.strategyEventService.ApplyStrategyEventIfDefined(profilingEntry, serviceCollection, eventName,
                this.strategyEventService.CreatePolicyContainer(), configuration);
        }
    }
}
