/*
 * Task provider contract with only a display name and description; the document flow service looks
 * these providers up by name and kind.
 */
using LorreNor.GenericPlatform.Proxy;

namespace LorreNor.DocumentFlow
{
	[DynamicProxyInterceptedAttribute(true)]
	[DynamicProxyExtensionFromAttribute(typeof(GenericPlatform.Communication.IServiceContractSupplierExtensibility))]
	public interface ITaskProvider
	{
		string DisplayName { get; }
		string Description { get; }
	}
}
