/*
 * Contract that every document provider implements: its document kind, token lookup, document
 * reads, attach scopes, storage name, filter definitions and bound-document selection. Attaches
 * are read through select scopes and written through create scopes, and an upload token is
 * committed with CommitAttachesScope.
 */
using System.Collections.Generic;
using LorreNor.GenericPlatform.Communication;
using LorreNor.GenericPlatform.Proxy;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow
{
	[DynamicProxyInterceptedAttribute(true)]
	[DynamicProxyExtensionFromAttribute(typeof(GenericPlatform.Communication.IServiceContractSupplierExtensibility))]
	public interface IDocumentProvider
	{
		string DisplayName { get; }
		string Description { get; }
		DocumentKind GetDocumentKind();
		bool TryGetDocumentToken(DocumentRecordNumber recordNumber, out DocumentToken token);
		DocumentContent[] ReadDocuments(params DocumentRecordNumber[] recordNumbers);

		#region Обработка вложений
		/// <summary>
		/// The select overloads take either one prepareForDownload flag or an array of
		/// DownloadAttachPolicy values. Attach providers are passed as params, so a caller may pass
		/// none.
		/// </summary>
		[LocalMethod]
		SelectAttachesScope SelectAttachesScope(DocumentRecordNumber recordNumber, string activityDescription, bool prepareForDownload, params IAttachProvider[] attachProviders);

		[LocalMethod]
		SelectAttachesScope SelectAttachesScope(DocumentRecordNumber recordNumber, string activityDescription, DownloadAttachPolicy[] policies, params IAttachProvider[] attachProviders);
		
		[LocalMethod]
		CreateAttachesScope CreateAttachesScope(DocumentRecordNumber recordNumber, string activityDescription);
		
		/// <summary>
		/// Of the attach methods, only this one lacks LocalMethod.
		/// </summary>
		void CommitAttachesScope(AttachesUploadToken attachesUploadToken);
		#endregion//Обработка вложений

		#region Хранилища
		/// <summary>
		/// Возвращает имя хранилища (соответствующей записи регистра БСО), в котором получается хранит документ с заданным токеном
		/// </summary>
		string GetStorageName(DocumentToken documentToken);
		#endregion

		/// <summary>
		/// The FilterPurpose value chooses which filter definitions are requested.
		/// </summary>
		StaticFilterDefinition[] GetFilters(FilterPurpose filterPurpose);

		/// <summary>
		/// Takes one record or a list of records, with filter clauses as params; both forms return
		/// connection contents.
		/// </summary>
		IList<ConnectionContent> SelectBoundDocuments(DocumentRecordNumber documentRecordNumber, params StaticFilterClause[] filterTerms);
		IList<ConnectionContent> SelectBoundDocuments(IList<DocumentRecordNumber> documentRecordNumbers, params StaticFilterClause[] filterTerms);
	}

}
