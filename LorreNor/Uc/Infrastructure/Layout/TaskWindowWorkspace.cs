/*
 * A dock workspace that shows smart parts as tabbed panes and keeps each pane in step with the
 * windows tree service. Initialize is run by injection and must precede any showing, because every
 * override relies on the services it stores. Showing a part fills in a default group and title,
 * and creating the pane attaches it to its window entry. Activating a pane makes that window
 * active and refreshes visual state. The nested provider later copies window titles onto panes.
 * The Pin button is turned into a command that shows the windows tree, and the Close button is
 * routed through the tree service, which can refuse.
 */
using System;
using Infragistics.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Infragistics.Win.UltraWinDock;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Uc.Infrastructure.Interface.Services;
using System.Diagnostics;
using System.Drawing;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win.UltraWinToolbars;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using Microsoft.Practices.CompositeUI;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Layout
{
    internal class TaskWindowWorkspace : UltraDockWorkspace
    {
        private IUcCommandService commandService;
        private IUcResourceManagersService resourceManager;
        /// <summary>
        /// Resolved once in Initialize and executed each time a pane's Pin button is clicked.
        /// </summary>
        private CommandNode showWindowTree;
        /// <summary>
        /// Only ever incremented, so default titles keep counting up and numbers of closed panes
        /// are not reused.
        /// </summary>
        private int unnamedWindowCounter = 0;
        private TitleInfoUpdateProvider updateProvider;
        private IUcVisualStatePrivateService visualStateService;
        private IWindowsTreeService windowsTreeService;
        private WorkItem workItem;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Passes a null container to the base.
        /// </summary>
        public TaskWindowWorkspace()
            : base(null)
        {
        }

        public TaskWindowWorkspace(System.ComponentModel.IContainer container)
            : base(container)
        {
        }

        #region Injections

        /// <summary>
        /// Every service is stored before the command lookup and the provider registration, because
        /// both of those use the fields.
        /// </summary>
        [InjectionMethod]
        public void Initialize(
            WorkItem pWorkItem
            , IWindowsTreeService pWindowsTreeService
            , IUcResourceManagersService pResourceManager
            , IUcVisualStatePrivateService pVisualStateService
            , IUcCommandService pCommandService
        )
        {
            workItem = pWorkItem;
            windowsTreeService = pWindowsTreeService;
            resourceManager = pResourceManager;
            visualStateService = pVisualStateService;
            commandService = pCommandService;

            showWindowTree = commandService.GetCommandNode(
                workItem, "command: UnifiedClient.CAI.Interface.UcShowWindowsTreeWindow");

            // Registered in the root work item under the provider type's full name, so it takes
            // part in visual-state refreshes raised anywhere in the application.
            updateProvider = pWorkItem.RootWorkItem.Providers.AddNew<
                TitleInfoUpdateProvider, IUcVisualStateUpdateProvider>(
                    typeof(TitleInfoUpdateProvider).FullName);
            // Must follow registration, because Refresh calls through the view field, which stays
            // null until this call.
            updateProvider.SetView(this);

            base.UseDefaultContextMenus = false;
        }

        #endregion

        #region Overridden

        /// <summary>
        /// An explicit TaskImage wins. The image is loaded by name from a resource manager only
        /// when TaskImage is null and both names are non-empty. Sources that are not a
        /// PresentationContext keep whatever the base conversion produced.
        /// </summary>
        protected override UltraDockSmartPartInfo OnConvertFrom(ISmartPartInfo source)
        {
            UltraDockSmartPartInfo si = base.OnConvertFrom(source);
            PresentationContext pc = source as PresentationContext;
            if (pc != null)
            {
                si.Image = pc.TaskImage;

                if ((pc.TaskImage == null)
                    && !string.IsNullOrEmpty(pc.ResourceManagerName)
                    && !string.IsNullOrEmpty(pc.TaskImageName))
                {

                    si.Image = (System.Drawing.Image)resourceManager.Get(
                        pc.ResourceManagerName).GetObject(pc.TaskImageName);
                }
            }
            return si;
        }

        protected override void OnShow(Control smartPart, UltraDockSmartPartInfo smartPartInfo)
        {
            Trace.WriteLine("In OnShow. SmartPart: " + smartPart.Name, "TaskWindowWorkspace");
            try
            {
                // The control is created before any pane exists, and a failure here propagates
                // before the tree or the dock manager is touched.
                smartPart.CreateControl();
            }
            catch
            {
                throw;
            }
            // Defaults are filled in before the base call so that the pane it builds gets the
            // chosen group, style and title.
            SetDefaultSmartPartInfoFields(smartPartInfo);
            base.OnShow(smartPart, smartPartInfo);
            Activate(smartPart);
        }

        protected override void OnApplySmartPartInfo(Control smartPart, UltraDockSmartPartInfo smartPartInfo)
        {
            Trace.WriteLine("In OnApplySmartPartInfo. SmartPart: " + smartPart.Name, "TaskWindowWorkspace");
            // Reapplied info can arrive without a title or group, so the same defaults are filled
            // in again.
            SetDefaultSmartPartInfoFields(smartPartInfo);
            base.OnApplySmartPartInfo(smartPart, smartPartInfo);
        }

        protected override void OnBeforePaneButtonClick(CancelablePaneButtonEventArgs e)
        {
            DockableControlPane pane = e.Pane as DockableControlPane;
            if (pane != null)
            {
                Trace.WriteLine("In OnBeforePaneButtonClick. Pane: " + pane.Key, "TaskWindowWorkspace");
                switch (e.Button)
                {
                    // Builds a context holding the pane, its screen origin and a size with the
                    // pane's width and 8/10 of its height. Integer division applies, for example
                    // height 250 gives 25*8 = 200 and height 9 gives 0. The click is then
                    // cancelled so the pane is not pinned, and the base handler is skipped.
                    case PaneButton.Pin:
                        // Пункт меню
                        IDataContext dataContext = new DataContext();
                        DataContextHelper contextHelper = new DataContextHelper(dataContext);
                        contextHelper.Acquire<DockableControlPane>("DockableControlPane", true).ContextItemValue = pane;
                        if (pane.Control != null)
                        {
                            contextHelper.Acquire<Point>("Point", true).ContextItemValue = pane.Control.PointToScreen(new Point(0, 0));
                            contextHelper.Acquire<Size>("Size", true).ContextItemValue = new Size(pane.Control.Bounds.Size.Width, (pane.Control.Bounds.Size.Height / 10) * 8);
                        }

                        Exception ex;
                        CommandExecutionResult executed = commandService.TryExecuteCommand(
                            workItem, this, new CommandNodeEventArgs(
                                "onclick", showWindowTree
                                , CommandHandlerLookupFlag.Directed
                                , contextHelper.InternalContext, null)
                            , out ex);

                        e.Cancel = true;
                        return;
                    // Only when the tree service refuses to close does the click get cancelled and
                    // reach the base handler. A successful close, or a control unknown to the
                    // tree, returns without calling it.
                    case PaneButton.Close:
                        object control = pane.Control;

                        IWindowInfo info = null;
                        if (windowsTreeService.TryGetWindow(control, out info))
                        {
                            WindowCloseContextBase reason = new WindowCloseContextBase(WindowCloseReason.CloseThisWindow, WindowCloseOriginator.User);

                            if (!windowsTreeService.TryCloseWindow(info, reason))
                            {
                                e.Cancel = true;
                                base.OnBeforePaneButtonClick(e);
                                return;
                            }
                        }
                        return;
                }
            }
            // Other buttons, and panes that are not DockableControlPane, get the default handling.
            base.OnBeforePaneButtonClick(e);
        }

        protected override void OnBeforeShowFlyout(CancelableControlPaneEventArgs e)
        {
            Trace.WriteLine("In OnBeforeShowFlyout. Pane: " + e.Pane.Key, "TaskWindowWorkspace");
            if (e.Pane.Pinned)
            {
                e.Cancel = true; // Иначе закрывает сворачиваемую панель
                // Sizes the flyout to the pane's parent for pinned panes.
                e.Pane.FlyoutSize = e.Pane.Parent.Size;
            }
            base.OnBeforeShowFlyout(e);
        }

        protected override void OnPaneActivate(ControlPaneEventArgs e)
        {
            // The base runs first, then the tree is synchronised. Controls not registered in the
            // tree are ignored.
            base.OnPaneActivate(e);

            DockableControlPane pane = e.Pane;
            Trace.WriteLine("In OnPaneActivate. Pane: " + pane.Key, "TaskWindowWorkspace");
            object control = pane.Control;

            IWindowInfo info = null;
            if (windowsTreeService.TryGetWindow(control, out info))
            {
                // Records the pane against the window before it becomes active, then refreshes
                // visual state for that window's id.
                info.CheckPane(pane.Key, pane);
                windowsTreeService.SetActiveWindow(info);
                visualStateService.DoRefreshVisualEnvironment(info.Id);
            }
        }

        #endregion

        #region Managing

        /// <summary>
        /// Called from the provider's Refresh. It copies the window context's title and description
        /// onto the pane text and tooltip, and does nothing when the id is unknown or no pane is
        /// attached.
        /// </summary>
        private void UpdateInfo(Guid contextId)
        {
            IWindowInfo info;
            if (windowsTreeService.TryGetWindow(contextId, out info))
            {
                DockableControlPane pane = info.GetPane<DockableControlPane>();
                if (pane != null)
                {
                    pane.Text = info.Context.WindowTitle;
                    pane.ToolTipCaption = info.Context.WindowDescription;
                }
            }
        }

        private void SetDefaultSmartPartInfoFields(UltraDockSmartPartInfo smartPartInfo)
        {
            Trace.WriteLine("In SetDefaultSmartPartInfoFields. Режим: " + smartPartInfo.Title, "TaskWindowWorkspace");
            DockablePaneBase referencePane = null;
            IWindowInfo lastWindow;
            // The new pane joins the dock area of the window reached by LastAwayFrom from the last
            // window. If either lookup fails, or that pane has no dock area, it goes to
            // "_grpMain".
            if (windowsTreeService.TryGetWindow(NavigationDirection.Last, out lastWindow))
            {
                IWindowInfo lastMdiWindow;
                if (windowsTreeService.TryGetWindow(lastWindow, NavigationDirection.LastAwayFrom, out lastMdiWindow))
                    referencePane = PaneFromKey(lastMdiWindow.PaneId);
            }
            if ((referencePane != null) && (referencePane.DockAreaPane != null))
            {
                // A keyless dock area is given a fresh Guid key so that PreferredGroup can name
                // it.
                if (string.IsNullOrEmpty(referencePane.DockAreaPane.Key))
                    referencePane.DockAreaPane.Key = Guid.NewGuid().ToString();
                smartPartInfo.PreferredGroup = referencePane.DockAreaPane.Key;
            }
            else
                smartPartInfo.PreferredGroup = "_grpMain";

            smartPartInfo.DefaultPaneStyle = ChildPaneStyle.TabGroup;

            // The first untitled part gets counter value 1. A whitespace-only title is not empty,
            // so it is kept and then trimmed to an empty string.
            if (string.IsNullOrEmpty(smartPartInfo.Title))
                smartPartInfo.Title = string.Format("Задача: {0}", ++unnamedWindowCounter);

            smartPartInfo.Title = smartPartInfo.Title.Trim();
        }

        protected override DockableControlPane CreatePane(Control smartPart, UltraDockSmartPartInfo smartPartInfo)
        {
            DockableControlPane pane = base.CreatePane(smartPart, smartPartInfo);

            // Uses GetWindow rather than TryGetWindow, so the smart part is expected to be
            // registered in the tree already. The attached key is what PaneFromKey and GetPane
            // later rely on.
            IWindowInfo info = windowsTreeService.GetWindow(smartPart);
            info.AttachPane(pane.Key, pane);

            pane.Settings.BorderStylePane = Infragistics.Win.UIElementBorderStyle.TwoColor;

            return pane;
        }

        #endregion

        #region Visual Provider

        /// <summary>
        /// Forwards each refresh's context id to the workspace, with a fixed priority of 2.
        /// </summary>
        [Cab.Extension.CabWeakReferenceProvider()]
        private class TitleInfoUpdateProvider : IUcVisualStateUpdateProvider
        {
            private TaskWindowWorkspace view;

            public int Priority { get { return 2; } }

            public void Refresh(UcVisualStateRefreshInfo info)
            {
                view.UpdateInfo(info.RefreshContextId);
            }

            internal void SetView(TaskWindowWorkspace pView)
            {
                view = pView;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null after InitializeComponent has run.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

    }
}
