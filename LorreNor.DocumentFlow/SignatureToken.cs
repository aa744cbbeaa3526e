/*
 * Holds one signature's content bytes, keys and signatory details as an immutable value, and makes
 * it serializable through a custom ISerializable contract. GetObjectData writes every field under
 * a short key string, and the private deserialization constructor reads the same keys back with
 * matching types, so the two must change together. Outside code only reads the data through
 * getters. The two keys are visible only inside the assembly.
 */
using System;
using System.Runtime.Serialization;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow {

	[Serializable]
	public sealed class SignatureToken: ISerializable {

		/// <summary>
		/// Every field is set once, by one of the two constructors, and is never reassigned
		/// afterwards.
		/// </summary>
		private readonly byte[] content;
		private readonly Int64 signatureKey;
		private readonly Int64 attachKey;
		private readonly DocumentRecordNumber documentRecordNumber;
		private readonly String fileName;
		private readonly String formatTypeName;
		private readonly String mimeType;
		private readonly DateTime checkDateUtc;
		private readonly String checkStatus;
		private readonly String signatoryFirstName;
		private readonly String signatoryLastName;
		private readonly String signatoryMiddleName;
		private readonly String signatoryRole;
		private readonly GlobalRecordId globalRecordId;
		private readonly String signatureKind;
		private readonly SignatureInfo signatureInfo;

		/// <summary>
		/// Being an explicit interface implementation, this is reachable only through an
		/// ISerializable reference, which is how the formatter calls it. Each of the sixteen fields
		/// gets its own key, so renaming a key string here or in the reading constructor makes
		/// already stored data unreadable.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			info.AddValue("c", content, typeof(Byte[]));
			info.AddValue("sk", signatureKey);
			info.AddValue("ai", attachKey);
			info.AddValue("dt", documentRecordNumber, typeof(DocumentRecordNumber));
			info.AddValue("fn", fileName);
			info.AddValue("ft", formatTypeName);
			info.AddValue("mt", mimeType);
			info.AddValue("cd", checkDateUtc);
			info.AddValue("cs", checkStatus);
			info.AddValue("sf", signatoryFirstName);
			info.AddValue("sl", signatoryLastName);
			info.AddValue("sm", signatoryMiddleName);
			info.AddValue("sr", signatoryRole);
			info.AddValue("ri", globalRecordId);
			info.AddValue("knd", signatureKind);
			// The declared types passed for the content, record number and info entries match the
			// types the reading constructor asks GetValue for.
			info.AddValue("si", signatureInfo, typeof(SignatureInfo));
		}

		/// <summary>
		/// Stores each argument exactly as given, with no checks, so null strings or content reach
		/// the getters unchanged.
		/// </summary>
		internal SignatureToken(Byte[] content, Int64 signatureKey, Int64 attachKey, DocumentRecordNumber documentRecordNumber, String fileName, String formatTypeName,
				String mimeType, DateTime checkDateUtc, String checkStatus, String signatoryFirstName, String signatoryLastName, String signatoryMiddleName,
				String signatoryRole, GlobalRecordId globalRecordId, String signatureKind, SignatureInfo signatureInfo) {
			
			this.content = content;
			this.signatureKey = signatureKey;
			this.attachKey = attachKey;
			this.documentRecordNumber = documentRecordNumber;
			this.fileName = fileName;
			this.formatTypeName = formatTypeName;
			this.mimeType = mimeType;
			this.checkDateUtc = checkDateUtc;
			this.checkStatus = checkStatus;
			this.signatoryFirstName = signatoryFirstName;
			this.signatoryLastName = signatoryLastName;
			this.signatoryMiddleName = signatoryMiddleName;
			this.signatoryRole = signatoryRole;
			this.globalRecordId = globalRecordId;
			this.signatureKind = signatureKind;
			this.signatureInfo = signatureInfo;
		}

		/// <summary>
		/// The formatter calls this constructor during deserialization. If any key written by
		/// GetObjectData is missing, the SerializationInfo getters throw a SerializationException,
		/// and no partly built token is returned.
		/// </summary>
		private SignatureToken(SerializationInfo info, StreamingContext context) {
			content = (Byte[])info.GetValue("c", typeof(Byte[]));
			signatureKey = info.GetInt64("sk");
			attachKey = info.GetInt64("ai");
			documentRecordNumber = (DocumentRecordNumber)info.GetValue("dt", typeof(DocumentRecordNumber));
			fileName = info.GetString("fn");
			formatTypeName = info.GetString("ft");
			mimeType = info.GetString("mt");
			// This reads back the DateTime written under the same key, so its Kind round-trips
			// along with its ticks.
			checkDateUtc = info.GetDateTime("cd");
			checkStatus = info.GetString("cs");
			signatoryFirstName = info.GetString("sf");
			signatoryLastName = info.GetString("sl");
			signatoryMiddleName = info.GetString("sm");
			signatoryRole = info.GetString("sr");
			globalRecordId = (GlobalRecordId)info.GetValue("ri", typeof(GlobalRecordId));
			signatureKind = info.GetString("knd");
			signatureInfo = (SignatureInfo)info.GetValue("si", typeof(SignatureInfo));
		}

		public Byte[] Content {
			get {
				return content;
			}
		}

		/// <summary>
		/// These two keys are internal, so callers outside the assembly can see the signature data
		/// but not its identifiers.
		/// </summary>
		internal Int64 SignatureKey {
			get {
				return signatureKey;
			}
		}

		internal Int64 AttachKey {
			get {
				return attachKey;
			}
		}

		public DocumentRecordNumber DocumentRecordNumber {
			get {
				return documentRecordNumber;
			}
		}

		public String FileName {
			get {
				return fileName;
			}
		}

		public String FormatTypeName {
			get {
				return formatTypeName;
			}
		}

		public String MimeType {
			get {
				return mimeType;
			}
		}

		public DateTime CheckDateUtc {
			get {
				return checkDateUtc;
			}
		}

		public String CheckStatus {
			get {
				return checkStatus;
			}
		}

		public String SignatoryFirstName {
			get {
				return signatoryFirstName;
			}
		}

		public String SignatoryLastName {
			get {
				return signatoryLastName;
			}
		}

		public String SignatoryMiddleName {
			get {
				return signatoryMiddleName;
			}
		}

		public String SignatoryRole {
			get {
				return signatoryRole;
			}
		}

		public GlobalRecordId GlobalRecordId {
			get {
				return globalRecordId;
			}
		}

		public String SignatureKind {
			get {
				return signatureKind;
			}
		}

		/// <summary>
		/// This returns the same object that was stored or deserialized, as do all the other
		/// getters.
		/// </summary>
		public SignatureInfo SignatureInfo {
			get {
				return signatureInfo;
			}
		}
	}
}
