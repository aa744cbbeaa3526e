using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LorreNor.Instrumentation;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сведения о состоянии окна.
	/// </summary>
	internal class UcWindowInfo : IUcWindowInfo
	{
		/// <summary>
		/// Идентификатор потока пользовательского интерфейса приложения.
		/// </summary>
		private readonly int uiThreadId;

		/// <summary>
		/// Общий объект, под которым создаются события ожидания нескольких окон.
		/// </summary>
		private static readonly object waitAllSyncObject = new object();

		/// <summary>
		/// Наличие аварийного завершения окна.
		/// </summary>
		private bool isAccidentConditions;

		/// <summary>
		/// Рабочий узел окна.
		/// Ссылка хранится напрямую, чтобы не пришлось делать <see cref="IUcWindowInfo.WorkItem"/> публичным.
		/// </summary>
		private WorkItem workItem;

		/// <summary>
		/// Умная часть окна.
		/// Ссылка хранится напрямую, чтобы не пришлось делать <see cref="IUcWindowInfo.SmartPart"/> публичным.
		/// </summary>
		private object smartPart;

		/// <summary>
		/// Состояние окна.
		/// </summary>
		private volatile UcWindowInfoState windowState;

		/// <summary>
		/// WeakReference рабочего узла окна.
		/// Используется если сбосили сильную ссылку на рабочий узел.
		/// </summary>
		private readonly WeakReference workItemRef;

		/// <summary>
		/// WeakReference умной части окна.
		/// Используется если сбосили сильную ссылку на умную часть.
		/// </summary>
		private readonly WeakReference smartPartRef;

		/// <summary>
		/// События, отслеживающие закрытие окна.
		/// </summary>
		private readonly List<ManualResetEvent> waitCloseHandlers;

		/// <summary>
		/// Сервис диспетчеризации окон пользовательского интерфейса.
		/// </summary>
		private IWindowsManagerInternalService wmis;

		/// <summary>
		/// Инициализация нового экземпляра класса <see cref="UcWindowInfo"/>.
		/// </summary>
		/// <param name="wmis">Сервис диспетчеризации окон пользовательского интерфейса.</param>
		/// <param name="realThread">Поток, в котором была создана фактическая реализация окна.</param>
		/// <param name="workItem">Рабочий узел окна.</param>
		/// <param name="smartPart">Умная часть окна.</param>
		public UcWindowInfo(IWindowsManagerInternalService wmis, Thread realThread, WorkItem workItem, object smartPart)
		{
			// All four arguments are required; a null one fails here rather than later when the
			// window is tracked or closed.
			if (wmis == null) throw new ArgumentNullException("wmis");
			if (realThread == null) throw new ArgumentNullException("realThread");
			if (workItem == null) throw new ArgumentNullException("workItem");
			if (smartPart == null) throw new ArgumentNullException("smartPart");

			this.wmis = wmis;
			RealThread = realThread;
			// The UI thread id is captured once so that the wait methods can tell whether they are
			// called from the UI thread without asking the service, which is cleared on close.
			uiThreadId = wmis.UiThreadId;

			this.workItem = workItem;
			this.smartPart = smartPart;
			WorkItemId = workItem.ID;
			// Weak references keep WorkItem and SmartPart reachable through the properties after
			// MarkClosed drops the strong references, but only while something else still holds
			// them.
			workItemRef = new WeakReference(workItem);
			smartPartRef = new WeakReference(smartPart);

			// Every lock in this class uses the work item's SyncObject, so locking here also
			// serialises with other code that locks that object.
			SynchronisationObject = workItem.SyncObject;
			waitCloseHandlers = new List<ManualResetEvent>();

			ShowWindowExceptionInternalList = new List<Exception>();
			ActivateWindowExceptionInternalList = new List<Exception>();
			ApplicationExceptionInternalList = new List<Exception>();
			DeactivateWindowExceptionInternalList = new List<Exception>();
			CloseWindowExceptionInternalList = new List<Exception>();

			// The public lists are read-only wrappers over the internal lists, not copies, so
			// readers see later additions; enumerating them without holding SynchronisationObject
			// can race with the Add methods.
			ShowWindowExceptionList =
				ShowWindowExceptionInternalList.AsReadOnly();
			ActivateWindowExceptionList =
				ActivateWindowExceptionInternalList.AsReadOnly();
			ApplicationExceptionList =
				ApplicationExceptionInternalList.AsReadOnly();
			DeactivateWindowExceptionList =
				DeactivateWindowExceptionInternalList.AsReadOnly();
			CloseWindowExceptionList =
				CloseWindowExceptionInternalList.AsReadOnly();
		}

		/// <summary>
		/// Список исключительных ситуаций, возникших при открытии окна.
		/// Синхронизация на <see cref="SynchronisationObject"/>.
		/// </summary>
		private List<Exception> ShowWindowExceptionInternalList { get; set; }

		/// <summary>
		/// Список исключительных ситуаций, возникших при активации окна.
		/// Синхронизация на <see cref="SynchronisationObject"/>.
		/// </summary>
		private List<Exception> ActivateWindowExceptionInternalList { get; set; }

		/// <summary>
		/// Список исключительных ситуаций, возникших при работе окна.
		/// Синхронизация на <see cref="SynchronisationObject"/>.
		/// </summary>
		private List<Exception> ApplicationExceptionInternalList { get; set; }

		/// <summary>
		/// Список исключительных ситуаций, возникших при деактивации окна.
		/// Синхронизация на <see cref="SynchronisationObject"/>.
		/// </summary>
		private List<Exception> DeactivateWindowExceptionInternalList { get; set; }

		/// <summary>
		/// Список исключительных ситуаций, возникших при закрытии окна.
		/// Синхронизация на <see cref="SynchronisationObject"/>.
		/// </summary>
		private List<Exception> CloseWindowExceptionInternalList { get; set; }

		/// <summary>
		/// Поток, в котором была создана фактическая реализация окна.
		/// </summary>
		internal Thread RealThread { get; private set; }

		#region IUcWindowInfo members

		/// <summary>
		/// Уникальный идентификатор.
		/// </summary>
		public Guid Id { get; internal set; }

		/// <summary>
		/// Контекст представления.
		/// </summary>
		public PresentationContext PresentationContext { get; internal set; }

		/// <summary>
		/// Публичный уникальный идентификатор подсистемы.
		/// </summary>
		public Guid PublicSubsystemId { get; internal set; }

		/// <summary>
		/// Идентификатор рабочего узла.
		/// </summary>
		public string WorkItemId { get; private set; }

		/// <summary>
		/// Рабочий узел окна.
		/// </summary>
		[RealtimeMonitoringIgnore]
		public WorkItem WorkItem
		{
			// Once MarkClosed has nulled the field, this falls back to the weak reference and
			// returns null after the work item is collected.
			get { return workItem ?? workItemRef.Target as WorkItem; }
		}

		/// <summary>
		/// Умная часть окна.
		/// </summary>
		[RealtimeMonitoringIgnore]
		public object SmartPart
		{
			get { return smartPart ?? smartPartRef.Target; }
		}

		/// <summary>
		/// Синхронизирующий объект.
		/// </summary>
		[RealtimeMonitoringIgnore]
		public object SynchronisationObject { get; private set; }

		/// <summary>
		/// Имя рабочей области в которой было отображено окно.
		/// </summary>
		public string WorkspaceName { get; internal set; }

		/// <summary>
		/// Метод Load выполнен.
		/// </summary>
		public bool IsLoaded { get; internal set; }

		/// <summary>
		/// Состояние окна.
		/// </summary>
		public UcWindowInfoState State
		{
			get { return windowState; }
			internal set {
							  // The field is volatile, so the getter reads without a lock; the
							  // setter locks so that a write cannot interleave with MarkClosed,
							  // which reads and rewrites the state under the same lock.
							  lock (SynchronisationObject)
							  windowState = value;
						  }
		}

		/// <summary>
		/// Код результата отображения окна.
		/// </summary>
		public bool ShowResult { get; internal set; }

		/// <summary>
		/// Есть ли ошибки возникшие при работе экрана.
		/// </summary>
		public bool HasApplicationErrors
		{
			get {
					lock (SynchronisationObject)
					return ApplicationExceptionInternalList.Count > 0;
				}
		}

		/// <summary>
		/// Есть ли ошибки, возникшие при отображении/деактивации/активации/закрытии окна.
		/// </summary>
		public bool IsAccidentConditions
		{
			get
			{
				// True if the flag is set or any show, activate, deactivate or close list is
				// non-empty; application errors do not count here.
				lock (SynchronisationObject)
					return isAccidentConditions
						   || ShowWindowExceptionInternalList.Count > 0
						   || ActivateWindowExceptionInternalList.Count > 0
						   || DeactivateWindowExceptionInternalList.Count > 0
						   || CloseWindowExceptionInternalList.Count > 0;
			}
			internal set { lock (SynchronisationObject) isAccidentConditions = value; }
		}

		/// <summary>
		/// Контекст закрытия окна.
		/// </summary>
		[RealtimeMonitoringIgnore]
		public WindowCloseContextBase CloseContext { get; private set; }

		/// <summary>
		/// Список исключительных ситуаций, возникших при открытии окна.
		/// </summary>
		public IList<Exception> ShowWindowExceptionList { get; private set; }

		/// <summary>
		/// Список исключительных ситуаций, возникших при активации окна.
		/// </summary>
		public IList<Exception> ActivateWindowExceptionList { get; private set; }

		/// <summary>
		/// Список исключительных ситуаций, возникших при работе окна.
		/// </summary>
		public IList<Exception> ApplicationExceptionList { get; private set; }

		/// <summary>
		/// Список исключительных ситуаций, возникших при деактивации окна.
		/// </summary>
		public IList<Exception> DeactivateWindowExceptionList { get; private set; }

		/// <summary>
		/// Список исключительных ситуаций, возникших при закрытии окна.
		/// </summary>
		public IList<Exception> CloseWindowExceptionList { get; private set; }

		/// <summary>
		/// Добавить исключительную ситуацию, возникшую при работе окна.
		/// </summary>
		/// <param name="exception">Исключительная ситуация.</param>
		public void AddApplicationException(Exception exception)
		{
			lock (SynchronisationObject) ApplicationExceptionInternalList.Add(exception);
		}

		/// <summary>
		/// Ожидать закрытия окна.
		/// </summary>
		/// <returns>true — окно закрылось/упало; false — иначе.</returns>
		public bool WaitClose()
		{
			// On the UI thread this never blocks, since waiting there would stall the thread that
			// has to close the window; it only reports the current state.
			if (Thread.CurrentThread.ManagedThreadId == uiThreadId)
				return IsClosed || windowState == UcWindowInfoState.Accident;

			ManualResetEvent handler = null;
			try
			{
				// The handle is created already signalled if the window is closed or in Accident,
				// so a close that happened before the wait cannot be missed.
				handler = CreateWaitHandler();
				handler.WaitOne();
			}
			finally { ReleaseHandle(handler); }

			// The result is read again after the wait; it stays false if the handle was signalled
			// only because the window was in Accident and the state then changed.
			return IsClosed || windowState == UcWindowInfoState.Accident;
		}

		/// <summary>
		/// Ожидать закрытия окна.
		/// </summary>
		/// <param name="millisecondsTimeout">Максимальное время ожидания закрытия окна в миллисекундах.
		/// <value>0</value> - тестирует состояние, не ждёт, если окно не закрылось сразу; <value>-1</value> - бесконечное ожидание.</param>
		/// <returns>true — окно закрылось/упало; false — иначе.</returns>
		public bool WaitClose(int millisecondsTimeout)
		{
			if (Thread.CurrentThread.ManagedThreadId == uiThreadId)
				return IsClosed || windowState == UcWindowInfoState.Accident;

			ManualResetEvent handler = null;
			try
			{
				handler = CreateWaitHandler();
				// A timeout of 0 only tests the handle and -1 waits without limit; the return
				// value of WaitOne is ignored and the state decides the result.
				handler.WaitOne(millisecondsTimeout);
			}
			finally { ReleaseHandle(handler); }

			return IsClosed || windowState == UcWindowInfoState.Accident;
		}

		/// <summary>
		/// Ожидает закрытия всех экранов, переданных для ожидания и текущего.
		/// </summary>
		/// <param name="windows">Экраны, которые необходимо ожидать.</param>
		/// <param name="millisecondsTimeout">Максимальное время ожидания закрытия окна в миллисекундах.
		/// <value>0</value> - тестирует состояние, не ждёт, если окно не закрылось сразу; <value>-1</value> - бесконечное ожидание.</param>
		/// <returns>true — окна закрылись/упали; false — иначе.</returns>
		public bool WaitCloseAll(IList<IUcWindowInfo> windows, int millisecondsTimeout)
		{
			// On the UI thread only the current state is checked; the windows list is not filtered
			// here, so a null entry throws.
			if (Thread.CurrentThread.ManagedThreadId == uiThreadId)
				return (IsClosed || windowState == UcWindowInfoState.Accident)
					   && windows.All(w => w.IsClosed || w.State == UcWindowInfoState.Accident);

			// Only UcWindowInfo instances can supply wait handles; other IUcWindowInfo
			// implementations in the list are not waited on. The current window is always added,
			// so the list is never empty and the Count check below cannot return.
			var handlers = windows.OfType<UcWindowInfo>().ToList();
			if (!handlers.Contains(this)) handlers.Add(this);
			if (handlers.Count == 0) return true;

			var handles = new WaitHandle[handlers.Count];
			bool closed;
			try
			{
				// All handles are created under one lock shared by every window; each is registered
				// with its own window, whose own lock is taken inside CreateWaitHandler.
				lock (waitAllSyncObject)
                    for (var i = 0; i < handlers.Count; i++)
						handles[i] = handlers[i].CreateWaitHandler();

				// The poll interval is a tenth of the timeout, capped at 500 ms; for example 3000
				// gives 300 and 20000 gives 500. For a timeout of 0 the interval is 0, so the loop
				// spins; -1 polls every 500 ms.
				var sleepTimeout = millisecondsTimeout < 0 ? 500 : millisecondsTimeout / 10;
                if (sleepTimeout > 500) sleepTimeout = 500;
				var timer = Stopwatch.StartNew();
                while (true)
				{
                    closed = handles.All(h => h.WaitOne(0));
					if (closed) break;
                    // With -1 the elapsed time is not checked, so the loop waits without limit.
                    if (millisecondsTimeout >= 0 && timer.ElapsedMilliseconds > millisecondsTimeout) break;
                    Thread.Sleep(sleepTimeout);
                };
			}
			finally
			{
				// Handles are released in index order matching handlers; entries left null, when
				// creation failed part way, are skipped.
				for (var i = 0; i < handles.Length; i++)
					if (handles[i] != null) handlers[i].ReleaseHandle((ManualResetEvent)handles[i]);
			}

			return closed;
		}

		/// <summary>
		/// Окно закрыто.
		/// </summary>
		public bool IsClosed { get; private set; }

		/// <summary>
		/// Возвращает агрегированное исключение окна.
		/// </summary>
		/// <returns>Объект <see cref="AggregateException"/>, содержащий исключения, перехваченные на стадиях <see cref="IUcWindowInfo.State"/> = <value><see cref="UcWindowInfoState.Opening"/></value>, <see cref="IUcWindowInfo.State"/> = <value><see cref="UcWindowInfoState.Activating"/></value>, <see cref="IUcWindowInfo.State"/> = <value><see cref="UcWindowInfoState.Deactivating"/></value>, <see cref="IUcWindowInfo.State"/> = <value><see cref="UcWindowInfoState.Closing"/></value>.</returns>
		public AggregateException GetAccidentException()
		{
			return GetAccidentException(string.Empty);
		}

		/// <summary>
		/// Возвращает агрегированное исключение окна.
		/// </summary>
		/// <param name="message">Сообщение, указывающее на причину создания исключения.</param>
		/// <returns>Объект <see cref="AggregateException"/>, содержащий исключения, перехваченные на стадиях <see cref="IUcWindowInfo.State"/> = <value><see cref="UcWindowInfoState.Opening"/></value>, <see cref="IUcWindowInfo.State"/> = <value><see cref="UcWindowInfoState.Activating"/></value>, <see cref="IUcWindowInfo.State"/> = <value><see cref="UcWindowInfoState.Deactivating"/></value>, <see cref="IUcWindowInfo.State"/> = <value><see cref="UcWindowInfoState.Closing"/></value>.</returns>
		public AggregateException GetAccidentException(string message)
		{
			// A null message is replaced with an empty string, so the AggregateException always
			// receives a non-null message.
			message = message ?? string.Empty;
			lock (SynchronisationObject)
			{
				// The capacity is the sum of the four lists. Application errors are left out, in
				// line with IsAccidentConditions.
				var innerExceptions = new List<Exception>
										  (
											  ShowWindowExceptionInternalList.Count
											  + ActivateWindowExceptionInternalList.Count
											  + DeactivateWindowExceptionInternalList.Count
											  + CloseWindowExceptionInternalList.Count);
				innerExceptions.AddRange(ShowWindowExceptionInternalList);
				innerExceptions.AddRange(ActivateWindowExceptionInternalList);
				innerExceptions.AddRange(DeactivateWindowExceptionInternalList);
				innerExceptions.AddRange(CloseWindowExceptionInternalList);
				return new AggregateException(message, innerExceptions);
			}
		}

		#endregion

		internal void MarkClosed(WindowCloseContextBase closeContext, bool asAccident)
		{
			lock (SynchronisationObject)
			{
				// Strong references and the service are dropped so the closed window does not keep
				// its work item, smart part and thread alive.
				wmis = null;
				RealThread = null;
				workItem = null;
				smartPart = null;
				IsLoaded = false;
				IsClosed = true;
				CloseContext = closeContext;
				// Accident is sticky: an earlier Accident state is kept even when this close is
				// not marked as an accident.
				windowState = asAccident || windowState == UcWindowInfoState.Accident
								  ? UcWindowInfoState.Accident
								  : UcWindowInfoState.Closed;

				// Every outstanding wait handle is signalled under the lock, so a handle cannot be
				// created between the state change and the signal and then miss it.
				foreach (var handle in waitCloseHandlers) handle.Set();
			}
		}

		/// <summary>
		/// Добавить информацию об исключительной ситуации, возникшей при открытии окна.
		/// </summary>
		/// <param name="exception">Исключительная ситуация.</param>
		internal void AddShowError(Exception exception)
		{
			lock (SynchronisationObject) ShowWindowExceptionInternalList.Add(exception);
		}

		/// <summary>
		/// Добавить информацию об исключительной ситуации, возникшей при активации окна.
		/// </summary>
		/// <param name="exception">Исключительная ситуация.</param>
		internal void AddActivateError(Exception exception)
		{
			lock (SynchronisationObject) ActivateWindowExceptionInternalList.Add(exception);
		}

		/// <summary>
		/// Добавить информацию об исключительной ситуации, возникшей при деактивации окна.
		/// </summary>
		/// <param name="exception">Исключительная ситуация.</param>
		internal void AddDeactivateError(Exception exception)
		{
			lock (SynchronisationObject) DeactivateWindowExceptionInternalList.Add(exception);
		}

		/// <summary>
		/// Добавить информацию об исключительной ситуации, возникшей при закрытии окна.
		/// </summary>
		/// <param name="exception">Исключительная ситуация.</param>
		internal void AddCloseError(Exception exception)
		{
			lock (SynchronisationObject) CloseWindowExceptionInternalList.Add(exception);
		}

		/// <summary>
		/// Сбрасывает состояние ошибки закрытия окна.
		/// </summary>
		internal void ResetCloseWindowState()
		{
			// Only close errors are cleared, so IsAccidentConditions may still be true because of
			// the other lists or the flag.
			lock (SynchronisationObject) CloseWindowExceptionInternalList.Clear();
		}

		/// <summary>
		/// Создать события для отслеживания закрытия окна.
		/// Если окно закрыто, то возвращается сигнальное состояние <see cref="System.Threading.ManualResetEvent"/>.
		/// </summary>
		private ManualResetEvent CreateWaitHandler()
		{
			lock (SynchronisationObject)
			{
				var handle = new ManualResetEvent(IsClosed || windowState == UcWindowInfoState.Accident);
				waitCloseHandlers.Add(handle);
				return handle;
			}
		}

		/// <summary>
		/// Освободить событие для отслеживания закрытия окна.
		/// </summary>
		/// <param name="handle">Событие.</param>
		private void ReleaseHandle(ManualResetEvent handle)
		{
			lock (SynchronisationObject)
			{
				// The handle is removed and closed under the lock, so MarkClosed never calls Set
				// on a handle that has already been closed.
				waitCloseHandlers.Remove(handle);
				handle.Close();
			}
		}
	}
}
