/*
 * Extension methods that read typed configuration sections through an IConfigurationDataService
 * for a given profile. Each public method first rejects a null service and then asks the private
 * helper for the environment implementation and its service collection. It gets a configuration
 * wrapper for the profile from that implementation, casts it to LegacyConfigurationWrapper and
 * forwards the call unchanged. A service that is not an EnviConfigurationService, or that yields
 * no implementation, ends in NotSupportedException naming its runtime type.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

using LorreNor.CompositeEnvironment;
using LorreNor.Shared;

namespace LorreNor.Configuration
{
    public static class ConfigurationDataServiceExtensions
    {
        /// <summary>
        /// Succeeds only when the service is an EnviConfigurationService whose own lookup succeeds
        /// and returns a non-null implementation. When that lookup fails, both outs are reset to
        /// null here.
        /// </summary>
        static bool TryGetEnviImplementation(IConfigurationDataService service, out IConfigurationDataServiceInternal? implementation, out IReadOnlyServiceCollection services)
        {
            if (service is EnviConfigurationService enviService && enviService.TryGetEnviImplementation(out IConfigurationDataServiceInternal impl, out services))
            {
                implementation = impl;
                // A successful inner lookup can still report failure here if it produced a null
                // implementation; services then keeps whatever the inner call set.
                return !(implementation is null);
            }

            implementation = null;
            services = null;
            return false;
        }

        public static TSection GetSection<TSection>(this IConfigurationDataService service, ProfileInfo profileInfo)
            where TSection : ConfigurationSection
        {
            if (service is null) throw new ArgumentNullException(nameof(service));

            if (TryGetEnviImplementation(service, out IConfigurationDataServiceInternal? impl, out IReadOnlyServiceCollection services))
            {
                // The direct cast throws InvalidCastException when the profile's wrapper is some
                // other IConfigurationWrapper. The wrapper itself throws if the section type
                // occurs zero times or more than once.
                return ((LegacyConfigurationWrapper)impl.GetConfigurationWrapper(services, profileInfo)).GetSection<TSection>();
            }
            throw new NotSupportedException($"Неизвестный тип сервиса: {service.GetType().FullName}");
        }

        public static TSection GetSection<TSection>(this IConfigurationDataService service, ProfileInfo profileInfo, Predicate<TSection> predicate)
            where TSection : ConfigurationSection
        {
            if (service is null) throw new ArgumentNullException(nameof(service));

            if (TryGetEnviImplementation(service, out IConfigurationDataServiceInternal? impl, out IReadOnlyServiceCollection services))
            {
                // The wrapper applies the predicate to each section of type TSection, and exactly
                // one section must pass.
                return ((LegacyConfigurationWrapper)impl.GetConfigurationWrapper(services, profileInfo)).GetSection(predicate);
            }
            throw new NotSupportedException($"Неизвестный тип сервиса: {service.GetType().FullName}");
        }

        public static IList<TSection> GetSectionList<TSection>(this IConfigurationDataService service, ProfileInfo profileInfo)
            where TSection : ConfigurationSection
        {
            if (service is null) throw new ArgumentNullException(nameof(service));

            if (TryGetEnviImplementation(service, out IConfigurationDataServiceInternal? impl, out IReadOnlyServiceCollection services))
            {
                // Returns whatever list the wrapper builds; no match gives an empty list, not an
                // exception.
                return ((LegacyConfigurationWrapper)impl.GetConfigurationWrapper(services, profileInfo)).GetSectionList<TSection>();
            }
            throw new NotSupportedException($"Неизвестный тип сервиса: {service.GetType().FullName}");
        }

        public static IList<TSection> GetSectionList<TSection>(this IConfigurationDataService service, ProfileInfo profileInfo, Predicate<TSection> predicate)
            where TSection : ConfigurationSection
        {
            if (service is null) throw new ArgumentNullException(nameof(service));

            if (TryGetEnviImplementation(service, out IConfigurationDataServiceInternal? impl, out IReadOnlyServiceCollection services))
            {
                return ((LegacyConfigurationWrapper)impl.GetConfigurationWrapper(services, profileInfo)).GetSectionList(predicate);
            }
            throw new NotSupportedException($"Неизвестный тип сервиса: {service.GetType().FullName}");
        }

        public static bool TryGetSection<TSection>(this IConfigurationDataService service, ProfileInfo profileInfo, out TSection section)
            where TSection : ConfigurationSection
        {
            if (service is null) throw new ArgumentNullException(nameof(service));

            if (TryGetEnviImplementation(service, out IConfigurationDataServiceInternal? impl, out IReadOnlyServiceCollection services))
            {
                // False covers both no match and several matches; an unsupported service still
                // throws rather than returning false.
                return ((LegacyConfigurationWrapper)impl.GetConfigurationWrapper(services, profileInfo)).TryGetSection(out section);
            }
            throw new NotSupportedException($"Неизвестный тип сервиса: {service.GetType().FullName}");
        }

        public static bool TryGetSection<TSection>(this IConfigurationDataService service, ProfileInfo profileInfo, Predicate<TSection> predicate, out TSection section)
            where TSection : ConfigurationSection
        {
            if (service is null) throw new ArgumentNullException(nameof(service));

            if (TryGetEnviImplementation(service, out IConfigurationDataServiceInternal? impl, out IReadOnlyServiceCollection services))
            {
                return ((LegacyConfigurationWrapper)impl.GetConfigurationWrapper(services, profileInfo)).TryGetSection(predicate, out section);
            }
            throw new NotSupportedException($"Неизвестный тип сервиса: {service.GetType().FullName}");
        }
    }
}
