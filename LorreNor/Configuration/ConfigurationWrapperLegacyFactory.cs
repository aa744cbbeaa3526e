/*
 * Supplies legacy configuration wrappers by handing the provider and optional file name to
 * LegacyConfigurationWrapper.Create.
 */
using System;

namespace LorreNor.Configuration
{
    internal class ConfigurationWrapperLegacyFactory : ConfigurationWrapperFactory
    {
        protected override IConfigurationWrapper CreateWrapperInternal(IServiceProvider serviceProvider, string? configurationFileName)
        {
            return LegacyConfigurationWrapper.Create(serviceProvider, configurationFileName);
        }
    }
}
