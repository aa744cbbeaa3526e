/*
 * Public contract for attach providers: kind, filter, display text and a priority. It also checks
 * a single attach token or filters a sequence of tokens.
 */
using System.Collections.Generic;
using LorreNor.GenericPlatform.Proxy;

namespace LorreNor.DocumentFlow
{
	[DynamicProxyInterceptedAttribute(true)]
	[DynamicProxyExtensionFromAttribute(typeof(GenericPlatform.Communication.IServiceContractSupplierExtensibility))]
	public interface IAttachProvider
	{
		AttachKind AttachKind { get; }
		AttachFilter AttachFilter { get; }
		string DisplayName { get; }
		string Description { get; }
		int Priority { get; }
		bool CheckFilter(AttachToken token);
		IEnumerable<AttachToken> ApplyFilter(IEnumerable<AttachToken> tokens);
	}
}
