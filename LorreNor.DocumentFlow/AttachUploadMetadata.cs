using System;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Метаданные вложения перед загрузкой
	/// </summary>
	[Serializable]
	public class AttachUploadMetadata
	{
		#region Public API

		/// <summary>
		/// Системный идентификатор записи
		/// </summary>
		public GlobalRecordId GlobalRecordId;
		/// <summary>
		/// Размер файла вложения
		/// </summary>
		public long Length;
		/// <summary>
		/// Наименование файла вложения
		/// </summary>
		public string FileName;
		/// <summary>
		/// Вид вложения
		/// </summary>
		public AttachKind AttachKind;
		/// <summary>
		/// Номер записи из индексатора
		/// </summary>
		public Guid DocumentRecordNumber;
		/// <summary>
		/// MimeType файла
		/// </summary>
		public string MimeType;
		/// <summary>
		/// Дата создания файла
		/// </summary>
		public DateTime CreateDate;
		/// <summary>
		/// Дата модификации файла
		/// </summary>
		public DateTime ModifyDate;
		/// <summary>
		/// Хэш файла
		/// </summary>
		public Guid Hash;
		/// <summary>
		/// Цифровые подписи
		/// </summary>
		public AttachSignature[] Signatures;

		#endregion

		#region Internal

		/// <summary>
		/// Although public, these fields sit in the internal region and are filled by the library
		/// rather than by callers.
		/// </summary>
		public long DocumentKey;
		public string FormatType;
		/// <summary>
		/// Read together with the conflict handling of CreateAttachesScope.
		/// </summary>
		public bool CheckConflicts;

		#endregion  
	}
}
