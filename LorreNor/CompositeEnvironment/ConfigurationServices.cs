/*
 * Turns configuration sources into typed section lookups. EnviConfigurationService asks an
 * optional implementation for a configuration wrapper for each profile, while
 * ComposableConfigurationService holds one wrapper. Both convert the wrapper's untyped
 * TryGetInvariantSection result to TSection. They return false with default when there is no
 * wrapper, no section, or a found object of another type. IEnviConfigurationSourceService
 * describes environment items keyed by their type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Configuration;
using LorreNor.GenericHost.Configuration;
using LorreNor.Shared;

namespace LorreNor.CompositeEnvironment
{
    /// <summary>
    /// Элементы окружения из источника конфигурации: объект по его типу.
    /// </summary>
    public interface IEnviConfigurationSourceService
    {
        IDictionary<Type, object> GetEnvironmentItems();
    }

    /// <summary>
    /// Служба данных конфигурации окружения: обёртки конфигурации профилей даёт её реализация.
    /// </summary>
    public sealed class EnviConfigurationService : IConfigurationDataService
    {
        private readonly IReadOnlyServiceCollection services;
        private readonly IConfigurationDataServiceInternal implementation;
        private readonly IReadOnlyList<ProfileInfo> staticProfiles;

        /// <summary>
        /// Services is required and implementation may be null; the static profiles are copied to a
        /// list once, and null counts as none.
        /// </summary>
        internal EnviConfigurationService(IReadOnlyServiceCollection services, IConfigurationDataServiceInternal implementation, IEnumerable<ProfileInfo> staticProfiles)
        {
            this.services = services ?? throw new ArgumentNullException(nameof(services));
            this.implementation = implementation;
            this.staticProfiles = (staticProfiles ?? Enumerable.Empty<ProfileInfo>()).ToList();
        }

        /// <summary>
        /// Returns the stored implementation and services together, and returns false when no
        /// implementation was given.
        /// </summary>
        internal bool TryGetEnviImplementation(out IConfigurationDataServiceInternal implementation, out IReadOnlyServiceCollection services)
        {
            implementation = this.implementation;
            services = this.services;
            return implementation != null;
        }

        /// <summary>
        /// A profile exists only if there is an implementation and it returns a wrapper for that
        /// profile.
        /// </summary>
        public bool HasProfile(ProfileInfo profileInfo) =>
            implementation != null && implementation.GetConfigurationWrapper(services, profileInfo) != null;

        /// <summary>
        /// Returns each static profile as its ToString text, in the order given to the constructor.
        /// </summary>
        public IList<string> GetStaticProfilesList() => staticProfiles.Select(p => p.ToString()).ToList();

        public bool TryGetInvariantSection<TSection>(ProfileInfo profileInfo, out TSection section)
        {
            // If there is no implementation or no wrapper for the profile, the lookup returns
            // false with default.
            var wrapper = implementation?.GetConfigurationWrapper(services, profileInfo);
            // The found section must also be a TSection; an object of another type gives false
            // instead of a cast exception.
            if (wrapper != null && wrapper.TryGetInvariantSection(typeof(TSection), out var found) && found is TSection typed)
            {
                section = typed;
                return true;
            }
            section = default;
            return false;
        }
    }

    /// <summary>
    /// Источник конфигурации поверх обёртки файла конфигурации.
    /// </summary>
    public sealed class ComposableConfigurationService : IConfigurationSourceService
    {
        public ComposableConfigurationService(IConfigurationWrapper configurationWrapper)
        {
            ConfigurationWrapper = configurationWrapper ?? throw new ArgumentNullException(nameof(configurationWrapper));
        }

        public IConfigurationWrapper ConfigurationWrapper { get; }

        /// <summary>
        /// Applies the same type check as the profile lookup, against the single wrapper given at
        /// construction.
        /// </summary>
        public bool TryGetInvariantSection<TSection>(out TSection section)
        {
            if (ConfigurationWrapper.TryGetInvariantSection(typeof(TSection), out var found) && found is TSection typed)
            {
                section = typed;
                return true;
            }
            section = default;
            return false;
        }
    }
}
