/*
 * Internal attach provider contract that adds content reads and detail updates. Each TryGetContent
 * returns a bool and hands back the content or an exception as out values. One overload also takes
 * a cached blob.
 */
using System;
using System.Collections.Generic;
using LorreNor.GenericPlatform.Entities;
using LorreNor.GenericPlatform.Proxy;
using GalveBex.BlobInfrastructure;

namespace LorreNor.DocumentFlow
{
	[DynamicProxyInterceptedAttribute(true)]
	[DynamicProxyExtensionToAttribute(typeof(IAttachProvider))]
	internal interface IAttachProviderInternal : IAttachProvider
	{
		bool TryGetContent(AttachToken token, out Content attachContent, out Exception exception);
		bool TryGetContent(AttachToken token, CachedBlob attachBlob, out Content attachContent, out Exception exception);
		void UpdateAttachDetails(IReadOnlyCollection<AttachDetails> details);
	}
}
