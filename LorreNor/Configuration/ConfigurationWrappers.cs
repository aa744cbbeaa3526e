using System;
using System.Collections.Generic;
using System.Configuration;
using LorreNor.Shared;

namespace LorreNor.Configuration
{
    /// <summary>
    /// Доступ к секциям одного файла конфигурации.
    /// </summary>
    public interface IConfigurationWrapper
    {
        /// <summary>
        /// Объект, тип которого в точности sectionType: сама конфигурация, её плоское представление или секция.
        /// </summary>
        bool TryGetInvariantSection(Type sectionType, out object? section);

        IEnumerable<TSection> GetSections<TSection>();

        IEnumerable<object> GetSections(Type sectionType);

        object? GetSection(Type sectionType, string? sectionName, bool throwNotFoundException);
    }

    /// <summary>
    /// Фабрика обёрток конфигурации; реализация публикуется в каталоге типов.
    /// </summary>
    public abstract class ConfigurationWrapperFactory
    {
        /// <summary>
        /// Обёртка файла configurationFileName; без имени - файла конфигурации приложения.
        /// </summary>
        public IConfigurationWrapper CreateWrapper(IServiceProvider serviceProvider, string? configurationFileName)
        {
            if (serviceProvider == null) throw new ArgumentNullException(nameof(serviceProvider));
            return CreateWrapperInternal(serviceProvider, configurationFileName);
        }

        protected abstract IConfigurationWrapper CreateWrapperInternal(IServiceProvider serviceProvider, string? configurationFileName);
    }

    /// <summary>
    /// Преобразование секций System.Configuration в плоские секции.
    /// </summary>
    public interface IConfigurationConvertorsService
    {
        /// <summary>
        /// Плоская секция или null, если для типа секции нет конвертера.
        /// </summary>
        PlainConfigurationSection Convert(ConfigurationSection cfg);

        PlainConfiguration Convert(System.Configuration.Configuration cfg);
    }

    /// <summary>
    /// Плоская секция конфигурации, полученная конвертером из секции файла.
    /// </summary>
    public abstract class PlainConfigurationSection : ConfigurationSection
    {
    }

    /// <summary>
    /// Плоские секции одного файла конфигурации.
    /// </summary>
    public sealed class PlainConfiguration
    {
        public PlainConfiguration(List<PlainConfigurationSection> sections)
        {
            Sections = sections ?? throw new ArgumentNullException(nameof(sections));
        }

        public IReadOnlyList<PlainConfigurationSection> Sections { get; }
    }

    /// <summary>
    /// Реализация службы данных конфигурации: обёртка конфигурации профиля.
    /// </summary>
    internal interface IConfigurationDataServiceInternal
    {
        IConfigurationWrapper GetConfigurationWrapper(IReadOnlyServiceCollection services, ProfileInfo profileInfo);
    }
}
