/*
 * Document provider for link documents. It also reads point contents for a link record and a node
 * record, with point keys passed as params.
 */
using LorreNor.GenericPlatform.Proxy;

namespace LorreNor.DocumentFlow
{
	[DynamicProxyInterceptedAttribute(true)]
	[DynamicProxyExtensionFromAttribute(typeof(GenericPlatform.Communication.IServiceContractSupplierExtensibility))]
	public interface ILinkDocumentProvider : IDocumentProvider
	{
		PointContent[] ReadPointContents(DocumentRecordNumber linkDocumentRecordNumber, DocumentRecordNumber nodeDocumentRecordNumber, params long[] pointKeys);
	}
}
