using System;
using LorreNor.Instrumentation;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Метаданные вложения перед загрузкой
	/// </summary>
	public class AttachDownloadMetadata
	{
		/// <summary>
		/// Индекс блока данных
		/// </summary>
		public long ItemIndex;
		/// <summary>
		/// Запись вложения
		/// </summary>
		public AttachRecordNumber AttachRecordNumber;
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
		/// Доменное имя БД документов
		/// </summary>
		public string DomainName;
		/// <summary>
		/// Имя таблицы БД документов
		/// </summary>
		public string ProviderName;
		/// <summary>
		/// Наименование вида вложения
		/// </summary>
		public string AttachKind;
		/// <summary>
		/// Индексатор записи
		/// </summary>
		public DocumentRecordNumber DocumentRecordNumber;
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
		public SignatureData[] Signatures;
	}
}
