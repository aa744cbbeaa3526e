using System.Security.Cryptography;
using System.Security.Permissions;
using LorreNor.BlobStorage.Contract;
using LorreNor.CorLib;
using LorreNor.Instrumentation;
using LorreNor.Shared;
using LorreNor.Utils;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Токен для скачивания вложений из метода
	/// <see cref="IDocumentProviderEnvironment.DownloadAttaches" />
	/// </summary>
	public class AttachDownloadToken
	{
		/// <summary>
		/// Immutable: all three values are fixed at construction and exposed read-only.
		/// </summary>
		private readonly long attachKey;
		private readonly long objectId;
		private readonly long itemIndex;

		/// <summary>
		/// Инициализирует объект <see cref="AttachDownloadToken"/>
		/// </summary>
		/// <param name="attachKey">Ключ вложения</param>
		/// <param name="objectId">Идентификатор объекта
		/// <para>(для всех вложений: <see cref="AttachStorageConstants.AttachObjectIdType"/>,
		/// для цифровых подписей: <see cref="AttachStorageConstants.SignatureDataObjectIdType"/>)</para>
		/// </param>
		/// <param name="itemIndex">Индекс элемента</param>
		public AttachDownloadToken(long attachKey, long objectId, long itemIndex)
		{
			// Values are stored as given; no range or consistency checks are made here.
			this.attachKey = attachKey;
			this.objectId = objectId;
			this.itemIndex = itemIndex;
		}

		/// <summary>
		/// Ключ вложения
		/// </summary>
		public long AttachKey
		{
			get { return attachKey; }
		}

		/// <summary>
		/// Идентификатор объекта
		/// <para>(для всех вложений: <see cref="AttachStorageConstants.AttachObjectIdType"/>,
		/// для цифровых подписей: <see cref="AttachStorageConstants.SignatureDataObjectIdType"/>)</para>
		/// </summary>
		public long ObjectId
		{
			// Selects which kind of stored object the token refers to, e.g. the attachment itself
			// or its signature data.
			get { return objectId; }
		}

		/// <summary>
		/// Индекс элемента
		/// </summary>
		public long ItemIndex
		{
			get { return itemIndex; }
		}
	}
}
