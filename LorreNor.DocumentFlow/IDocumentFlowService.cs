/*
 * Public entry point for document flow. It finds signature, task, document and attach providers,
 * resolves record numbers and global record ids to document tokens, and publishes attaches to
 * shared storage. It repeats the lookups of the internal communication contract and adds lookups
 * by document kind, upload token, global record id and attach token. Batch document operations
 * return result arrays and an exception as out values next to the bool result.
 */
using System;
using System.Collections.Generic;
using LorreNor.GenericPlatform.PersistentStorage;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow
{
	public interface IDocumentFlowService
	{
		TProviderContract GetSignatureProvider<TProviderContract>() where TProviderContract : ISignatureProvider;
		ISignatureProvider GetSignatureProvider(string providerName);
		TProviderContract GetSignatureProvider<TProviderContract>(string providerName);

		TProviderContract GetTaskProvider<TProviderContract>(string kind) where TProviderContract : ITaskProvider;
		ITaskProvider GetTaskProvider(string providerName, string kind);
		TProviderContract GetTaskProvider<TProviderContract>(string providerName, string kind);

		/// <summary>
		/// Selects relation items of one record using a select option and a fetch filter.
		/// </summary>
		IEnumerable<RelationItemToken> SelectRelationItems(DocumentRecordNumber documentRecordNumber, RelationItemSelectOption selectOption, RelationItemFilter fetchFilter);

		IDocumentProvider GetDocumentProvider(string providerName, string kind);
		/// <summary>
		/// Besides name and kind, a document provider can be found from a DocumentKind, an upload
		/// token or a global record id.
		/// </summary>
		IDocumentProvider GetDocumentProvider(DocumentKind documentKind);
		TProviderContract GetDocumentProvider<TProviderContract>(string kind) where TProviderContract : IDocumentProvider;
		TProviderContract GetDocumentProvider<TProviderContract>(AttachesUploadToken uploadToken) where TProviderContract : IDocumentProvider;
		IDocumentProvider GetDocumentProvider(AttachesUploadToken uploadToken);
		TProviderContract GetDocumentProvider<TProviderContract>(GlobalRecordId gri) where TProviderContract : IDocumentProvider;
		bool TryGetDocumentProvider<TProviderContract>(DocumentToken token, out TProviderContract provider);

		/// <summary>
		/// Each token lookup comes in a form without the actualOnly flag and a form with it.
		/// </summary>
		bool TryGetDocumentToken(DocumentRecordNumber recordNumber, out DocumentToken documentToken);
		bool TryGetDocumentToken(DocumentRecordNumber recordNumber, bool actualOnly, out DocumentToken documentToken);

		bool TryGetDocumentToken(GlobalRecordId gri, out DocumentToken token);
		bool TryGetDocumentToken(GlobalRecordId gri, bool actualOnly, out DocumentToken token);
		/// <summary>
		/// With params, callers may pass record numbers one by one or as an array, and get an array
		/// of tokens back.
		/// </summary>
		DocumentToken[] GetDocumentTokens(params DocumentRecordNumber[] documentRecordNumbers);
		DocumentToken[] GetDocumentTokens(bool actualOnly, params DocumentRecordNumber[] documentRecordNumbers);
		/// <summary>
		/// Both type arguments must derive from DocumentRecordNumber, so the input and output
		/// element types may differ; the DocumentKind argument acts as a filter.
		/// </summary>
		IList<TOut> GetDocumentTokens<TIn, TOut>(IList<TIn> recordNumbers, DocumentKind filterDocumentKind) where TIn : DocumentRecordNumber where TOut : DocumentRecordNumber;
		IList<TOut> GetDocumentTokens<TIn, TOut>(IList<TIn> recordNumbers, DocumentKind filterDocumentKind, bool actualOnly) where TIn : DocumentRecordNumber where TOut : DocumentRecordNumber;

		bool TryGetAttachProvider<TProviderContract>(AttachKind attachKind, out TProviderContract attachProvider) where TProviderContract : IAttachProvider;
		bool TryGetAttachProvider(AttachKind attachKind, out IAttachProvider attachProvider);
		bool TryGetAttachProvider<TProviderContract>(string providerName, out TProviderContract attachProvider) where TProviderContract : IAttachProvider;
		bool TryGetAttachProvider(string providerName, out IAttachProvider attachProvider);
		TProviderContract GetAttachProvider<TProviderContract>(string kind, AttachFilter filter) where TProviderContract : IAttachProvider;
		/// <summary>
		/// An attach token alone is enough to request its provider.
		/// </summary>
		IAttachProvider GetAttachProvider(AttachToken token);
		IAttachProvider GetAttachProvider(AttachKind attachKind, AttachFilter filter);
		/// <summary>
		/// Returns a string token for the given attach token.
		/// </summary>
		string GetDownloadToken(AttachToken token);

		IEnumerable<ContentControllerDescriptor> SelectLocalControllers<TController>();
		bool TryGetLocalController<TController>(ContentControllerDescriptor descriptor, out TController controller);
		/// <summary>
		/// Publishes to a named shared storage with either an expiry time and an access token, or a
		/// container token; attach tokens are passed as params.
		/// </summary>
		PublishRequestDescription Publish(string sharedStorageName, DateTime expirationTimeUtc, StoredAccessToken containerAccessToken, params AttachToken[] attachTokens);
		PublishRequestDescription Publish(string sharedStorageName, StoredContainerToken containerToken, params AttachToken[] attachTokens);

		/// <summary>
		/// Attach, detach and destroy each take an array of document tokens and return a result
		/// array; the bool result and the out exception report on the call as a whole.
		/// </summary>
		bool TryAttachDocumentManager(DocumentToken[] tokens, string managerName, out SetDocumentManagerResult[] results, out Exception exception);
		bool TryDetachDocumentManager(DocumentToken[] tokens, out SetDocumentManagerResult[] results, out Exception exception);
		bool TryDestroyDocuments(DocumentToken[] tokens, out DestroyDocumentResult[] results, out Exception exception);
	}
}
