using System;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Цифровая подпись, привязанная к вложению
	/// </summary>
	[Serializable]
	public class AttachSignature
	{
		/// <summary>
		/// Содержимое подписи
		/// </summary>
		public byte[] Content;
		/// <summary>
		/// Наименование файла подписи
		/// </summary>
		public string FileName;
		/// <summary>
		/// Тип формата файла подписи
		/// </summary>
		public string FormatTypeName;
		/// <summary>
		/// MimeType файла подписи
		/// </summary>
		public string MimeType;
		/// <summary>
		/// Время проверки
		/// </summary>
		public DateTime CheckDateUtc;
		/// <summary>
		/// Статус проверки
		/// </summary>
		public string CheckStatus;
		/// <summary>
		/// Имя
		/// </summary>
		public string SignatoryFirstName;
		/// <summary>
		/// Фамилия
		/// </summary>
		public string SignatoryLastName;
		/// <summary>
		/// Отчество
		/// </summary>
		public string SignatoryMiddleName;
		/// <summary>
		/// Бизнес-роль
		/// </summary>
		public string SignatoryRole;
		/// <summary>
		/// Идентификатор записи подписи
		/// </summary>
		public GlobalRecordId RecordId;
		/// <summary>
		/// Вид подписи
		/// </summary>
		public string SignatureKind;
		
		#region Internal
		
		/// <summary>
		/// Not part of the public contract; kept internal for use inside this assembly.
		/// </summary>
		internal long SignatureKey;
		
		#endregion
	}
}
