/*
 * An attribute given as namespace, local name and value.
 */
namespace LanneTra.Configuration
{
	public interface IConfigurationAttribute
	{
		string Namespace { get; }

		string LocalName { get; }

		string Value { get; }
	}
}
