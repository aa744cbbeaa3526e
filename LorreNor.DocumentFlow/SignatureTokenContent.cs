/*
 * Turns a SignatureToken into a serializable content object that keeps its values in containers
 * registered with the Content base under fixed property names. The parameterless constructor
 * registers every container. The token constructor chains to it and copies each field from the
 * token. The read-only properties unwrap the typed values. AttachTokenContent builds one of these
 * for each signature of an attachment.
 */
using LorreNor.GenericPlatform.Entities;

namespace LorreNor.DocumentFlow
{
	[System.Serializable]
	[PublishedType("SignatureTokenContent", "1.0", DisplayName = "Реквизиты цифровой подписи вложения документа")]
	internal sealed class SignatureTokenContent : Content
	{
		/// <summary>
		/// The strings passed at registration are the published property names, not these field
		/// names. Changing one of those strings changes the published shape.
		/// </summary>
		private readonly IReadWriteValueContainer<StringType> fileName;
		private readonly IReadWriteValueContainer<StringType> formatTypeName;
		private readonly IReadWriteValueContainer<StringType> mimeType;
		private readonly IReadWriteValueContainer<DateTimeType> checkDateUtc;
		private readonly IReadWriteValueContainer<StringType> checkStatus;
		private readonly IReadWriteValueContainer<StringType> signatoryFirstName;
		private readonly IReadWriteValueContainer<StringType> signatoryLastName;
		private readonly IReadWriteValueContainer<StringType> signatoryMiddleName;
		private readonly IReadWriteValueContainer<StringType> signatoryRole;
		private readonly IReadWriteValueContainer<StringType> signatureKind;
		private readonly IReadWriteValueContainer<GlobalRecordIdValueType> globalRecordId;

		/// <summary>
		/// Every field must be registered here before any constructor assigns to it. The other
		/// constructor relies on this by chaining here first.
		/// </summary>
		public SignatureTokenContent()
		{
			this.fileName = RegisterScalarProperty("fileName", new StringType());
			this.formatTypeName = RegisterScalarProperty("formatTypeName", new StringType());
			this.mimeType = RegisterScalarProperty("mimeType", new StringType());
			this.checkDateUtc = RegisterScalarProperty("checkDateUtc", new DateTimeType());
			this.checkStatus = RegisterScalarProperty("checkStatus", new StringType());
			this.signatoryFirstName = RegisterScalarProperty("signatoryFirstName", new StringType());
			this.signatoryLastName = RegisterScalarProperty("signatoryLastName", new StringType());
			this.signatoryMiddleName = RegisterScalarProperty("signatoryMiddleName", new StringType());
			this.signatoryRole = RegisterScalarProperty("signatoryRole", new StringType());
			this.signatureKind = RegisterScalarProperty("signatureKind", new StringType());
			this.globalRecordId = RegisterScalarProperty("globalRecordId", new GlobalRecordIdValueType());
		}

		/// <summary>
		/// Without the chained call to the parameterless constructor, the fields would still be
		/// null and the first assignment would throw.
		/// </summary>
		internal SignatureTokenContent(SignatureToken signatureToken)
			: this()
		{
			this.fileName.PropertyValue = new StringType(signatureToken.FileName);
			this.formatTypeName.PropertyValue = new StringType(signatureToken.FormatTypeName);
			this.mimeType.PropertyValue = new StringType(signatureToken.MimeType);
			// The check date and status are copied exactly as they appear on the token. This class
			// does not check the signature itself.
			this.checkDateUtc.PropertyValue = new DateTimeType(signatureToken.CheckDateUtc);
			this.checkStatus.PropertyValue = new StringType(signatureToken.CheckStatus);
			// The signatory's name parts and role are stored as separate strings. Nothing here
			// joins or validates them.
			this.signatoryFirstName.PropertyValue = new StringType(signatureToken.SignatoryFirstName);
			this.signatoryLastName.PropertyValue = new StringType(signatureToken.SignatoryLastName);
			this.signatoryMiddleName.PropertyValue = new StringType(signatureToken.SignatoryMiddleName);
			this.signatoryRole.PropertyValue = new StringType(signatureToken.SignatoryRole);
			this.signatureKind.PropertyValue = new StringType(signatureToken.SignatureKind);
			// The token's record id is wrapped in its value type before it is stored, and the
			// GlobalRecordId property unwraps it again on read.
			this.globalRecordId.PropertyValue = new GlobalRecordIdValueType(signatureToken.GlobalRecordId);
		}

		public string FileName
		{
			get { return this.fileName.PropertyValue.TypedValue; }
		}

		public string FormatTypeName
		{
			get { return this.formatTypeName.PropertyValue.TypedValue; }
		}

		public string MimeType
		{
			get { return this.mimeType.PropertyValue.TypedValue; }
		}

		/// <summary>
		/// The date is returned exactly as copied from the token's CheckDateUtc. No time-zone
		/// conversion happens here.
		/// </summary>
		public System.DateTime CheckDateUtc
		{
			get { return this.checkDateUtc.PropertyValue.TypedValue; }
		}

		public string CheckStatus
		{
			get { return this.checkStatus.PropertyValue.TypedValue; }
		}

		public string SignatoryFirstName
		{
			get { return this.signatoryFirstName.PropertyValue.TypedValue; }
		}

		public string SignatoryLastName
		{
			get { return this.signatoryLastName.PropertyValue.TypedValue; }
		}

		public string SignatoryMiddleName
		{
			get { return this.signatoryMiddleName.PropertyValue.TypedValue; }
		}

		public string SignatoryRole
		{
			get { return this.signatoryRole.PropertyValue.TypedValue; }
		}

		/// <summary>
		/// The kind is stored and returned as a plain string, with no mapping to a fixed set of
		/// kinds.
		/// </summary>
		public string SignatureKind
		{
			get { return this.signatureKind.PropertyValue.TypedValue; }
		}

		public GalveBex.Integration.GlobalRecordId GlobalRecordId
		{
			get { return this.globalRecordId.PropertyValue.TypedValue; }
		}
	}
}
