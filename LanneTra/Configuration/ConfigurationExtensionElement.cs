/*
 * Reads an extension element's scope and its "path" and "relative" attributes, looked up by full
 * name, and exposes only the scope.
 */
namespace LanneTra.Configuration;


/// <summary>
/// Внутренний класс расширяющий область конфигурирования.
/// </summary>
internal sealed class ConfigurationExtensionElement : ConfigurationElement
{
    private readonly ExtensionScope scope;
    private readonly string? path;
    private readonly string? relative;

    internal ConfigurationExtensionElement(ExtensionScope scope, ConfigurationAllAttributes attributes)
    {
        this.scope = scope;
        // nameof yields the field names, so renaming a field changes the attribute key looked up.
        attributes.TryGetByFullName(nameof(path), out this.path);
        attributes.TryGetByFullName(nameof(relative), out this.relative);
    }

    /// <summary>
    /// Получает область расширения.
    /// </summary>
    public ExtensionScope Scope => this.scope;
}
