using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Содержит данные электронной подписи.
	/// </summary>
	/// <remarks>
	/// Также используется сервером для возвращения в ответе информации об электронной подписи.
	/// </remarks>
	[Serializable]
	public sealed class SignatureData : ISerializable
	{
		private readonly byte[] content;
		private readonly SignatureRecordNumber signatureRecordNumber;
		private readonly string signatureHash;
		private readonly DocumentRecordNumber documentRecordNumber;
		private readonly string fileName;
		private readonly string formatTypeName;
		private readonly string mimeType;
		private readonly DateTime checkDateUtc;
		private readonly string checkStatus;
		private readonly string signatoryFirstName;
		private readonly string signatoryLastName;
		private readonly string signatoryMiddleName;
		private readonly string signatoryRole;
		private readonly GalveBex.Integration.GlobalRecordId globalRecordId;
		private readonly string signatureKind;


		/// <summary>
		/// Инициализирует экземпляр класса с заданными параметрами.
		/// </summary>
		/// <param name="content">Содержимое подписи</param>
		/// <param name="signatureRecordNumber">Уникальный идентификатор подписи, полученный от сервера</param>
		/// <param name="signatureHash">Хеш содержимого подписи, полученный от сервера</param>
		/// <param name="documentRecordNumber">Уникальный номер записи документа, к которому прикреплена подпись</param>
		/// <param name="fileName">Имя файла, содержащего подпись</param>
		/// <param name="formatTypeName">Расширение имени файла, содержащего подпись</param>
		/// <param name="mimeType">Тип MIME, соответствующий подписи</param>
		/// <param name="checkDateUtc">Дата и время последней проверки подписи</param>
		/// <param name="checkStatus">Состояние последней проверки подписи</param>
		/// <param name="signatoryFirstName">Имя подписанта</param>
		/// <param name="signatoryLastName">Фамилия подписанта</param>
		/// <param name="signatoryMiddleName">Отчество подписанта</param>
		/// <param name="signatoryRole">Должность подписанта</param>
		/// <param name="globalRecordId">Внешний идентификатор записи документа, к которому прикреплена подпись</param>
		/// <param name="signatureKind">Произвольное строковое значение, соответствующее смыслу подписи</param>
		public SignatureData(
			byte[] content,
			SignatureRecordNumber signatureRecordNumber,
			string signatureHash,
			DocumentRecordNumber documentRecordNumber,
			string fileName,
			string formatTypeName,
			string mimeType,
			DateTime checkDateUtc,
			string checkStatus,
			string signatoryFirstName,
			string signatoryLastName,
			string signatoryMiddleName,
			string signatoryRole,
			GalveBex.Integration.GlobalRecordId globalRecordId,
			string signatureKind)
		{
			this.content = content;
			this.signatureRecordNumber = signatureRecordNumber;
			this.signatureHash = signatureHash;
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
		}

		/// <summary>
		/// Called by the formatter when deserializing. Every key read here with Get must also be
		/// written in GetObjectData, because SerializationInfo throws a SerializationException for a
		/// key it does not contain.
		/// </summary>
		private SignatureData(SerializationInfo info, StreamingContext context)
		{
			this.content = (byte[])info.GetValue("c", typeof(byte[]));
			// The record number travels as a bare Guid under "si" and is rebuilt with Parse, so
			// the stream carries the Guid rather than a SignatureRecordNumber object.
			this.signatureRecordNumber = SignatureRecordNumber.Parse((Guid)info.GetValue("si", typeof(Guid)));
			this.signatureHash = info.GetString("sh");
			// The value is written and read with declared type DocumentRecordNumber, so a plain
			// record number and a DocumentToken (data written earlier) both read back.
			this.documentRecordNumber = (DocumentRecordNumber)info.GetValue("dt", typeof(DocumentRecordNumber));
			this.formatTypeName = info.GetString("ft");
			this.mimeType = info.GetString("mt");
			this.checkDateUtc = info.GetDateTime("cd");
			this.checkStatus = info.GetString("cs");
			this.signatoryFirstName = info.GetString("sf");
			this.signatoryLastName = info.GetString("sl");
			this.signatoryMiddleName = info.GetString("sm");
			this.signatoryRole = info.GetString("sr");
			this.globalRecordId = (GalveBex.Integration.GlobalRecordId)info.GetValue("ri", typeof(GalveBex.Integration.GlobalRecordId));
			// "sk" and "fn" are read only where present, so data written before they were stored
			// still reads.
			foreach (SerializationEntry entry in info)
				if (entry.Name == "sk")
					this.signatureKind = (string)entry.Value;
				else if (entry.Name == "fn")
					this.fileName = (string)entry.Value;
		}

		/// <summary>
		/// Возвращает содержимое подписи
		/// </summary>
		public byte[] Content { get { return content; } }

		/// <summary>
		/// Возвращает уникальный номер записи документа, к которому прикреплена подпись
		/// </summary>
		public DocumentRecordNumber DocumentRecordNumber { get { return documentRecordNumber; } }

		/// <summary>
		/// Возвращает имя файла, содержащего подпись
		/// </summary>
		public string FileName { get { return fileName; } }

		/// <summary>
		/// Возвращает расширение имени файла, содержащего подпись
		/// </summary>
		public string FormatTypeName { get { return formatTypeName; } }

		/// <summary>
		/// Возвращает тип MIME, соответствующий подписи
		/// </summary>
		public string MimeType { get { return mimeType; } }

		/// <summary>
		/// Возвращает дату и время последней проверки подписи
		/// </summary>
		public DateTime CheckDateUtc { get { return checkDateUtc; } }

		/// <summary>
		/// Возвращает состояние последней проверки подписи
		/// </summary>
		public string CheckStatus { get { return checkStatus; } }

		/// <summary>
		/// Возвращает имя подписанта
		/// </summary>
		public string SignatoryFirstName { get { return signatoryFirstName; } }

		/// <summary>
		/// Возвращает фамилию подписанта
		/// </summary>
		public string SignatoryLastName { get { return signatoryLastName; } }

		/// <summary>
		/// Возвращает отчество подписанта
		/// </summary>
		public string SignatoryMiddleName { get { return signatoryMiddleName; } }

		/// <summary>
		/// Возвращает должность подписанта
		/// </summary>
		public string SignatoryRole { get { return signatoryRole; } }


		/// <summary>
		/// Внешний идентификатор записи документа, к которому прикреплена подпись
		/// </summary>
		public GalveBex.Integration.GlobalRecordId GlobalRecordId { get { return globalRecordId; } }

		/// <summary>
		/// Произвольное строковое значении, соответствующее смыслу подписи (например, согласование, раундеринг, контрагент)
		/// </summary>
		public string SignatureKind
		{
			get { return signatureKind; }
		}

		/// <summary>
		/// These stay internal to the assembly but are still carried in the serialized form under
		/// "si" and "sh".
		/// </summary>
		internal SignatureRecordNumber SignatureRecordNumber
		{ get { return signatureRecordNumber; } }

		internal string SignatureHash
		{ get { return signatureHash; } }

		/// <summary>
		/// Explicit implementation, so it is reachable only through ISerializable. The one- and
		/// two-letter keys form the stored format, and renaming one makes data written earlier
		/// unreadable by the private constructor.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("c", content, typeof(byte[]));
			// Only the inner Guid is stored. The private constructor turns it back into a
			// SignatureRecordNumber with Parse.
			info.AddValue("si", signatureRecordNumber.RecordNumber, typeof(Guid));
			info.AddValue("sh", signatureHash);
			// The declared type must stay DocumentRecordNumber to match the GetValue call in the
			// private constructor.
			info.AddValue("dt", documentRecordNumber, typeof(DocumentRecordNumber));
			info.AddValue("ft", formatTypeName);
			info.AddValue("mt", mimeType);
			info.AddValue("cd", checkDateUtc);
			info.AddValue("cs", checkStatus);
			info.AddValue("sf", signatoryFirstName);
			info.AddValue("sl", signatoryLastName);
			info.AddValue("sm", signatoryMiddleName);
			info.AddValue("sr", signatoryRole);
			info.AddValue("ri", globalRecordId);
			info.AddValue("sk", signatureKind);
			info.AddValue("fn", fileName);
		}
	}
}
