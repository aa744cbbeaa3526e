/*
 * An empty internal class with only a parameterless constructor.
 */
namespace LanneTra.Configuration {
	internal class ConfigurationElement {
		public ConfigurationElement() {
		}
	}
}
