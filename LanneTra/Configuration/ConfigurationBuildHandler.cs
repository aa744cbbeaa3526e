/*
 * Delegate that produces a value of type T from a ConfigurationBuilder.
 */
namespace LanneTra.Configuration
{
	public delegate T ConfigurationBuildHandler<out T>(ConfigurationBuilder builder);
}
