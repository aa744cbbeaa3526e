/*
 * Keeps the tree of windows that subsystems open in the shell, and runs their show, activation and
 * close on the UI thread. Show creates a window info, and ShowInternal registers the window before
 * the workspace shows its smart part, then publishes the load and activates it.
 * CloseWindowInternal closes children first; its cancelable events may stop the close unless the
 * mode is Force. It then removes and unloads the window and activates a next one. The active
 * window in the collection drives the navigation commands, which are refreshed after each change.
 * closingAll blocks new windows and next-window activation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using WindowSmartPartInfo = LorreNor.Uc.Infrastructure.Library.UI.WindowSmartPartInfo;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Центральный сервис управления окнами Клиента мультиподсистем. Окна подсистем (смарт-парты)
    /// показываются в рабочих областях корневого рабочего элемента: обычные окна - как закладки
    /// "TaskWindowWorkspace", модальные - в "WindowWorkspace". Сервис ведёт дерево окон
    /// (родитель - дочерние окна), историю активации для навигации назад/вперёд/вверх и
    /// рассылает окнам события загрузки, активации и закрытия.
    /// Подсистемы работают с ним через обёртки WindowsManagerService и WindowsManagerPrivateService,
    /// которые передают свой внутренний идентификатор подсистемы.
    /// </summary>
    internal sealed class WindowsManagerInternalService : IWindowsManagerInternalService, IWindowsTreeService, IWindowsManagerThreadingService
    {
        /// <summary>
        /// Default workspaces: ordinary windows go to the task workspace and modal ones to the
        /// window workspace, unless Show names another workspace.
        /// </summary>
        private const string TaskWindowWorkspaceName = "TaskWindowWorkspace";
        private const string ModalWindowWorkspaceName = "WindowWorkspace";

        /// <summary>
        /// Commands whose enabled state ModifyNavigationCommandsState keeps in step with the
        /// navigation history.
        /// </summary>
        private const string NavigationBackCommand = "command: UnifiedClient.CAI.Interface.WindowNavigationBack";
        private const string NavigationForwardCommand = "command: UnifiedClient.CAI.Interface.NavigationForward";
        private const string NavigationUpCommand = "command: UnifiedClient.CAI.Interface.NavigationUp";

        private readonly WorkItem workItem;
        /// <summary>
        /// Window tree, active window and navigation history, shared by every subsystem that uses
        /// this manager.
        /// </summary>
        private readonly WindowInfoCollection windows = new WindowInfoCollection();
        /// <summary>
        /// Guards lazy creation of the publicator and the removal of windows from the collection.
        /// </summary>
        private readonly object syncRoot = new object();

        private IWindowEventsPublicatorInternal eventsPublicator;
        private TaskScheduler uiScheduler;
        private Form mainWindow;
        /// <summary>
        /// Compared with the current thread's id to answer InvokeRequired.
        /// </summary>
        private int uiThreadId;
        /// <summary>
        /// Read by IsInaccessibleState on any caller thread while the UI thread sets it during a
        /// close of all windows.
        /// </summary>
        private volatile bool closingAll;
        private AlertInfo alert;

        /// <summary>
        /// Создаёт сервис. Поток, в котором создан сервис, считается потоком пользовательского
        /// интерфейса до вызова SetUiInternals.
        /// </summary>
        [InjectionConstructor]
        public WindowsManagerInternalService(WorkItem workItem)
        {
            this.workItem = workItem ?? throw new ArgumentNullException(nameof(workItem));
            // Provisional UI thread: the thread that creates the service, replaced when
            // SetUiInternals is called.
            uiThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        #region Threading

        public TaskScheduler UiScheduler
        {
            get { return uiScheduler; }
        }

        public int UiThreadId
        {
            get { return uiThreadId; }
        }

        public void SetUiInternals(TaskScheduler uiTaskScheduler, Form mainWindow)
        {
            this.uiScheduler = uiTaskScheduler ?? throw new ArgumentNullException(nameof(uiTaskScheduler));
            this.mainWindow = mainWindow ?? throw new ArgumentNullException(nameof(mainWindow));
            // SetUiInternals has to be called on the UI thread itself, because it records the
            // calling thread as the UI thread.
            uiThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public bool InvokeRequired
        {
            get { return Thread.CurrentThread.ManagedThreadId != uiThreadId; }
        }

        public void UiInvoke(Action action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            // On the UI thread the action runs inline, which keeps the scheduler path below from
            // blocking the thread it would need.
            if (!InvokeRequired)
            {
                action();
                return;
            }

            Form form = mainWindow;
            // The main form is used while it has a live handle. Invoke blocks until the action
            // finishes and passes its exception back to the caller.
            if (form != null && form.IsHandleCreated && !form.IsDisposed)
            {
                form.Invoke(action);
                return;
            }

            if (uiScheduler == null)
                throw new InvalidOperationException("Поток пользовательского интерфейса не определён: не вызван SetUiInternals.");

            // Before the form has a handle, or after it is disposed, the action is queued on the
            // UI scheduler and the caller waits. GetResult rethrows the action's own exception,
            // not an AggregateException.
            Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, uiScheduler).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Every failure is captured and returned instead of thrown, whether it comes from the
        /// handler or from marshalling the call to the UI thread.
        /// </summary>
        public bool TryInvokeInUiThread(Action<object> handler, object context, out Exception exception)
        {
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            Exception error = null;
            try
            {
                UiInvoke(() =>
                {
                    try
                    {
                        handler(context);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                });
            }
            catch (Exception ex)
            {
                error = ex;
            }
            exception = error;
            return error == null;
        }

        public void Start()
        {
            ModifyNavigationCommandsState();
        }

        #endregion

        #region Alert

        public AlertInfo Alert
        {
            get { return alert; }
            set
            {
                alert = value;
                EventHandler handler = AlertChanged;
                if (handler == null) return;
                // The handler is copied before the null check, so the check and the call use the
                // same delegate. Handlers run on the UI thread whichever thread sets the alert.
                if (InvokeRequired)
                    UiInvoke(() => handler(this, EventArgs.Empty));
                else
                    handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler AlertChanged;

        #endregion

        #region Per-subsystem operations (IWindowsManagerInternalService)

        /// <summary>
        /// The answer is the same for every subsystem: windows are refused while all windows are
        /// being closed, or while the main form is disposed or disposing.
        /// </summary>
        public bool IsInaccessibleState(Guid internalSubsystemId)
        {
            Form form = mainWindow;
            return closingAll || (form != null && (form.IsDisposed || form.Disposing));
        }

        public TSmartPart AddNewSmartPart<TSmartPart>(Guid internalSubsystemId, WorkItem workItem, string smartPartId, object[] parameters)
        {
            return (TSmartPart)AddNewSmartPart(internalSubsystemId, workItem, typeof(TSmartPart), smartPartId, parameters);
        }

        public object AddNewSmartPart(Guid internalSubsystemId, WorkItem workItem, Type smartPartType, string smartPartId, object[] parameters)
        {
            if (workItem == null) throw new ArgumentNullException(nameof(workItem));
            if (smartPartType == null) throw new ArgumentNullException(nameof(smartPartType));
            if (IsInaccessibleState(internalSubsystemId))
                throw new InvalidOperationException("Создание окон в текущем состоянии Клиента мультиподсистем запрещено.");

            object smartPart = null;
            UiInvoke(() =>
            {
                // The smart part is created by its constructor with the given parameters and then
                // added to the work item, which builds it up (injections, command handlers).
                smartPart = Activator.CreateInstance(smartPartType, parameters ?? new object[0]);
                workItem.SmartParts.Add(smartPart, smartPartId);
            });
            // Exceptions from the constructor or from the work item reach the caller through
            // UiInvoke; on success the built-up smart part is returned.
            return smartPart;
        }

        public bool TryGetActive(Guid internalSubsystemId, out Guid smartPartId)
        {
            smartPartId = Guid.Empty;
            WindowInfo active = windows.ActiveWindow;
            // A window counts as this subsystem's active window only if it is the globally active
            // window and belongs to the subsystem, so another subsystem's active window gives
            // false.
            if (active == null || active.IsDisposed || active.SubsystemId != internalSubsystemId) return false;
            smartPartId = active.Id;
            return true;
        }

        public bool TryGetActive(Guid internalSubsystemId, out object smartPart)
        {
            smartPart = null;
            WindowInfo active = windows.ActiveWindow;
            if (active == null || active.IsDisposed || active.SubsystemId != internalSubsystemId) return false;
            smartPart = active.SmartPart;
            // Succeeds only while the window still holds its smart part.
            return smartPart != null;
        }

        public bool TryGetSmartPartId(Guid internalSubsystemId, object smartPart, out Guid smartPartId)
        {
            smartPartId = Guid.Empty;
            if (smartPart == null) return false;
            // Owner check: a smart part that belongs to another subsystem is reported as not
            // found.
            if (!windows.TryGetWindow(smartPart, out WindowInfo window) || window.SubsystemId != internalSubsystemId) return false;
            smartPartId = window.Id;
            return true;
        }

        public bool TryGetSmartPart(Guid internalSubsystemId, Guid smartPartId, out object smartPart)
        {
            smartPart = null;
            if (!TryGetOwnWindow(internalSubsystemId, smartPartId, out WindowInfo window)) return false;
            smartPart = window.SmartPart;
            return smartPart != null;
        }

        public bool Contains(Guid internalSubsystemId, Guid smartPartid)
        {
            return TryGetOwnWindow(internalSubsystemId, smartPartid, out _);
        }

        public bool TryCloseActive(Guid internalSubsystemId)
        {
            return TryCloseActive(internalSubsystemId, DefaultCloseContext(), Guid.Empty);
        }

        public bool TryCloseActive(Guid internalSubsystemId, WindowCloseContextBase closeContext)
        {
            return TryCloseActive(internalSubsystemId, closeContext, Guid.Empty);
        }

        /// <summary>
        /// The shorter overloads pass a default close context (this window, unknown originator) and
        /// Guid.Empty, which means no preferred next window.
        /// </summary>
        public bool TryCloseActive(Guid internalSubsystemId, WindowCloseContextBase closeContext, Guid nextActiveSmartPatId)
        {
            if (!TryGetActive(internalSubsystemId, out Guid activeId)) return false;
            return TryClose(internalSubsystemId, activeId, closeContext, nextActiveSmartPatId);
        }

        public bool TryClose(Guid internalSubsystemId, Guid smartPartId)
        {
            return TryClose(internalSubsystemId, smartPartId, DefaultCloseContext(), Guid.Empty);
        }

        public bool TryClose(Guid internalSubsystemId, Guid smartPartId, WindowCloseContextBase closeContext)
        {
            return TryClose(internalSubsystemId, smartPartId, closeContext, Guid.Empty);
        }

        public bool TryClose(Guid internalSubsystemId, Guid smartPartId, WindowCloseContextBase closeContext, Guid nextActiveSmartPartId)
        {
            if (!TryGetOwnWindow(internalSubsystemId, smartPartId, out WindowInfo window)) return false;
            return TryCloseWindow(window, closeContext, nextActiveSmartPartId);
        }

        public bool HasChildren(Guid internalSubsystemId, Guid smartPartId)
        {
            if (!TryGetOwnWindow(internalSubsystemId, smartPartId, out WindowInfo window)) return false;
            return window.Nodes.Count > 0;
        }

        public bool TryActivate(Guid internalSubsystemId, Guid smartPartId)
        {
            if (!TryGetOwnWindow(internalSubsystemId, smartPartId, out WindowInfo window)) return false;
            ActivateWindow(window);
            return true;
        }

        public bool TryActivate(Guid internalSubsystemId, NavigationDirection navigateDirection, out Guid activeWindowId)
        {
            activeWindowId = Guid.Empty;
            // Direction navigation ignores the subsystem id: whichever window lies in that
            // direction is activated, whoever owns it.
            if (!windows.TryGetWindow(navigateDirection, out WindowInfo window)) return false;
            ActivateWindow(window);
            activeWindowId = window.Id;
            return true;
        }

        public IUcWindowInfo Show(Guid internalSubsystemId, PresentationContext presentationContext, WorkItem workItem, object smartPart)
        {
            return Show(internalSubsystemId, presentationContext, workItem, smartPart, null);
        }

        public IUcWindowInfo Show(Guid internalSubsystemId, PresentationContext presentationContext, WorkItem workItem, object smartPart, string workspaceName)
        {
            if (presentationContext == null) throw new ArgumentNullException(nameof(presentationContext));
            if (workItem == null) throw new ArgumentNullException(nameof(workItem));
            if (smartPart == null) throw new ArgumentNullException(nameof(smartPart));
            if (IsInaccessibleState(internalSubsystemId))
                throw new InvalidOperationException("Создание окон в текущем состоянии Клиента мультиподсистем запрещено.");

            // The caller's thread is kept in the window info; the show itself always runs on the UI
            // thread, because the workspaces are controls.
            var ucWindowInfo = new UcWindowInfo(this, Thread.CurrentThread, workItem, smartPart)
            {
                Id = presentationContext.Id,
                PresentationContext = presentationContext,
                State = UcWindowInfoState.Created
            };
            // Exceptions from ShowInternal, including a failed workspace show, reach the caller
            // through UiInvoke.
            UiInvoke(() => ShowInternal(internalSubsystemId, ucWindowInfo, workspaceName));
            return ucWindowInfo;
        }

        #endregion

        #region Windows tree (IWindowsTreeService)

        public int TopWindowMaxCount
        {
            get { return windows.TopTenMaxCount; }
        }

        /// <summary>
        /// Collects every root's subtree depth-first, then sorts all windows by load time. Example:
        /// root A loaded first, root B second and A's child C third give A, B, C.
        /// </summary>
        public IList<IWindowInfo> GetWindows()
        {
            var result = new List<IWindowInfo>();
            foreach (IWindowInfo root in windows.GetRootWindows())
                CollectWindows(root, result);
            return result.OrderBy(w => w.LoadTime).ToList();
        }

        public IList<IWindowInfo> GetTopWindows(int count)
        {
            return windows.GetTopWindows(count);
        }

        public SubsystemInstanceInfoContext GetSubsystemInfo(IWindowInfo window)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));
            return window.SubsystemInfo;
        }

        public ISubsystemInstanceProvider GetSubsystem(IWindowInfo window)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));
            // Returns null when the subsystem manager has no info for the window's internal
            // subsystem id. The cast requires a window created by this manager.
            PrivateSubsystemInstanceInfo info = SubsystemManager.GetInfo(((WindowInfo)window).SubsystemId);
            return info == null ? null : info.Provider;
        }

        public bool HasActiveWindow
        {
            get { return windows.ActiveWindow != null; }
        }

        public IWindowInfo GetActiveWindow()
        {
            return windows.ActiveWindow;
        }

        public bool TryGetActiveWindow(out IWindowInfo window)
        {
            window = windows.ActiveWindow;
            return window != null;
        }

        public void SetActiveWindow(IWindowInfo window)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));
            var windowInfo = (WindowInfo)window;
            // Closing or disposed windows are never made active, so activation during a close
            // cannot land on the window being closed.
            if (windowInfo.IsDisposed || windowInfo.Closing) return;

            WindowInfo previous = windows.ActiveWindow;
            // Activating the window that is already active publishes nothing and leaves the
            // commands as they are.
            if (previous == windowInfo) return;

            // Order: deactivate the previous window, switch the active slot, tell the navigation
            // and visual-state services, publish the activation, then refresh the commands.
            if (previous != null && !previous.IsDisposed)
                PublishSafe(() => Publicator.OnDeactivate(previous));

            windows.ActiveWindow = windowInfo;

            // The navigation and visual-state services are optional; a missing one is skipped.
            var navigation = workItem.Services.Get<ISubsystemNavigationInternalService>(false);
            if (navigation != null)
                navigation.TrySetActiveSubsystem(windowInfo.SubsystemId, out _);

            var visualState = workItem.Services.Get<IUcVisualStateInternalService>(false);
            if (visualState != null)
                visualState.SetActivePresentationContext(windowInfo.SubsystemInfo.PresentationContext, windowInfo.Context);

            // Published after the switch, so activate handlers already see this window as the
            // active one.
            PublishSafe(() => Publicator.OnActivate(windowInfo));
            ModifyNavigationCommandsState();
        }

        public IWindowInfo GetWindow(Guid id)
        {
            return windows.GetWindow(id);
        }

        public IWindowInfo GetWindow(object smartPart)
        {
            return windows.GetWindow(smartPart);
        }

        /// <summary>
        /// Throws when there is no window in that direction; the TryGetWindow overloads report
        /// false instead.
        /// </summary>
        public IWindowInfo GetWindow(NavigationDirection navigateDirection)
        {
            if (!windows.TryGetWindow(navigateDirection, out WindowInfo window))
                throw new InvalidOperationException($"Окно в направлении [{navigateDirection}] не найдено.");
            return window;
        }

        public IWindowInfo GetWindow(IWindowInfo awayFrom, NavigationDirection navigateDirection)
        {
            // awayFrom has to be a window of this manager, since any other IWindowInfo
            // implementation makes the cast throw.
            if (!windows.TryGetWindow((WindowInfo)awayFrom, navigateDirection, out WindowInfo window))
                throw new InvalidOperationException($"Окно в направлении [{navigateDirection}] не найдено.");
            return window;
        }

        public bool TryGetWindow(Guid id, out IWindowInfo window)
        {
            bool result = windows.TryGetWindow(id, out WindowInfo found);
            window = found;
            return result;
        }

        public bool TryGetWindow(object smartPart, out IWindowInfo window)
        {
            window = null;
            if (smartPart == null) return false;
            bool result = windows.TryGetWindow(smartPart, out WindowInfo found);
            window = found;
            return result;
        }

        public bool TryGetWindow(NavigationDirection navigateDirection, out IWindowInfo window)
        {
            bool result = windows.TryGetWindow(navigateDirection, out WindowInfo found);
            window = found;
            return result;
        }

        public bool TryGetWindow(IWindowInfo awayFrom, NavigationDirection navigateDirection, out IWindowInfo window)
        {
            bool result = windows.TryGetWindow((WindowInfo)awayFrom, navigateDirection, out WindowInfo found);
            window = found;
            return result;
        }

        public Guid CreateIntersystemParentWindowTicketId(Guid windowId, NavigationNodePublishInfo info)
        {
            return windows.GetWindow(windowId).AddNavigationNodePublishInfo(info);
        }

        public void ActivateWindow(IWindowInfo window)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));
            // Runs on the UI thread, because workspaces are controls.
            UiInvoke(() =>
            {
                var windowInfo = (WindowInfo)window;
                if (windowInfo.IsDisposed) return;

                // Bringing the pane forward lets the workspace raise its own activation; the
                // window is then made active here as well, in case the workspace did not.
                IWorkspace workspace = GetWorkspace(windowInfo.WorkspaceName);
                object smartPart = windowInfo.SmartPart;
                if (workspace != null && smartPart != null)
                {
                    try
                    {
                        workspace.Activate(smartPart);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("WindowsManagerInternalService.ActivateWindow: " + ex.Message, "TaskWindowWorkspace");
                    }
                }
                // Checked again because handlers run inside workspace.Activate and may have closed
                // the window.
                if (!windowInfo.IsDisposed)
                    SetActiveWindow(windowInfo);
            });
        }

        public void ActivateWindow(NavigationDirection navigateDirection)
        {
            if (windows.TryGetWindow(navigateDirection, out WindowInfo window))
                ActivateWindow(window);
        }

        public void DeactivateWindow(IWindowInfo window)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));
            var windowInfo = (WindowInfo)window;
            // Only the active window can be deactivated; for any other window this does nothing.
            if (windows.ActiveWindow != windowInfo) return;

            // Deactivation is published while the window is still active. Then the slot is
            // cleared, and the visual state keeps the subsystem's presentation context with no
            // window.
            PublishSafe(() => Publicator.OnDeactivate(windowInfo));
            windows.ActiveWindow = null;

            var visualState = workItem.Services.Get<IUcVisualStateInternalService>(false);
            if (visualState != null)
                visualState.SetActivePresentationContext(windowInfo.SubsystemInfo.PresentationContext, null);
            ModifyNavigationCommandsState();
        }

        public bool TryCloseWindow(IWindowInfo window, WindowCloseContextBase closeContext)
        {
            return TryCloseWindow(window, closeContext, Guid.Empty);
        }

        public bool TryCloseWindow(IWindowInfo window, WindowCloseContextBase closeContext, Guid nextActiveSmartPatId)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));
            if (closeContext == null) throw new ArgumentNullException(nameof(closeContext));
            bool result = false;
            // The result is taken from the UI-thread call. It is false when the window was already
            // closing, or when it or a child refused to close.
            UiInvoke(() => result = CloseWindowInternal((WindowInfo)window, closeContext, nextActiveSmartPatId));
            return result;
        }

        public bool TryCloseWindows(WindowCloseMode mode, WindowCloseReason reason, WindowCloseOriginator originator, string advancedReason, string advancedOriginator, string closeMessage)
        {
            bool result = true;
            UiInvoke(() =>
            {
                // Set first, so new windows are refused and each close skips next-window
                // activation while the roots close.
                closingAll = true;
                try
                {
                    // Every root closes its own subtree. One refusal does not stop the others,
                    // so everything that can close is closed; the answer is whether all did.
                    foreach (IWindowInfo root in windows.GetRootWindows())
                    {
                        var closeContext = new WindowCloseContextBase(mode, reason, originator, advancedReason, advancedOriginator, closeMessage);
                        if (!CloseWindowInternal((WindowInfo)root, closeContext, Guid.Empty))
                            result = false;
                    }
                }
                finally
                {
                    // Only a completed close of every window keeps the manager closed for new windows.
                    closingAll = result;
                }
            });
            return result;
        }

        public bool TryCloseWindows(IWindowGroupService windowGroup, WindowCloseMode mode, WindowCloseReason reason, WindowCloseOriginator originator, string advancedReason, string advancedOriginator, string closeMessage)
        {
            if (windowGroup == null) throw new ArgumentNullException(nameof(windowGroup));
            bool result = true;
            UiInvoke(() =>
            {
                foreach (IUcWindowInfo groupWindow in windowGroup.Windows)
                {
                    // Windows already closed, and ids the tree no longer holds, are skipped and
                    // not counted as failures.
                    if (groupWindow.IsClosed) continue;
                    if (!windows.TryGetWindow(groupWindow.Id, out WindowInfo window)) continue;
                    var closeContext = new WindowCloseContextBase(mode, reason, originator, advancedReason, advancedOriginator, closeMessage);
                    if (!CloseWindowInternal(window, closeContext, Guid.Empty))
                        result = false;
                }
            });
            return result;
        }

        public void ModifyNavigationCommandsState()
        {
            var commandService = workItem.Services.Get<IUcCommandService>(false);
            if (commandService == null) return;

            // Commands are set on the root work item, or on this one when it has no root.
            WorkItem root = workItem.RootWorkItem ?? workItem;
            // Each command is enabled exactly when the collection has a window in its direction.
            commandService.SetCommandEnabled(root, NavigationBackCommand, windows.TryGetWindow(NavigationDirection.Previos, out _));
            commandService.SetCommandEnabled(root, NavigationForwardCommand, windows.TryGetWindow(NavigationDirection.Next, out _));
            commandService.SetCommandEnabled(root, NavigationUpCommand, windows.TryGetWindow(NavigationDirection.Parent, out _));
        }

        #endregion

        #region Show and close

        /// <summary>
        /// Runs on the UI thread. The info's state moves through Created, Initializing, Registered,
        /// Showing and Showed. A failed workspace show undoes the registration and marks the info
        /// closed before rethrowing.
        /// </summary>
        private void ShowInternal(Guid internalSubsystemId, UcWindowInfo ucWindowInfo, string workspaceName)
        {
            PresentationContext presentationContext = ucWindowInfo.PresentationContext;
            PrivateSubsystemInstanceInfo subsystem = SubsystemManager.GetInfo(internalSubsystemId);
            if (subsystem == null)
                throw new ArgumentException($"Подсистема с идентификатором [{internalSubsystemId}] не зарегистрирована.", nameof(internalSubsystemId));

            // A modal context defaults to the window workspace and any other context to the task
            // workspace; a given workspace name overrides both. Example: a modal context with a
            // null name gives WindowWorkspace.
            bool modal = ModalWindowPresentationContextHelper.IsModalWindowPresentationContext(presentationContext);
            ucWindowInfo.PublicSubsystemId = subsystem.PublicId;
            ucWindowInfo.WorkspaceName = string.IsNullOrEmpty(workspaceName)
                ? (modal ? ModalWindowWorkspaceName : TaskWindowWorkspaceName)
                : workspaceName;
            ucWindowInfo.State = UcWindowInfoState.Initializing;

            IWorkspace workspace = GetWorkspace(ucWindowInfo.WorkspaceName);
            if (workspace == null)
                throw new UcWindowUnhandledException(presentationContext.Id, ucWindowInfo.WorkItemId, presentationContext.WindowTitle,
                    ucWindowInfo.PublicSubsystemId, ucWindowInfo.WorkspaceName, "ExceptionEventName: UnifiedClient.WindowShow",
                    $"Рабочая область [{ucWindowInfo.WorkspaceName}] не зарегистрирована.");

            // The window is registered before the workspace sees the smart part, because the
            // workspace looks the window up while it creates the pane.
            var callerConstructor = new WindowCommandCallerConstructor();
            WindowInfo window = windows.Add(ucWindowInfo, internalSubsystemId, subsystem.Info, callerConstructor, Publicator);
            callerConstructor.AttachToWindow(window);
            // The window's ribbon set is shown and hidden by the visualization manager as the window is activated.
            workItem.Services.Get<IVesManagerInternalService>(false)?.AddSet(internalSubsystemId, window.UiVisualization);
            window.CanHasChilds = true;
            ucWindowInfo.State = UcWindowInfoState.Registered;

            var lifecycle = workItem.Services.Get<IWindowLifecycleService>(false);
            // The lifecycle service is optional. OnLoading runs before the workspace sees the
            // smart part.
            lifecycle?.OnLoading(ucWindowInfo);

            ucWindowInfo.State = UcWindowInfoState.Showing;
            ISmartPartInfo smartPartInfo = presentationContext;
            // Only a modal window in the window workspace gets window smart part info filled from
            // its context. A modal window shown in another named workspace uses the presentation
            // context as it is.
            if (modal && ModalWindowWorkspaceName.Equals(ucWindowInfo.WorkspaceName))
            {
                var windowSmartPartInfo = new WindowSmartPartInfo();
                ModalWindowPresentationContextHelper.FillWindowSmartPartInfo(presentationContext, windowSmartPartInfo);
                smartPartInfo = windowSmartPartInfo;
            }

            try
            {
                workspace.Show(ucWindowInfo.SmartPart, smartPartInfo);
            }
            catch (Exception ex)
            {
                // A window the workspace could not show is taken out of the tree again, so a failed
                // show leaves no half-registered window behind.
                ucWindowInfo.AddShowError(ex);
                ucWindowInfo.ShowResult = false;
                RemoveWindow(window);
                ucWindowInfo.MarkClosed(null, true);
                ModifyNavigationCommandsState();
                throw;
            }

            if (window.IsDisposed)
            {
                // A modal window is shown by a blocking call and may already be closed here.
                return;
            }

            // Load is published only for a window still open after the show. A handler failure is
            // traced and the show continues.
            PublishSafe(() => Publicator.OnLoad(window));
            ucWindowInfo.IsLoaded = true;
            ucWindowInfo.ShowResult = true;
            ucWindowInfo.State = UcWindowInfoState.Showed;
            lifecycle?.OnLoaded(ucWindowInfo);

            SendAutomationEvent(window, true);

            // Activation comes after OnLoad and OnLoaded, so the window is fully loaded before
            // activate handlers run.
            ActivateWindow(window);

            if (modal && !window.IsDisposed)
            {
                // The modal window has returned from its dialog loop: it is closed by now.
                CloseWindowInternal(window, new WindowCloseContextBase(WindowCloseMode.Force, WindowCloseReason.CloseThisWindow,
                    WindowCloseOriginator.User, string.Empty, string.Empty, string.Empty), Guid.Empty);
            }
        }

        /// <summary>
        /// Returns true when the window is closed now or was already disposed. Returns false when
        /// it is already closing (a re-entrant call), or when a child or handler refused without
        /// Force.
        /// </summary>
        private bool CloseWindowInternal(WindowInfo window, WindowCloseContextBase closeContext, Guid nextActiveSmartPartId)
        {
            if (window.IsDisposed) return true;
            if (window.Closing) return false;

            // Force ignores refusals by children and handlers, as well as handler failures.
            bool force = closeContext.PrimaryCloseMode == WindowCloseMode.Force;
            UcWindowInfo ucWindowInfo = window.UcWindowInfo;
            UcWindowInfoState stateBefore = ucWindowInfo.State;

            // Marked as closing before its children close, so a re-entrant close of this window
            // returns false and SetActiveWindow will not select it.
            window.Closing = true;
            window.Context.WindowIsClosing = true;
            ucWindowInfo.State = UcWindowInfoState.Closing;

            // Children close before their parent; the first child that refuses keeps the parent
            // (and the remaining children) open.
            foreach (IWindowInfo child in window.Nodes)
            {
                // Children get Guid.Empty because the preferred next window applies only to the
                // window asked to close. Children closed before a refusal stay closed, and only
                // this window's closing marks are undone.
                if (!CloseWindowInternal((WindowInfo)child, closeContext, Guid.Empty) && !force)
                {
                    CancelClose(window, ucWindowInfo, stateBefore);
                    return false;
                }
            }

            var cancelArgs = new CancelEventArgs();
            // A handler that throws counts as a refusal unless the mode is Force.
            if (!PublishSafe(() => Publicator.OnBeforeClosing(window, closeContext, cancelArgs)) && !force)
                cancelArgs.Cancel = true;
            if (cancelArgs.Cancel && !force)
            {
                CancelClose(window, ucWindowInfo, stateBefore);
                return false;
            }

            // Closing handlers get the same cancel args as BeforeClosing. Under Force, a Cancel
            // set by either event is ignored.
            if (!PublishSafe(() => Publicator.OnClosing(window, closeContext, cancelArgs)) && !force)
                cancelArgs.Cancel = true;
            if (cancelArgs.Cancel && !force)
            {
                CancelClose(window, ucWindowInfo, stateBefore);
                return false;
            }

            // From here on the window is closed whatever its handlers do.
            Guid windowId = window.Id;
            // Parent, active flag, smart part, workspace and subscribers are captured now, because
            // removal below detaches the window from the tree.
            WindowInfo parent = window.Parent;
            bool wasActive = windows.ActiveWindow == window;
            object smartPart = window.SmartPart;
            IWorkspace workspace = GetWorkspace(window.WorkspaceName);
            // Copied to a list so OnUnload can still reach the subscribers after the window has
            // been removed.
            List<IWindowEventsSubscriber> subscribers = Publicator.GetSubscribers(window).ToList();

            // An active window is deactivated and the active slot is cleared before Closed is
            // published.
            if (wasActive)
            {
                PublishSafe(() => Publicator.OnDeactivate(window));
                windows.ActiveWindow = null;
            }

            PublishSafe(() => Publicator.OnClosed(window, closeContext));
            // The parent learns of the child's close only if the parent is still open.
            if (parent != null && !parent.IsDisposed)
                PublishSafe(() => Publicator.OnChildClosed(parent, window, closeContext));

            var lifecycle = workItem.Services.Get<IWindowLifecycleService>(false);
            lifecycle?.OnUnloading(ucWindowInfo);

            SendAutomationEvent(window, false);
            // Removed from the tree before the workspace closes the pane, so anything raised by
            // closing the pane no longer finds this window.
            RemoveWindow(window);

            if (workspace != null && smartPart != null)
            {
                try
                {
                    workspace.Close(smartPart);
                }
                catch (Exception ex)
                {
                    // The pane may already be gone when the user closed it with its own button.
                    Trace.WriteLine("WindowsManagerInternalService.Close: " + ex.Message, "TaskWindowWorkspace");
                }
            }

            PublishSafe(() => Publicator.OnUnload(windowId, subscribers));
            lifecycle?.OnUnloaded(ucWindowInfo);
            ucWindowInfo.MarkClosed(closeContext, false);

            // During a close of all windows no next window is activated, since the remaining
            // windows are being closed too.
            if (!closingAll)
                ActivateNextWindow(wasActive, nextActiveSmartPartId, parent);
            ModifyNavigationCommandsState();
            return true;
        }

        /// <summary>
        /// Puts the window back into the open state: clears both closing marks, resets the info's
        /// close state and restores the state it had before the close began.
        /// </summary>
        private static void CancelClose(WindowInfo window, UcWindowInfo ucWindowInfo, UcWindowInfoState stateBefore)
        {
            window.Closing = false;
            window.Context.WindowIsClosing = false;
            ucWindowInfo.ResetCloseWindowState();
            ucWindowInfo.State = stateBefore;
        }

        /// <summary>
        /// Choice order: the named next window if it still exists, even when the closed window was
        /// not active. Otherwise, only for a closed active window: its parent if still open, then
        /// the last window in history. With none left, the visual state is cleared. Example:
        /// closing the active child of open window P with no named window activates P.
        /// </summary>
        private void ActivateNextWindow(bool closedWasActive, Guid nextActiveSmartPartId, WindowInfo parent)
        {
            if (nextActiveSmartPartId != Guid.Empty && windows.TryGetWindow(nextActiveSmartPartId, out WindowInfo next))
            {
                ActivateWindow(next);
                return;
            }
            if (!closedWasActive) return;

            if (parent != null && !parent.IsDisposed)
            {
                ActivateWindow(parent);
                return;
            }
            if (windows.TryGetWindow(NavigationDirection.Last, out WindowInfo last))
            {
                ActivateWindow(last);
                return;
            }

            var visualState = workItem.Services.Get<IUcVisualStateInternalService>(false);
            if (visualState != null)
                visualState.SetActivePresentationContext(null, null);
        }

        private void RemoveWindow(WindowInfo window)
        {
            // The Monitor lock is reentrant, so the recursive calls for the children take it again
            // on the same thread.
            lock (syncRoot)
            {
                // Any children left (a forced close of a broken subtree) are removed first, since
                // the collection refuses to remove a window that still has children.
                foreach (IWindowInfo child in window.Nodes)
                    RemoveWindow((WindowInfo)child);
                // The window's ribbon set is dropped together with the window, matching the AddSet
                // call made in ShowInternal.
                workItem.Services.Get<IVesManagerInternalService>(false)?.RemoveSet(window.SubsystemId, window.UiVisualization);
                windows.Remove(window);
            }
        }

        #endregion

        #region Helpers

        private ISubsystemManagerService SubsystemManager
        {
            // Requested with ensureExists set to true, so a missing subsystem manager service
            // throws instead of returning null.
            get { return workItem.Services.Get<ISubsystemManagerService>(true); }
        }

        private IWindowEventsPublicatorInternal Publicator
        {
            get
            {
                // Created on first use with the required instrumentation and exception handling
                // services. The second check inside the lock makes concurrent first calls create a
                // single publicator.
                if (eventsPublicator == null)
                {
                    lock (syncRoot)
                    {
                        if (eventsPublicator == null)
                            eventsPublicator = new WindowEventsPublicatorBase(
                                workItem.Services.Get<IInstrumentationService>(true),
                                workItem.Services.Get<IExceptionHandlingService>(true));
                    }
                }
                return eventsPublicator;
            }
        }

        private IWorkspace GetWorkspace(string workspaceName)
        {
            // An empty name gives no workspace. ShowInternal treats that as an error; activation
            // and close just skip the workspace.
            if (string.IsNullOrEmpty(workspaceName)) return null;
            WorkItem root = workItem.RootWorkItem ?? workItem;
            // Workspaces are looked up on the root work item, or on this one when it has no root.
            return root.Workspaces[workspaceName];
        }

        private bool TryGetOwnWindow(Guid internalSubsystemId, Guid smartPartId, out WindowInfo window)
        {
            // Finds the window by id and rejects it when another subsystem owns it, so a subsystem
            // cannot reach another subsystem's windows by id.
            if (!windows.TryGetWindow(smartPartId, out window)) return false;
            if (window.SubsystemId == internalSubsystemId) return true;
            window = null;
            return false;
        }

        private static void CollectWindows(IWindowInfo window, List<IWindowInfo> result)
        {
            result.Add(window);
            foreach (IWindowInfo child in window.Nodes)
                CollectWindows(child, result);
        }

        private static WindowCloseContextBase DefaultCloseContext()
        {
            return new WindowCloseContextBase(WindowCloseReason.CloseThisWindow, WindowCloseOriginator.Unknown);
        }

        /// <summary>
        /// The publicator has already recorded a handler error in the window info and passed it
        /// through exception handling; the manager carries on and reports the failure as false.
        /// </summary>
        private static bool PublishSafe(Action publish)
        {
            try
            {
                publish();
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("WindowsManagerInternalService: window event handler failed: " + ex.Message, "TaskWindowWorkspace");
                return false;
            }
        }

        private void SendAutomationEvent(WindowInfo window, bool opened)
        {
            try
            {
                Form form = mainWindow;
                // No event is raised before the main form has a handle; the form's handle serves
                // as the host window.
                if (form == null || !form.IsHandleCreated) return;
                RaiseAutomationEvent(window, form.Handle, opened);
            }
            catch (Exception ex)
            {
                // UI Automation is absent on some platforms (its assemblies fail to load there);
                // the windows work without it.
                Trace.WriteLine("WindowsManagerInternalService: UI Automation event skipped: " + ex.Message, "TaskWindowWorkspace");
            }
        }

        /// <summary>
        /// Kept apart from SendAutomationEvent so that a missing UI Automation assembly fails when
        /// this method is compiled, inside the caller's try block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RaiseAutomationEvent(WindowInfo window, IntPtr hostWindowHandle, bool opened)
        {
            var element = window.GetUiAutomationElement(hostWindowHandle);
            if (opened)
                element.SendOpenedEvent();
            else
                element.SendClosedEvent();
        }

        #endregion
    }
}
