/*
 * Document provider for relation documents. It adds reading point contents for a relation record
 * and a node record, with point keys passed as params.
 */
using LorreNor.GenericPlatform.Proxy;

namespace LorreNor.DocumentFlow
{
	[DynamicProxyInterceptedAttribute(true)]
	[DynamicProxyExtensionFromAttribute(typeof(GenericPlatform.Communication.IServiceContractSupplierExtensibility))]
	public interface IRelationDocumentProvider : IDocumentProvider
	{
		PointContent[] ReadPointContents(DocumentRecordNumber relationDocumentRecordNumber, DocumentRecordNumber nodeDocumentRecordNumber, params long[] pointKeys);
	}
}
