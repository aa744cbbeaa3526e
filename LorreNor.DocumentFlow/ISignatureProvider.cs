/*
 * Signature provider contract: display name, description, and parsing a signature description into
 * signature info.
 */
using LorreNor.GenericPlatform.Proxy;

namespace LorreNor.DocumentFlow
{
	[DynamicProxyInterceptedAttribute(true)]
	[DynamicProxyExtensionFromAttribute(typeof(GenericPlatform.Communication.IServiceContractSupplierExtensibility))]
	public interface ISignatureProvider
	{
		string DisplayName { get; }
		string Description { get; }
		SignatureInfo ParseSignature(SignatureDescription signature);
	}
}
