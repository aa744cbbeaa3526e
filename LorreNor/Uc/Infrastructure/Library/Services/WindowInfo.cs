/*
 * Holds the registration state of one UC window: the data and presentation context handed over by
 * the subsystem, its parent and child windows, the attached shell pane, the intersystem navigation
 * tickets and the policies that apply to it. WindowInfoCollection.Add builds instances and passes
 * itself as owner. The constructor links the new window into its parent's child list, and the
 * collection calls DoOrphan and then Dispose when it removes the window. Most members call
 * GuardDisposed first, so reading a window after Dispose throws InvalidOperationException. The
 * smart part, its work item and the pane are held through WeakReference, so this object does not
 * keep them alive. A nested provider exposes the window to UI Automation clients and raises opened
 * and closed notifications for them.
 */
using System;
using System.Runtime.InteropServices;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface;
using System.Collections.Generic;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.UiAutomation;
using AutomationEvent = LorreNor.Uc.UiAutomation.AutomationEvent;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Информация об окне.
    /// Данные о состоянии окна.
    /// </summary>
    internal class WindowInfo : IWindowInfo, IDisposable
    {
        /// <summary>
        /// Collection that registered this window; IsActive compares this window against its
        /// ActiveWindow. DoOrphan and Dispose set it to null.
        /// </summary>
        WindowInfoCollection owner;
        /// <summary>
        /// Internal subsystem id passed by the caller, kept apart from PublicSubsystemId, which is
        /// copied from ucWindowInfo.
        /// </summary>
        private readonly Guid subsystemId;
        /// <summary>
        /// Контейнер для политик относящихся к окну.
        /// </summary>
        readonly PolicyContainer windowPolicy;
        /// <summary>
        /// Информация о окне полученная от подсистемы UC.
        /// </summary>
        UcWindowInfo ucWindowInfo;
        /// <summary>Контекст презентации переданный системой UC.</summary>
        PresentationContext context;
        /// <summary>Контекст подсистемы породившей данное окно.</summary>
        SubsystemInstanceInfoContext subsystemInfo;
        /// <summary>Описание межсистемных переходов к этому окну.</summary>
        Dictionary<Guid, NavigationNodePublishInfo> intersystemWindowTicketDictionary;
        /// <summary>
        /// Parent window, or null for a root window. DoOrphan and Dispose clear it, while
        /// parentWindowId keeps the original id.
        /// </summary>
        WindowInfo parent;
        /// <summary>Признак разрешения создания дочерних окон для данного окна.</summary>
        bool canHasChilds;
        /// <summary>Список дочерних окон созданных для данного окна.</summary>
        List<WindowInfo> childs;
        /// <summary>
        /// Copied from ucWindowInfo at construction; the constructor rejects a null or empty name.
        /// </summary>
        string workspaceName;
        /// <summary>
        /// Parent's Id captured at construction, or Guid.Empty for a root window. AddChild checks
        /// it against the parent's Id, and the collection uses Guid.Empty to decide which windows
        /// are roots.
        /// </summary>
        readonly Guid parentWindowId;
        /// <summary>
        /// Local time (DateTime.Now) taken when this object was constructed.
        /// </summary>
        readonly DateTime loadTime;
        /// <summary>
        /// Weak references so a window record does not keep the smart part or its work item alive;
        /// SmartPart and WorkItem return null once the target has been collected.
        /// </summary>
        WeakReference smartPartReference;
        WeakReference smartPartWorkItemReference;
        /// <summary>
        /// Each window gets its own collection, named by a fresh random Guid string; Dispose
        /// disposes it.
        /// </summary>
        VisualizationControllerCollection uiVisualization;
        /// <summary>
        /// Owned by this window: Dispose disposes it.
        /// </summary>
        private ICommandCallerConstructor commandCallerConstructor;
        /// <summary>
        /// Паблишер событий окна.
        /// </summary>
        private IWindowEventsPublicatorInternal eventsPublicator;
        /// <summary>
        /// Панель окна используемая оболочкой. WeakReference.
        /// </summary>
        private WeakReference pane;
        /// <summary>
        /// Идентификатор панели.
        /// </summary>
        private string paneId;
        /// <summary>
        /// Объект ui automation (для клиентских тестов). Инициализируется ленивой инициализацией.
        /// </summary>
        private object uiAutomationElement; // typed object: the element type needs UI Automation assemblies, absent on Mono

        /// <summary>
        /// Конструктор создаёт экземпляр класса описывающего окно.
        /// </summary>
        /// <param name="owner">Коллеция окон в которую добавляется текущее окно.</param>
        /// <param name="ucWindowInfo">Информация об окне полученная от подсистемы UC.</param>
        /// <param name="subsystemId">Id подсистемы породившей окно.</param>
        /// <param name="subsystemInfo">Контекст клиента породившего окно.</param>
        /// <param name="parent">Родительское окно.</param>
        public WindowInfo(WindowInfoCollection owner, UcWindowInfo ucWindowInfo, Guid subsystemId,
            SubsystemInstanceInfoContext subsystemInfo, WindowInfo parent, ICommandCallerConstructor commandCallerConstructor,
            IWindowEventsPublicatorInternal eventsPublicator)
        {
            IsDisposed = false;

            if (ucWindowInfo == null) throw new ArgumentNullException(nameof(ucWindowInfo));
            if (string.IsNullOrEmpty(ucWindowInfo.WorkspaceName))
                throw new ArgumentException("infoPack.WorkspaceName");

            windowPolicy = new PolicyContainer();

            this.ucWindowInfo = ucWindowInfo;
            // Starts with capacity 0 and grows on the first AddNavigationNodePublishInfo call.
            intersystemWindowTicketDictionary = new Dictionary<Guid, NavigationNodePublishInfo>(0);

            this.commandCallerConstructor = commandCallerConstructor ?? throw new ArgumentNullException(nameof(commandCallerConstructor));
            this.eventsPublicator = eventsPublicator ?? throw new ArgumentNullException(nameof(eventsPublicator));

            // A window without a presentation context is rejected, because Id and WindowTitle are
            // both read from the context.
            context = ucWindowInfo.PresentationContext ?? throw new ArgumentException("infoPack.PresentationContext");
            PublicSubsystemId = ucWindowInfo.PublicSubsystemId;

            this.subsystemId = subsystemId;
            this.subsystemInfo = subsystemInfo ?? throw new ArgumentNullException(nameof(subsystemInfo));
            workspaceName = ucWindowInfo.WorkspaceName;
            this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
            this.parent = parent;
            loadTime = DateTime.Now;
            // Context and the other fields must already be set at this point, because AddChild
            // reads this window's parentWindowId and Id and compares them with the parent's Id.
            if (this.parent != null)
            {
                // The id is assigned before AddChild, which throws unless it equals the parent's
                // Id. AddChild also throws if the parent has already been disposed.
                parentWindowId = parent.Id;
                this.parent.AddChild(this);
            } else
            {
                parentWindowId = Guid.Empty;
            }

            uiVisualization = new VisualizationControllerCollection(Guid.NewGuid().ToString());

            // The collection also uses the same smart part instance as the key of its smartParts
            // map.
            smartPartReference = new WeakReference(ucWindowInfo.SmartPart);
            smartPartWorkItemReference = new WeakReference(ucWindowInfo.WorkItem);

            childs = new List<WindowInfo>();
        }

        /// <summary>
        /// Throws once Dispose has run, so that using a disposed window fails with a clear message
        /// instead of touching the fields Dispose set to null.
        /// </summary>
        public void GuardDisposed()
        {
            if (IsDisposed) throw new InvalidOperationException("WindowInfo already Disposed.");
        }

        /// <summary>
        /// The window id is the presentation context Id, which the collection uses as its
        /// dictionary key.
        /// </summary>
        public Guid Id
        {
            get
            {
                GuardDisposed();
                return context.Id;
            }
        }

        /// <summary>Информация об окне, полученная от подсистемы UC.</summary>
        public UcWindowInfo UcWindowInfo
        {
            get
            {
                GuardDisposed();
                return ucWindowInfo;
            }
        }

        /// <summary>
        /// Возвращает политики применяемые к данному окну.
        /// </summary>
        public IPolicyContainer WindowPolicy
        {
            // Not guarded: the policy container is readonly and is not released by Dispose.
            get
            {
                return windowPolicy;
            }
        }

        /// <summary>
        /// Id подсистемы породившей текущее окно.
        /// </summary>
        internal Guid SubsystemId
        {
            get
            {
                GuardDisposed();
                return subsystemId;
            }
        }

        /// <summary>
        /// Публичный идентификатор подсистемы породившей данное окно.
        /// </summary>
        public Guid PublicSubsystemId { get; private set; }

        /// <summary>
        /// Объект синхронизации с UI потоком для данного окна.
        /// </summary>
        public object SynchronisationObject
        {
            get
            {
                GuardDisposed();
                return ucWindowInfo.SynchronisationObject;
            }
        }


        /// <summary>
        /// Контекст подсистемы породившей текущее окно.
        /// </summary>
        public SubsystemInstanceInfoContext SubsystemInfo
        {
            get
            {
                GuardDisposed();
                return subsystemInfo;
            }
        }

        /// <summary>Идентификатор родительского окна.</summary>
        public Guid ParentWindowId
        {
            get
            {
                GuardDisposed();
                return parentWindowId;
            }
        }

        /// <summary>Время открытия окна.</summary>
        public DateTime LoadTime
        {
            get
            {
                GuardDisposed();
                return loadTime;
            }
        }

        /// <summary>
        /// Контекст окна.
        /// </summary>
        public PresentationContext Context
        {
            get
            {
                GuardDisposed();
                return context;
            }
        }

        /// <summary>Родительское окно.</summary>
        public WindowInfo Parent
        {
            get
            {
                GuardDisposed();
                return parent;
            }
        }

        /// <summary>
        /// Параметры визуализации окна.
        /// </summary>
        public VisualizationControllerCollection UiVisualization
        {
            get
            {
                GuardDisposed();
                return uiVisualization;
            }
        }

        /// <summary>
        /// Owned by this window: Dispose disposes it and then clears the field.
        /// </summary>
        public ICommandCallerConstructor CommandCallerConstructor
        {
            get
            {
                GuardDisposed();
                return commandCallerConstructor;
            }
        }

        public IWindowEventsPublicatorInternal EventsPublicator
        {
            get
            {
                GuardDisposed();
                return eventsPublicator;
            }
        }

        /// <summary>
        /// Set by callers. While it is true, CanHasChilds reports false, so the collection refuses
        /// to register new children under this window.
        /// </summary>
        public bool Closing { get; set; }

        /// <summary>
        /// Accepts only a window whose recorded parentWindowId equals this window's Id; the child's
        /// constructor calls it. The list simply appends and does not check for duplicates.
        /// </summary>
        public void AddChild(WindowInfo window)
        {
            GuardDisposed();
            if (window.parentWindowId != Id) throw new InvalidOperationException(
                $"Ошибка регистрации окна [{window.Id}]. " +
                $"Идентификатор родительского окна [{window.parentWindowId}] не достоверен. " +
                $"В учетной информации идентификатор равен [{Id}].");
            childs.Add(window);
        }

        /// <summary>
        /// List.Remove ignores a window that is not in the list. The child's DoOrphan calls this
        /// method.
        /// </summary>
        public void RemoveChild(WindowInfo window)
        {
            GuardDisposed();
            childs.Remove(window);
        }

        /// <summary>
        /// A pane can be attached only once: a second call throws even when it passes the same
        /// arguments. Only a weak reference to the pane is kept.
        /// </summary>
        public void AttachPane(string pPaneId, object pPane)
        {
            if (pPaneId == null) throw new ArgumentNullException(nameof(pPaneId));
            if (pPane == null) throw new ArgumentNullException(nameof(pPane));
            GuardDisposed();
            if (paneId != null || pane != null) throw new InvalidOperationException("Pane already attached.");
            pane = new WeakReference(pPane);
            paneId = pPaneId;
        }

        /// <summary>
        /// Проверка панели на изменения с момента добавления панели.
        /// </summary>
        public void CheckPane(string pPaneId, object pPane)
        {
            if (pPaneId == null) throw new ArgumentNullException(nameof(pPaneId));
            if (pPane == null) throw new ArgumentNullException(nameof(pPane));
            GuardDisposed();
            // Before AttachPane there is nothing to compare against, so the check passes.
            if (pane == null || paneId == null) return;
            // Reference comparison. If the weakly held pane has been collected, Target is null and
            // this throws, because pPane is non-null.
            if (pane.Target != pPane) throw new InvalidOperationException("Pane was uncontrolled changed.");
            if (!Equals(paneId, pPaneId)) throw new InvalidOperationException("Pane Id was uncontrolled changed");
        }

        /// <summary>
        /// Each call issues a new random ticket mapped to the given publish info. When a child
        /// names this ticket as IntersystemParentWindowTicketId, the collection finds this window
        /// again through ContainsIntersystemTicketId.
        /// </summary>
        internal Guid AddNavigationNodePublishInfo(NavigationNodePublishInfo info)
        {
            if (info == null) throw new ArgumentNullException("info");
            GuardDisposed();
            var ticket = Guid.NewGuid();
            intersystemWindowTicketDictionary.Add(ticket, info);
            return ticket;
        }

        internal bool TryGetNavigationNodePublishInfo(Guid intersystemTicketId, out NavigationNodePublishInfo publishInfo)
        {
            GuardDisposed();
            return intersystemWindowTicketDictionary.TryGetValue(intersystemTicketId, out publishInfo);
        }

        internal bool ContainsIntersystemTicketId(Guid intersystemTicketId)
        {
            GuardDisposed();
            return intersystemWindowTicketDictionary.ContainsKey(intersystemTicketId);
        }

        /// <summary>
        /// Detaches this window from its parent and its owner before removal. It refuses while
        /// children remain, so the tree never holds a child whose parent has gone. parentWindowId
        /// is left unchanged.
        /// </summary>
        internal void DoOrphan()
        {
            GuardDisposed();
            if (childs != null && childs.Count > 0) throw new InvalidOperationException(
                    "У окна с именем [" + WindowTitle +
                    "] есть дочерние окна, они должны быть закры до разрушения окна.");

            if (parent != null) parent.RemoveChild(this);
            owner = null;
            parent = null;
        }

        /// <summary>
        /// Возвращает объект ui automation (для клиентских тестов). Инициализируется ленивой инициализацией.
        /// </summary>
        public WindowUiAutomationElement GetUiAutomationElement(nint hostWindowHandle)
        {
            // Created on the first call and cached, so later calls ignore hostWindowHandle and
            // return the first element. The first call reads WindowTitle, Id and SmartPart, so it
            // throws on a disposed window. The field is typed object, which is why the cast is
            // needed.
            return (WindowUiAutomationElement)(uiAutomationElement ?? (uiAutomationElement = new WindowUiAutomationElement(this, hostWindowHandle)));
        }

        internal string WorkspaceName
        {
            get
            {
                GuardDisposed();
                return workspaceName;
            }
        }

        internal object SmartPart
        {
            get
            {
                GuardDisposed();
                // Returns null once the smart part has been collected.
                if (smartPartReference.IsAlive)
                    return smartPartReference.Target;
                else return null;
            }
        }

        internal WorkItem WorkItem
        {
            get
            {
                GuardDisposed();
                if (smartPartWorkItemReference.IsAlive)
                    return ((WorkItem)smartPartWorkItemReference.Target);
                else return null;
            }
        }

        public string PaneId
        {
            get
            {
                GuardDisposed();
                return paneId;
            }
        }

        /// <summary>
        /// Returns null when no pane is attached, when the pane has been collected, or when the
        /// pane is not a TPane.
        /// </summary>
        public TPane GetPane<TPane>()
            where TPane : class
        {
            GuardDisposed();
            if (pane == null) return null;
            return pane.Target as TPane;
        }

        /// <summary>
        /// Заголовок окна.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                GuardDisposed();
                return context.WindowTitle;
            }
        }

        /// <summary>
        /// Определяет можно ли открывать подчиненые окна для данного окна.
        /// </summary>
        public bool CanHasChilds
        {
            get
            {
                GuardDisposed();
                // A closing window never accepts children, whatever canHasChilds holds.
                // canHasChilds starts false, so children are refused until the internal setter
                // enables them.
                return canHasChilds && !Closing;
            }
            internal set
            {
                GuardDisposed();
                canHasChilds = value;
            }
        }

        /// <summary>
        /// Определяет можно ли открыть навигацию от данного окна.
        /// </summary>
        public bool CanNavigate
        {
            get
            {
                GuardDisposed();
                return true;
            }
        }

        /// <summary>
        /// Определяет можно ли закрыть окно.
        /// </summary>
        /// <param name="message">Причина невозможности закрыть окно.</param>
        public bool CanClose(out string message)
        {
            GuardDisposed();
            // Closing is refused while any child is registered. Dispose and DoOrphan apply the
            // same rule by throwing.
            if (childs != null && childs.Count > 0)
            {
                message = "WindowInfo: HasChilds";
                return false;
            }
            message = string.Empty;
            return true;
        }

        /// <summary>
        /// Подчиненные окна.
        /// </summary>
        public IList<IWindowInfo> Nodes
        {
            get
            {
                GuardDisposed();
                // Returns a copy, so callers cannot change the child list through it.
                return new List<IWindowInfo>(childs);
            }
        }

        public bool IsActive
        {
            get
            {
                GuardDisposed();
                // Reference comparison with the owner's ActiveWindow, which takes the owner's
                // lock.
                return this == owner.ActiveWindow;
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Выполняет высвобождение неуправляемых ресурсов.
        /// </summary>
        public void Dispose()
        {
            // Checked before IsDisposed is set, so a refused call leaves the window intact and
            // still usable.
            if (childs != null && childs.Count > 0) throw new InvalidOperationException(
                    "У окна с именем [" + WindowTitle +
                    "] есть дочерние окна, они должны быть закрыты до разрушения окна.");
            // The window is marked disposed first, so every guarded member throws from here on.
            // The fields are then cleared, so the record no longer references its context, tree,
            // tickets or pane.
            IsDisposed = true;
            commandCallerConstructor.Dispose();
            context = null;
            subsystemInfo = null;
            intersystemWindowTicketDictionary.Clear();
            intersystemWindowTicketDictionary = null;
            parent = null;
            childs = null;
            owner = null;
            workspaceName = null;
            smartPartReference = null;
            smartPartWorkItemReference = null;

            uiVisualization.Dispose();
            uiVisualization = null;
            commandCallerConstructor.Dispose();
            commandCallerConstructor = null;
            eventsPublicator = null;
            ucWindowInfo = null;
            pane = null;
            paneId = null;
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// UI Automation provider that describes one window by its title, its id and, when
        /// available, its native handle. These values are copied at construction, so the provider
        /// does not read the WindowInfo afterwards.
        /// </summary>
        internal sealed class WindowUiAutomationElement : IRawElementProviderSimple
        {
            private readonly string windowTitle;
            private readonly IntPtr windowHandle;
            private readonly IntPtr hostWindowHandle;
            private readonly Guid windowId;


            public WindowUiAutomationElement(WindowInfo windowInfo, IntPtr hostWindowHandle)
            {
                windowTitle = windowInfo.WindowTitle;
                windowId = windowInfo.Id;
                // The handle is recorded only if the smart part is a WinForms Control whose handle
                // already exists. Otherwise it stays IntPtr.Zero and NativeWindowHandle is not
                // reported.
                var windowControl = windowInfo.SmartPart as Control;
                if (windowControl != null && windowControl.IsHandleCreated)
                    windowHandle = windowControl.Handle;
                this.hostWindowHandle = hostWindowHandle;
            }

            public void SendOpenedEvent()
            {
                // Events are raised only while some UI Automation client is listening.
                if (AutomationInteropProvider.ClientsAreListening)
                {
                    // Opening raises the notification first and then WindowOpened, and closing
                    // uses the reverse order. The notification text is the window id in N format
                    // (32 hex digits, no hyphens), then '|', then the escaped title.
                    UiAutomationInterop.RaiseNotificationEvent(this, AutomationNotificationKind.Other, AutomationNotificationProcessing.ImportantAll,
                        "Window.Opened", string.Format("{0:N}|{1}", windowId, Esc(windowTitle)));
                    UiAutomationInterop.RaiseEvent(this, AutomationEvent.Window_WindowOpened);
                }
            }

            public void SendClosedEvent()
            {
                if (AutomationInteropProvider.ClientsAreListening)
                {
                    UiAutomationInterop.RaiseEvent(this, AutomationEvent.Window_WindowClosed);
                    UiAutomationInterop.RaiseNotificationEvent(this, AutomationNotificationKind.Other, AutomationNotificationProcessing.ImportantAll,
                        "Window.Closed", string.Format("{0:N}|{1}", windowId, Esc(windowTitle)));
                }
            }

            private static string Esc(string stringToEscape)
            {
                // Escapes pipes in the title so that a '|' inside the title can be told apart from
                // the separator after the id; for example, A|B becomes A\|B.
                return stringToEscape.Replace("|", @"\|");
            }

            object IRawElementProviderSimple.GetPatternProvider(int patternId)
            {
                // Returns itself for the Invoke pattern id and for the InvokedEvent id; it reports
                // no other pattern.
                if (patternId == InvokePatternIdentifiers.InvokedEvent.Id) return this;
                if (patternId == InvokePatternIdentifiers.Pattern.Id) return this;

                return null;
            }

            object IRawElementProviderSimple.GetPropertyValue(int propertyId)
            {
                // Name and AutomationId both carry the window title, so clients can match the
                // window on either one; the control type is Window.
                if (propertyId == AutomationElementIdentifiers.NameProperty.Id) return windowTitle;
                if (propertyId == AutomationElementIdentifiers.ProcessIdProperty.Id) return IniasApplication.ProcessId;
                if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id) return ControlType.Window.Id;
                if (propertyId == AutomationElementIdentifiers.AutomationIdProperty.Id) return windowTitle;
                // The handle property is answered only when a handle was captured at construction.
                if (propertyId == AutomationElementIdentifiers.NativeWindowHandleProperty.Id
                    && windowHandle != IntPtr.Zero) return windowHandle;
                return null;
            }

            ProviderOptions IRawElementProviderSimple.ProviderOptions
            {
                get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
            }

            IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
            {
                get
                {
                    // The host provider comes from the given host window handle, so UI Automation
                    // places this element under that window.
                    return AutomationInteropProvider.HostProviderFromHandle(hostWindowHandle);
                }
            }
        }

    }
}
