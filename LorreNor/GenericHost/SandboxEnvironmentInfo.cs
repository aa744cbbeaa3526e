using System;

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Сведения об окружении домена песочницы. Публикуется в коллекции сервисов окружения,
    /// откуда его находит <see cref="SandboxEnvironmentExtensions.TryGetSandboxDomainEnvironment"/>.
    /// </summary>
    public sealed class SandboxEnvironmentInfo
    {
        public SandboxEnvironmentInfo(SandboxDomainConfig sandboxDomainConfig)
        {
            this.SandboxDomainConfig = sandboxDomainConfig ?? throw new ArgumentNullException(nameof(sandboxDomainConfig));
        }

        public SandboxDomainConfig SandboxDomainConfig { get; }
    }

    /// <summary>
    /// Поиск окружения домена песочницы в сервисах.
    /// </summary>
    public static class SandboxEnvironmentExtensions
    {
        /// <summary>
        /// Находит сведения об окружении домена песочницы, опубликованные в сервисах (своих или родительских).
        /// Без сервисов или без такого окружения возвращает <see langword="false"/>.
        /// </summary>
        public static bool TryGetSandboxDomainEnvironment(this IServiceProvider serviceProvider, out SandboxEnvironmentInfo environmentInfo)
        {
            environmentInfo = serviceProvider?.GetService(typeof(SandboxEnvironmentInfo)) as SandboxEnvironmentInfo;
            return environmentInfo != null;
        }
    }
}
