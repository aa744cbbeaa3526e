/*
 * Extension methods that read sections and the raw Configuration from an
 * IConfigurationSourceService by reaching the LegacyConfigurationWrapper inside it. Each method
 * rejects a null service, resolves the wrapper through the private helper, and forwards to the
 * wrapper's list or single-match lookups. A service that is not a ComposableConfigurationService,
 * or whose wrapper is of another type, ends in NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

using LorreNor.CompositeEnvironment;
using LorreNor.Configuration;

namespace LorreNor.GenericHost.Configuration
{
    public static class ConfigurationSourceServiceExtensions
    {
        static LegacyConfigurationWrapper GetLegacyConfigurationWrapper(IConfigurationSourceService service)
        {
            // The two failures give distinct messages: one for an unknown service type, one for a
            // service lacking a legacy wrapper.
            if (!(service is ComposableConfigurationService impl))
                throw new NotSupportedException($"Неизвестный тип сервиса: {service.GetType().FullName}");

            if (!(impl.ConfigurationWrapper is LegacyConfigurationWrapper wrapper))
                throw new NotSupportedException($"Сервис: {service.GetType().FullName} не содержит объект [{nameof(LegacyConfigurationWrapper)}] доступа к конфигурации");

            return wrapper;
        }

        public static IEnumerable<TConfigSection> GetSections<TConfigSection>(this IConfigurationSourceService service)
            where TConfigSection : ConfigurationSection
        {
            if (service == null) throw new ArgumentNullException(nameof(service));

            // Returns the wrapper's freshly built list, so later changes to it do not affect the
            // wrapper; no match gives an empty sequence.
            return GetLegacyConfigurationWrapper(service).GetSectionList<TConfigSection>();
        }

        public static IEnumerable<TConfigSection> GetSections<TConfigSection>(this IConfigurationSourceService service, Predicate<TConfigSection> localPredicate)
            where TConfigSection : ConfigurationSection
        {
            if (service == null) throw new ArgumentNullException(nameof(service));

            return GetLegacyConfigurationWrapper(service).GetSectionList(localPredicate);
        }

        public static TConfigSection GetFirstSection<TConfigSection>(this IConfigurationSourceService service)
            where TConfigSection : ConfigurationSection
        {
            if (service == null) throw new ArgumentNullException(nameof(service));

            LegacyConfigurationWrapper wrapper = GetLegacyConfigurationWrapper(service);

            // Despite the name, this succeeds only when exactly one section matches. Zero or
            // several matches both end in the same not-found InvalidOperationException naming the
            // file.
            if (wrapper.TryGetSection(out TConfigSection section)) return section;

            throw new InvalidOperationException($"Конфигурационная секция с типом [{typeof(TConfigSection).FullName}] не найдена в конфигурационном файле [{wrapper.FilePath}]");
        }

        public static TConfigSection GetFirstSection<TConfigSection>(this IConfigurationSourceService service, Predicate<TConfigSection> localPredicate)
            where TConfigSection : ConfigurationSection
        {
            if (service == null) throw new ArgumentNullException(nameof(service));

            LegacyConfigurationWrapper wrapper = GetLegacyConfigurationWrapper(service);

            // Applies the same single-match rule after the predicate filters sections of the type.
            if (wrapper.TryGetSection(localPredicate, out TConfigSection section)) return section;

            throw new InvalidOperationException($"Конфигурационная секция с типом [{typeof(TConfigSection).FullName}] не найдена в конфигурационном файле [{wrapper.FilePath}]");
        }

        public static bool TryGetFirstSection<TConfigSection>(this IConfigurationSourceService service, out TConfigSection section)
            where TConfigSection : ConfigurationSection
        {
            if (service == null) throw new ArgumentNullException(nameof(service));

            // Returns false for zero or several matches; an unsupported service still throws
            // rather than returning false.
            return GetLegacyConfigurationWrapper(service).TryGetSection(out section);
        }

        public static bool TryGetFirstSection<TConfigSection>(this IConfigurationSourceService service, Predicate<TConfigSection> localPredicate, out TConfigSection section)
            where TConfigSection : ConfigurationSection
        {
            if (service == null) throw new ArgumentNullException(nameof(service));

            return GetLegacyConfigurationWrapper(service).TryGetSection(localPredicate, out section);
        }

        public static System.Configuration.Configuration GetConfiguration(this IConfigurationSourceService service)
        {
            if (service == null) throw new ArgumentNullException(nameof(service));

            // Gives the underlying Configuration the wrapper was built from, with no section
            // filtering applied.
            return GetLegacyConfigurationWrapper(service).Configuration;
        }
    }
}
