using System;
using System.Collections.Generic;
using UBS.FileMime;
using LorreNor.DocumentFlow;
using GalveBex.BlobInfrastructure;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Описывает прикрепленный файл.
	/// </summary>
	public sealed class AttachDefinition : IDisposable
	{
		private readonly CachedBlob content;
		private string formatTypeName;
		private string mimeType;
		private string fileName;
		private DateTime fileCreateDateUtc = DateTime.MinValue.ToUniversalTime();
		private DateTime fileModifyDateUtc = DateTime.MinValue.ToUniversalTime();
		private GlobalRecordId recordId;
		private readonly AttachKind attachKind;
		private readonly long domainKey;
		private bool replaceIfExists;
		private readonly List<SignatureDefinition> signatures = new List<SignatureDefinition>();
		private readonly Guid hash;
		private long contentLength;

		/// <summary>
		/// Content is required. Name, extension, dates, length and hash are all taken from it in
		/// this constructor.
		/// </summary>
		public AttachDefinition(AttachKind attachKind, GlobalRecordId recordId, CachedBlob content, string mimeType = null)
		{
			if (content == null)
				throw new ArgumentNullException("content");
			this.recordId = recordId;
			this.content = content;
			this.FileCreateDateUtc = content.BlobInfo.CreateDateUtc;
			this.FileModifyDateUtc = content.BlobInfo.ModifyDateUtc;
			string ext = content.BlobInfo.Extension;
			// Without an extension, FormatTypeName and MimeType stay null even when a mimeType
			// argument is given, and the file name is the blob name unchanged.
			if (!string.IsNullOrWhiteSpace(ext))
			{
				// A leading dot is dropped so FormatTypeName holds a bare extension, e.g. ".pdf"
				// becomes "pdf".
				if (ext[0] == '.')
					ext = ext.Substring(1);
				this.FormatTypeName = ext;
				// An explicit mimeType wins, and otherwise the type is looked up from the
				// extension.
				this.MimeType = mimeType ?? MimeTypesHelper.GetMimeTypeOrDefault(ext);
				string extWithDot = "." + ext;
				// The extension is appended only when the blob name lacks it: "report" with "pdf"
				// gives "report.pdf", and "report.pdf" stays as is. The check is case-sensitive,
				// so "REPORT.PDF" becomes "REPORT.PDF.pdf".
				this.fileName = content.BlobInfo.BlobName.EndsWith(extWithDot) ? content.BlobInfo.BlobName : content.BlobInfo.BlobName + extWithDot;
			}
			else //does not have an extension
			{
				this.fileName = content.BlobInfo.BlobName;
			}

			this.attachKind = attachKind;
			// DomainKey always comes from the attach kind in this constructor.
			this.domainKey = attachKind.DomainKey;

			// Length and hash are computed once here, and Hash and ContentLength return these
			// stored values.
			contentLength = this.content.GetLength();
			hash = this.content.GetHash();
		}

		/// <summary>
		/// Initializes the instance of <see cref="AttachDefinition"/>.
		/// </summary>
		/// <param name="attachKind">Specified instance of <see cref="AttachKind"/>.</param>
		/// <param name="domainKey">Reserved for future use.</param>
		/// <param name="recordId">Unique identifier of the record.</param>
		/// <param name="content">Attach content.</param>
		/// <param name="mimeType"><c>MimeType</c> of the file.</param>
		[Obsolete("Параметр domainKey избыточен")]
		public AttachDefinition(AttachKind attachKind, long domainKey, GlobalRecordId recordId, CachedBlob content, string mimeType = null)
		{
			if (content == null)
				throw new ArgumentNullException("content");
			this.recordId = recordId;
			this.content = content;
			this.FileCreateDateUtc = content.BlobInfo.CreateDateUtc;
			this.FileModifyDateUtc = content.BlobInfo.ModifyDateUtc;
			// Here the file name is always the blob name, a dot and the extension as stored, and
			// it is set before the leading dot is stripped below.
			this.FileName = content.BlobInfo.BlobName + "." + content.BlobInfo.Extension;
			string ext = content.BlobInfo.Extension;
			if (!string.IsNullOrWhiteSpace(ext))
			{
				if (ext[0] == '.')
					ext = ext.Substring(1);
				this.FormatTypeName = ext;
				this.MimeType = mimeType ?? MimeTypesHelper.GetMimeTypeOrDefault(ext);
			}
			this.attachKind = attachKind;
			// The domainKey argument is kept as given rather than read from attachKind.
			this.domainKey = domainKey;

			contentLength = this.content.GetLength();
			hash = this.content.GetHash();
		}

		/// <summary>
		/// Получает данные файла вложения.
		/// </summary>
		public CachedBlob Content { get { return this.content; } }

		/// <summary>
		/// Имя формата вложения.
		/// </summary>
		/// <remarks>Если не используется, рекомендуется указывать <see langword="null"/>.</remarks>
		/// <example>pdf</example>
		public string FormatTypeName { get => this.formatTypeName; set => this.formatTypeName = value; }

		/// <summary>
		/// Получает или задает тип вложения. Рекомендуется использовать тип MIME. Например, "application/pdf".
		/// <para>
		/// Если не задано, то используется тип <c>MimeType</c> из БД
		/// </para>
		/// </summary>
		public string MimeType { get => this.mimeType; set => this.mimeType = value; }

		/// <summary>
		/// Имя файла.
		/// </summary>
		public string FileName { get => this.fileName; set => this.fileName = value; }

		/// <summary>
		/// Дата создания файла.
		/// Если не задана (устанавливается в "00:00:00 01.01.0001"), то у файла устанавливается как текущая дата.
		/// </summary>
		public DateTime FileCreateDateUtc { get => this.fileCreateDateUtc; set => this.fileCreateDateUtc = value.ToUniversalTime(); }

		/// <summary>
		/// Дата последнего изменения файла.
		/// Если не задана (устанавливается в "00:00:00 01.01.0001"), то у файла устанавливается как текущая дата.
		/// </summary>
		public DateTime FileModifyDateUtc { get => this.fileModifyDateUtc; set => this.fileModifyDateUtc = value.ToUniversalTime(); }

		/// <summary>
		/// Коллекция электронных подписей вложения.
		/// </summary>
		public IList<SignatureDefinition> Signatures
		{
			get
			{
				// Returns the live list, so callers add signatures to it directly, and those
				// signatures are disposed together with this instance.
				return this.signatures;
			}
		}
		/// <summary>
		/// Get or set unique identifier of the record.
		/// </summary>
		public GlobalRecordId RecordId { get => this.recordId; set => this.recordId = value; }

		/// <summary>
		/// Get data attach kind.
		/// </summary>
		public AttachKind AttachKind
		{
			get
			{
				return this.attachKind;
			}
		}

		/// <summary>
		/// Reserved for future use.
		/// </summary>
		public long DomainKey
		{
			get
			{
				return this.domainKey;
			}
		}

		internal Guid Hash
		{
			get {
				return this.hash;
			}
		}

		internal long ContentLength
		{
			get { return this.contentLength; }
		}

		/// <summary>
		/// Получает или устанавливает значение, указывающее, нужно ли заменить существующий файл вложения
		/// на этот, если найдено полное совпадение по хешу данных вложения и метаданным <see cref="AttachKind"/> и <see cref="RecordId"/>.
		/// </summary>
		public bool ReplaceIfExists { get => this.replaceIfExists; set => this.replaceIfExists = value; }

		/// <summary>
		/// This instance disposes both the blob passed to its constructor and every signature in
		/// the list.
		/// </summary>
		public void Dispose()
		{
			if (this.content != null)
				this.content.Dispose();
			// The count is read once, so the list must not change while disposing. Null entries
			// are skipped.
			var count = this.signatures.Count;
			for (int i = 0; i < count; i++)
			{
				var signature = this.signatures[i];
				if (signature == null)
					continue;
				signature.Dispose();
			}
		}
	}
}
