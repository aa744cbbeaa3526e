namespace LanneTra.Configuration;


/// <summary>
/// Внутренний класс расширяющий область конфигурирования.
/// </summary>
internal sealed class ConfigurationExtension : ConfigurationElement
{
    /// <summary>
    /// Only the scope is kept. The attributes passed to the constructor are not read.
    /// </summary>
    private readonly ExtensionScope scope;

    internal ConfigurationExtension(ExtensionScope scope, ConfigurationAllAttributes attributes)
    {
        this.scope = scope;
    }

    /// <summary>
    /// Получает область расширения.
    /// </summary>
    public ExtensionScope Scope => this.scope;
}
