/*
 * Base class for typed configuration objects. Each instance must be built with a
 * ConfigurationBuilder, from which it takes a reference that later supplies its version and
 * application. The static members forward to ConfigurationEngine.Driver to take an instance of a
 * given version and to query the available versions, initialization and compatibility.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration {
	public abstract class ConfigurationDeclaration {
		private readonly ConfigurationBuilderReference builderReference;

		protected ConfigurationDeclaration(ConfigurationBuilder builder) {
			if (builder == null) throw new ArgumentNullException(nameof (builder));
			// The builder returns a reference tied to this instance. CurrentVersion and
			// Application read the builder's Version through it on each access.
			this.builderReference = builder.GetBuilderReference(this);
		}

		public static T Take<T>(ConfigurationVersionInfo version, ConfigurationBuildHandler<T> builder = null) where T : ConfigurationDeclaration {
			return ConfigurationEngine.Driver.TakeConfiguration(version, builder);
		}

		/// <summary>
		/// Конфигурация последней версии главного приложения.
		/// </summary>
		public static T Take<T>() where T : ConfigurationDeclaration => Take<T>(LastVersion);

		/// <summary>
		/// Reports the outcome as a bool, with the exception as an out value, using the driver's
		/// TryTakeConfiguration.
		/// </summary>
		public static bool TryTake<T>(ConfigurationVersionInfo version, out T instance, out Exception exception, ConfigurationBuildHandler<T> builder = null) where T : ConfigurationDeclaration {
			return ConfigurationEngine.Driver.TryTakeConfiguration(version, out instance, out exception, builder);
		}

		public static IReadOnlyCollection<ConfigurationVersionInfo> ConfigurationVersions => ConfigurationEngine.Driver.GetMasterApplicationVersions();

		public static ConfigurationVersionInfo LastVersion => ConfigurationEngine.Driver.GetMasterApplicationLastVersion();

		public static bool IsInitialized => ConfigurationEngine.Driver.IsInitialized();

		public ConfigurationVersionInfo CurrentVersion => this.builderReference.Builder.Version;

		public ApplicationScope Application => this.builderReference.Builder.Version.Application;

		public static bool CompatibilityBroken() => ConfigurationEngine.Driver.CompatibilityBroken();
	}
}
