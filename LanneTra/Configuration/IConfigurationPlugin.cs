/*
 * Plugin that configures the ConfigurationEngine it is handed.
 */
using LanneTra.Configuration.Log;
using LanneTra.SharedConfig.Configuration.Tracking;

namespace LanneTra.Configuration
{
	internal interface IConfigurationPlugin
	{
		void Configure(ConfigurationEngine engine);
	}
}
