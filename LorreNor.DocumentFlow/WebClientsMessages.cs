/*
 * Request and response messages exchanged with web clients. Each is a [Serializable] bag of public
 * fields. The requests carry a monitoring snapshot attribute that covers public and non-public
 * instance fields; the response classes and UploadBlockRequest do not. AttachTokensRequest and
 * DeleteAttachesRequest control their own serialization through ISerializable. AttachTokensRequest
 * stores its filters as a JSON string plus a separate array of attach kinds, which is applied back
 * onto the decoded filters.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using LorreNor.Instrumentation;
using Newtonsoft.Json;

namespace LorreNor.DocumentFlow
{
	[Serializable]
	[RealtimeMonitoringSnapshot(FieldFlags=System.Reflection.BindingFlags.Instance| System.Reflection.BindingFlags.Public| System.Reflection.BindingFlags.NonPublic)]
	internal class GetDocumentRequest
	{
		public DocumentRecordNumber[] RecordNumbers;
		public string CallerAddress;
	}

	[Serializable]
	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	internal class SelectBoundDocumentsRequest
	{
		public DocumentRecordNumber[] DocumentRecordNumbers;
		public StaticFilterClause[] FilterClauses;
		public string CallerAddress;
		public DocumentKind DocumentKind;
	}

	[Serializable]
	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	internal class GetDocumentTokenRequest
	{
		public DocumentRecordNumber[] RecordNumbers;
		public string CallerAddress;
		public bool ActualOnly;
	}

	[Serializable]
	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	internal class GetDocumentTokenByRecordIdRequest
	{
		public GalveBex.Integration.GlobalRecordId RecordId;
		public string CallerAddress;
		public bool ActualOnly;
	}

	[Serializable]
	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	internal class GetDocumentTokenWithFilterRequest
	{
		public string CallerAddress;
		public DocumentRecordNumber[] RecordNumbers;
		public DocumentKind DocumentKind;
		public bool ActualOnly;
	}

	[Serializable]
	internal class AttachTokenResponse
	{
		public DocumentToken DocumentToken;
		public AttachToken[] AttachTokens;
	}

	[Serializable]
	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	internal class AttachTokensRequest : ISerializable
	{
		public DocumentRecordNumber DocumentRecordNumber;
		public DocumentToken DocumentToken;
		public AttachFilter[] AttachFilters;
		public string CallerAddress;
		public DownloadAttachPolicy[] Policies;

		/// <summary>
		/// The public parameterless constructor is declared explicitly because the private
		/// serialization constructor would otherwise remove the implicit default constructor.
		/// </summary>
		public AttachTokensRequest()
		{
		}

		#region Serialization

		/// <summary>
		/// TypeNameHandling.Auto writes a $type entry when a filter's runtime type differs from
		/// AttachFilter, so derived filters decode as their own type.
		/// AllowNonPublicDefaultConstructor lets Json.NET build filters through a non-public
		/// parameterless constructor.
		/// </summary>
		private static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
			{
				ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
				TypeNameHandling = TypeNameHandling.Auto
			};

		/// <summary>
		/// The formatter calls this constructor. It reads back the keys written by GetObjectData,
		/// so the key names in the two methods must match.
		/// </summary>
		private AttachTokensRequest(SerializationInfo info, StreamingContext context)
		{
			DocumentRecordNumber = (DocumentRecordNumber)info.GetValue("DocumentRecordNumber", typeof(DocumentRecordNumber));
			DocumentToken = (DocumentToken)info.GetValue("DocumentToken", typeof(DocumentToken));
			Policies = (DownloadAttachPolicy[])info.GetValue("Policies", typeof(DownloadAttachPolicy[]));
			CallerAddress = info.GetString("CallerAddress");
			var json = info.GetString("AttachFilters");
			AttachFilters = JsonConvert.DeserializeObject<AttachFilter[]>(json, SerializerSettings);
			// Kinds are matched to filters by index, and the loop runs over kinds.Length. For
			// example, three filters produce a three-element "ak" array, and kind i goes to filter
			// i. If there are more kinds than filters, indexing past the end of AttachFilters
			// throws.
			var kinds = (AttachKind[]) info.GetValue("ak", typeof (AttachKind[]));
			for (var i = 0; i < kinds.Length; i++)
				AttachFilters[i].SetAttachKind(kinds[i]);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("DocumentRecordNumber", DocumentRecordNumber);
			info.AddValue("DocumentToken", DocumentToken);
			info.AddValue("Policies", Policies);
			info.AddValue("CallerAddress", CallerAddress);
			// Filters cross the formatter as a JSON string rather than as objects.
			info.AddValue("AttachFilters", JsonConvert.SerializeObject(AttachFilters, SerializerSettings));
			// AttachFilters must be non-null here, because Select on a null array throws. Each
			// kind is read from AttachKind, so the constructor can restore it with SetAttachKind
			// after JSON decoding.
			info.AddValue("ak", AttachFilters.Select(x => x.AttachKind).ToArray());
		}
		#endregion
	}

	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)]
	[Serializable]
	internal sealed class DeleteAttachesRequest : ISerializable
	{
		public readonly AttachToken[] AttachTokens;

		public DeleteAttachesRequest(AttachToken[] attachTokens)
		{
			AttachTokens = attachTokens;
		}

		/// <summary>
		/// The readonly field can be assigned here because this is a constructor. There is no
		/// parameterless constructor, so the formatter must use this one.
		/// </summary>
		private DeleteAttachesRequest(SerializationInfo info, StreamingContext context)
 		{
 			AttachTokens = (AttachToken[])info.GetValue("AttachTokens", typeof (AttachToken[]));
 		}

 		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
 			info.AddValue("AttachTokens", AttachTokens);
		}

	}

	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	[Serializable]
	internal class CommitAttachesRequest
	{
		public string CallerAddress;
		public AttachesUploadToken Token;
	}


	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	[Serializable]
	internal class DownloadMetadataRequest
	{
		public string ObjectToken;
		public long[] ItemIds;
	}

	[Serializable]
	internal class DownloadMetadataResponse
	{
		public AttachToken[] AttachTokens;
	}

	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	[Serializable]
	internal class DeleteItemRequest
	{
		public string ObjectToken;
		public long ItemIndex;
	}

	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	[Serializable]
	internal class SelectRelationItemsRequest
	{
		public DocumentRecordNumber RecordNumber;
		public string CallerAddress;
		public RelationItemSelectOption SelectOption;
		public RelationItemFilter FetchFilter;
	}

	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	[Serializable]
	internal class GetFiltersRequest
	{
		public FilterPurpose FilterPurpose;
		public string CallerAddress;
		public DocumentKind DocumentKind;
	}

	/// <summary>
	/// UploadMetadataRequest, UploadMetadataResponse, UploadBlockRequest and CommitAttachesRequest
	/// each carry an AttachesUploadToken, which is the value these upload messages have in common.
	/// </summary>
	[RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)]
	[Serializable]
	internal class UploadMetadataRequest
	{
		public AttachesUploadToken Token;
		public AttachUploadMetadata[] Metadata;
		public string CallerAddress;
	}

	[Serializable]
	internal class UploadMetadataResponse
	{
		public AttachesUploadToken Token;
		public AttachToken[] AttachTokens;
		public AttachToken[] ConflictTokens;
		public bool Result;
	}

	/// <summary>
	/// Unlike the other requests, this class has no monitoring snapshot attribute.
	/// </summary>
	[Serializable]
	internal class UploadBlockRequest
	{
		public AttachesUploadToken Token;
		public byte[] Buffer;
		public int Length;
	}
}
