using LorreNor.Instrumentation;
using LorreNor.Shared;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Сервис пакетов платформы: извещает пакеты, установленные в окружении подсистемы, о событиях приложения.
    /// </summary>
    public interface IGenericPlatformPackageService
    {
        /// <summary>
        /// Извещает пакеты о событии приложения до того, как оно произойдет (например, "ApplicationHost.Show").
        /// </summary>
        /// <param name="eventName">Имя события.</param>
        /// <param name="serviceCollection">Сервисы окружения подсистемы.</param>
        /// <param name="configuration">Настройки события (<see cref="GenericPlatformPackageEmptyConfiguration"/>, если их нет).</param>
        /// <param name="profilingEntry">Запись профилирования вызывающего.</param>
        void OnPreEvent(string eventName, IServiceCollection serviceCollection, object configuration, IProfilingEntry profilingEntry);
    }

    /// <summary>
    /// Пустые настройки события пакетов платформы.
    /// </summary>
    public sealed class GenericPlatformPackageEmptyConfiguration
    {
    }
}
