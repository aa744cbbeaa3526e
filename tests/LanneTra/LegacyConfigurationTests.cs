/*
 * Builds the legacy configuration wrapper from the factories that the platform type catalog
 * publishes, then reads a test config file through it. Services is a minimal IServiceProvider that
 * hands the wrapper the convertor service. The wrapper is read through
 * ComposableConfigurationService for app settings and connection strings, and directly as an
 * environment source that maps each section type to its section.
 */
using System;
using System.Configuration;
using System.Linq;
using LorreNor.Catalog;
using LorreNor.CompositeEnvironment;
using LorreNor.Configuration;
using LorreNor.GenericHost.Configuration;
using LorreNor.Shared;
using Xunit;

namespace Tests.LanneTra
{
    public class LegacyConfigurationTests
    {
        private sealed class Services : IServiceProvider
        {
            private readonly IConfigurationConvertorsService convertors;
            public Services(IConfigurationConvertorsService convertors) => this.convertors = convertors;
            /// <summary>
            /// Any other service type yields null, so the wrapper gets only the convertor service.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(IConfigurationConvertorsService) ? convertors : null;
        }

        [Fact]
        public void TheLegacyWrapperPublishedByTheCatalogReadsAConfigFile()
        {
            // The platform's type catalog (CorLibLegacyPublishTypeFactories) publishes both the
            // convertor service and the legacy wrapper factory. No assembly of this catalog declares
            // convertor containers, so every section stays as read.
            var published = new LorreNor.CorLib.CorLibLegacyPublishTypeFactories().Factories.ToList();
            var catalog = new AssemblyCatalogService(new[] { typeof(LegacyConfigurationTests).Assembly });
            // The convertor factory is given the assembly catalog when it creates its instance;
            // the wrapper factory takes no argument.
            var convertors = (IConfigurationConvertorsService)published.Single(f => f.ContractType == typeof(IConfigurationConvertorsService)).CreateInstance(catalog);
            var factory = (ConfigurationWrapperFactory)published.Single(f => f.ContractType == typeof(ConfigurationWrapperFactory)).CreateInstance();
            Assert.NotNull(convertors);
            Assert.NotNull(factory);

            var wrapper = factory.CreateWrapper(new Services(convertors), LanneTraTestData.Path("legacy.config"));
            IConfigurationSourceService source = new ComposableConfigurationService(wrapper);

            var appSettings = source.GetFirstSection<AppSettingsSection>();
            Assert.True(appSettings.TryGetSettingValue("LanneTra.Acp.ServiceUrl", out var url));
            Assert.Equal("http://127.0.0.1:8091/", url);
            int days = 0;
            // This overload takes a default. A present key returns true and writes 14; an absent
            // key returns false and writes the default 7 into days.
            Assert.True(appSettings.TryGetSettingValue("MaxLogDays", 7, ref days));
            Assert.Equal(14, days);
            Assert.False(appSettings.TryGetSettingValue("Absent", 7, ref days));
            Assert.Equal(7, days);

            var connections = source.GetFirstSection<ConnectionStringsSection>();
            Assert.Equal("Data Source=main.db", connections.ConnectionStrings["Main"].ConnectionString);

            // The environment view maps each section type to its one section.
            var items = ((IEnviConfigurationSourceService)wrapper).GetEnvironmentItems();
            Assert.Same(appSettings, items[typeof(AppSettingsSection)]);
            // Asking the wrapper for PlainConfigurationSection this way throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => wrapper.GetSection(typeof(PlainConfigurationSection), null, true));
        }
    }
}
