/*
 * Declares a type catalog that passes an empty string, the Singleton aspect and two type factories
 * to TypeCatalogBase. One factory maps IConfigurationConvertorsService to
 * ConfigurationConvertorsService, and the other maps ConfigurationWrapperFactory to
 * ConfigurationWrapperLegacyFactory.
 */
using System.Diagnostics.CodeAnalysis;

using LorreNor.CompositeEnvironment;
using LorreNor.Configuration;
using LorreNor.Diagnostics;
using LorreNor.Factory;

using ClassFactory = LorreNor.Factory.TypeFactory;

namespace LorreNor.CorLib
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Local")]
    sealed class CorLibLegacyPublishTypeFactories : TypeCatalogBase
    {
        public CorLibLegacyPublishTypeFactories()
            : base
            (
                string.Empty,
                GroupAspect.Singleton,
                new ClassFactory[]
                {
                    new TypeFactory<IConfigurationConvertorsService, ConfigurationConvertorsService>(),
                    new TypeFactory<ConfigurationWrapperFactory, ConfigurationWrapperLegacyFactory>()
                }
            )
        {
        }
    }
}
