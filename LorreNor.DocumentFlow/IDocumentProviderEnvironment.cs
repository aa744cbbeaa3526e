/*
 * Declares the internal services a document provider can delegate its attachment work to: creating
 * create and select scopes, downloading or deleting attachments inside a select scope, uploading
 * and committing from a create scope, and looking up storage names, document tokens and attach
 * providers. Each attachment operation takes a scope built by one of the factory methods, so a
 * scope is created first, then uploads, then commits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Internal services a document provider relies on for attachment scopes, uploads and token
	/// lookups.
	/// </summary>
	internal interface IDocumentProviderEnvironment
	{
		DocumentKind Kind { get; }

		CreateAttachesScope CreateCreateAttachesScopeInstance(DocumentRecordNumber recordNumber, string activityDescription);
		/// <summary>
		/// Unlike the policy overload below, the providers here are a plain array rather than
		/// params, so callers must pass an array explicitly, even an empty one.
		/// </summary>
		SelectAttachesScope CreateSelectAttachesScopeInstance(DocumentRecordNumber recordNumber, string activityDescription, bool prepareForDownload, IAttachProvider[] attachProviders);
		SelectAttachesScope CreateSelectAttachesScopeInstance(DocumentRecordNumber recordNumber, string activityDescription, DownloadAttachPolicy[] policies, params IAttachProvider[] attachProviders);
		void DownloadAttaches(SelectAttachesScope selectAttachesScope, AttachToken[] attachTokens);
		/// <summary>
		/// Asynchronous counterpart of DownloadAttaches; the caller waits on or polls the returned
		/// IAsyncResult.
		/// </summary>
		IAsyncResult DownloadAttachesAsync(SelectAttachesScope selectAttachesScope, AttachToken[] attachTokens);
		void DeleteAttaches(SelectAttachesScope selectAttachesScope, AttachToken[] attachTokens);
		/// <summary>
		/// Passing commitChanges false uploads without committing; commit later through
		/// CommitAttaches.
		/// </summary>
		bool TryUploadAttaches(CreateAttachesScope createAttachesScope, bool commitChanges);
		/// <summary>
		/// Returns the token to commit with CommitAttachesScope afterwards.
		/// </summary>
		bool TryUploadAttaches(CreateAttachesScope createAttachesScope, out AttachesUploadToken attachScopeCommitToken);
		/// <summary>
		/// Commits straight from the scope, for uploads done with commitChanges false.
		/// </summary>
		void CommitAttaches(CreateAttachesScope createAttachesScope);
		/// <summary>
		/// Commits by token instead, for uploads done through the out-token overload of
		/// TryUploadAttaches.
		/// </summary>
		void CommitAttachesScope(AttachesUploadToken attachesUploadToken);

		string GetStorageName(DocumentToken documentToken);

		/// <summary>
		/// Called with no record numbers, the params array arrives empty.
		/// </summary>
		DocumentToken[] GetDocumentTokens(params DocumentRecordNumber[] recordNumbers);
		DocumentToken[] GetDocumentTokens(bool actualOnly, params DocumentRecordNumber[] recordNumbers);
		IList<TOut> GetDocumentTokens<TIn, TOut>(IList<TIn> recordNumbers, DocumentKind filterDocumentKind) where TIn : DocumentRecordNumber where TOut : DocumentRecordNumber;
		IList<TOut> GetDocumentTokens<TIn, TOut>(IList<TIn> recordNumbers, DocumentKind filterDocumentKind, bool actualOnly) where TIn : DocumentRecordNumber where TOut : DocumentRecordNumber;

		/// <summary>
		/// Attach providers can be found by kind or by provider name; false means no match.
		/// </summary>
		bool TryGetAttachProvider(AttachKind attachKind, out IAttachProvider attachProvider);
		bool TryGetAttachProvider(string providerName, out IAttachProvider attachProvider);

		/// <summary>
		/// Details are grouped by attachment kind.
		/// </summary>
		void UpdateAttachDetails(ReadOnlyDictionary<AttachKind, IReadOnlyCollection<AttachDetails>> attachDetails);
	}
}
