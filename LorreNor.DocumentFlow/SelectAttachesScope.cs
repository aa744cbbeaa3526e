/*
 * Tracks three operations on a fixed set of a document's attachments: downloading, preparing
 * content and deleting. The constructor resolves an attach provider for each attachment kind and
 * wraps every token in an ActivityContext, which holds at most one DownloadContext, ContentContext
 * and DeleteContext. The Try methods repeatedly ask GetItemsToProcess which tokens still need
 * work, hand those to the document provider environment or the attach provider, and read the
 * outcome back through the Check methods. The internal Mark methods are where outcomes are
 * recorded into the contexts. Every unsuccessful context checked by GetItemsToProcess spends one
 * attempt, so retries stop once the per-operation budget is used up, and downloaded blobs are
 * collected so Dispose can release them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using LorreNor.Shared;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Контейнер обработки вложений установленных провайдеров вложения
	/// </summary>
	public sealed class SelectAttachesScope : IDisposable
	{
		/// <summary>
		/// Used in the header of diagnostic messages and exposed through Token; the constructor
		/// rejects null.
		/// </summary>
		readonly DocumentToken documentToken;
		/// <summary>
		/// Lock taken only by AddToDispose; other members do not lock, and the contexts use
		/// Interlocked for their own fields.
		/// </summary>
		readonly object syncObject;
		readonly IDocumentProviderEnvironment documentProvider;

		/// <summary>
		/// One ActivityContext per registered token, filled only in the constructor; methods that
		/// take tokens look them up here and either reject unknown tokens or report them as not
		/// successful, depending on the method.
		/// </summary>
		readonly Dictionary<AttachToken, ActivityContext> proccessingItems;
		/// <summary>
		/// Blobs passed to DownloadContext.MarkDownloaded, kept until Dispose; a blob replaced by a
		/// later download stays in this list, so it is still handed to SafeDispose when the scope
		/// is disposed.
		/// </summary>
		readonly List<IDisposable> disposingList;

		/// <summary>
		/// Validates arguments, then groups tokens by AttachKind so each provider is looked up once
		/// per kind. A kind with no registered provider falls back to the provider found under the
		/// DummyAttachProvider name; if that lookup also yields null, construction fails with
		/// DocumentFlowInfrastructureException. No operation context is created here: contexts
		/// appear lazily the first time GetItemsToProcess asks for them.
		/// </summary>
		internal SelectAttachesScope(IDocumentProviderEnvironment documentProvider, string activityDescription, DocumentToken documentToken, params AttachToken[] attachTokens)
		{
			if (attachTokens == null)
				throw new ArgumentNullException(nameof(attachTokens));
			if (documentProvider == null)
				throw new ArgumentNullException(nameof(documentProvider));
			this.documentProvider = documentProvider;
			this.syncObject = new object();
			this.documentToken = documentToken ?? throw new ArgumentNullException(nameof(documentToken));
			this.ActivityDescription = activityDescription;
			this.disposingList = new List<IDisposable>();
			this.proccessingItems = new Dictionary<AttachToken, ActivityContext>();

			var atchGroup = attachTokens.GroupBy(x => x.AttachKind);

			foreach (var grp in atchGroup)
			{
				IAttachProvider atchProv;

				if (!this.documentProvider.TryGetAttachProvider(grp.Key, out atchProv))
				{
					this.documentProvider.TryGetAttachProvider("DummyAttachProvider", out atchProv);
				}

				if (atchProv == null)
					throw new DocumentFlowInfrastructureException($"Не найден провайдер вложений с типом [{grp.Key.ProviderName}]");


				foreach (var token in grp)
				{
					if (token == null)
						continue;

					// The cast throws InvalidCastException if the resolved provider does not also
					// implement IAttachProviderInternal.
					var prov = (IAttachProviderInternal)atchProv;
					var context = new ActivityContext(prov, token);
					// Dictionary.Add throws ArgumentException for a token equal to one already
					// registered, so duplicate tokens make construction fail.
					this.proccessingItems.Add(token, context);
				}
			}

			// Passed to every new ItemContext, which adds one to it: with 2 the counter starts at
			// 3 and NeedProcessing returns true at most twice before the item is given up.
			this.Attempts = 2;
		}

		/// <summary>
		/// Кол-во попыток
		/// </summary>
		public int Attempts { get; }

		/// <summary>
		/// Токен документа
		/// </summary>
		public DocumentToken Token
		{
			get
			{
				return this.documentToken;
			}
		}

		/// <summary>
		/// Имя операции для обработки вложений
		/// </summary>
		public string ActivityDescription { get; }

		/// <summary>
		/// Все описатели, объекты обработки
		/// </summary>
		public IEnumerable<AttachToken> SelectAllItems()
		{
			// Returns the dictionary's live key collection, not a copy.
			return this.proccessingItems.Keys;
		}

		/// <summary>
		/// Только успешно обработанные описатели
		/// </summary>
		public IEnumerable<AttachToken> SelectSuccessItems()
		{
			foreach (var context in this.proccessingItems)
			{
				// All is true for an empty sequence, so a token on which no operation has been
				// started yet is reported as successful; any started operation that has not
				// succeeded excludes the token.
				if (context.Value.GetContexts().All(x => x.IsSuccess))
				{
					yield return context.Key;
				}
			}
		}

		/// <summary>
		/// Только успешно обработанные описатели выбранного типа операции
		/// </summary>
		public IEnumerable<AttachToken> SelectSuccessItems<TItem>() where TItem : ItemContext
		{
			foreach (var context in this.proccessingItems)
			{
				TItem item;
				// For a concrete context type only the matching slot can satisfy TryGetContext, so
				// tokens where that operation never started are skipped.
				if (context.Value.TryGetContext<TItem>(out item) && item.IsSuccess)
				{
					yield return context.Key;
				}
			}
		}

		/// <summary>
		/// Выбрать операции по типу
		/// </summary>
		public IEnumerable<TItem> SelectContexts<TItem>() where TItem : ItemContext
		{
			foreach (var context in this.proccessingItems.Values)
			{
				// Yields nothing for a token on which this operation was never started.
				foreach (var item in context.GetContexts<TItem>())
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Сформировать исключение с полной диагностикой
		/// </summary>
		/// <returns>диагностическое исключение</returns>
		public Exception MakeDiagnosticException()
		{
			// Collects every context that is not successful, including ones created by
			// GetItemsToProcess but not yet attempted; those add a line with no message text and
			// no inner exception.
			var sb = new StringBuilder();
			var innerExceptions = new List<Exception>();
			foreach (var proccessItem in this.proccessingItems)
			{
				var atchToken = proccessItem.Key;
				foreach (var context in proccessItem.Value.GetContexts())
				{
					if (!context.IsSuccess)
					{
						sb.AppendLine($"[{atchToken.RecordNumber}]:{context.Exception?.Message}");
						if (context.Exception != null)
							innerExceptions.Add(context.Exception);
					}
				}
			}

			// The header is added only when at least one failure line exists; with none, the
			// returned exception gets no text from this method and no inner exception.
			if (sb.Length > 0)
			{
				sb.Insert(0, $"При работе с вложениями документа [{this.documentToken.RecordNumber}] возникли следующие ошибки: {Environment.NewLine}");
			}

			// The exception is returned, not thrown; all collected errors go into one
			// AggregateException, so two failed downloads give one AggregateException holding
			// both.
			return new DocumentFlowDownloadAttachException(sb.ToString(), innerExceptions.Count > 0 ? new AggregateException(innerExceptions) : null);
		}

		/// <summary>
		/// Сформировать исключение с полной диагностикой
		/// </summary>
		/// <param name="message">сообщение</param>
		/// <returns>диагностическое исключение</returns>
		public Exception MakeDiagnosticException(string message)
		{
			// Builds the same report as the overload above; the caller's message is placed before
			// the header only when at least one failure was found, otherwise it is dropped.
			var sb = new StringBuilder();
			var innerExceptions = new List<Exception>();
			foreach (var proccessItem in this.proccessingItems)
			{
				var atchToken = proccessItem.Key;
				foreach (var context in proccessItem.Value.GetContexts())
				{
					if (!context.IsSuccess)
					{
						sb.AppendLine($"[{atchToken.RecordNumber}]:{context.Exception?.Message}");
						if (context.Exception != null)
							innerExceptions.Add(context.Exception);
					}
				}
			}

			if (sb.Length > 0)
			{
				sb.Insert(0, $"{message}{Environment.NewLine}При работе с вложениями документа [{this.documentToken.RecordNumber}] возникли следующие ошибки: {Environment.NewLine}");
			}

			return new DocumentFlowDownloadAttachException(sb.ToString(), innerExceptions.Count > 0 ? new AggregateException(innerExceptions) : null);
		}

		/// <summary>
		/// Получить детали вложений по провайдерам
		/// </summary>
		/// <returns>детали вложений по провайдерам</returns>
		public ReadOnlyDictionary<AttachKind, IReadOnlyCollection<AttachDetails>> GetDetails()
		{
			// Builds one AttachDetails per token, grouped by AttachKind, lets each kind's provider
			// fill its whole group in one call, and only then passes the complete map to the
			// document provider.
			var result = new Dictionary<AttachKind, IReadOnlyCollection<AttachDetails>>();

			foreach (var propReqGrp in this.SelectAllItems().GroupBy(x => x.AttachKind))
			{
				var attchItems = new List<AttachDetails>();
				IAttachProvider attchProvider = null;
				foreach (var token in propReqGrp)
				{
					ActivityContext item;
					if (!this.proccessingItems.TryGetValue(token, out item))
						throw new DocumentFlowInfrastructureException($"Не найден провайдер вложений с типом [{propReqGrp.Key.ProviderName}]");

					// All tokens of one kind were bound to the same provider in the constructor,
					// so the first item's provider serves the whole group.
					if (attchProvider == null)
						attchProvider = item.AttachProvider;

					var attach = new AttachDetails(this, item);
					attchItems.Add(attach);
				}

				if (attchProvider == null)
					continue;
				var internalProvider = (IAttachProviderInternal)attchProvider;

				// Called once per kind with the full list, so the provider can update the group in
				// bulk before it is wrapped read-only.
				internalProvider.UpdateAttachDetails(attchItems);
				result.Add(propReqGrp.Key, new ReadOnlyCollection<AttachDetails>(attchItems));
			}

			var roResult = new ReadOnlyDictionary<AttachKind, IReadOnlyCollection<AttachDetails>>(result);

			// The environment sees the finished map only after every per-kind provider has updated
			// its items.
			this.documentProvider.UpdateAttachDetails(roResult);

			return roResult;
		}

		/// <summary>
		/// Загружает все невыполненные вложения
		/// </summary>
		/// <returns>true - если операция загрузки всех вложений выполнена успешно</returns>
		public bool TryDownload()
		{
			// Snapshot of all keys; tokens whose download already succeeded are skipped by
			// GetItemsToProcess, so only pending ones are attempted.
			var atachTokens = this.proccessingItems.Keys.ToArray();
			return this.TryDownload(atachTokens);
		}

		/// <summary>
		/// Загружает вложения
		/// </summary>
		/// <param name="attachTokens">токены вложений</param>
		/// <returns>true - если операция загрузки вложений выполнена успешно</returns>
		public bool TryDownload(params AttachToken[] attachTokens)
		{
			if (attachTokens == null)
				throw new ArgumentNullException(nameof(attachTokens));

			// Each pass spends one attempt per unsuccessful token inside GetItemsToProcess, which
			// bounds the loop: with Attempts 2 a failing token is sent at most twice, then the
			// next pass finds nothing to start and returns the status check's false.
			while (true)
			{
				// Throws ArgumentException for a token not registered in this scope, and
				// Dictionary throws ArgumentNullException for a null element, before anything is
				// downloaded.
				var startAttach = this.GetItemsToProcess<DownloadContext>(attachTokens);
				var notEmpty = startAttach.Length != 0;
				if (notEmpty)
				{
					this.documentProvider.DownloadAttaches(this, startAttach);
				}

				// Checks every requested token, not only those started in this pass, so a token
				// that succeeded earlier still counts; an empty array yields true without any
				// download.
				var isSuccess = this.CheckDownloadStatuses(attachTokens);
				// Retry only if something was attempted; when nothing was started the result is
				// final, even if false.
				if (notEmpty && !isSuccess)
				{
					continue;
				}

				return isSuccess;
			}
		}

		/// <summary>
		/// Подготовка содержимого вложений
		/// </summary>
		/// <param name="attachTokens">токены вложений</param>
		/// <returns>true - если операция подготовки вложений выполнена успешно</returns>
		public bool TryPrepareContent(params AttachToken[] attachTokens)
		{
			if (attachTokens == null)
				throw new ArgumentNullException(nameof(attachTokens));

			while (true)
			{
				// Same retry loop as TryDownload, except that each token is prepared here through
				// its attach provider instead of being handed to the environment.
				var startAttach = this.GetItemsToProcess<ContentContext>(attachTokens);
				var notEmpty = startAttach.Length != 0;
				if (notEmpty)
				{
					foreach (var attachToken in startAttach)
					{
						ActivityContext activity;
						if (!this.proccessingItems.TryGetValue(attachToken, out activity))
							throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) не зарегистрировано в контейнере обработки для документа [{attachToken.DocumentRecordNumber.RecordNumber}]");

						DownloadContext downloadContext;
						LorreNor.GenericPlatform.Entities.Content content;
						Exception preparingError;
						// With a successful download, content is built from the cached blob;
						// otherwise the provider obtains the content from the token alone. Either
						// way the result goes into the token's ContentContext, which
						// GetItemsToProcess created in this same pass.
						var prepareResult = activity.TryGetContext(out downloadContext) && downloadContext.IsSuccess ?
							activity.AttachProvider.TryGetContent(attachToken, downloadContext.CachedBlob, out content, out preparingError) :
							activity.AttachProvider.TryGetContent(attachToken, out content, out preparingError);
						if (prepareResult)
						{
							this.MarkContentPrepared(activity, content);
						}
						else
						{
							this.MarkContentPreparedError(activity, preparingError);
						}
					}
				}

				var isSuccess = this.CheckPrepareContentStatuses(attachTokens);
				if (notEmpty && !isSuccess)
				{
					continue;
				}

				return isSuccess;
			}
		}

		/// <summary>
		/// Асинхронная загрузка всех вложений
		/// </summary>
		/// <returns>объект для отслеживания статуса операции</returns>
		public IAsyncResult DownloadAttachesAsync()
		{
			// Unlike TryDownload there is no retry loop: one call spends one attempt per pending
			// token and starts at most one round.
			var startAttach = this.GetItemsToProcess<DownloadContext>();
			if (startAttach.Length != 0)
			{
				return this.documentProvider.DownloadAttachesAsync(this, startAttach);
			}
			else
			{
				// Nothing pending: a result completed at once through Complete(null) is returned,
				// so the caller gets an IAsyncResult either way.
				var syncAsyncResult = new DownloadAttachesAsyncResult(this, startAttach);
				syncAsyncResult.Complete(null);
				return syncAsyncResult;
			}
		}

		/// <summary>
		/// Асинхронная загрузка выбранных вложений
		/// </summary>
		/// <param name="attachTokens">токены вложений, которые требуется загрузить</param>
		/// <returns>объект для отслеживания статуса операции</returns>
		public IAsyncResult DownloadAttachesAsync(params AttachToken[] attachTokens)
		{
			var startAttach = this.GetItemsToProcess<DownloadContext>(attachTokens);
			if (startAttach.Length != 0)
			{
				return this.documentProvider.DownloadAttachesAsync(this, startAttach);
			}
			else
			{
				var syncAsyncResult = new DownloadAttachesAsyncResult(this, startAttach);
				syncAsyncResult.Complete(null);
				return syncAsyncResult;
			}
		}

		/// <summary>
		/// Попытаться удалить все вложения
		/// </summary>
		/// <param name="attachesScope">Контейнер обработки вложений</param>
		[Obsolete("Данный метод будет удален в следующих версиях")]
		// ReSharper disable once UnusedParameter.Global
		public bool TryDelete(SelectAttachesScope attachesScope)
		{
			// The argument is ignored; every registered token is passed to the params overload.
			var atachTokens = this.proccessingItems.Keys.ToArray();
			return this.TryDelete(atachTokens);
		}

		/// <summary>
		/// Удаление вложений
		/// </summary>
		/// <param name="attachTokens">токены вложений</param>
		/// <returns>true - если операция удаления вложений выполнена успешно</returns>
		public bool TryDelete(params AttachToken[] attachTokens)
		{
			if (attachTokens == null)
				throw new ArgumentNullException(nameof(attachTokens));

			while (true)
			{
				var deleteAttch = this.GetItemsToProcess<DeleteContext>(attachTokens);
				var notEmpty = deleteAttch.Length != 0;
				if (notEmpty)
				{
					// CheckDeleteStatuses reads the DeleteContext state, which in this class only
					// MarkAttachDeleted and MarkAttachDeleteError change.
					this.documentProvider.DeleteAttaches(this, deleteAttch);
				}

				var isSuccess = this.CheckDeleteStatuses(attachTokens);
				if (notEmpty && !isSuccess)
				{
					continue;
				}

				return isSuccess;
			}
		}

		/// <summary>
		/// Serves the cached blob of a finished download without starting one or spending an
		/// attempt. An unregistered token, a token never downloaded and a token whose download
		/// failed each raise a distinct exception, the last carrying the download error as its
		/// inner exception.
		/// </summary>
		internal Stream OpenRead(AttachToken attachToken)
		{
			ActivityContext context;
			if (!this.proccessingItems.TryGetValue(attachToken, out context))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) не зарегистрировано в контейнере обработки для документа [{attachToken.DocumentRecordNumber.RecordNumber}]");
			}

			DownloadContext downloadContext;
			if (!context.TryGetContext(out downloadContext))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) для документа [{attachToken.DocumentRecordNumber.RecordNumber}] не загружено. Выполните метод [TryDownload].");
			}

			if (!downloadContext.IsSuccess)
			{
				throw new DocumentFlowDownloadAttachException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) для документа [{attachToken.DocumentRecordNumber.RecordNumber}] не загружено по причине возникшей ошибки. См. вложенное исключение.", downloadContext.Exception);
			}

			return downloadContext.CachedBlob.OpenRead();
		}

		/// <summary>
		/// Null items are ignored. The lock serializes concurrent additions; Dispose enumerates the
		/// list without taking it.
		/// </summary>
		private void AddToDispose(IDisposable item)
		{
			lock (this.syncObject)
			{
				if (item != null)
				{
					this.disposingList.Add(item);
				}
			}
		}

		/// <summary>
		/// Удаляет вложения и освобождает ресурсы, созданные во время их обработки. Контейнер закрывается для дальнейшей обработки.
		/// </summary>
		public void Dispose()
		{
			// Disposes each ActivityContext, then every tracked blob. An exception leaving either
			// loop is caught and ignored, and the items after it in that loop and the whole second
			// loop are skipped if it came from the first.
			try
			{
				foreach (var item in this.proccessingItems.Values)
					item.SafeDispose();

				foreach (var item in this.disposingList)
					item.SafeDispose();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Helpers for TryPrepareContent; they throw if the token has no ContentContext, which
		/// GetItemsToProcess created earlier in the same pass.
		/// </summary>
		void MarkContentPrepared(ActivityContext context, LorreNor.GenericPlatform.Entities.Content content)
		{
			AttachToken attachToken = context.AttachToken;

			ContentContext operationContext;
			if (!context.TryGetContext(out operationContext))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) для документа [{attachToken.DocumentRecordNumber.RecordNumber}] не запрашивалось для выполнения операции");
			}

			operationContext.MarkPrepared(content);
		}

		void MarkContentPreparedError(ActivityContext context, Exception exception)
		{
			AttachToken attachToken = context.AttachToken;

			ContentContext operationContext;
			if (!context.TryGetContext(out operationContext))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) для документа [{attachToken.DocumentRecordNumber.RecordNumber}] не запрашивалось для выполнения операции");
			}

			operationContext.MarkError(exception);
		}

		/// <summary>
		/// Records a successful download. Throws if the token is unknown or has no DownloadContext,
		/// meaning no download was requested for it.
		/// </summary>
		internal void MarkAttachDownloaded(AttachToken attachToken, GalveBex.BlobInfrastructure.CachedBlob content)
		{
			ActivityContext context;
			if (!this.proccessingItems.TryGetValue(attachToken, out context))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) не зарегистрировано в контейнере обработки для документа [{attachToken.DocumentRecordNumber.RecordNumber}]");
			}

			DownloadContext downloadContext;
			if (!context.TryGetContext(out downloadContext))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) для документа [{attachToken.DocumentRecordNumber.RecordNumber}] не запрашивалось для выполнения операции");
			}

			downloadContext.MarkDownloaded(content);
			// Prepared content, if any, came from an earlier blob, so the ContentContext is
			// disposed and removed; the next TryPrepareContent creates a fresh one with a full
			// attempt budget and builds content from this blob.
			context.Reset<ContentContext>();
		}

		/// <summary>
		/// Records a failed attempt: success drops to 0 and the error is kept, while the attempt
		/// counter is left alone, so a retry happens only while NeedProcessing still has budget.
		/// </summary>
		internal void MarkAttachDownloadError(AttachToken attachToken, Exception exception)
		{
			ActivityContext context;
			if (!this.proccessingItems.TryGetValue(attachToken, out context))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) не зарегистрировано в контейнере обработки для документа [{attachToken.DocumentRecordNumber.RecordNumber}]");
			}

			DownloadContext operationContext;
			if (!context.TryGetContext(out operationContext))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) для документа [{attachToken.DocumentRecordNumber.RecordNumber}] не запрашивалось для выполнения операции");
			}
			operationContext.MarkDownloadedError(exception);
		}

		/// <summary>
		/// Same lookup rules as the download markers, applied to the DeleteContext.
		/// </summary>
		internal void MarkAttachDeleted(AttachToken attachToken)
		{
			ActivityContext context;
			if (!this.proccessingItems.TryGetValue(attachToken, out context))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) не зарегистрировано в контейнере обработки для документа [{attachToken.DocumentRecordNumber.RecordNumber}]");
			}

			DeleteContext operationContext;
			if (!context.TryGetContext(out operationContext))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) для документа [{attachToken.DocumentRecordNumber.RecordNumber}] не запрашивалось для выполнения операции");
			}

			operationContext.MarkDeleted();
		}

		internal void MarkAttachDeleteError(AttachToken attachToken, Exception exception)
		{
			ActivityContext context;
			if (!this.proccessingItems.TryGetValue(attachToken, out context))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) не зарегистрировано в контейнере обработки для документа [{attachToken.DocumentRecordNumber.RecordNumber}]");
			}

			DeleteContext operationContext;
			if (!context.TryGetContext(out operationContext))
			{
				throw new DocumentFlowAttachNotFoundException($"Вложение [{attachToken.RecordNumber}] ({attachToken.FileName}) для документа [{attachToken.DocumentRecordNumber.RecordNumber}] не запрашивалось для выполнения операции");
			}
			operationContext.MarkDeleteError(exception);
		}

		/// <summary>
		/// True only if every token is non-null, registered, has a ContentContext and that context
		/// succeeded; the first token that fails any test ends the scan with false, and an empty
		/// array gives true.
		/// </summary>
		internal bool CheckPrepareContentStatuses(AttachToken[] attachTokens)
		{
			if (attachTokens == null)
				throw new ArgumentNullException(nameof(attachTokens));

			for (int i = 0; i < attachTokens.Length; i++)
			{
				var token = attachTokens[i];

				if (token == null)
					return false;

				ActivityContext atch;
				if (!this.proccessingItems.TryGetValue(token, out atch))
					return false;

				ContentContext ctx;
				if (!atch.TryGetContext(out ctx))
					return false;

				if (!ctx.IsSuccess)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Same rule as CheckPrepareContentStatuses, applied to DownloadContext.
		/// </summary>
		internal bool CheckDownloadStatuses(AttachToken[] attachTokens)
		{
			if (attachTokens == null)
				throw new ArgumentNullException(nameof(attachTokens));

			for (int i = 0; i < attachTokens.Length; i++)
			{
				var token = attachTokens[i];

				if (token == null)
					return false;

				ActivityContext atch;
				if (!this.proccessingItems.TryGetValue(token, out atch))
					return false;

				DownloadContext ctx;
				if (!atch.TryGetContext(out ctx))
					return false;

				if (!ctx.IsSuccess)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Same rule as CheckPrepareContentStatuses, applied to DeleteContext.
		/// </summary>
		internal bool CheckDeleteStatuses(AttachToken[] attachTokens)
		{
			if (attachTokens == null)
				throw new ArgumentNullException(nameof(attachTokens));

			for (int i = 0; i < attachTokens.Length; i++)
			{
				var token = attachTokens[i];

				if (token == null)
					return false;

				ActivityContext atch;
				if (!this.proccessingItems.TryGetValue(token, out atch))
					return false;

				DeleteContext ctx;
				if (!atch.TryGetContext(out ctx))
					return false;

				if (!ctx.IsSuccess)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Creates the operation context for every token that lacks one, then keeps the tokens
		/// whose NeedProcessing returns true. Calling this spends an attempt on each unsuccessful
		/// token even if the returned tokens are never processed.
		/// </summary>
		internal AttachToken[] GetItemsToProcess<TContext>() where TContext : ItemContext
		{
			var result = new List<AttachToken>();

			foreach (var item in this.proccessingItems)
			{
				var operationContext = item.Value.GetOrAddContext<TContext>(this);
				if (operationContext.NeedProcessing())
					result.Add(item.Key);
			}

			return result.ToArray();
		}

		/// <summary>
		/// Works like the overload above but only for the given tokens; a token listed twice is
		/// checked twice, spends two attempts and can appear twice in the result.
		/// </summary>
		internal AttachToken[] GetItemsToProcess<TContext>(AttachToken[] attachTokens) where TContext : ItemContext
		{
			var result = new List<AttachToken>();

			for (int i = 0; i < attachTokens.Length; i++)
			{
				var attachToken = attachTokens[i];

				ActivityContext context;
				if (!this.proccessingItems.TryGetValue(attachToken, out context))
				{
					throw new ArgumentException($"Переданный описатель вложения: [{attachToken.RecordNumber}] не принадлежит данному контейнеру обработки вложений.", nameof(attachTokens));
				}

				var operationContext = context.GetOrAddContext<TContext>(this);
				if (operationContext.NeedProcessing())
				{
					result.Add(attachToken);
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// Per-token holder of at most one context per operation type. Slots are filled with
		/// Interlocked.CompareExchange so the first context installed wins, and cleared with
		/// Interlocked.Exchange by the Reset methods.
		/// </summary>
		internal class ActivityContext : IDisposable
		{
			/// <summary>
			/// Dispatch compares the requested type exactly against these three; any other type,
			/// including the ItemContext base, is rejected by GetOrAddContext and Reset.
			/// </summary>
			static readonly Type DownloadContextType = typeof(DownloadContext);
			static readonly Type DeleteContextType = typeof(DeleteContext);
			static readonly Type ContentContextType = typeof(ContentContext);

			DownloadContext downloadContext;
			DeleteContext deleteContext;
			ContentContext contentContext;

			public ActivityContext(IAttachProviderInternal attachProvider, AttachToken attachToken)
			{
				this.AttachProvider = attachProvider ?? throw new ArgumentNullException(nameof(attachProvider));
				this.AttachToken = attachToken ?? throw new ArgumentNullException(nameof(attachToken));
			}

			public IAttachProviderInternal AttachProvider { get; }

			public AttachToken AttachToken { get; }

			/// <summary>
			/// Returns the first slot, in the order delete, download, content, that is non-null and
			/// assignable to TContext. With a concrete sealed type only its own slot can match;
			/// with ItemContext the first non-null slot is returned.
			/// </summary>
			public bool TryGetContext<TContext>(out TContext context) where TContext : ItemContext
			{
				var deleteCtx = this.deleteContext as TContext;
				if (deleteCtx != null)
				{
					context = deleteCtx;
					return true;
				}

				var downloadCtx = this.downloadContext as TContext;
				if (downloadCtx != null)
				{
					context = downloadCtx;
					return true;
				}

				var contentCtx = this.contentContext as TContext;
				if (contentCtx != null)
				{
					context = contentCtx;
					return true;
				}

				context = null;
				return false;
			}

			/// <summary>
			/// Yields only existing contexts, in delete, download, content order; with no started
			/// operation it yields nothing.
			/// </summary>
			public IEnumerable<ItemContext> GetContexts()
			{
				if (this.deleteContext != null)
				{
					yield return this.deleteContext;
				}
				if (this.downloadContext != null)
				{
					yield return this.downloadContext;
				}
				if (this.contentContext != null)
				{
					yield return this.contentContext;
				}
			}

			public IEnumerable<TContext> GetContexts<TContext>() where TContext : ItemContext
			{
				var deleteCtx = this.deleteContext as TContext;
				if (deleteCtx != null)
				{
					yield return deleteCtx;
				}

				var downloadCtx = this.downloadContext as TContext;
				if (downloadCtx != null)
				{
					yield return downloadCtx;
				}

				var contentCtx = this.contentContext as TContext;
				if (contentCtx != null)
				{
					yield return contentCtx;
				}
			}

			/// <summary>
			/// A new context is built on every call but installed only if the slot is empty; the
			/// second CompareExchange, which writes null only over null, serves as an atomic read
			/// of whichever context won. An existing context keeps its attempt counter and status,
			/// so this call resets nothing.
			/// </summary>
			public TContext GetOrAddContext<TContext>(SelectAttachesScope selectAttachesScope) where TContext : ItemContext
			{
				var type = typeof(TContext);
				if (type == DownloadContextType)
				{
					// Only DownloadContext gets the scope, which it uses to register downloaded
					// blobs for disposal.
					var context = new DownloadContext(selectAttachesScope, selectAttachesScope.Attempts);
					Interlocked.CompareExchange(ref this.downloadContext, context, null);
					return Interlocked.CompareExchange(ref this.downloadContext, null, null) as TContext;
				}
				else
				if (type == DeleteContextType)
				{
					var context = new DeleteContext(selectAttachesScope.Attempts);
					Interlocked.CompareExchange(ref this.deleteContext, context, null);
					return Interlocked.CompareExchange(ref this.deleteContext, null, null) as TContext;
				}
				else
				if (type == ContentContextType)
				{
					var context = new ContentContext(selectAttachesScope.Attempts);
					Interlocked.CompareExchange(ref this.contentContext, context, null);
					return Interlocked.CompareExchange(ref this.contentContext, null, null) as TContext;
				}
				else
					throw new ArgumentException($"Запрошенный тип контекста [{type.FullName}] не поддерживается");
			}

			/// <summary>
			/// Disposes and clears all three slots; the next GetOrAddContext for any operation
			/// starts from a fresh context with a full budget.
			/// </summary>
			public void ResetAll()
			{
				this.deleteContext.SafeTryDispose();
				Interlocked.Exchange(ref this.deleteContext, null);

				this.downloadContext.SafeTryDispose();
				Interlocked.Exchange(ref this.downloadContext, null);

				this.contentContext.SafeTryDispose();
				Interlocked.Exchange(ref this.contentContext, null);
			}

			/// <summary>
			/// Unconstrained, so any type compiles, but only the three context types are accepted
			/// at run time and others throw ArgumentException. Each slot is disposed before it is
			/// cleared.
			/// </summary>
			public void Reset<TContext>()
			{
				var type = typeof(TContext);

				if (type == DownloadContextType)
				{
					this.downloadContext.SafeTryDispose();
					Interlocked.Exchange(ref this.downloadContext, null);
				}
				else
				if (type == DeleteContextType)
				{
					this.deleteContext.SafeTryDispose();
					Interlocked.Exchange(ref this.deleteContext, null);
				}
				else
				if (type == ContentContextType)
				{
					this.contentContext.SafeTryDispose();
					Interlocked.Exchange(ref this.contentContext, null);
				}
				else
					throw new ArgumentException($"Запрошенный тип контекста [{type.FullName}] не поддерживается");
			}

			/// <summary>
			/// Disposes the contexts but leaves them in their slots.
			/// </summary>
			public void Dispose()
			{
				this.deleteContext.SafeTryDispose();
				this.downloadContext.SafeTryDispose();
				this.contentContext.SafeTryDispose();
			}
		}

		/// <summary>
		/// Операция подготовки содержимого
		/// </summary>
		public sealed class ContentContext : ItemContext
		{
			/// <summary>
			/// Content from the attach provider; null until MarkPrepared, and again after MarkError
			/// or Reset.
			/// </summary>
			LorreNor.GenericPlatform.Entities.Content content;

			internal ContentContext(int attempts) : base(attempts)
			{
			}

			internal LorreNor.GenericPlatform.Entities.Content Content => this.content;

			/// <summary>
			/// Вызывается при сбросе прочих ошибок, для полноценного сброса статуса
			/// </summary>
			protected internal override void ResetInternal()
			{
				Interlocked.Exchange(ref this.content, null);
			}

			/// <summary>
			/// Помечает операцию подготовки содержимого в состояние успешно выполнено с указанием результата операции
			/// </summary>
			/// <param name="attachContent">результат выполнения операции</param>
			internal void MarkPrepared(LorreNor.GenericPlatform.Entities.Content attachContent)
			{
				// A successful preparation must supply content; the check runs before anything is
				// stored, so a null leaves the context unchanged.
				if (attachContent == null)
					throw new ArgumentNullException(nameof(attachContent));

				Interlocked.Exchange(ref this.content, attachContent);
				this.SetSuccess();
			}

			/// <summary>
			/// Помечает операцию подготовки содержимого, как неуспешно выполненную с указанием возникшего исключения
			/// </summary>
			/// <param name="exception">причина неудачной попытки</param>
			internal void MarkError(Exception exception)
			{
				this.content = null;
				this.SetFailure(exception);
			}
		}

		/// <summary>
		/// Операция удаления содержимого
		/// </summary>
		public sealed class DeleteContext : ItemContext
		{
			internal DeleteContext(int attempts) : base(attempts)
			{
			}

			/// <summary>
			/// Помечает операцию удаления содержимого, как неуспешно выполненную с указанием возникшего исключения
			/// </summary>
			/// <param name="exception">причина неудачной попытки</param>
			internal void MarkDeleteError(Exception exception)
			{
				this.SetFailure(exception);
			}

			/// <summary>
			/// Помечает операцию удаления содержимого в состояние успешно выполнено с указанием результата операции
			/// </summary>
			internal void MarkDeleted()
			{
				this.SetSuccess();
			}
		}

		/// <summary>
		/// Download state: the blob of the last successful download and the owning scope, used only
		/// to register that blob for disposal.
		/// </summary>
		public sealed class DownloadContext : ItemContext
		{
			readonly SelectAttachesScope owner;
			GalveBex.BlobInfrastructure.CachedBlob cachedBlob;

			internal DownloadContext(SelectAttachesScope owner, int attempts) : base(attempts)
			{
				this.owner = owner;
			}

			/// <summary>
			/// Содержимое вложения
			/// </summary>
			internal GalveBex.BlobInfrastructure.CachedBlob CachedBlob
			{
				get { return this.cachedBlob; }
			}

			/// <summary>
			/// Вызывается при сбросе прочих ошибок, для полноценного сброса статуса
			/// </summary>
			protected internal override void ResetInternal()
			{
				Interlocked.Exchange(ref this.cachedBlob, null);
			}

			/// <summary>
			/// Помечает операцию загрузки вложения в состояние успешно выполнено с указанием результата операции
			/// </summary>
			/// <param name="content">результат выполнения операции</param>
			internal void MarkDownloaded(GalveBex.BlobInfrastructure.CachedBlob content)
			{
				if (content == null)
					throw new ArgumentNullException(nameof(content));

				// Registered before it is stored, so a blob later replaced by another download or
				// cleared by Reset is still disposed with the scope.
				this.owner.AddToDispose(content);

				Interlocked.Exchange(ref this.cachedBlob, content);
				this.SetSuccess();
			}

			/// <summary>
			/// Помечает операцию загрузки вложения, как неуспешно выполненную с указанием возникшего исключения
			/// </summary>
			/// <param name="exception">причина неудачной попытки</param>
			internal void MarkDownloadedError(Exception exception)
			{
				this.cachedBlob = null;
				this.SetFailure(exception);
			}
		}

		/// <summary>
		/// Shared state for one operation on one attachment: a success flag, the last error and an
		/// attempt counter. The counter is spent by NeedProcessing and restored only by Reset or
		/// ResetAttempts; subclasses set the outcome through SetSuccess and SetFailure.
		/// </summary>
		public abstract class ItemContext : IDisposable
		{
			readonly int originalAttempts;
			int attempts;
			int success;

			internal ItemContext(int attempts)
			{
				// Stores one more than requested because NeedProcessing decrements before testing:
				// 2 becomes 3, so calls return true, true, then false. A negative value becomes 1,
				// which, like 0, allows no processing at all.
				this.originalAttempts = this.attempts = attempts < 0 ? 1 : attempts + 1;
			}

			/// <summary>
			/// Успешно ли выполнена текущая операция по контролю вложения
			/// </summary>
			public bool IsSuccess
			{
				// CompareExchange with equal values is an atomic read of the flag; 1 means
				// success.
				get { return Interlocked.CompareExchange(ref this.success, 0, 0) == 1; }
			}

			/// <summary>
			/// Причина неудачи
			/// </summary>
			public Exception Exception { get; private set; }

			/// <summary>
			/// Находится ли вложение в текущей операции по контролю вложения в состоянии ожидания выполнения
			/// </summary>
			public virtual bool NeedProcessing()
			{
				// A successful context never spends attempts. Otherwise each call costs one; once
				// the counter would drop below 1 it is pinned at 0 and every later call returns
				// false until a reset restores it.
				if (this.IsSuccess) return false;
				if (Interlocked.Decrement(ref this.attempts) < 1)
				{
					Interlocked.Exchange(ref this.attempts, 0);
					return false;
				}
				return !this.IsSuccess;
			}

			/// <summary>
			/// Полный сброс статусов (включая статус успешности) и счетчиков попыток.
			/// </summary>
			public void Reset()
			{
				// Restores the full budget, clears success and error, then lets the subclass drop
				// its stored result in ResetInternal.
				this.Exception = null;

				Interlocked.Exchange(ref this.attempts, this.originalAttempts);
				Interlocked.Exchange(ref this.success, 0);

				ResetInternal();
			}

			/// <summary>
			/// Только сброс существующих счетчиков попыток
			/// </summary>
			public void ResetAttempts()
			{
				// Keeps the success flag and last error; a failed context regains its full budget,
				// so the next Try call retries it.
				Interlocked.Exchange(ref this.attempts, this.originalAttempts);
			}

			/// <summary>
			/// Вызывается при сбросе прочих ошибок
			/// </summary>
			protected internal virtual void ResetInternal()
			{
			}

			/// <summary>
			/// Освобождает ресурсы
			/// </summary>
			/// <param name="disposing">признак явного освобождения ресурсов</param>
			protected virtual void Dispose(bool disposing)
			{
				// The base class holds nothing to release here; subclasses can override this.
				if (disposing)
				{
				}
			}

			/// <summary>
			/// Помечает операцию, как успешно выполненную
			/// </summary>
			protected void SetSuccess()
			{
				Interlocked.Exchange(ref this.success, 1);
				this.Exception = null;
			}

			/// <summary>
			/// Помечает операцию, как неуспешно выполненную с указанием ошибки
			/// </summary>
			/// <param name="exception">исключение, возникшее при попытке выполнить операцию</param>
			protected void SetFailure(Exception exception)
			{
				// Clearing success matters when a context that had succeeded is marked failed
				// later; the exception is stored as given, even if null.
				Interlocked.Exchange(ref this.success, 0);
				this.Exception = exception;
			}

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}
}
