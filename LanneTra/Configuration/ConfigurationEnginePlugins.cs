namespace LanneTra.Configuration;

using System;
using System.Collections.Generic;

/// <summary>
/// Внутренний класс для управления зарегистрированными плагинами движка конфигурации.
/// </summary>
internal sealed class ConfigurationEnginePlugins
{
    private static readonly ICollection<IConfigurationPlugin> Plugins = new List<IConfigurationPlugin>();

    private static readonly Type TypeOfConfigurationPlugin = typeof(IConfigurationPlugin);

    /// <summary>
    /// Регистрирует плагин движка конфигурации.
    /// </summary>
    /// <param name="pluginType">Тип плагина.</param>
    /// <exception cref="ArgumentException">Если <paramref name="pluginType"/> не является типом плагина конфигурирования.</exception>
    public static void Register(Type? pluginType)
    {
        // IsAssignableFrom returns false for a null type, so a null argument also ends in this
        // ArgumentException.
        if (!TypeOfConfigurationPlugin.IsAssignableFrom(pluginType))
        {
            throw new ArgumentException($"Плагин движка конфигурирования должен реализовывать интерфейс {TypeOfConfigurationPlugin}");
        }

        // The type needs a public parameterless constructor. The instance is built outside the
        // lock, so a failing constructor leaves the list unchanged.
        IConfigurationPlugin plugin = (IConfigurationPlugin)Activator.CreateInstance(pluginType)!;
        lock (Plugins)
        {
            Plugins.Add(plugin);
        }
    }

    /// <summary>
    /// Инициализирует переданный движок конфигурирования, посредством всех зарегистрированных плагинов.
    /// </summary>
    /// <param name="engine">Движок конфигурирования, который будет модифицирован.</param>
    internal static void Initialize(ConfigurationEngine? engine)
    {
        // The lock is held while every plugin runs, so a Register call from another thread waits
        // until initialization has finished.
        lock (Plugins)
        {
            foreach (IConfigurationPlugin plugin in Plugins)
            {
                plugin.Configure(engine!);
            }
        }
    }
}
