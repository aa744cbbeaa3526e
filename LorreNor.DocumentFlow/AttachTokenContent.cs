/*
 * Turns an AttachToken into a serializable content object that keeps its values in containers
 * registered with the Content base under fixed property names. The parameterless constructor
 * registers every container. The token constructor first chains to it and then fills each
 * container, turning each signature into a SignatureTokenContent. The read-only properties unwrap
 * the typed values from those containers.
 */
using System.Linq;
using LorreNor.GenericPlatform.Entities;
using LorreNor.Shared.Json.Utilities;

namespace LorreNor.DocumentFlow
{
	[System.Serializable]
	[PublishedType("AttachTokenContent", "1.0", DisplayName = "Реквизиты вложения документа")]
	internal sealed class AttachTokenContent : Content
	{
		/// <summary>
		/// Each of these fields is set when the constructor registers it. The string passed at
		/// registration is the published property name, not the field name, so renaming a field
		/// keeps the published shape while changing that string alters it.
		/// </summary>
		private readonly IReadWriteValueContainer<GuidType> attachRecordNumber;
		private readonly IReadWriteValueContainer<DocumentRecordNumberValueType> documentRecordNumber;
		private readonly IReadWriteValueContainer<StringType> formatTypeName;
		private readonly IReadWriteValueContainer<StringType> mimeType;
		private readonly IReadWriteValueContainer<StringType> fileName;
		private readonly IReadWriteValueContainer<StringType> providerName;
		private readonly IReadWriteValueContainer<DateTimeType> fileCreateDateUtc;
		private readonly IReadWriteValueContainer<DateTimeType> fileModifyDateUtc;
		private readonly IReadWriteValueContainer<GlobalRecordIdValueType> recordId;
		/// <summary>
		/// This container is read-only, so its list reference is fixed when it is registered. Items
		/// are added to the list it holds rather than the list being replaced.
		/// </summary>
		private readonly IReadOnlyValueContainer<System.Collections.Generic.IList<SignatureTokenContent>> signatures;

		public AttachTokenContent()
		{
			this.attachRecordNumber = RegisterScalarProperty("attachRecordNumber", new GuidType());
			this.documentRecordNumber = RegisterScalarProperty("documentRecordNumber", new DocumentRecordNumberValueType());
			this.formatTypeName = RegisterScalarProperty("formatTypeName", new StringType());
			this.mimeType = RegisterScalarProperty("mimeType", new StringType());
			this.fileName = RegisterScalarProperty("fileName", new StringType());
			this.providerName = RegisterScalarProperty("providerName", new StringType());
			this.fileCreateDateUtc = RegisterScalarProperty("fileCreateDateUtc", new DateTimeType());
			this.fileModifyDateUtc = RegisterScalarProperty("fileModifyDateUtc", new DateTimeType());
			this.recordId = RegisterScalarProperty("recordId", new GlobalRecordIdValueType());
			this.signatures = RegisterListProperty<SignatureTokenContent>("signatures");
		}

		/// <summary>
		/// The chained call to the parameterless constructor makes the containers exist before they
		/// are assigned. Without it, every PropertyValue assignment below would hit a null field.
		/// </summary>
		internal AttachTokenContent(AttachToken attachToken)
			: this()
		{
			this.attachRecordNumber.PropertyValue = new GuidType(attachToken.RecordNumber);
			this.documentRecordNumber.PropertyValue = new DocumentRecordNumberValueType(attachToken.DocumentRecordNumber);
			this.formatTypeName.PropertyValue = new StringType(attachToken.FormatTypeName);
			this.mimeType.PropertyValue = new StringType(attachToken.MimeType);
			this.fileName.PropertyValue = new StringType(attachToken.FileName);
			// Only the provider name of the attach kind is kept, not the kind itself.
			this.providerName.PropertyValue = new StringType(attachToken.AttachKind.ProviderName);
			this.fileCreateDateUtc.PropertyValue = new DateTimeType(attachToken.FileCreateDateUtc);
			this.fileModifyDateUtc.PropertyValue = new DateTimeType(attachToken.FileModifyDateUtc);
			this.recordId.PropertyValue = new GlobalRecordIdValueType(attachToken.RecordId);
			// The signatures are appended to the registered list because that container is
			// read-only and cannot be assigned. Each token is converted in the order the token
			// lists them.
			CollectionUtils.AddRange(this.signatures.PropertyValue, attachToken.Signatures.Select(x => new SignatureTokenContent(x)));
		}

		public System.Guid AttachRecordNumber
		{
			get { return this.attachRecordNumber.PropertyValue.TypedValue; }
		}

		public DocumentRecordNumber DocumentRecordNumber
		{
			get { return this.documentRecordNumber.PropertyValue.TypedValue; }
		}

		public string FormatTypeName
		{
			get { return this.formatTypeName.PropertyValue.TypedValue; }
		}

		public string MimeType
		{
			get { return this.mimeType.PropertyValue.TypedValue; }
		}

		public string FileName
		{
			get { return this.fileName.PropertyValue.TypedValue; }
		}

		public string ProviderName
		{
			get { return this.providerName.PropertyValue.TypedValue; }
		}

		public System.DateTime FileCreateDateUtc
		{
			get { return this.fileCreateDateUtc.PropertyValue.TypedValue; }
		}

		public System.DateTime FileModifyDateUtc
		{
			get { return this.fileModifyDateUtc.PropertyValue.TypedValue; }
		}

		public GalveBex.Integration.GlobalRecordId RecordId
		{
			get { return this.recordId.PropertyValue.TypedValue; }
		}

		/// <summary>
		/// This returns the live registered list, so any change made through it changes this
		/// content.
		/// </summary>
		public System.Collections.Generic.IList<SignatureTokenContent> Signatures
		{
			get { return this.signatures.PropertyValue; }
		}
	}
}
