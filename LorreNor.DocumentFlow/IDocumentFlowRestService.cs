/*
 * REST contract for document flow: attach registration, upload and commit, metadata exchange, item
 * download, token and document queries, filters, bound documents, relation items and deletion.
 * Each operation binds an HTTP verb and a path through WebOperation. Every operation except
 * DownloadItem is a POST with one argument. DownloadItem is a GET whose query carries the object
 * id, item id and position.
 */
using LorreNor.GenericPlatform.GenericServiceModel;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow
{
	[GenericWebServiceContract(Name = "DocumentFlowRestService", Site = "is-rdmz-sys-df, dpp-rdmz-sys-df, dpp-inside-sys-df", Network = "balancer", ServiceDiscovery = true)]
	interface IDocumentFlowRestService
	{
		[WebOperation("POST", "commit")]
		void Commit(CommitAttachesRequest request);

		[WebOperation("POST", "metadata")]
		DownloadMetadataResponse ReadMetadataFromBlob(DownloadMetadataRequest request);

		/// <summary>
		/// The path placeholders carry the same names as the method parameters.
		/// </summary>
		[WebOperation("GET", "item?objectId={objectId}&itemId={itemId}&position={position}")]
		System.IO.Stream DownloadItem(string objectId, long itemId, long position);

		[WebOperation("POST", "register")]
		AttachesUploadToken RegisterObject(DocumentObjectMetadata metadata);

		[WebOperation("POST", "UploadMetadata")]
		UploadMetadataResponse UploadMetadata(UploadMetadataRequest request);

		/// <summary>
		/// Takes the whole request body as a stream and, like RegisterObject, returns an
		/// AttachesUploadToken.
		/// </summary>
		[WebOperation("POST", "upload")]
		AttachesUploadToken Upload(System.IO.Stream stream);

		[WebOperation("POST", "attach-tokens")]
		AttachTokenResponse GetDocumentAttachTokens(AttachTokensRequest request);

		[WebOperation("POST", "del")]
		void DeleteItem(DeleteItemRequest request);

		[WebOperation("POST", "dt")]
		DocumentToken[] GetDocumentTokens(GetDocumentTokenRequest request);

		[WebOperation("POST", "dtwf")]
		DocumentToken[] GetDocumentTokensWithFilter(GetDocumentTokenWithFilterRequest request);

		/// <summary>
		/// GetDocuments and SelectBoundDocuments return raw bytes, and SelectRelationItems returns
		/// a string.
		/// </summary>
		[WebOperation("POST", "ds")]
		byte[] GetDocuments(GetDocumentRequest request);

		[WebOperation("POST", "dtgri")]
		DocumentToken GetDocumentTokenByRecordId(GetDocumentTokenByRecordIdRequest request);

		[WebOperation("POST", "gf")]
		StaticFilterDefinition[] GetFilters(GetFiltersRequest request);

		[WebOperation("POST", "sbd")]
		byte[] SelectBoundDocuments(SelectBoundDocumentsRequest request);

		[WebOperation("POST", "sri")]
		string SelectRelationItems(SelectRelationItemsRequest request);

		[WebOperation("POST", "delete-attaches")]
		void DeleteAttaches(DeleteAttachesRequest request);
	}
}
