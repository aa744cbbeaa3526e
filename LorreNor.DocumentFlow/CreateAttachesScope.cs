using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorreNor.BlobStorage.Contract;
using LorreNor.CorLib;
using LorreNor.Shared;
using LorreNor.Utils;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Область для создания/изменения вложений по идентификатору записи в документном провайдере БД,
	/// реализует технологию двухфазной фиксации.
	/// </summary>
	/// <remarks>
	/// Вложения должны записываться с помощью вызовов методов <see cref="TryUpload(bool)"/> и <see cref="CommitChanges"/>
	/// в выделенной транзакции.
	/// </remarks>
	public sealed class CreateAttachesScope : IDisposable
	{
		/// <summary>
		/// Идентификатор транзакции
		/// </summary>
		internal readonly Guid TransactionId = Guid.NewGuid();

		private readonly IDocumentProviderEnvironment documentProvider;
		private readonly DocumentRecordNumber recordNumber;
		private readonly string activityDescription;

		internal CreateAttachesScope(IDocumentProviderEnvironment documentProvider, DocumentRecordNumber recordNumber, string activityDescription)
		{
			this.documentProvider = documentProvider;
			this.recordNumber = recordNumber;
			this.activityDescription = activityDescription;
			// Starts empty, not null, so the null guards below only fire if the container is later
			// replaced by null.
			this.innerContainer = new ProcessingContainer<AttachDefinition, AttachDefinitionProcessingStatus>(
				toProcessStatus: AttachDefinitionProcessingStatus.WaitingToProcess,
				keys: Array.Empty<AttachDefinition>());
		}

		/// <summary>
		/// Номер записи документа
		/// </summary>
		public DocumentRecordNumber DocumentRecordNumber => recordNumber;

		/// <summary>
		/// Описание цели операции
		/// </summary>
		public string ActivityDescription => activityDescription;

		#region Attachs/Signatures - public methods

		private ProcessingContainer<AttachDefinition, AttachDefinitionProcessingStatus> innerContainer;

		#region PublicAPI (ReadOnly)

		/// <summary>
		/// Конфликтующие вложения
		/// </summary>
		public IReadOnlyCollection<AttachToken> ConflictAttachTokens => new ReadOnlyCollection<AttachToken>(conflictAttachTokens ?? ArrayHelpers<AttachToken>.Empty);

		#endregion

		#region Enumerators

		/// <summary>
		/// Перечислить элементы, которые были успешно загружены
		/// </summary>
		/// <returns></returns>
		public IEnumerable<SuccessItem> SelectSuccessItems()
		{
			if (innerContainer == null)
				throw new DocumentFlowException("Вложения не определены.");

			// The cast assumes every Success item was completed through MakeSuccessItem with an
			// AttachToken context.
			return innerContainer.Items
				.Where(i => i.Status == AttachDefinitionProcessingStatus.Success)
				.Select(i => new SuccessItem((ProcessingItemWithContext<AttachDefinition, AttachDefinitionProcessingStatus, AttachToken>)i));
		}

		/// <summary>
		/// Перечислить элементы, которые загружены с ошибкой
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ErrorItem> SelectErrorItems()
		{
			if (innerContainer == null)
				throw new DocumentFlowException("Вложения не определены.");

			// The cast assumes every Error item was completed through MakeErrorItem with an
			// Exception context.
			return innerContainer.Items
				.Where(i => i.Status == AttachDefinitionProcessingStatus.Error)
				.Select(i => new ErrorItem((ProcessingItemWithContext<AttachDefinition, AttachDefinitionProcessingStatus, Exception>)i));
		}

		#endregion

		/// <summary>
		/// Корректно ли завершилось создание вложений
		/// </summary>
		/// <returns></returns>
		public bool HasDefinitionsToProcess()
		{
			if (innerContainer == null)
				throw new DocumentFlowException("Вложения не определены.");

			for (var index = 0; index < innerContainer.Items.Length; index++)
			{
				var item = innerContainer.Items[index];
				if (item.Status == AttachDefinitionProcessingStatus.WaitingToProcess)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Загрузить вложения в БД
		/// </summary>
		/// <param name="commitChanges">Необходимосто описания транзакции <see param="commitChanges"/></param>
		/// <returns>true, если загрузка вложений успешно подтверждена</returns>
		public bool TryUpload(bool commitChanges)
		{
			// Cleared before each attempt so diagnostics never carry an error from an earlier
			// attempt.
			LastUploadException = null;
			return documentProvider.TryUploadAttaches(this, commitChanges);
		}

		/// <summary>
		/// Загрузить вложения в БД
		/// </summary>
		/// <param name="attachScopeCommitToken">Токен транзакции <see cref="AttachesUploadToken"/></param>
		/// <returns>true, если загрузка вложений успешно подтверждена</returns>
		public bool TryUpload(out AttachesUploadToken attachScopeCommitToken)
		{
			LastUploadException = null;
			return documentProvider.TryUploadAttaches(this, out attachScopeCommitToken);
		}

		/// <summary>
		/// Собрать диагностическое исключение
		/// </summary>
		/// <returns></returns>
		public Exception MakeDiagnosticException()
		{
			// Conflicts take precedence: if any waiting item conflicts, a conflict exception is
			// returned instead of the general error.
			var current = GetCurrentStatistics();
			if (current.ConflictCount > 0)
				return new DocumentFlowAttachConflictException("При сохранении вложений обнаружены конфликты с существующими вложениями", conflictAttachTokens);
			var message = "При сохранении вложений произошли ошибки, либо не все вложения были загружены. " +
				"Не удалось загрузить вложений: " + current.ErrorCount +
				". Загружено: " + current.SuccessCount +
				"Всего: " + current.TotalCount;
			return new DocumentFlowException(message, LastUploadException);
		}

		/// <summary>
		/// Закрыть процесс упаковки вложений
		/// </summary>
		public void CommitChanges()
		{
			// Commit is refused while any item is still waiting, whether it was never processed or
			// was reset by Reprocess.
			if (HasDefinitionsToProcess())
				throw MakeDiagnosticException();
			documentProvider.CommitAttaches(this);
		}

		#endregion

		#region Internal API

		internal void AppendAttachDefinitions(params AttachDefinition[] attachDefinitions)
		{
			// Appending keeps existing items and their statuses; new definitions start as
			// WaitingToProcess.
			innerContainer = innerContainer != null
				? innerContainer.Concat(attachDefinitions)
				: new ProcessingContainer<AttachDefinition, AttachDefinitionProcessingStatus>(
					toProcessStatus: AttachDefinitionProcessingStatus.WaitingToProcess,
					keys: attachDefinitions
				);
		}

		/// <summary>
		/// Получить хэш вложений
		/// </summary>
		/// <returns></returns>
		internal Guid GetHash()
		{
			if (innerContainer == null)
				throw new DocumentFlowException("Вложения не определены.");

			// Combines the 16-byte hashes of all items in container order, so reordering the same
			// attachments changes the result.
			var result = PearsonHash.Create(16);
			foreach (var attachment in innerContainer.Items)
				result.AddToHash(attachment.Key.Hash.ToByteArray(), 0, 16);

			return new Guid(result.GetHashResult());
		}

		/// <summary>
		/// Получить все элементы, которые нужно записать в БД
		/// </summary>
		/// <returns></returns>
		internal ProcessingItem<AttachDefinition, AttachDefinitionProcessingStatus>[] GetItemsToProcess()
		{
			if (innerContainer == null)
				throw new DocumentFlowException("Вложения не определены.");

			var innerItems = innerContainer.Items;
			var length = innerItems.Length;
			// Allocated at full length and then trimmed to the waiting items only, e.g. 5 items
			// with 2 waiting give an array of 2.
			var items = new ProcessingItem<AttachDefinition, AttachDefinitionProcessingStatus>[length];
			var processingItemIndex = 0;
			for (int index = 0; index < length; index++)
			{
				var item = innerItems[index];

				if (item.Status == AttachDefinitionProcessingStatus.WaitingToProcess)
					items[processingItemIndex++] = item;
			}

			if (processingItemIndex < length)
				Array.Resize(ref items, processingItemIndex);
			return items;
		}

		/// <summary>
		/// Получить текущую статистику
		/// </summary>
		/// <returns></returns>
		internal AttachDefinitionStatistics GetCurrentStatistics()
		{
			if (innerContainer == null)
				throw new DocumentFlowException("Вложения не определены.");

			var statistics = new AttachDefinitionStatistics
				{
					TotalCount = innerContainer.Items.Length,
				};

			for (int index = 0; index < innerContainer.Items.Length; index++)
			{
				var item = innerContainer.Items[index];

				switch (item.Status)
				{
					case AttachDefinitionProcessingStatus.WaitingToProcess:
						// A waiting item counts as a conflict only if it may not replace an
						// existing attachment and its file name matches a conflict token, ignoring
						// case.
						if (!item.Key.ReplaceIfExists && conflictAttachTokens != null && conflictAttachTokens.Any(x => string.Equals(x.FileName, item.Key.FileName, StringComparison.OrdinalIgnoreCase)))
						{
							statistics.ConflictCount++;
						}
						break;
					case AttachDefinitionProcessingStatus.Success:
						statistics.SuccessCount++;
						break;
					case AttachDefinitionProcessingStatus.Error:
						statistics.ErrorCount++;
						break;
					default:
						// Adding a status value without handling it here makes statistics throw.
						throw new ArgumentOutOfRangeException();
				}
			}

			return statistics;
		}

		internal AttachesUploadToken AttachesUploadToken { get; set; }

		internal Exception LastUploadException { get; set; }

		private AttachToken[] conflictAttachTokens;

		/// <summary>
		/// Replaces the previous set entirely; passing null clears the conflicts.
		/// </summary>
		internal void SetConflictAttachTokens(AttachToken[] conflictAttachTokens)
		{
			this.conflictAttachTokens = conflictAttachTokens;
		}

		internal enum AttachDefinitionProcessingStatus
		{
			WaitingToProcess,
			Success,
			Error,
		}

		#endregion

		/// <summary>
		/// Освободить Blob значения для каждого вложения
		/// </summary>
		public void Dispose()
		{
			// Disposes each definition's blob value; items added after this call are not covered.
			if (innerContainer == null)
				return;

			foreach (var request in innerContainer.Items)
				if (request != null) request.Key?.Dispose();
		}

		/// <summary>
		/// Marks the item as done, so it no longer counts as waiting and is dropped from
		/// GetItemsToProcess.
		/// </summary>
		internal static void MakeSuccessItem(ProcessingItem<AttachDefinition, AttachDefinitionProcessingStatus> item, AttachToken actualToken)
		{
			item.CreateResult(AttachDefinitionProcessingStatus.Success, actualToken);
		}

		internal static void MakeErrorItem(ProcessingItem<AttachDefinition, AttachDefinitionProcessingStatus> item, Exception exception)
		{
			item.CreateResult(AttachDefinitionProcessingStatus.Error, exception);
		}

		/// <summary>
		/// Index refers to the full item list, not to the filtered array from GetItemsToProcess.
		/// </summary>
		internal static ProcessingItem<AttachDefinition, AttachDefinitionProcessingStatus> GetItem(CreateAttachesScope collection, int index)
		{
			return collection.innerContainer.Items[index];
		}

		/// <summary>
		/// Предоставляет доступ к элементу, который не удалось сохранить
		/// </summary>
		public sealed class ErrorItem
		{
			private readonly ProcessingItemWithContext<AttachDefinition,
				AttachDefinitionProcessingStatus, Exception> inner;

			internal ErrorItem(ProcessingItemWithContext<AttachDefinition, AttachDefinitionProcessingStatus, Exception> inner)
			{
				this.inner = inner;
			}

			/// <summary>
			/// Сведения об ошибке
			/// </summary>
			public Exception Exception => inner.Context;

			/// <summary>
			/// Определение вложения, содержащее информацию о ссылке на данные вложения в объектном хранилище
			/// и метаданные вложения
			/// </summary>
			public AttachDefinition Definition => inner.Key;

			/// <summary>
			/// Переопределить статус загрузки на "Ожидает обработки"
			/// </summary>
			public void Reprocess()
			{
				// Returns the item to WaitingToProcess so the next upload retries it and
				// CommitChanges waits for it again.
				inner.Reprocess();
			}
		}

		/// <summary>
		/// Предоставляет доступ к элементу, который успешно сохранен
		/// </summary>
		public sealed class SuccessItem
		{
			private readonly ProcessingItemWithContext<
				AttachDefinition, AttachDefinitionProcessingStatus, AttachToken> inner;

			internal SuccessItem(ProcessingItemWithContext<AttachDefinition, AttachDefinitionProcessingStatus, AttachToken> inner)
			{
				this.inner = inner;
			}

			/// <summary>
			/// Определение вложения, содержащее информацию о ссылке на данные вложения в объектном хранилище
			/// и метаданные вложения
			/// </summary>
			public AttachDefinition Definition => inner.Key;

			/// <summary>
			/// Результат загрузки вложения.
			/// </summary>
			public AttachToken Token => inner.Context;
		}
	}
}
