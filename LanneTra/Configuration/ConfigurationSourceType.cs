/*
 * Kinds of configuration source, with Undefined as zero.
 */
namespace LanneTra.Configuration
{
	public enum ConfigurationSourceType
	{
		Undefined = 0,
		Build = 1,
		Dev = 2,
		Local = 3,
		Global = 4,
	}
}
