/*
 * Builds and runs the shell's main layout: a ribbon docked into the host form, a left navigation
 * task pane with a splitter, a central task-window workspace, a top alert strip and a status bar
 * placed on the host form. The container creates the view, injects a presenter through the
 * Presenter property and calls Initialize, which registers workspaces, creates the status and
 * ribbon providers and loads the persisted layout options. A 300 ms timer drains queued shell
 * requests on the UI thread. The nested controllers turn tab, tool and ribbon-merge contexts into
 * ribbon objects and route tool events to commands. StatusUpdateProvider pushes the active
 * presentation context's menu tab, status, progress and title back into the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using LorreNor.CorLib.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Layout.UcEventLog;
using LorreNor.CorLib.Uc.Properties;
using LorreNor.Instrumentation;
using LorreNor.Shared;
using LorreNor.Uc.Cab.Extension;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.UI;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System.Threading.Tasks;
using LorreNor.Uc.Infrastructure.Library.Services;
using Infragistics.Practices.CompositeUI.WinForms;
using Infragistics.Win;
using Appearance = Infragistics.Win.Appearance;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using LorreNor.Uc.UiAutomation;
using Infragistics.Win.UltraWinExplorerBar;

namespace LorreNor.Uc.Infrastructure.Layout
{
    /// <summary>
    ///     Interface for the flat UI.包含一个工具栏 ， 一个任务栏 ， 一个状态栏 和 一个工作区
    /// </summary>
    [SmartPart]
    internal class ShellLayoutView : UserControl, IUnifiedClientApplicationClosingSubscriber, IUcLayoutService
    {
        /// <summary>
        /// Keys of the option items kept in the options data context; InitializeOptions creates
        /// them with defaults, and ApplicationClosing and the task pane collapse and expand
        /// handlers read and write them under the same keys.
        /// </summary>
        private const string OptionsShellLayoutViewName = "ShellLayoutView";
        private const string OptionUseLastSaveStateName = "OptionUseLastSaveState";
        private const string OptionTaskPaneWidthName = "OptionTaskPaneWidth";
        private const string OptionRibbonMinimizedName = "OptionRibbonMinimized";
        private const string OptionShowStatusBarName = "OptionShowStatusBar";
        private const string OptionNavigationMaxGroupHeadersName = "OptionNavigationMaxGroupHeaders";

        /// <summary>
        /// Explicit IUcLayoutService members forward to the UserControl layout calls, so code
        /// holding only the service interface can batch layout changes on this view.
        /// </summary>
        void IUcLayoutService.SuspendLayout() => SuspendLayout();
        void IUcLayoutService.ResumeLayout() => ResumeLayout();
        void IUcLayoutService.ResumeLayout(bool performLayout) => ResumeLayout(performLayout);

        /// <summary>
        ///     该视图用到的 ribbon 资源
        /// </summary>
        private readonly Dictionary<string, Appearance> appearanceDictionary = new Dictionary<string, Appearance>();

        /// <summary>
        /// Source of deferred shell requests; ExecuteQueueEvents pulls them in batches on each
        /// timer tick, so every queued request runs on the UI thread.
        /// </summary>
        private readonly LorreNor.Uc.Infrastructure.Library.Services.ShellRequestsQueueService shellRequestsQueueService;

        /// <summary>
        /// 本地管理器接口
        /// </summary>
        private readonly IWindowsManagerInternalService windowsManagerInternalService;

        /// <summary>
        ///     Shell 子序列容器
        /// </summary>
        private readonly Dictionary<string, UcRibbonToolsContainer> toolsContainerDictionary =
            new Dictionary<string, UcRibbonToolsContainer>();

        /// <summary>
        /// Shell 工作子序列
        /// </summary>
        private readonly WorkItem rootWorkItem;

        /// <summary>
        /// Status bar parts are built in the constructor rather than in InitializeComponent; the
        /// bar itself is moved onto the parent form in OnLoad, and StatusUpdateProvider fills the
        /// panels through SetStatusLabel and SetProgressInfo.
        /// </summary>
        private readonly UltraStatusPanel progressBar;
        private readonly ProgressBar progressBarInfo;
        private readonly UltraStatusPanel progressLabel;
        private readonly UltraStatusPanel statusLabel;
        private readonly UltraStatusBar ultraStatusBar;
        /// <summary>
        /// One timer serves two handlers: InitGridHideTimerOnTick runs once and unsubscribes
        /// itself, while ExecuteQueueEvents runs on every tick.
        /// </summary>
        private readonly Timer shellLayoutViewTimer;
        /// <summary>
        /// navigationMaxGroupHeaders and taskpaneWorkspaceWidth hold the values captured when the
        /// pane starts collapsing; the expand handlers restore them when the option to keep the
        /// last saved state is off.
        /// </summary>
        private int navigationMaxGroupHeaders;
        /// <summary>
        /// Stays null until InitializeOptions runs, which is why every handler that reads options
        /// checks for null first.
        /// </summary>
        private OptionsDataContextBase options;
        private IUcOptionsPrivateService optionsService;
        /// <summary>
        /// Assigned by the Presenter setter; the service-window command handlers and every
        /// ButtonController read presenter.WorkItem, so it must be set before any of them run.
        /// </summary>
        private ShellLayoutViewPresenter presenter;
        private RibbonCommandNodeVisualizationProvider ribbonProvider;
        private int taskpaneWorkspaceWidth;
        private StatusUpdateProvider updateProvider;
        private IWindowsTreeService windowsTreeService;
        private IUcMessageService ucMessageService;
        private IInstrumentationService instrumentationService;

        private UltraExplorerBarWorkspace taskpaneWorkspace;
        private TaskWindowWorkspaceView taskWindowWorkspaceView1;
        private System.Windows.Forms.Splitter zoneSplitter;
        private System.Windows.Forms.Panel ShellLayoutView_Fill_Panel;
        private WindowTreeView shellWindowTreeView;
        private UltraPopupControlContainer ultraPopupControlContainer;
        private UltraToolbarsManagerWorkspace toolbarWorkspace;
        private UltraToolbarsDockArea _ShellLayoutView_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _ShellLayoutView_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _ShellLayoutView_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _ShellLayoutView_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// A 1x1 grid that exists only until the first timer tick, when InitGridHideTimerOnTick
        /// removes and disposes it.
        /// </summary>
        private UltraGrid initGrid;
        private System.Windows.Forms.Panel infoPanel;
        private System.Windows.Forms.PictureBox infoPictureBox;
        private System.Windows.Forms.Label alertLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button button;
        private System.Windows.Forms.PictureBox dismissPictureBox;
        /// <summary>
        /// Holds the components created with this container (toolbars manager, popup container,
        /// tooltip) so Dispose can release them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="shellRequestsQueueService">控件请求队列</param>
        /// <param name="windowsManagerInternalService">本地管理器接口</param>
        /// <param name="rootWorkItem">Shell 工作子序列</param>
        public ShellLayoutView(
            ShellRequestsQueueService shellRequestsQueueService,
            IWindowsManagerInternalService windowsManagerInternalService,
            WorkItem rootWorkItem)
        {
            // Constructor order matters: InitializeComponent must run before any designer control
            // is touched, and button.Tag must hold an AlertButtonContext before the first
            // RefreshAlert, which casts the Tag.
            this.shellRequestsQueueService = shellRequestsQueueService;
            this.windowsManagerInternalService = windowsManagerInternalService;
            this.rootWorkItem = rootWorkItem;
            // Layout is suspended for the whole constructor and resumed without a layout pass at
            // the end, so adding the status bar panels and wiring the handlers cause no
            // intermediate relayouts.
            this.SuspendLayout();
            
            InitializeComponent();
            // The Tag holds the handler currently attached to the alert button, so RefreshAlert
            // and the dismiss click can detach it before attaching a new one.
            button.Tag = new AlertButtonContext()
            {
                EventHandler = null
            };

            // Subscribing and then calling the handler once applies whatever alert already exists
            // at construction; with no alert, this disables the task pane and hides the alert
            // strip.
            windowsManagerInternalService.AlertChanged += WindowsManagerInternalServiceAlertChanged;
            WindowsManagerInternalServiceAlertChanged(this, EventArgs.Empty);

            // Every 300 ms tick drains up to 100 queued requests, so at most about 333 requests
            // run per second; the first tick also removes the initial grid.
            shellLayoutViewTimer = new Timer() { Interval = 300 };
            shellLayoutViewTimer.Tick += InitGridHideTimerOnTick;
            shellLayoutViewTimer.Tick += ExecuteQueueEvents;
            shellLayoutViewTimer.Start();

            // Each key names a ribbon tools collection that published tools can be placed into;
            // ButtonController looks up publisher.ToolsContainerName in this dictionary, and a
            // publisher whose name is absent stays unregistered.
            toolsContainerDictionary.Add("UcRibbonToolsContainer: LorreNor.UnifiedClient.ApplicationMenuFooter", new UcRibbonToolsContainer(toolbarWorkspace.Ribbon.ApplicationMenu.FooterToolbar.Tools));
            toolsContainerDictionary.Add("UcRibbonToolsContainer: LorreNor.UnifiedClient.ApplicationMenuLeft", new UcRibbonToolsContainer(toolbarWorkspace.Ribbon.ApplicationMenu.ToolAreaLeft.Tools));
            toolsContainerDictionary.Add("UcRibbonToolsContainer: LorreNor.UnifiedClient.ApplicationMenuRight", new UcRibbonToolsContainer(toolbarWorkspace.Ribbon.ApplicationMenu.ToolAreaRight.Tools));
            toolsContainerDictionary.Add("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBar", new UcRibbonToolsContainer(toolbarWorkspace.Ribbon.QuickAccessToolbar.Tools));
            toolsContainerDictionary.Add("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBarContextMenu", new UcRibbonToolsContainer(toolbarWorkspace.Ribbon.QuickAccessToolbar.ContextMenuTools));
            toolsContainerDictionary.Add("UcRibbonToolsContainer: LorreNor.UnifiedClient.TabItemToolBar", new UcRibbonToolsContainer(toolbarWorkspace.Ribbon.TabItemToolbar.Tools));

            //
            // ultraStatusBar
            //
            ultraStatusBar =
                new UltraStatusBar
                    {
                        BorderStylePanel = UIElementBorderStyle.None,
                        Location = new System.Drawing.Point(0, 549),
                        Name = "ultraStatusBar",
                        Size = new System.Drawing.Size(806, 24),
                        SizeGripVisible = DefaultableBoolean.True,
                        TabIndex = 17,
                        Text = "ultraStatusBar1",
                        ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007
                    };
            // Panels appear in the order added: an auto-sized text panel at least 200 px wide, a
            // progress text panel at least 67 px wide, and a control-container panel at least 100
            // px wide that hosts a WinForms ProgressBar.
            statusLabel = ultraStatusBar.Panels.Add("statusLabel", PanelStyle.Text);
            statusLabel.MinWidth = 200;
            statusLabel.SizingMode = PanelSizingMode.Automatic;
            progressBarInfo = new ProgressBar() { Width = 100, Height  = 16 };
            progressLabel = ultraStatusBar.Panels.Add("progressLabel", PanelStyle.Text);
            progressLabel.MinWidth = 67;
            progressBar = ultraStatusBar.Panels.Add("progressBar", PanelStyle.ControlContainer);
            progressBar.MinWidth = 100;
            progressBar.Control = progressBarInfo;

            // Collapse and expand handlers save the pane width and group-header count before
            // collapsing and put them back on expanding, from the options or from the fields.
            taskpaneWorkspace.NavigationPaneCollapsing += TaskpaneWorkspaceNavigationPaneCollapsing;
            taskpaneWorkspace.NavigationPaneCollapsed += TaskpaneWorkspaceNavigationPaneCollapsed;
            taskpaneWorkspace.NavigationPaneExpanding += TaskpaneWorkspaceNavigationPaneExpanding;
            taskpaneWorkspace.NavigationPaneExpanded += TaskpaneWorkspaceNavigationPaneExpanded;

            // Group selection changes are forwarded to the smart part stored in the group's Tag,
            // deactivating the old group before the switch and activating the new one after it.
            taskpaneWorkspace.SelectedGroupChanging += TaskpaneWorkspaceSelectedGroupChanging;
            taskpaneWorkspace.SelectedGroupChanged += TaskpaneWorkspaceSelectedGroupChanged;
            
            this.ResumeLayout(false);
        }

        /// <summary>
        /// AlertChanged may be raised from any thread; Invoke marshals RefreshAlert synchronously
        /// onto the control's UI thread, and the early return stops it running twice.
        /// </summary>
        private void WindowsManagerInternalServiceAlertChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(RefreshAlert));
                return;
            }

            RefreshAlert();            
        }

        /// <summary>
        /// Rebuilds the alert strip from the service's current Alert. The previous click handler is
        /// detached first, so repeated alerts never stack several handlers on the one button.
        /// </summary>
        private void RefreshAlert()
        {
            var ctx = (AlertButtonContext)button.Tag;
            if (ctx.EventHandler != null)
            {
                button.Click -= ctx.EventHandler;
                ctx.EventHandler = null;
            }

            // With no alert, the task pane is disabled and the strip hidden; the label, tooltips
            // and button keep their old values until the next alert.
            if (windowsManagerInternalService.Alert == null)
            {
                taskpaneWorkspace.Enabled = false;
                infoPanel.Visible = false;
                return;
            }

            // TaskPanelState.Keep leaves the pane's Enabled state as it is; Enable turns it on,
            // and any other value turns it off.
            if (windowsManagerInternalService.Alert.TaskPanelState != TaskPanelState.Keep)
                taskpaneWorkspace.Enabled = windowsManagerInternalService.Alert.TaskPanelState == TaskPanelState.Enable;
            infoPanel.Visible = windowsManagerInternalService.Alert.ShowAlertPanel;

            alertLabel.Text = windowsManagerInternalService.Alert.ShortMessage ?? string.Empty;

            toolTip.SetToolTip(infoPanel, windowsManagerInternalService.Alert.Description ?? string.Empty);
            toolTip.SetToolTip(alertLabel, windowsManagerInternalService.Alert.Description ?? string.Empty);
            toolTip.SetToolTip(infoPictureBox, windowsManagerInternalService.Alert.Description ?? string.Empty);

            // The button sits left of the dismiss icon. With the designer sizes (strip 806, icon
            // 16, button 47) its Left is 806 - 48 - 47 = 711 when dismissable, else 806 - 16 - 47
            // = 743.
            if (windowsManagerInternalService.Alert.CanDismiss)
            {
                dismissPictureBox.Visible = true;
                button.Left = infoPanel.Width - dismissPictureBox.Width * 3 - button.Width;
            }
            else
            {
                dismissPictureBox.Visible = false;
                button.Left = infoPanel.Width - dismissPictureBox.Width - button.Width;
            }

            if (windowsManagerInternalService.Alert.Button == null)
            {
                button.Hide();
            }
            else
            {
                button.Show();
                button.Text = windowsManagerInternalService.Alert.Button.Text;
                // The handler reads windowsManagerInternalService.Alert at click time rather than
                // capturing the current alert, and is stored in the Tag so the next refresh can
                // detach it.
                ctx.EventHandler = (_, _) => windowsManagerInternalService.Alert.Button.Action();
                button.Click += ctx.EventHandler;
            }

            // Chooses the strip icon from the alert's trace level: Verbose and Information show
            // the info icon, Warning the warning icon, Critical and Error the error icon, and any
            // other level falls back to info.
            switch (windowsManagerInternalService.Alert.EventType)
            {
                case TraceEventType.Verbose:
                case TraceEventType.Information:
                    infoPictureBox.Image = Resources.LogInfo_16;
                    break;
                case TraceEventType.Warning:
                    infoPictureBox.Image = Resources.LogWarning_16;
                    break;
                case TraceEventType.Critical:
                case TraceEventType.Error:
                    infoPictureBox.Image = Resources.LogError_16;
                    break;
                default:
                    infoPictureBox.Image = Resources.LogInfo_16;
                    break;
            }
        }

        /// <summary>
        /// Dismissing only hides the strip and detaches the button handler; the service's Alert is
        /// left as it is, so the next AlertChanged shows the strip again if ShowAlertPanel is set.
        /// </summary>
        private void dismissPictureBox_Click(object sender, EventArgs e)
        {
            var ctx = (AlertButtonContext)button.Tag;
            if (ctx.EventHandler != null)
            {
                button.Click -= ctx.EventHandler;
                ctx.EventHandler = null;
            }

            infoPanel.Visible = false;
        }

        /// <summary>
        /// Runs before the selection moves, so SelectedGroup is still the group being left.
        /// Exceptions from the smart part are logged and swallowed, so the group switch still goes
        /// ahead.
        /// </summary>
        private void TaskpaneWorkspaceSelectedGroupChanging(object sender, CancelableGroupEventArgs e)
        {
            try
            {
                (taskpaneWorkspace.SelectedGroup?.Tag as IExplorerBarSmartPart)?.OnDeactivated();
            }
            catch (Exception ex)
            {
                IProfilingEntry profilingEntry = this.instrumentationService.CreateProfilingEntry(TraceEventType.Error, 2, "Uc-ShellLayoutView-TaskpaneWorkspaceSelectedGroupChanging", 0)
                    .AddMonitoringItem("Exception", ex)
                    .SetMessage("Ошибка в событие TaskpaneWorkspaceSelectedGroupChanging");
                this.instrumentationService.Write(profilingEntry);
            }
        }

        /// <summary>
        /// Runs after the selection moved, so SelectedGroup is the newly chosen group and gets
        /// OnActivated.
        /// </summary>
        private void TaskpaneWorkspaceSelectedGroupChanged(object sender, GroupEventArgs e)
        {
            try
            {
                (taskpaneWorkspace.SelectedGroup?.Tag as IExplorerBarSmartPart)?.OnActivated();
            }
            catch (Exception ex)
            {
                IProfilingEntry profilingEntry = this.instrumentationService.CreateProfilingEntry(TraceEventType.Error, 2, "Uc-ShellLayoutView-TaskpaneWorkspaceSelectedGroupChanged", 0)
                    .AddMonitoringItem("Exception", ex)
                    .SetMessage("Ошибка в событие TaskpaneWorkspaceSelectedGroupChanged");
                this.instrumentationService.Write(profilingEntry);
            }
        }

        private IUcNavigationTreeService navigationTreeService;

        /// <summary>
        /// Both services are looked up lazily from the root work item on first use and cached; the
        /// lookup asks for a required service. ShowWebGlossaryAsync first touches them on a
        /// thread-pool thread.
        /// </summary>
        private IUcNavigationTreeService UcNavigationTreeService =>
            navigationTreeService ?? (navigationTreeService = rootWorkItem.Services.Get<IUcNavigationTreeService>(true));

        private IUcGlossaryIntegrationService glossaryIntegrationService;

        private IUcGlossaryIntegrationService UcGlossaryIntegrationService =>
            glossaryIntegrationService ?? (glossaryIntegrationService = rootWorkItem.Services.Get<IUcGlossaryIntegrationService>(true));
        

        /// <summary>
        /// Drains the shell request queue on the UI thread. Each request runs on its own; a failing
        /// one is logged and shown to the user as an alert, and the loop moves on to the remaining
        /// requests in the batch.
        /// </summary>
        private void ExecuteQueueEvents(object sender, EventArgs e)
        {
            if (shellRequestsQueueService.TerminateQueue)
            {
                shellLayoutViewTimer.Stop();
                shellLayoutViewTimer.Dispose();
            }
            // The batch is capped at 100 requests per tick; anything beyond waits for later ticks.
            IList<ShellRequest> executionList = shellRequestsQueueService.GetExecutionList(100);
            foreach (ShellRequest shellRequest in executionList)
            {
                try
                {
                    shellRequest.Execute();
                }
                catch (Exception ex)
                {
                    IProfilingEntry profilingEntry = this.instrumentationService.CreateProfilingEntry(TraceEventType.Error, 2, "Uc-ShellLayoutView-ExecuteQueueEvents", 0);
                    profilingEntry.AddMonitoringItem("Exception", ex);
                    profilingEntry.SetMessage("Ошибка при выполнении отложенного вызова");
                    this.instrumentationService.Write(profilingEntry);

                    MessageInfoContext messageContext = new MessageInfoContext("Внимание", "Ошибка при выполнении отложенного вызова", MessageCategory.Exclamation)
                    {DisplayMode = MessageDisplayMode.ShowAlert};
                    ucMessageService.ShowExclamation(messageContext);
                }
            }
        }

        /// <summary>
        ///     Создает, в случае необходимости, презентер и связывает его с текущим представлением.
        /// </summary>
        [CreateNew]
        public ShellLayoutViewPresenter Presenter
        {
            // The container builds the presenter through the CreateNew attribute and assigns it
            // here; the setter links the presenter back to this view by setting View.
            set
            {
                presenter = value;
                presenter.View = this;
            }
        }

        /// <summary>
        /// 应用程序平台关闭订阅
        /// </summary>
        /// <param name="closeReason">窗口关闭原因</param>
        /// <param name="closeOriginator">窗口关闭源</param>
        /// <param name="e">关闭时传递信息</param>
        void IUnifiedClientApplicationClosingSubscriber.ApplicationClosing(WindowCloseReason closeReason, WindowCloseOriginator closeOriginator, FormClosingEventArgs e)
        {
            // Layout is saved at close only when the option to keep the last saved state is on.
            // The width is stored only while the pane is expanded, so a collapsed strip's width
            // never replaces the width to restore.
            if (options == null || (!options.GetOptionValue<bool>(OptionUseLastSaveStateName))) return;
            options.SetOptionValue(OptionNavigationMaxGroupHeadersName, taskpaneWorkspace.NavigationMaxGroupHeaders);
            options.SetOptionValue(OptionRibbonMinimizedName, toolbarWorkspace.Ribbon.IsMinimized);
            if (taskpaneWorkspace.NavigationPaneExpandedState == NavigationPaneExpandedState.Expanded)
                options.SetOptionValue(OptionTaskPaneWidthName, taskpaneWorkspace.Width);
        }

        /// <summary>
        /// 重写load函数
        /// </summary>
        /// <param name="e">传递的信息</param>
        protected override void OnLoad(EventArgs e)
        {
            // Once the control is loaded and has a parent form, the ribbon is redocked from this
            // control into that form, and the status bar is added to the form's own controls.
            base.OnLoad(e);
            toolbarWorkspace.DockWithinContainer = ParentForm;
            toolbarWorkspace.Office2007UICompatibility = true;
            
            Form parentForm = ParentForm;
            parentForm?.Controls.Add(ultraStatusBar);
        }

        /// <summary>
        /// Ctrl+double-click sets the task pane to 40% of the view width and Shift+double-click to
        /// 80%, with integer math: width 806 gives 806/100 = 8, then 8*40 = 320 or 8*80 = 640. Any
        /// other modifier combination does nothing.
        /// </summary>
        private void ZoneSplitterMouseDoubleClick(object sender, MouseEventArgs e)
        {
            switch (ModifierKeys)
            {
                case Keys.Control:
                    taskpaneWorkspace.Width = Width / 100 * 40;
                    break;
                case Keys.Shift:
                    taskpaneWorkspace.Width = Width / 100 * 80;
                    break;
            }
        }

        #region IUcOptionsService

        private void MinimizeRibbonMenuBeforeModalWindowShow()
        {
        }

        private void RestoreOriginalMinimizeRibbonMenuValue()
        {
        }

        #endregion IUcOptionsService

        /// <summary>
        /// 设置状态栏文字
        /// </summary>
        /// <param name="text">文字信息</param>
        private void SetStatusLabel(string text)
        {
            // Writes only when the text differs, which avoids needless repaints; a null text is
            // shown as empty.
            if (statusLabel.Text != text)
                statusLabel.Text = text ?? string.Empty;
        }

        /// <summary>
        /// 设置进度信息
        /// </summary>
        /// <param name="info">进度条信息</param>
        private void SetProgressInfo(ProgressBarInfoState info)
        {
            // Copies a progress state into the status bar panels, touching only properties whose
            // values differ.
            if (progressLabel.Text != info.Info)
                progressLabel.Text = info.Info ?? string.Empty;

            if (progressBar != null && progressBar.Visible != info.VisibleProgressBar)
                progressBar.Visible = info.VisibleProgressBar;
            // Maximum is set before Value, so a new value up to the new maximum is in range when
            // it is assigned; the WinForms Value setter rejects values outside Minimum and
            // Maximum.
            if (progressBarInfo != null && progressBarInfo.Maximum != info.Max)
                progressBarInfo.Maximum = info.Max;
            if (progressBarInfo != null && progressBarInfo.Value != info.Value)
                progressBarInfo.Value = info.Value;

            // The state's Style is cast straight to the WinForms enum, so its numbers must match
            // ProgressBarStyle.
            ProgressBarStyle style = (ProgressBarStyle)info.Style;

            if (progressBarInfo != null && progressBarInfo.Style != style)
                progressBarInfo.Style = style;
        }

        /// <summary>
        /// Наименование активного таба меню.
        /// </summary>
        private string GetActiveMenuTab()
        {
            // Returns the selected tab's key, or the first tab's key when nothing is selected, or
            // null when the ribbon has no tabs.
            if (toolbarWorkspace.Ribbon.SelectedTab == null)
            {
                return (toolbarWorkspace.Ribbon.Tabs.Count == 0)
                           ? null
                           : toolbarWorkspace.Ribbon.Tabs[0].Key;
            }
            else
                return toolbarWorkspace.Ribbon.SelectedTab.Key;
        }

        /// <summary>
        /// Selects the tab matching activeMenuTab, either by its own key or by the key of its
        /// UnderlyingTab, as merged tabs carry the child manager's tab there. Null selects the
        /// first tab. With no match the selection stays, and the returned key is what is actually
        /// selected, which may differ from the request.
        /// </summary>
        private string SetActiveMenuTab(string activeMenuTab)
        {
            if (activeMenuTab == null)
            {
                if (toolbarWorkspace.Ribbon.Tabs.Count != 0)
                    toolbarWorkspace.Ribbon.SelectedTab = toolbarWorkspace.Ribbon.Tabs[0];
            }
            else
            {
                for (int i = 0; i < toolbarWorkspace.Ribbon.Tabs.Count; ++i)
                {
                    var tab = toolbarWorkspace.Ribbon.Tabs[i];
                    if (tab == null || (tab.Key != activeMenuTab && (tab.UnderlyingTab == null || tab.UnderlyingTab.Key != activeMenuTab))) continue;
                    toolbarWorkspace.Ribbon.SelectedTab = toolbarWorkspace.Ribbon.Tabs[i];
                    break;
                }
            }

            return GetActiveMenuTab();
        }

        

        // ReSharper disable once UnusedParameter.Local
        private void TaskpaneWorkspaceGroupAdded(object sender, GroupEventArgs e)
        {
            // Gives every new group a collapsed-area text equal to its caption, so a collapsed
            // pane still shows group names.
            var group = e.Group;
            if (group != null)
                group.Settings.NavigationPaneCollapsedGroupAreaText = group.Text;
        }

        /// <summary>
        /// Captures width and header count while the pane still has its expanded values; when
        /// keeping the last saved state is on, they are also written to the options.
        /// </summary>
        private void TaskpaneWorkspaceNavigationPaneCollapsing(object sender, NavigationPaneCollapsingEventArgs e)
        {
            navigationMaxGroupHeaders = taskpaneWorkspace.NavigationMaxGroupHeaders;
            taskpaneWorkspaceWidth = taskpaneWorkspace.Width;

            if (options != null && options.GetOptionValue<bool>(OptionUseLastSaveStateName))
            {
                options.SetOptionValue(OptionTaskPaneWidthName, taskpaneWorkspace.Width);
                options.SetOptionValue(OptionNavigationMaxGroupHeadersName, taskpaneWorkspace.NavigationMaxGroupHeaders);
            }
        }

        private void TaskpaneWorkspaceNavigationPaneCollapsed(object sender, EventArgs e)
        {
            // The real header count was captured while collapsing and is restored by the Expanded
            // handler.
            taskpaneWorkspace.NavigationMaxGroupHeaders = -1;
        }

        /// <summary>
        /// Picks the width the pane reopens at: the saved option when keeping the last saved state
        /// is on, otherwise the width captured at collapse.
        /// </summary>
        private void TaskpaneWorkspaceNavigationPaneExpanding(object sender, NavigationPaneExpandingEventArgs e)
        {
            if (options != null && options.GetOptionValue<bool>(OptionUseLastSaveStateName))
                e.PreferredWidth = options.GetOptionValue<int>(OptionTaskPaneWidthName);
            else
                e.PreferredWidth = taskpaneWorkspaceWidth;
        }

        /// <summary>
        /// Restores the group-header count from the same source that the Expanding handler used for
        /// the width.
        /// </summary>
        private void TaskpaneWorkspaceNavigationPaneExpanded(object sender, EventArgs e)
        {
            if (options != null && options.GetOptionValue<bool>(OptionUseLastSaveStateName))
                taskpaneWorkspace.NavigationMaxGroupHeaders = options.GetOptionValue<int>(OptionNavigationMaxGroupHeadersName);
            else
                taskpaneWorkspace.NavigationMaxGroupHeaders = navigationMaxGroupHeaders;
        }

        /// <summary>
        /// Builds the view's option set with defaults taken from the current control state, loads
        /// any stored values over them, saves, and then applies them. Needs optionsService, so
        /// Initialize calls it last.
        /// </summary>
        private void InitializeOptions()
        {
            options = new OptionsDataContextBase(
                OptionsShellLayoutViewName, 
                Resources.Str_ShellLayoutViewOptionsName,
                Resources.Str_ShellLayoutViewOptionsDescription);

            options.AddDefault(new BoolDefaultOptionItem(
                OptionUseLastSaveStateName,
                "Сохранять параметры",
                "Данный параметр определяет сохраняет ли ЕКП параметры автоматически, при их изменении из пользовательского интерфейса.",
                true));

            options.AddDefault(new IntDefaultOptionItem(
                OptionTaskPaneWidthName,
                "Размер панели задач",
                "Размер панели задач.",
                taskpaneWorkspace.Width,
                OptionEditorSettings.HiddenOption));

            options.AddDefault(new BoolDefaultOptionItem(
                OptionRibbonMinimizedName,
                "Свернуть ленточное меню",
                "Данный параметр определяет свернуто или развернуто ленточное меню.",
                toolbarWorkspace.Ribbon.IsMinimized,
                OptionEditorSettings.HiddenOption));

            options.AddDefault(new BoolDefaultOptionItem(
                OptionShowStatusBarName,
                "Отображать строку состояния",
                "Данный параметр определяет показывать или скрыть строку состояния.",
                ultraStatusBar.Visible,
                OptionEditorSettings.DefaultOption));

            options.AddDefault(new IntDefaultOptionItem(
                OptionNavigationMaxGroupHeadersName,
                "Отображать строку состояния",
                "Данный параметр определяет показывать или скрыть строку состояния.",
                taskpaneWorkspace.NavigationMaxGroupHeaders,
                OptionEditorSettings.HiddenOption));

            // The context must be registered before Read so stored values land in it; a failing
            // Read is ignored, leaving the defaults in place, and Save is called for the same name
            // either way.
            optionsService.AddDataContext(options);
            try
            {
                optionsService.Read(options.Name);
            }
            catch
            {
                // ignored
            }
            optionsService.Save(options.Name);
            
            // Status bar visibility is applied every time, whether or not the last saved state is
            // kept.
            ultraStatusBar.Visible = options.GetOptionValue<bool>(OptionShowStatusBarName);
            
            // Width, ribbon minimization and header count come from storage only when keeping the
            // last saved state is on; the header count is applied only to an expanded pane,
            // because collapsing resets it.
            if (options.GetOptionValue<bool>(OptionUseLastSaveStateName))
            {
                taskpaneWorkspace.Width = options.GetOptionValue<int>(OptionTaskPaneWidthName);
                toolbarWorkspace.Ribbon.IsMinimized = options.GetOptionValue<bool>(OptionRibbonMinimizedName);

                if (taskpaneWorkspace.NavigationPaneExpandedState == NavigationPaneExpandedState.Expanded)
                    taskpaneWorkspace.NavigationMaxGroupHeaders = options.GetOptionValue<int>(OptionNavigationMaxGroupHeadersName);
            }
        }

        /// <summary>
        /// 初始化 需要用到的重要数据 接口
        /// </summary>
        /// <param name="workItem">控件子序列</param>
        /// <param name="pWindowsTreeService">窗口树接口</param>
        /// <param name="pCommandService">命令接口</param>
        /// <param name="pOptionsService">开关量接口</param>
        [InjectionMethod]
        public void Initialize(
            WorkItem workItem,
            IWindowsTreeService pWindowsTreeService,
            IUcCommandService pCommandService,
            IUcOptionsPrivateService pOptionsService)
        {
            // Injection method called by the container. Services are stored first, then the
            // workspaces are registered with the work item, the two providers are created and
            // bound to this view, and the options are loaded last because they need
            // optionsService.
            windowsTreeService = pWindowsTreeService;
            optionsService = pOptionsService;
            ucMessageService = workItem.Services.Get<IUcMessageService>(true);

            instrumentationService = workItem.Services.Get<IInstrumentationService>(true);

            toolbarWorkspace.WorkspaceName = "ToolbarWorkspace";

            // taskPaneWindow
            workItem.Items.Add(taskWindowWorkspaceView1);
            
            //Adding workspaces
            workItem.Workspaces.Add(taskpaneWorkspace, "TaskpaneWorkspace");

        	// Each provider is added to the root work item under its type's full name and then
        	// given this view, since the providers call back into its private members.
        	updateProvider = workItem.RootWorkItem.Providers.AddNew<StatusUpdateProvider, IUcVisualStateUpdateProvider>(typeof(StatusUpdateProvider).FullName);
            updateProvider.SetView(this);

            ribbonProvider = workItem.RootWorkItem.Providers.AddNew<RibbonCommandNodeVisualizationProvider, IVisualizationElementProvider>(typeof(RibbonCommandNodeVisualizationProvider).FullName);
            ribbonProvider.SetView(this);
            
            InitializeOptions();
        }

        /// <summary>
        /// The three navigation commands ask the window tree service to activate the previous, next
        /// or parent window.
        /// </summary>
        [CommandHandler("command: UnifiedClient.CAI.Interface.WindowNavigationBack")]
        public void UcWindowNavigationBackCommandHandler(object sender, EventArgs e)
        {
            windowsTreeService.ActivateWindow(NavigationDirection.Previos);
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.NavigationForward")]
        public void UcWindowNavigationForwardCommandHandler(object sender, EventArgs e)
        {
            windowsTreeService.ActivateWindow(NavigationDirection.Next);
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.NavigationUp")]
        public void UcWindowNavigationUpCommandHandler(object sender, EventArgs e)
        {
            windowsTreeService.ActivateWindow(NavigationDirection.Parent);
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.ApplicationExit")]
        public void UcApplicationExitCommandHandler(object sender, EventArgs e)
        {
            // Closes the host form when there is one; with no parent form, the command does
            // nothing.
            ParentForm?.Close();
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.ShowServiceProfile")]
        public void UcShowServiceProfileCommandHandler(object sender, EventArgs e)
        {
            // Activates the options editor if the windows manager already holds it. Otherwise it
            // reuses or creates a child WorkItem named from the class id plus "[WorkItem]" whose
            // context and view are stored under keyed names, so a retained WorkItem later gives
            // back the same context and view, and then shows them.
            var windowsManager = presenter.WorkItem.Services.Get<IWindowsManagerPrivateService>(true);

            if (windowsManager.Contains(OptionsEditorLayout.OptionsEditorLayoutClassId))
            {
                windowsManager.Activate(OptionsEditorLayout.OptionsEditorLayoutClassId);
            }
            else
            {
                string text = OptionsEditorLayout.OptionsEditorLayoutClassId.ToString();

                PresentationContext context;
                OptionsEditorLayout optionsEditorLayout;

                WorkItem workItem = presenter.WorkItem.WorkItems[text + "[WorkItem]"];

                if (workItem == null)
                {
                    workItem = presenter.WorkItem.WorkItems.AddNew<WorkItem>(text + "[WorkItem]");

                    context = new PresentationContext(OptionsEditorLayout.OptionsEditorLayoutClassId, null, new FeatureContextBase(Guid.NewGuid()))
                    {
                        WindowTitle = "Редактор настроек",
                        WindowDescription = "Позволяет редактировать настройки подсистем вручную",
                    };
                    
                    optionsEditorLayout = new OptionsEditorLayout(context);
                    
                    workItem.Items.Add(context, text + "[PresentationContext]");
                    workItem.Items.Add(optionsEditorLayout, text + "[OptionsEditorLayout]");

                    workItem.SmartParts.Add(optionsEditorLayout, context.Name);
                }
                else
                {
                    context = workItem.Items.Get<PresentationContext>(text + "[PresentationContext]");

                    optionsEditorLayout = workItem.Items.Get<OptionsEditorLayout>(text + "[OptionsEditorLayout]");
                }

                windowsManager.Show(context, workItem, optionsEditorLayout);
            }
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.ShowServiceJournal")]
        public void UUcShowServiceJournalCommandHandler(object sender, EventArgs e)
        {
            // Same activate-or-create pattern as the options editor, for the event log view; the
            // WorkItem, context and view are keyed by the event log class id.
            var windowsManager = presenter.WorkItem.Services.Get<IWindowsManagerPrivateService>(true);

            if (windowsManager.Contains(UcEventLogView.UcEventLogViewClassId))
            {
                windowsManager.Activate(UcEventLogView.UcEventLogViewClassId);
            }
            else
            {
                string text = UcEventLogView.UcEventLogViewClassId.ToString();

                PresentationContext context;
                UcEventLogView inputFormSmartPart;

                WorkItem workItem = presenter.WorkItem.WorkItems[text + "[WorkItem]"];

                if (workItem == null)
                {
                    workItem = presenter.WorkItem.WorkItems.AddNew<WorkItem>(text + "[WorkItem]");

                    context = new PresentationContext(UcEventLogView.UcEventLogViewClassId, null, new FeatureContextBase(Guid.NewGuid()))
                    {
                        WindowTitle = "Журнал сообщений",
                        WindowDescription = "Просмотр системных и пользовательских событий.",
                    };

                    inputFormSmartPart = new UcEventLogView(context);

                    workItem.Items.Add(context, text + "[PresentationContext]");
                    workItem.Items.Add(inputFormSmartPart, text + "[UcEventLogView]");

                    workItem.SmartParts.Add(inputFormSmartPart, context.Name);
                }
                else
                {
                    context = workItem.Items.Get<PresentationContext>(text + "[PresentationContext]");
                    inputFormSmartPart = workItem.Items.Get<UcEventLogView>(text + "[UcEventLogView]");
                }

                windowsManager.Show(context, workItem, inputFormSmartPart);
            }
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.ShowReportRequests")]
        public void UcShowReportRequestsCommandHandler(object sender, EventArgs e)
        {
            // Same activate-or-create pattern for the report requests view, which also receives
            // the child WorkItem's services.
            var windowsManager = presenter.WorkItem.Services.Get<IWindowsManagerPrivateService>(true);

            if (windowsManager.Contains(LorreNor.CorLib.Uc.Infrastructure.Layout.ReportRequestsView.ViewId))
            {
                windowsManager.Activate(LorreNor.CorLib.Uc.Infrastructure.Layout.ReportRequestsView.ViewId);
            }
            else
            {
                string text = LorreNor.CorLib.Uc.Infrastructure.Layout.ReportRequestsView.ViewId.ToString();

                PresentationContext context;
                LorreNor.CorLib.Uc.Infrastructure.Layout.ReportRequestsView reportRequestsView;

                WorkItem workItem = presenter.WorkItem.WorkItems[text + "[WorkItem]"];

                if (workItem == null)
                {
                    workItem = presenter.WorkItem.WorkItems.AddNew<WorkItem>(text + "[WorkItem]");

                    context = new PresentationContext(LorreNor.CorLib.Uc.Infrastructure.Layout.ReportRequestsView.ViewId, null, new FeatureContextBase(Guid.NewGuid()))
                    {
                        WindowTitle = "Заявки отчетной системы",
                        WindowDescription = "Просмотр списка заявок отчетной системы.",
                    };

                    reportRequestsView = new LorreNor.CorLib.Uc.Infrastructure.Layout.ReportRequestsView(context, workItem.Services);

                    workItem.Items.Add(context, text + "[PresentationContext]");
                    workItem.Items.Add(reportRequestsView, text + "[ReportRequestsView]");

                    workItem.SmartParts.Add(reportRequestsView, context.Name);
                }
                else
                {
                    context = workItem.Items.Get<PresentationContext>(text + "[PresentationContext]");
                    reportRequestsView = workItem.Items.Get<LorreNor.CorLib.Uc.Infrastructure.Layout.ReportRequestsView>(text + "[ReportRequestsView]");
                }

                windowsManager.Show(context, workItem, reportRequestsView);
            }
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.ShowPrintStatus")]
        public void UcShowPrintStatusCommandCommandHandler(object sender, EventArgs e)
        {
            // Same activate-or-create pattern for the print service view, keyed by its view id.
            var windowsManager = presenter.WorkItem.Services.Get<IWindowsManagerPrivateService>(true);

            if (windowsManager.Contains(LorreNor.CorLib.Uc.Infrastructure.Layout.PrintServiceView.ViewId))
            {
                windowsManager.Activate(LorreNor.CorLib.Uc.Infrastructure.Layout.PrintServiceView.ViewId);
            }
            else
            {
                string text = LorreNor.CorLib.Uc.Infrastructure.Layout.PrintServiceView.ViewId.ToString();

                PresentationContext context;
                LorreNor.CorLib.Uc.Infrastructure.Layout.PrintServiceView printServiceView;

                WorkItem workItem = presenter.WorkItem.WorkItems[text + "[WorkItem]"];

                if (workItem == null)
                {
                    workItem = presenter.WorkItem.WorkItems.AddNew<WorkItem>(text + "[WorkItem]");

                    context = new PresentationContext(LorreNor.CorLib.Uc.Infrastructure.Layout.PrintServiceView.ViewId, null, new FeatureContextBase(Guid.NewGuid()))
                    {
                        WindowTitle = "Заявки отчетной системы",
                        WindowDescription = "Просмотр списка заявок отчетной системы.",
                    };

                    printServiceView = new LorreNor.CorLib.Uc.Infrastructure.Layout.PrintServiceView(context, workItem.Services);

                    workItem.Items.Add(context, text + "[PresentationContext]");
                    workItem.Items.Add(printServiceView, text + "[PrintServiceView]");

                    workItem.SmartParts.Add(printServiceView, context.Name);
                }
                else
                {
                    context = workItem.Items.Get<PresentationContext>(text + "[PresentationContext]");
                    printServiceView = workItem.Items.Get<LorreNor.CorLib.Uc.Infrastructure.Layout.PrintServiceView>(text + "[PrintServiceView]");
                }

                windowsManager.Show(context, workItem, printServiceView);
            }
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.UcShowWindowsListWindow")]
        public void UcShowWindowsListWindowCommandHandler(object sender, EventArgs e)
        {
            // The cast requires CommandNodeEventArgs. Ribbon clicks put the tool's "Bounds" into
            // the call context (see AcquireBounds); when present, the popup opens at the tool's
            // bottom-right corner, so bounds (100,20,50,30) give location (150,50). Without
            // bounds, it opens at the default position at half the view's size.
            CommandNodeEventArgs args = (CommandNodeEventArgs)e;
            DataContextHelper helper = new DataContextHelper(args.CallContext);
            System.Drawing.Rectangle rectangle;
            if (!helper.TryGetContextItemValue("Bounds", out rectangle))
            {
                shellWindowTreeView.Size = new System.Drawing.Size(Size.Width / 2, Size.Height / 2);
                ultraPopupControlContainer.Show(this);
            }
            else
            {
                var containerLocation = new System.Drawing.Point(rectangle.Location.X + rectangle.Width, rectangle.Location.Y + rectangle.Height);
                shellWindowTreeView.Size = new System.Drawing.Size(rectangle.Location.X / 2, Size.Height / 2);
                ultraPopupControlContainer.Show(this, containerLocation);
            }
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.UcShowWindowsTreeWindow")]
        public void UcShowWindowsTreeWindowCommandHandler(object sender, EventArgs e)
        {
            // Location and size come from the call context when present. Otherwise the popup opens
            // at the task window workspace's top-left corner in screen coordinates, at its full
            // width and two thirds of its height with integer math: height 477 gives 477/3 = 159,
            // then 159*2 = 318.
            CommandNodeEventArgs args = (CommandNodeEventArgs)e;
            DataContextHelper helper = new DataContextHelper(args.CallContext);
            System.Drawing.Point containerLocation;
            if (!helper.TryGetContextItemValue("Point", out containerLocation))
            {
                System.Drawing.Point initLocation = new System.Drawing.Point(0, 0);
                containerLocation = taskWindowWorkspaceView1.PointToScreen(initLocation);
            }
            System.Drawing.Size containerSize;
            if (!helper.TryGetContextItemValue("Size", out containerSize))
            {
                containerSize = new System.Drawing.Size(taskWindowWorkspaceView1.Bounds.Size.Width, taskWindowWorkspaceView1.Bounds.Size.Height / 3 * 2);
            }
            shellWindowTreeView.Size = containerSize;
            ultraPopupControlContainer.Show(this, containerLocation);
        }

        #region Web Glossary
        /// <summary>
        /// Global-scope command; the returned task is not awaited, so the handler returns at once
        /// and the async method reports its own errors.
        /// </summary>
        [CommandHandler("command: UnifiedClient.CAI.Interface.ShowGlossary", CommandScope.Global)]
        public void UUcShowWebGlossaryCommandHandler(object sender, EventArgs e)
        {
            ShowWebGlossaryAsync();
        }

        /// <summary>
        /// The glossary service call runs on the thread pool so the UI stays responsive; the await
        /// resumes on the captured UI context, so the message service is called back on the UI
        /// thread.
        /// </summary>
        private async Task ShowWebGlossaryAsync()
        {
            try
            {
                var result = await Task.Run(() =>
                {
                    var opened = UcGlossaryIntegrationService.OpenGlossaryWebPage(UcNavigationTreeService, out var error);
                    return (opened, error);
                });

                // Item1 reports whether the page opened and Item2 holds the service's error text,
                // which is shown to the user as an alert.
                if (!result.Item1)
                {
                    var msg = new MessageInfoContext("Глоссарий", result.Item2, MessageCategory.Exclamation)
                        { DisplayMode = MessageDisplayMode.ShowAlert };
                    ucMessageService.ShowExclamation(msg);
                }
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are logged with full detail and the user gets a fixed
                // message pointing to the log.
                this.instrumentationService
                    .CreateProfilingEntry(TraceEventType.Error, 2, "Uc-ShellLayoutView-UUcShowWebGlossaryCommandHandler", 0)
                    .AddMonitoringItem("Exception", ex)
                    .SetMessage("Ошибка при открытии окна глоссария")
                    .Write();

                var msg = new MessageInfoContext("Глоссарий", "Произошла ошибка при открытие окна.\r\nДетальная информация об ошибке находится в логе RTM.",
                    MessageCategory.Exclamation)
                    { DisplayMode = MessageDisplayMode.ShowAlert };
                ucMessageService.ShowExclamation(msg);
            }
        }
        #endregion

        /// <summary>
        /// Runs on the first timer tick only, since it unsubscribes itself, and then removes and
        /// disposes the initial grid.
        /// </summary>
        private void InitGridHideTimerOnTick(object sender, EventArgs eventArgs)
        {
            shellLayoutViewTimer.Tick -= InitGridHideTimerOnTick;
            Controls.Remove(initGrid);
            initGrid.Dispose();
            initGrid = null;
        }

        /// <summary>
        /// Disposing the components container releases the toolbars manager, popup container and
        /// tooltip created with it, before the base class disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. The toolbars manager docks in this control here and is moved
        /// to the parent form in OnLoad. Controls are added fill panel first and dock areas last,
        /// and WinForms docks later-added controls first, so the fill panel takes whatever space
        /// remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.zoneSplitter = new System.Windows.Forms.Splitter();
            this.ShellLayoutView_Fill_Panel = new System.Windows.Forms.Panel();
            this.taskWindowWorkspaceView1 = new TaskWindowWorkspaceView();
            this.taskpaneWorkspace = new Infragistics.Practices.CompositeUI.WinForms.UltraExplorerBarWorkspace();
            this.initGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.infoPanel = new System.Windows.Forms.Panel();
            this.dismissPictureBox = new System.Windows.Forms.PictureBox();
            this.button = new System.Windows.Forms.Button();
            this.alertLabel = new System.Windows.Forms.Label();
            this.infoPictureBox = new System.Windows.Forms.PictureBox();
            this.shellWindowTreeView = new WindowTreeView();
            this._ShellLayoutView_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolbarWorkspace = new Infragistics.Practices.CompositeUI.WinForms.UltraToolbarsManagerWorkspace(this.components);
            this._ShellLayoutView_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ShellLayoutView_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ShellLayoutView_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraPopupControlContainer = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ShellLayoutView_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskpaneWorkspace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initGrid)).BeginInit();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dismissPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarWorkspace)).BeginInit();
            this.SuspendLayout();
            //
            // zoneSplitter
            //
            this.zoneSplitter.Location = new System.Drawing.Point(184, 0);
            this.zoneSplitter.Name = "zoneSplitter";
            this.zoneSplitter.Size = new System.Drawing.Size(4, 477);
            this.zoneSplitter.TabIndex = 20;
            this.zoneSplitter.TabStop = false;
            this.zoneSplitter.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ZoneSplitterMouseDoubleClick);
            //
            // ShellLayoutView_Fill_Panel
            //
            this.ShellLayoutView_Fill_Panel.Controls.Add(this.taskWindowWorkspaceView1);
            this.ShellLayoutView_Fill_Panel.Controls.Add(this.zoneSplitter);
            this.ShellLayoutView_Fill_Panel.Controls.Add(this.taskpaneWorkspace);
            this.ShellLayoutView_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.ShellLayoutView_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ShellLayoutView_Fill_Panel.Location = new System.Drawing.Point(0, 90);
            this.ShellLayoutView_Fill_Panel.Name = "ShellLayoutView_Fill_Panel";
            this.ShellLayoutView_Fill_Panel.Size = new System.Drawing.Size(806, 477);
            this.ShellLayoutView_Fill_Panel.TabIndex = 7;
            //
            // taskWindowWorkspaceView1
            //
            this.taskWindowWorkspaceView1.AutoScroll = true;
            this.taskWindowWorkspaceView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.taskWindowWorkspaceView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskWindowWorkspaceView1.Location = new System.Drawing.Point(188, 0);
            this.taskWindowWorkspaceView1.Name = "taskWindowWorkspaceView1";
            this.taskWindowWorkspaceView1.Size = new System.Drawing.Size(618, 477);
            this.taskWindowWorkspaceView1.TabIndex = 21;
            //
            // taskpaneWorkspace
            //
            this.taskpaneWorkspace.AllowDrop = true;
            this.taskpaneWorkspace.AnimationEnabled = false;
            this.taskpaneWorkspace.Dock = System.Windows.Forms.DockStyle.Left;
            this.taskpaneWorkspace.GroupSettings.HeaderButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.taskpaneWorkspace.Location = new System.Drawing.Point(0, 0);
            this.taskpaneWorkspace.Name = "taskpaneWorkspace";
            this.taskpaneWorkspace.NavigationMaxGroupHeaders = 0;
            this.taskpaneWorkspace.NavigationPaneExpansionMode = Infragistics.Win.UltraWinExplorerBar.NavigationPaneExpansionMode.OnButtonClickOrSizeChanged;
            this.taskpaneWorkspace.NavigationPaneExpansionThreshold = 50;
            this.taskpaneWorkspace.Size = new System.Drawing.Size(184, 477);
            this.taskpaneWorkspace.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.OutlookNavigationPane;
            this.taskpaneWorkspace.TabIndex = 19;
            this.taskpaneWorkspace.UseLargeGroupHeaderImages = Infragistics.Win.DefaultableBoolean.False;
            this.taskpaneWorkspace.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.taskpaneWorkspace.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.Office2007;
            this.taskpaneWorkspace.GroupAdded += new Infragistics.Win.UltraWinExplorerBar.GroupAddedEventHandler(this.TaskpaneWorkspaceGroupAdded);
            //
            // initGrid
            //
            this.initGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.initGrid.Location = new System.Drawing.Point(0, 0);
            this.initGrid.Name = "initGrid";
            this.initGrid.Size = new System.Drawing.Size(1, 1);
            this.initGrid.TabIndex = 22;
            //
            // infoPanel
            //
            this.infoPanel.BackColor = System.Drawing.Color.LemonChiffon;
            this.infoPanel.Controls.Add(this.dismissPictureBox);
            this.infoPanel.Controls.Add(this.button);
            this.infoPanel.Controls.Add(this.alertLabel);
            this.infoPanel.Controls.Add(this.infoPictureBox);
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoPanel.Location = new System.Drawing.Point(0, 51);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(806, 39);
            this.infoPanel.TabIndex = 27;
            //
            // dismissPictureBox
            //
            this.dismissPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.dismissPictureBox.Image = Resources.cancel16;
            this.dismissPictureBox.Location = new System.Drawing.Point(780, 12);
            this.dismissPictureBox.Name = "dismissPictureBox";
            this.dismissPictureBox.Size = new System.Drawing.Size(16, 16);
            this.dismissPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.dismissPictureBox.TabIndex = 5;
            this.dismissPictureBox.TabStop = false;
            this.dismissPictureBox.Click += new System.EventHandler(this.dismissPictureBox_Click);
            //
            // button
            //
            this.button.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button.AutoSize = true;
            this.button.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.button.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.button.Location = new System.Drawing.Point(718, 9);
            this.button.Name = "button";
            this.button.Size = new System.Drawing.Size(47, 23);
            this.button.TabIndex = 0;
            this.button.Text = "button";
            this.button.UseVisualStyleBackColor = false;
            //
            // alertLabel
            //
            this.alertLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.alertLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.alertLabel.ForeColor = System.Drawing.Color.RoyalBlue;
            this.alertLabel.Location = new System.Drawing.Point(40, 3);
            this.alertLabel.Name = "alertLabel";
            this.alertLabel.Size = new System.Drawing.Size(763, 33);
            this.alertLabel.TabIndex = 3;
            this.alertLabel.Text = "label1";
            this.alertLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // infoPictureBox
            //
            this.infoPictureBox.Location = new System.Drawing.Point(12, 6);
            this.infoPictureBox.Name = "infoPictureBox";
            this.infoPictureBox.Size = new System.Drawing.Size(26, 26);
            this.infoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.infoPictureBox.TabIndex = 2;
            this.infoPictureBox.TabStop = false;
            //
            // shellWindowTreeView
            //
            this.shellWindowTreeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.shellWindowTreeView.Location = new System.Drawing.Point(150, 249);
            this.shellWindowTreeView.Name = "shellWindowTreeView";
            this.shellWindowTreeView.Size = new System.Drawing.Size(669, 263);
            this.shellWindowTreeView.TabIndex = 12;
            this.shellWindowTreeView.Visible = false;
            //
            // _ShellLayoutView_Toolbars_Dock_Area_Left
            //
            this._ShellLayoutView_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ShellLayoutView_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._ShellLayoutView_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ShellLayoutView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ShellLayoutView_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 51);
            this._ShellLayoutView_Toolbars_Dock_Area_Left.Name = "_ShellLayoutView_Toolbars_Dock_Area_Left";
            this._ShellLayoutView_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 516);
            this._ShellLayoutView_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarWorkspace;
            //
            // toolbarWorkspace
            //
            this.toolbarWorkspace.DesignerFlags = 1;
            this.toolbarWorkspace.DockWithinContainer = this;
            this.toolbarWorkspace.HideToolbars = true;
            this.toolbarWorkspace.ImageSizeLarge = new System.Drawing.Size(24, 24);
            this.toolbarWorkspace.ImageSizeSmall = new System.Drawing.Size(14, 14);
            this.toolbarWorkspace.ImageTransparentColor = System.Drawing.Color.Teal;
            this.toolbarWorkspace.IsGlassSupported = false;
            this.toolbarWorkspace.MdiMergeable = false;
            this.toolbarWorkspace.MiniToolbar.AutoShow = Infragistics.Win.UltraWinToolbars.MiniToolbarAutoShow.Never;
            this.toolbarWorkspace.Office2007UICompatibility = false;
            this.toolbarWorkspace.Ribbon.ApplicationMenu.KeyTip = "Ф";
            this.toolbarWorkspace.Ribbon.ApplicationMenu.ToolTipText = "Главное меню";
            this.toolbarWorkspace.Ribbon.Caption = "";
            this.toolbarWorkspace.Ribbon.GroupSettings.CanCollapse = Infragistics.Win.DefaultableBoolean.True;
            appearance1.FontData.SizeInPoints = 8F;
            this.toolbarWorkspace.Ribbon.GroupSettings.CaptionAppearance = appearance1;
            this.toolbarWorkspace.Ribbon.QuickAccessToolbar.Settings.PaddingBottom = -2;
            this.toolbarWorkspace.Ribbon.QuickAccessToolbar.Settings.PaddingTop = -2;
            this.toolbarWorkspace.Ribbon.TabItemToolbar.Settings.ToolSpacing = 7;
            this.toolbarWorkspace.Ribbon.Visible = true;
            this.toolbarWorkspace.ShowFullMenusDelay = 500;
            this.toolbarWorkspace.ShowShortcutsInToolTips = true;
            this.toolbarWorkspace.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
            this.toolbarWorkspace.ToolbarSettings.PaddingBottom = -2;
            this.toolbarWorkspace.ToolbarSettings.PaddingTop = -2;
            this.toolbarWorkspace.ToolbarSettings.ToolSpacing = 0;
            this.toolbarWorkspace.ToolTipDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolTipDisplayStyle.Standard;
            this.toolbarWorkspace.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            //
            // _ShellLayoutView_Toolbars_Dock_Area_Right
            //
            this._ShellLayoutView_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ShellLayoutView_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._ShellLayoutView_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ShellLayoutView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ShellLayoutView_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(806, 51);
            this._ShellLayoutView_Toolbars_Dock_Area_Right.Name = "_ShellLayoutView_Toolbars_Dock_Area_Right";
            this._ShellLayoutView_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 516);
            this._ShellLayoutView_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarWorkspace;
            //
            // _ShellLayoutView_Toolbars_Dock_Area_Top
            //
            this._ShellLayoutView_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ShellLayoutView_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._ShellLayoutView_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ShellLayoutView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ShellLayoutView_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ShellLayoutView_Toolbars_Dock_Area_Top.Name = "_ShellLayoutView_Toolbars_Dock_Area_Top";
            this._ShellLayoutView_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(806, 51);
            this._ShellLayoutView_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarWorkspace;
            //
            // _ShellLayoutView_Toolbars_Dock_Area_Bottom
            //
            this._ShellLayoutView_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ShellLayoutView_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._ShellLayoutView_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ShellLayoutView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ShellLayoutView_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 567);
            this._ShellLayoutView_Toolbars_Dock_Area_Bottom.Name = "_ShellLayoutView_Toolbars_Dock_Area_Bottom";
            this._ShellLayoutView_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(806, 0);
            this._ShellLayoutView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarWorkspace;
            //
            // ultraPopupControlContainer
            //
            this.ultraPopupControlContainer.PopupControl = this.shellWindowTreeView;
            //
            // ShellLayoutView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.ShellLayoutView_Fill_Panel);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.initGrid);
            this.Controls.Add(this.shellWindowTreeView);
            this.Controls.Add(this._ShellLayoutView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ShellLayoutView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ShellLayoutView_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ShellLayoutView_Toolbars_Dock_Area_Bottom);
            this.Name = "ShellLayoutView";
            this.Size = new System.Drawing.Size(806, 567);
            this.ShellLayoutView_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.taskpaneWorkspace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initGrid)).EndInit();
            this.infoPanel.ResumeLayout(false);
            this.infoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dismissPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarWorkspace)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Turns one ribbon tool context into an Infragistics tool. It creates or reuses the root
        /// tool named by the context, copies the context's visual settings onto it, places
        /// published instances into the shell's tools containers, and once a command caller exists,
        /// forwards the tool's events to that command.
        /// </summary>
        private class ButtonController : IVisualizationElementController
        {
            /// <summary>
            /// Pairs a publisher with the tool instance placed for it, so that instance can be
            /// removed when the publisher is deleted; Id is used to avoid tracking one publisher
            /// twice.
            /// </summary>
            private sealed class PrivatePublisherInfo
            {
                public PrivatePublisherInfo(UcRibbonToolPublisher publisher)
                {
                    Publisher = publisher;
                }

                public string Id => Publisher.InstanceInfo.Id;

                public UcRibbonToolPublisher Publisher { get; }

                public ToolBase Tool { get; set; }
            }

            /// <summary>
            /// Every publisher seen so far, registered or not, in the order first met.
            /// </summary>
            private readonly List<PrivatePublisherInfo> allPublishers;
            private readonly Dictionary<string, Appearance> appearanceDictionary;
            private readonly ICommandCallerConstructor callerConstructor;
            private readonly ShellLayoutView view;
            private readonly UcRibbonToolContext context;
            private readonly IUcResourceManagersService resourceManagerService;
            private readonly Ribbon ribbon;
            private readonly Dictionary<string, UcRibbonToolsContainer> toolsContainerDictionary;

            /// <summary>
            /// Stays null until TryCreateCaller succeeds; the tool events are wired at that moment,
            /// and Destroy unwires them only when a caller exists.
            /// </summary>
            private CommandNodeCaller caller;

            /// <summary>
            /// Enabled starts true and Visible starts false, so a new tool stays hidden until the
            /// command set reports it visible.
            /// </summary>
            private bool commandSetEnabled;

            private bool commandSetVisible;

            private ToolBase tool;
            // object, not the UI Automation element type, so the controller loads where UI Automation is absent (Mono).
            private object buttonToolUiElement;

            // Methods of their own: only they fail to compile where UI Automation is absent (Mono), inside the callers' try.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private static object CreateUiElement(ButtonTool buttonTool, IntPtr hostWindowHandle) => new ButtonToolUiElement(buttonTool, hostWindowHandle);

            /// <summary>
            /// A null element, for a tool that is not a button or whose element could not be
            /// created, makes this a no-op through the conditional call.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private static void PerformAutomationInvoke(object element) => ((ButtonToolUiElement)element)?.PerformAutomationInvoke();

            /// <summary>
            /// Takes the ribbon, the containers and the appearances from the view's private state,
            /// and the resource service from the presenter's work item, so the view's presenter
            /// must be set. The final Refresh creates or picks up the tool at once.
            /// </summary>
            public ButtonController(ICommandCallerConstructor callerConstructor, ShellLayoutView view, UcRibbonToolContext context)
            {
                resourceManagerService = view.presenter.WorkItem.Services.Get<IUcResourceManagersService>(true);
                ribbon = view.toolbarWorkspace.Ribbon;
                toolsContainerDictionary = view.toolsContainerDictionary;
                appearanceDictionary = view.appearanceDictionary;

                this.context = context;
                commandSetVisible = false;
                commandSetEnabled = true;

                this.callerConstructor = callerConstructor;
                this.view = view;
                allPublishers = new List<PrivatePublisherInfo>();

                Refresh();
            }

            /// <summary>
            /// The tool shows only when the command set, the context and, if a caller exists, its
            /// command node all allow it; without a caller, the node is not consulted. Enabled is
            /// combined the same way.
            /// </summary>
            private bool Visible
            {
                get
                {
                    return commandSetVisible && context.Visible &&
                           (caller == null || caller.CommandNode.Visible);
                }
            }

            private bool Enabled
            {
                get
                {
                    return commandSetEnabled && context.Enabled &&
                           (caller == null || caller.CommandNode.Enabled);
                }
            }

            public void Refresh() { RefreshInternal(); }

            /// <summary>
            /// The tool was added under context.ItemName, so this is the context's item name.
            /// </summary>
            string IVisualizationElementController.Name => tool.Key;
            #region IVisualizationElementController

            /// <summary>
            /// Reverses everything Refresh did: unwires the events, removes the published
            /// instances, disposes any hosted control, then removes the root tool from the ribbon's
            /// tools and disposes it. After this, tool is null and the OnChange calls return early.
            /// </summary>
            void IVisualizationElementController.Destroy()
            {
                if (caller != null)
                {
                    tool.ToolClick -= ToolToolClick;
                    tool.ToolDoubleClick -= ToolToolDoubleClick;
                    tool.ToolValueChanged -= ToolToolValueChanged;
                    tool.BeforeToolDropdown -= ToolBeforeToolDropdown;
                    tool.BeforeToolEnterEditMode -= ToolBeforeToolEnterEditMode;
                    tool.BeforeToolExitEditMode -= ToolBeforeToolExitEditMode;
                    tool.AfterToolDropdown -= ToolAfterToolDropdown;
                    tool.AfterToolEnterEditMode -= ToolAfterToolEnterEditMode;
                    tool.AfterToolExitEditMode -= ToolAfterToolExitEditMode;

                    caller = null;
                }

                RemoveAllPublishers();

                var contextAsControlContainer = context as UcRibbonControlContainerToolContext;
                if (contextAsControlContainer != null && contextAsControlContainer.Control != null)
                {
                    contextAsControlContainer.Control.Dispose();
                    contextAsControlContainer.Control = null;
                }

                var contextAsPopupControlContainer = context as UcRibbonPopupControlContainerToolContext;
                if (contextAsPopupControlContainer != null && contextAsPopupControlContainer.Control != null)
                {
                    contextAsPopupControlContainer.Control.Dispose();
                    contextAsPopupControlContainer.Control = null;
                }

                ribbon.ToolbarsManager.Tools.Remove(tool);
                tool.Dispose();
                tool = null;
            }

            /// <summary>
            /// The flag is stored even before a tool exists, and the tool gets the combined value
            /// rather than the raw one. The Enabled change below works the same way.
            /// </summary>
            void IVisualizationElementController.OnChangeCommandSetVisible(bool value)
            {
                commandSetVisible = value;
                if (tool == null) return;
                tool.SharedProps.Visible = Visible;
            }

            void IVisualizationElementController.OnChangeCommandSetEnabled(bool value)
            {
                commandSetEnabled = value;
                if (tool == null) return;
                tool.SharedProps.Enabled = Enabled;
            }

            #endregion

            #region Utils

            /// <summary>
            /// Publishers flagged WaitToDelete have their placed instance removed from its parent
            /// collection and drop out of the list; all others stay.
            /// </summary>
            private void RemoveDeletedPublishers()
            {
                allPublishers.RemoveAll(item =>
                {
                    if (item.Publisher.WaitToDelete)
                    {
                        if (item.Tool != null)
                        {
                            item.Tool.ParentCollection?.Remove(item.Tool);
                            item.Tool = null;
                        }
                        return true;
                    }
                    return false;
                });
            }

            /// <summary>
            /// Removes every placed instance, then empties the list; the predicate returns true for
            /// each item.
            /// </summary>
            private void RemoveAllPublishers()
            {
                allPublishers.RemoveAll(item =>
                {
                    item.Tool?.ParentCollection?.Remove(item.Tool);
                    item.Tool = null;
                    return true;
                });
            }

            /// <summary>
            /// Two passes. The first adds publishers that are not registered, not waiting for
            /// deletion and not yet tracked, placing an instance when the container name is known.
            /// The second retries every tracked publisher still unregistered. A publisher is marked
            /// registered only after its instance is placed.
            /// </summary>
            private void UpdatePublishersState()
            {
                foreach (UcRibbonToolPublisher publisher in context.GetAllPublishers())
                {
                    if (publisher.IsRegistered || publisher.WaitToDelete) continue;
                    if (allPublishers.Exists(cp => cp.Id == publisher.InstanceInfo.Id)) continue;

                    var current = new PrivatePublisherInfo(publisher);
                    UcRibbonToolsContainer container;
                    if (toolsContainerDictionary.TryGetValue(publisher.ToolsContainerName, out container))
                    {
                        current.Tool = CreateTool(container.ToolsCollection, publisher.InstanceInfo);
                        UpdateToolProperties(current.Tool, publisher.InstanceInfo);
                        publisher.SetIsRegistered();
                    }
                    allPublishers.Add(current);
                }
                allPublishers.ForEach(item =>
                {
                    if (item.Publisher.IsRegistered) return;
                    UcRibbonToolsContainer container;
                    if (toolsContainerDictionary.TryGetValue(item.Publisher.ToolsContainerName, out container))
                    {
                        item.Tool = CreateTool(container.ToolsCollection, item.Publisher.InstanceInfo);
                        UpdateToolProperties(item.Tool, item.Publisher.InstanceInfo);
                        item.Publisher.SetIsRegistered();
                    }
                });
            }

            /// <summary>
            /// Реализация интерфейса IRibbonCommandVisualizer
            /// </summary>
            private void RefreshInternal()
            {
                // Uses the root tool already registered under ItemName if present; otherwise it
                // creates one whose type depends on the context type and adds it to the root tools
                // collection. Only an actual ButtonTool gets a UI Automation element later.
                ButtonTool buttonTool = null;
                if (ribbon.ToolbarsManager.Tools.Exists(context.ItemName))
                {
                    tool = ribbon.ToolbarsManager.Tools[context.ItemName];
                    var pButtonTool = tool as ButtonTool;
                    if (pButtonTool != null)
                    {
                        buttonTool = pButtonTool;
                    }
                }
                else
                {
                    if (context is UcRibbonLabelToolContext) tool = new LabelTool(context.ItemName);
                    if (context is UcRibbonButtonToolContext)
                    {
                        var pT = new ButtonTool(context.ItemName);
                        buttonTool = pT;
                        tool = pT;
                    }
                    if (context is UcRibbonCheckButtonToolContext) tool = new StateButtonTool(context.ItemName);
                    if (context is UcRibbonPopupToolContext) tool = new PopupMenuTool(context.ItemName);
                    if (context is UcRibbonPopupControlContainerToolContext) tool = new PopupControlContainerTool(context.ItemName);
                    if (context is UcRibbonControlContainerToolContext) tool = new ControlContainerTool(context.ItemName);

                    ribbon.ToolbarsManager.Tools.Add(tool);
                }

                // SharedProps are shared by every instance of the tool, so these values also reach
                // copies placed in containers, popups and ribbon groups.
                tool.SharedProps.Shortcut = context.Shortcut;
                tool.SharedProps.KeyTip = context.KeyTip;
                tool.SharedProps.Caption = context.Text;
                tool.SharedProps.MergeOrder = context.Order;
                tool.SharedProps.ToolTipText = context.ToolTipText;
                tool.SharedProps.Enabled = Enabled;
                tool.SharedProps.Visible = Visible;

                // Runs after the root tool exists, because container instances are added by key
                // and refer to the root tool with that key.
                RemoveDeletedPublishers();
                UpdatePublishersState();

                // A live Control takes precedence over ControlName; setting one clears the other,
                // and when both are empty the tool keeps its previous setting.
                var contextAsPopupControlContainer = context as UcRibbonPopupControlContainerToolContext;
                if (contextAsPopupControlContainer != null)
                {
                    var contolContainerTool = (PopupControlContainerTool)tool;
                    if (contextAsPopupControlContainer.Control != null)
                    {
                        contolContainerTool.ControlName = null;
                        contolContainerTool.Control = contextAsPopupControlContainer.Control;
                    }
                    else if (!string.IsNullOrEmpty(contextAsPopupControlContainer.ControlName))
                    {
                        contolContainerTool.Control = null;
                        contolContainerTool.ControlName = contextAsPopupControlContainer.ControlName;
                    }
                    contolContainerTool.DropDownArrowStyle = (DropDownArrowStyle)contextAsPopupControlContainer.DropDownArrowStyle;
                }

                // Pushes the context's Checked into the tool; ToolToolClick copies it back from
                // the tool after a click.
                var contextAsCheckButton = context as UcRibbonCheckButtonToolContext;
                if (contextAsCheckButton != null)
                {
                    ((StateButtonTool)tool).Checked = contextAsCheckButton.Checked;
                }

                var contextAsControlContainer = context as UcRibbonControlContainerToolContext;
                if (contextAsControlContainer != null)
                {
                    var tool = (ControlContainerTool)this.tool;
                    if (contextAsControlContainer.Control != null)
                    {
                        tool.ControlName = null;
                        tool.Control = contextAsControlContainer.Control;
                    }
                    else if (!string.IsNullOrEmpty(contextAsControlContainer.ControlName))
                    {
                        tool.Control = null;
                        tool.ControlName = contextAsControlContainer.ControlName;
                    }
                }

                // The popup's entries are cleared and rebuilt on every refresh; keys not yet
                // present in the root tools collection are skipped, so they appear only on a later
                // refresh once registered.
                var contextAsPopup = context as UcRibbonPopupToolContext;
                if (contextAsPopup != null)
                {
                    RootToolsCollection rootToolsCollection = ribbon.ToolbarsManager.Tools;
                    var popupMenuTool = ((PopupMenuTool)tool);
                    popupMenuTool.DropDownArrowStyle = (DropDownArrowStyle)contextAsPopup.DropDownArrowStyle;
                    popupMenuTool.Tools.Clear();
                    foreach (UcRibbonToolInstanceSettings settings in contextAsPopup.ToolList)
                    {
                        if (!rootToolsCollection.Exists(settings.Key)) continue;
                        var popupTool = CreateTool(popupMenuTool.Tools, settings);
                        UpdateToolProperties(popupTool, settings);
                    }
                }

                // Named appearances are looked up in the view's dictionary; an unknown name leaves
                // the current appearance unchanged.
                if (!string.IsNullOrEmpty(context.LargeAppearanceName))
                {
                    if (view.appearanceDictionary.TryGetValue(context.LargeAppearanceName, out var appearance))
                    {
                        tool.SharedProps.AppearancesLarge.Appearance = appearance;
                    }
                }
                if (!string.IsNullOrEmpty(context.SmallAppearanceName))
                {
                    if (view.appearanceDictionary.TryGetValue(context.SmallAppearanceName, out var appearance))
                    {
                        tool.SharedProps.AppearancesSmall.Appearance = appearance;
                    }
                }

                // Images come from the context's resource manager or the default one. Large and
                // small names each fall back to ImageName: ImageName "A" with SmallImageName "B"
                // gives large A and small B. An empty name clears that image.
                if (resourceManagerService.TryGet(context.ResourceManagerName ?? "RecourceManager: LorreNor.Uc.Infrastructure.Resources", out var resourceManager))
                {
                    var largeImageName = context.LargeImageName ?? context.ImageName;
                    var smallImageName = context.SmallImageName ?? context.ImageName;

                    tool.SharedProps.AppearancesLarge.Appearance.Image = !string.IsNullOrEmpty(largeImageName) ? resourceManager.GetObject(largeImageName) : null;
                    tool.SharedProps.AppearancesSmall.Appearance.Image = !string.IsNullOrEmpty(smallImageName) ? resourceManager.GetObject(smallImageName) : null;
                }

                // Without a frame, backgrounds are cleared and then set from the context's own
                // background images when a resource manager was found. With a frame, both sizes
                // get the matching frame image from the default resource manager, and unknown
                // frame values get the blue frame.
                if (context.ToolFrame == UcRibbonToolFrame.NoFrame)
                {
                    tool.SharedProps.AppearancesLarge.Appearance.ImageBackground = null;
                    tool.SharedProps.AppearancesSmall.Appearance.ImageBackground = null;
                    if (resourceManager != null)
                    {
                        if (!string.IsNullOrEmpty(context.LargeBackgroundImageName)) tool.SharedProps.AppearancesLarge.Appearance.ImageBackground = resourceManager.GetObject(context.LargeBackgroundImageName) as System.Drawing.Image;
                        if (!string.IsNullOrEmpty(context.SmallBackgroundImageName)) tool.SharedProps.AppearancesSmall.Appearance.ImageBackground = resourceManager.GetObject(context.SmallBackgroundImageName) as System.Drawing.Image;
                    }
                }
                else if (context.ToolFrame != UcRibbonToolFrame.NoFrame)
                {
                    resourceManagerService.TryGet("RecourceManager: LorreNor.Uc.Infrastructure.Resources", out resourceManager);
                    string imageName;
                    switch (context.ToolFrame)
                    {
                        case UcRibbonToolFrame.Blue:
                            imageName = "FrameBlue48G";
                            break;
                        case UcRibbonToolFrame.DarkBlue:
                            imageName = "FrameDarkBlue48G";
                            break;
                        case UcRibbonToolFrame.Green:
                            imageName = "FrameGreen48G";
                            break;
                        case UcRibbonToolFrame.Red:
                            imageName = "FrameRed48G";
                            break;
                        case UcRibbonToolFrame.Yellow:
                            imageName = "FrameYellow48G";
                            break;
                        case UcRibbonToolFrame.CheckedButton:
                            imageName = "FrameChecked48";
                            break;
                        default:
                            imageName = "FrameBlue48G";
                            break;
                    }
                    var image = resourceManager.GetObject(imageName) as System.Drawing.Image;
                    tool.SharedProps.AppearancesLarge.Appearance.ImageBackground = image;
                    tool.SharedProps.AppearancesSmall.Appearance.ImageBackground = image;
                }

                // An automation element is built only for button tools and needs the parent form's
                // window handle; any failure leaves it null, so clicks then skip the automation
                // notice.
                if (buttonTool != null)
                {
                    try
                    {
                        buttonToolUiElement = CreateUiElement(buttonTool, view.ParentForm.Handle);
                    }
                    catch
                    {
                        buttonToolUiElement = null;
                    }
                }
                else
                {
                    buttonToolUiElement = null;
                }

                // The caller is created once. Its publisher context is a read-only wrapper over
                // this tool's context, and all nine tool events are wired together. If creation
                // fails, the next Refresh tries again, because caller is still null.
                if (caller == null && !string.IsNullOrEmpty(context.CommandName) &&
                    callerConstructor.TryCreateCaller(context.CommandName, context.CommandHandlerLookupFlag, out caller))
                {
                    caller.PublisherContext = new DataContextRoWrapper(context);
                    tool.ToolClick += ToolToolClick;
                    tool.ToolDoubleClick += ToolToolDoubleClick;
                    tool.ToolValueChanged += ToolToolValueChanged;
                    tool.BeforeToolDropdown += ToolBeforeToolDropdown;
                    tool.BeforeToolEnterEditMode += ToolBeforeToolEnterEditMode;
                    tool.BeforeToolExitEditMode += ToolBeforeToolExitEditMode;
                    tool.AfterToolDropdown += ToolAfterToolDropdown;
                    tool.AfterToolEnterEditMode += ToolAfterToolEnterEditMode;
                    tool.AfterToolExitEditMode += ToolAfterToolExitEditMode;
                }
            }

            /// <summary>
            /// Adds an instance of the root tool named by item.Key to the given collection.
            /// MergeOrder is shared, so it is written only while still 0 and only with a positive
            /// order, which lets the first positive order win.
            /// </summary>
            private ToolBase CreateTool(ToolsCollection toolsCollection, UcRibbonToolInstanceSettings item)
            {
                if (toolsCollection == null) throw new ArgumentNullException(nameof(toolsCollection));
                if (item == null) throw new ArgumentNullException("item");

                // Инициализация. Надо не забывать что объект может быть расшарен.
                var tool = toolsCollection.AddTool(item.Key);

                if (tool.SharedProps.MergeOrder == 0 && item.Order > 0)
                    tool.SharedProps.MergeOrder = item.Order;

                return tool;
            }

            /// <summary>
            /// Applies instance-only settings once per change: nothing happens when the tool has no
            /// instance props or the settings are unchanged, and ResetChanged makes later refreshes
            /// skip until the settings change again. A null Caption or ButtonGroup keeps the
            /// current value.
            /// </summary>
            private void UpdateToolProperties(ToolBase pTool, UcRibbonToolInstanceSettings item)
            {
                if (pTool.InstanceProps == null || !item.IsChanged) return;
                if (item.Caption != null) pTool.InstanceProps.Caption = item.Caption;
                if (item.ButtonGroup != null) pTool.InstanceProps.ButtonGroup = item.ButtonGroup;
                pTool.InstanceProps.IsFirstInGroup = item.IsFirstInGroup;
                pTool.InstanceProps.DisplayStyle = (ToolDisplayStyle)item.DisplayStyle;
                pTool.InstanceProps.MinimumSizeOnRibbon = (RibbonToolSize)item.MinimumSize;
                pTool.InstanceProps.PreferredSizeOnRibbon = (RibbonToolSize)item.PreferredSize;
                pTool.InstanceProps.RecentlyUsed = item.RecentlyUsed;
                pTool.InstanceProps.KeyTip = item.KeyTip;
                item.ResetChanged();
            }

            /// <summary>
            /// Stores the clicked tool's screen rectangle under "Bounds" in the call context;
            /// UcShowWindowsListWindowCommandHandler uses it to place its popup next to the tool.
            /// </summary>
            private static void AcquireBounds(object sender, DataContextHelper helper)
            {
                var tool = sender as ToolBase;
                if (tool != null) helper.Acquire<System.Drawing.Rectangle>("Bounds", true).ContextItemValue = tool.Bounds;
            }

            /// <summary>
            /// Description is the tool's resolved caption, or its resolved tooltip text when the
            /// caption is blank or whitespace.
            /// </summary>
            private static void AcquireDescription(object sender, DataContextHelper helper)
            {
                var tool = sender as ToolBase;
                if (tool != null)
                    helper.Acquire<string>("Description", true).ContextItemValue = string.IsNullOrWhiteSpace(tool.CaptionResolved)
                                                                                       ? tool.ToolTipTextResolved
                                                                                       : tool.CaptionResolved;
            }

            /// <summary>
            /// Builds a fresh call context with the event args, bounds and description. For a state
            /// button, it first copies the tool's Checked back into the context. The automation
            /// notice goes out before the command, and its failures are ignored; the command's
            /// exception is received but not used.
            /// </summary>
            private void ToolToolClick(object sender, ToolClickEventArgs e)
            {
                var dataContext = new DataContextHelper(new DataContext());

                dataContext.Acquire<EventArgs>("EventArgs", true).ContextItemValue = e;
                AcquireBounds(sender, dataContext);
                AcquireDescription(sender, dataContext);
                
                var sbTool = this.tool as StateButtonTool;
                if (sbTool != null && context != null)
                {
                    ((UcRibbonCheckButtonToolContext)context).Checked = sbTool.Checked;
                }

                if (caller == null) return;
                
                try
                {
                     PerformAutomationInvoke(buttonToolUiElement);
                }
                catch
                {
                    //Игнорируем AutomationTree
                }

                Exception commandException;
                caller.TryExecuteCommand(sender, "UcRibbonToolEvent: LorreNor.UnifiedClient.ToolClick", dataContext.InternalContext, out commandException);
            }

            /// <summary>
            /// Same shape as ToolToolClick, without the check-state and automation steps; only the
            /// event name passed to the caller differs. The remaining handlers follow this shape.
            /// </summary>
            private void ToolToolDoubleClick(object sender, ToolEventArgs e)
            {
                var dataContext = new DataContextHelper(new DataContext());
                dataContext.Acquire<EventArgs>("EventArgs", true).ContextItemValue = e;
                AcquireBounds(sender, dataContext);
                AcquireDescription(sender, dataContext);

                if (caller == null) return;
                Exception commandException;
                caller.TryExecuteCommand(sender, "UcRibbonToolEvent: LorreNor.UnifiedClient.ToolDoubleClick", dataContext.InternalContext, out commandException);
            }

            private void ToolToolValueChanged(object sender, ToolEventArgs e)
            {
                var dataContext = new DataContextHelper(new DataContext());
                dataContext.Acquire<EventArgs>("EventArgs", true).ContextItemValue = e;
                AcquireBounds(sender, dataContext);
                AcquireDescription(sender, dataContext);

                if (caller == null) return;
                Exception commandException;
                caller.TryExecuteCommand(sender, "UcRibbonToolEvent: LorreNor.UnifiedClient.ToolValueChanged", dataContext.InternalContext, out commandException);
            }

            private void ToolBeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
            {
                var dataContext = new DataContextHelper(new DataContext());
                dataContext.Acquire<EventArgs>("EventArgs", true).ContextItemValue = e;
                AcquireBounds(sender, dataContext);
                AcquireDescription(sender, dataContext);

                if (caller == null) return;
                Exception commandException;
                caller.TryExecuteCommand(sender, "UcRibbonToolEvent: LorreNor.UnifiedClient.BeforeToolDropdown", dataContext.InternalContext, out commandException);
            }

            private void ToolBeforeToolExitEditMode(object sender, BeforeToolExitEditModeEventArgs e)
            {
                var dataContext = new DataContextHelper(new DataContext());
                dataContext.Acquire<EventArgs>("EventArgs", true).ContextItemValue = e;
                AcquireBounds(sender, dataContext);
                AcquireDescription(sender, dataContext);

                if (caller == null) return;
                Exception commandException;
                caller.TryExecuteCommand(sender, "UcRibbonToolEvent: LorreNor.UnifiedClient.BeforeToolExitEditMode", dataContext.InternalContext, out commandException);
            }

            private void ToolBeforeToolEnterEditMode(object sender, BeforeToolEnterEditModeEventArgs e)
            {
                var dataContext = new DataContextHelper(new DataContext());
                dataContext.Acquire<EventArgs>("EventArgs", true).ContextItemValue = e;
                AcquireBounds(sender, dataContext);
                AcquireDescription(sender, dataContext);

                if (caller == null) return;
                Exception commandException;
                caller.TryExecuteCommand(sender, "UcRibbonToolEvent: LorreNor.UnifiedClient.BeforeToolEnterEditMode", dataContext.InternalContext, out commandException);
            }

            private void ToolAfterToolExitEditMode(object sender, AfterToolExitEditModeEventArgs e)
            {
                var dataContext = new DataContextHelper(new DataContext());
                dataContext.Acquire<EventArgs>("EventArgs", true).ContextItemValue = e;
                AcquireBounds(sender, dataContext);
                AcquireDescription(sender, dataContext);

                if (caller == null) return;
                Exception commandException;
                caller.TryExecuteCommand(sender, "UcRibbonToolEvent: LorreNor.UnifiedClient.AfterToolExitEditMode", dataContext.InternalContext, out commandException);
            }

            private void ToolAfterToolEnterEditMode(object sender, AfterToolEnterEditModeEventArgs e)
            {
                var dataContext = new DataContextHelper(new DataContext());
                dataContext.Acquire<EventArgs>("EventArgs", true).ContextItemValue = e;
                AcquireBounds(sender, dataContext);
                AcquireDescription(sender, dataContext);

                if (caller == null) return;
                Exception commandException;
                caller.TryExecuteCommand(sender, "UcRibbonToolEvent: LorreNor.UnifiedClient.AfterToolEnterEditMode", dataContext.InternalContext, out commandException);
            }

            private void ToolAfterToolDropdown(object sender, ToolDropdownEventArgs e)
            {
                var dataContext = new DataContextHelper(new DataContext());
                dataContext.Acquire<EventArgs>("EventArgs", true).ContextItemValue = e;
                AcquireBounds(sender, dataContext);
                AcquireDescription(sender, dataContext);

                if (caller == null) return;
                Exception commandException;
                caller.TryExecuteCommand(sender, "UcRibbonToolEvent: LorreNor.UnifiedClient.AfterToolDropdown", dataContext.InternalContext, out commandException);
            }

            #endregion
        }
        
        /// <summary>
        /// UI Automation provider for one ribbon button. It reports the button's caption as its
        /// name, the process id, the Button control type and an automation id taken from the tool
        /// key, and on a click it raises a notification and an Invoked event, but only while
        /// automation clients are listening.
        /// </summary>
        private sealed class ButtonToolUiElement : System.Windows.Automation.Provider.IRawElementProviderSimple
        {
            private readonly ButtonTool buttonTool;
            private readonly string toolKey;
            private readonly IntPtr hostWindowHandle;

            public ButtonToolUiElement(ButtonTool buttonTool, IntPtr hostWindowHandle)
            {
                this.buttonTool = buttonTool;
                this.toolKey = ExtractToolKey(this.buttonTool.Key);
                this.hostWindowHandle = hostWindowHandle;
            }


            public void PerformAutomationInvoke()
            {
                if (System.Windows.Automation.Provider.AutomationInteropProvider.ClientsAreListening)
                {
                    if (this.buttonTool is StateButtonTool sbTool)
                    {
                        var checkStateValue = sbTool.Checked;
                        // The notification text is "key|caption|checked" for state buttons and
                        // "key|caption" for other buttons, with pipes in the parts escaped: key
                        // "Main[Save]" and caption "A|B" give "Save|A\|B".
                        UiAutomationInterop.RaiseNotificationEvent(this, AutomationNotificationKind.Other, AutomationNotificationProcessing.ImportantAll, "Ribbon.StateButton.Clicked",
                            $"{Esc(this.toolKey)}|{Esc(this.buttonTool.CaptionResolved)}|{checkStateValue}");
                    }
                    else
                    {
                        UiAutomationInterop.RaiseNotificationEvent(this, AutomationNotificationKind.Other, AutomationNotificationProcessing.ImportantAll, "Ribbon.Button.Clicked", Esc(this.toolKey) + "|" + Esc(this.buttonTool.CaptionResolved));
                    }

                    UiAutomationInterop.RaiseEvent(this, AutomationEvent.Invoke_Invoked);
                }
            }

            /// <summary>
            /// Puts a backslash before every pipe, so the pipes that separate the notification's
            /// fields stay unambiguous.
            /// </summary>
            private static string Esc(string stringToEscape)
            {
                return stringToEscape.Replace("|", "\\|");
            }

            /// <summary>
            /// Returns the text between the first '[' and the next ']': "cmd[Save]x" gives "Save"
            /// and "[]" gives "". Without a '[' or a following ']', for example in "a]b[c", the
            /// whole key is returned.
            /// </summary>
            private static string ExtractToolKey(string key)
            {
                if (string.IsNullOrEmpty(key)) return key;

                int start = key.IndexOf('[');
                if (start < 0) return key;

                int end = key.IndexOf(']', start + 1);
                if (end < 0) return key;

                return key.Substring(start + 1, end - start - 1);
            }

            /// <summary>
            /// Answers with this object for the two Invoke identifiers and with null for every
            /// other pattern.
            /// </summary>
            object System.Windows.Automation.Provider.IRawElementProviderSimple.GetPatternProvider(int patternId)
            {
                if (patternId == System.Windows.Automation.InvokePatternIdentifiers.InvokedEvent.Id) return this;
                else if (patternId == System.Windows.Automation.InvokePatternIdentifiers.Pattern.Id) return this;
                else return null;
            }

            /// <summary>
            /// Unknown properties return null, which leaves them to the default or host provider.
            /// </summary>
            object System.Windows.Automation.Provider.IRawElementProviderSimple.GetPropertyValue(int propertyId)
            {
                if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.NameProperty.Id) return this.buttonTool.CaptionResolved;
                else if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ProcessIdProperty.Id) return IniasApplication.ProcessId;
                else if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ControlTypeProperty.Id) return System.Windows.Automation.ControlType.Button.Id;
                else if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.AutomationIdProperty.Id) return this.toolKey;
                else return null;
            }

            /// <summary>
            /// Declared as a server-side provider using COM threading, so automation calls are
            /// routed through COM's threading rules.
            /// </summary>
            System.Windows.Automation.Provider.ProviderOptions System.Windows.Automation.Provider.IRawElementProviderSimple.ProviderOptions
            {
                get { return System.Windows.Automation.Provider.ProviderOptions.ServerSideProvider | System.Windows.Automation.Provider.ProviderOptions.UseComThreading; }
            }

            /// <summary>
            /// Ties the element to the parent form's window, which supplies the host-level
            /// properties.
            /// </summary>
            System.Windows.Automation.Provider.IRawElementProviderSimple System.Windows.Automation.Provider.IRawElementProviderSimple.HostRawElementProvider
            {
                get { return System.Windows.Automation.Provider.AutomationInteropProvider.HostProviderFromHandle(this.hostWindowHandle); }
            }
        }
        
        /// <summary>
        /// Accepts the three ribbon provider names and picks a controller by the element's type:
        /// tab contexts get a TabController, tool contexts a ButtonController and ribbon contexts a
        /// RibbonController; any other type throws.
        /// </summary>
        [CabWeakReferenceProvider]
        private class RibbonCommandNodeVisualizationProvider : IVisualizationElementProvider
        {
            
            private const string StrRibonTabProvider = "InfragisticRibonTabProvider";
            private const string StrRibonButtonProvider = "InfragisticRibonButtonProvider";
            private const string StrRibonProvider = "InfragisticRibonProvider";

            private ShellLayoutView view;

            #region IVisualizationElementProvider

            public Guid ProviderId { get; private set; }

            bool IVisualizationElementProvider.CheckSupportProviderName(string providerName)
            {
                return providerName == StrRibonTabProvider || providerName == StrRibonButtonProvider ||
                       providerName == StrRibonProvider;
            }

            IVisualizationElementController IVisualizationElementProvider.CreateVisualization(ICommandCallerConstructor callerConstructor,
                VisualizationElementBase element)
            {
                if (element == null) throw new ArgumentNullException("element");

                var controllerContextTab = element as UcRibbonTabContext;
                if (controllerContextTab != null) return new TabController(view, controllerContextTab);

                var controllerContextTool = element as UcRibbonToolContext;
                if (controllerContextTool != null) return new ButtonController(callerConstructor, view, controllerContextTool);

                var provider = element as RibbonVisualizationContext;
                if (provider != null) return new RibbonController(view, provider);

                throw new InvalidCastException("The type [" + element.GetType().FullName + "] is not supported.");
            }

            #endregion

            /// <summary>
            /// Each call gives the provider a new ProviderId along with the view.
            /// </summary>
            internal void SetView(ShellLayoutView pView)
            {
                ProviderId = Guid.NewGuid();
                view = pView;
            }
        }

        /// <summary>
        /// Merges a child UltraToolbarsManager into the shell ribbon as its active MDI child
        /// manager while the command set keeps it visible, and unmerges it otherwise.
        /// </summary>
        private class RibbonController : IVisualizationElementController
        {
            private readonly RibbonVisualizationContext context;
            private readonly Ribbon ribbon;
            private readonly UltraToolbarsManager item;
            /// <summary>
            /// Shortcut of each child tool keyed by tool key; only the first value seen for a key
            /// is kept, across all merges.
            /// </summary>
            private readonly Dictionary<string, Shortcut> shortcutData;

            private bool commandSetVisible;

            private bool merged;

            /// <summary>
            /// Because the visible flag starts false, the constructor's Refresh goes to Destroy,
            /// which returns at once because nothing is merged yet.
            /// </summary>
            public RibbonController(ShellLayoutView view, RibbonVisualizationContext context)
            {
                ribbon = view.toolbarWorkspace.Ribbon;
                this.context = context;
                item = this.context.ToolBarManager as UltraToolbarsManager;
                commandSetVisible = false;
                shortcutData = new Dictionary<string, Shortcut>();
                Refresh();
            }

            string IVisualizationElementController.Name => context.ItemName;

            #region IVisualizationElementController

            /// <summary>
            /// Only stores the flag; the merge or unmerge happens on the next Refresh.
            /// </summary>
            void IVisualizationElementController.OnChangeCommandSetVisible(bool value) { commandSetVisible = value; }
            void IVisualizationElementController.OnChangeCommandSetEnabled(bool value) { }

            #endregion

            /// <summary>
            /// Unmerges when there is no child manager or it is hidden. Otherwise it merges once,
            /// guarded by merged: it resets shortcuts on the tools of the current merge, turns off
            /// the child's MdiMergeable, and makes the child the active MDI child manager.
            /// </summary>
            public void Refresh()
            {
                if ((item == null) || !commandSetVisible)
                {
                    Destroy();
                }
                else
                {
                    if (merged) return;
                    foreach (ToolBase tool in ribbon.ToolbarsManager.MergedTools)
                    {
                        if (tool.UnderlyingTool != null)
                            tool.UnderlyingTool.SharedProps.ResetShortcut();
                    }

                    if (item.MdiMergeable)
                        item.MdiMergeable = false;
                    // The child's shortcuts are recorded before the merge and written back after
                    // it, so the child's tools end up with their recorded shortcuts.
                    SaveRibbonShortcuts();
                    RibbonTab selectedTab = item.Ribbon.SelectedTab;
                    ribbon.ToolbarsManager.ActiveMdiChildManager = item;
                    RestoreRibbonShortcuts();
                    // Re-selects the shell tab whose UnderlyingTab is the child's selected tab, so
                    // the user stays on the same tab after merging; with no child selection, the
                    // first tab is chosen.
                    if (selectedTab != null)
                    {
                        foreach (RibbonTab tab in ribbon.Tabs)
                            if (tab.UnderlyingTab != null && tab.UnderlyingTab.Equals(selectedTab))
                            {
                                ribbon.SelectedTab = tab;
                                break;
                            }
                    }
                    else
                    {
                        if (ribbon.Tabs.Count > 0)
                            ribbon.SelectedTab = ribbon.Tabs[0];
                    }
                    merged = true;
                }
            }

            /// <summary>
            /// Does nothing unless merged. It clears the active MDI child manager and selects the
            /// first remaining tab.
            /// </summary>
            public void Destroy()
            {
                if (!merged) return;
                merged = false;

                ribbon.ToolbarsManager.ActiveMdiChildManager = null;

                if (ribbon.Tabs.Count > 0)
                    ribbon.SelectedTab = ribbon.Tabs[0];
            }

            private void SaveRibbonShortcuts()
            {
                if (shortcutData == null)
                    throw new InvalidOperationException();

                foreach (ToolBase tool in item.Tools)
                    if (!shortcutData.ContainsKey(tool.Key))
                        shortcutData.Add(tool.Key, tool.SharedProps.Shortcut);
            }

            private void RestoreRibbonShortcuts()
            {
                if (shortcutData == null)
                    throw new InvalidOperationException();

                foreach (string key in shortcutData.Keys)
                    item.Tools[key].SharedProps.Shortcut = shortcutData[key];
            }
        }

        /// <summary>
        /// Builds and maintains one ribbon tab, with its groups and the group tool instances, from
        /// a tab context.
        /// </summary>
        private class TabController : IVisualizationElementController
        {
            private readonly UcRibbonTabContext context;
            private readonly Ribbon ribbon;

            private bool commandSetVisible;

            private RibbonTab tab;

            public TabController(ShellLayoutView view, UcRibbonTabContext context)
            {
                ribbon = view.toolbarWorkspace.Ribbon;
                this.context = context;
                commandSetVisible = false;
                Refresh();
            }
            #region IVisualizationElementController

            public void Refresh()
            {
                RootToolsCollection tools;

                // A new tab is inserted before the first tab whose MergeOrder is greater than the
                // context's Order, otherwise appended: with tab orders 10, 20 and 30, order 25
                // goes before the tab with 30. An existing tab with that key is reused.
                if (!ribbon.Tabs.Exists(context.ItemName))
                {
                    foreach (RibbonTab item in ribbon.Tabs)
                    {
                        if (item.MergeOrder <= context.Order) continue;
                        tab = ribbon.Tabs.Insert(item.Index, context.ItemName);
                        break;
                    }
                    if (tab == null) tab = ribbon.Tabs.Add(context.ItemName);
                }
                else
                    tab = ribbon.Tabs[context.ItemName];

                tab.Caption = context.Text;
                tab.MergeOrder = context.Order;
                // Tab and group visibility need both the command set flag and the context's own
                // flag; the flag starts false, so tabs stay hidden until the command set shows
                // them.
                tab.Visible = commandSetVisible && context.Visible;
                tab.KeyTip = context.KeyTip;

                tools = ribbon.ToolbarsManager.Tools;

                // Groups are created or reused by name, and their settings are copied from the
                // context on every refresh.
                foreach (UcRibbonGroupContext group in context.GetGroupCollection())
                {
                    RibbonGroup current = !tab.Groups.Exists(group.ItemName) ? tab.Groups.Add(group.ItemName) : tab.Groups[group.ItemName];
                    current.Visible = commandSetVisible && group.Visible;
                    current.Caption = group.Text;
                    current.MergeOrder = group.Order;
                    current.KeyTip = group.KeyTip;
                    current.PreferredToolSize = (RibbonToolSize)group.PreferredToolSize;
                    current.LayoutAlignment = (RibbonGroupLayoutAlignment)group.LayoutAlignment;
                    current.LayoutDirection = (RibbonGroupToolLayoutDirection)group.LayoutDirection;
                    current.DialogBoxLauncherKey = group.DialogBoxLaucherKey;

                    // Each group's tools are cleared and re-added from the tool list; keys without
                    // a root tool are skipped, so a tool appears only after its ButtonController
                    // registered it and this tab refreshed again.
                    current.Tools.Clear();

                    foreach (UcRibbonToolInstanceSettings item in group.ToolList)
                    {
                        if (!tools.Exists(item.Key)) continue;
                        ToolBase parent = current.Tools.AddTool(item.Key);
                        if (item.Caption != null) parent.InstanceProps.Caption = item.Caption;
                        if (item.ButtonGroup != null) parent.InstanceProps.ButtonGroup = item.ButtonGroup;
                        parent.InstanceProps.IsFirstInGroup = item.IsFirstInGroup;
                        parent.InstanceProps.DisplayStyle = (ToolDisplayStyle)item.DisplayStyle;
                        parent.InstanceProps.MinimumSizeOnRibbon = (RibbonToolSize)item.MinimumSize;
                        parent.InstanceProps.PreferredSizeOnRibbon = (RibbonToolSize)item.PreferredSize;
                        parent.InstanceProps.RecentlyUsed = item.RecentlyUsed;
                        parent.InstanceProps.KeyTip = item.KeyTip;
                    }
                }
            }
            /// <summary>
            /// Name is the tab key, which is the context's item name.
            /// </summary>
            string IVisualizationElementController.Name => tab.Key;
            /// <summary>
            /// Removing the tab takes its groups and tool instances with it; the root tools remain.
            /// </summary>
            void IVisualizationElementController.Destroy() { tab.Ribbon.Tabs.Remove(tab); }

            /// <summary>
            /// Updates the tab and the groups that already exist; groups not yet built are skipped
            /// and get the flag on the next Refresh.
            /// </summary>
            void IVisualizationElementController.OnChangeCommandSetVisible(bool value)
            {
                commandSetVisible = value;
                if (tab == null) return;
                
                tab.Visible = commandSetVisible && context.Visible;

                foreach (UcRibbonGroupContext group in context.GetGroupCollection())
                {
                    if (!tab.Groups.Exists(group.ItemName)) continue;
                    RibbonGroup current = tab.Groups[group.ItemName];
                    current.Visible = commandSetVisible && group.Visible;
                }
            }

            void IVisualizationElementController.OnChangeCommandSetEnabled(bool value) { }

            #endregion
        }
        
        /// <summary>
        /// Wraps one ribbon tools collection for the container dictionary, rejecting a null
        /// collection.
        /// </summary>
        private sealed class UcRibbonToolsContainer : IDisposable
        {
            public UcRibbonToolsContainer(ToolsCollection toolsCollection)
            {
                ToolsCollection = toolsCollection ?? throw new ArgumentNullException(nameof(toolsCollection));
            }

            public ToolsCollection ToolsCollection { get; }

            /// <summary>
            /// CA1001 - ILDASM - A class that contains IDisposable types (Ctor)
            /// </summary>
            public void Dispose()
            {
            }
        }
        
        /// <summary>
        /// Holds the handler currently attached to the alert button, so it can be detached later.
        /// </summary>
        private sealed class AlertButtonContext
        {
            public EventHandler EventHandler { get; set; }
        }

        /// <summary>
        /// Visual-state provider at priority 0. On each refresh it keeps the ribbon's selected tab
        /// in step with the active presentation context, and it fills the status bar, the window
        /// title and the application menu image.
        /// </summary>
        [CabWeakReferenceProvider]
        class StatusUpdateProvider : IUcVisualStateUpdateProvider
        {
            private readonly IUcResourceManagersService resourceManagerService;

            private readonly IUcVisualStateInternalService usVsiService;

            private string lastImage;
            private ShellLayoutView view;

            [InjectionConstructor]
            public StatusUpdateProvider(
                IUcVisualStateInternalService usVsiService,
                IUcResourceManagersService resourceManagerService)
            {
                this.resourceManagerService = resourceManagerService;
                this.usVsiService = usVsiService;
            }

            /// <summary>
            /// The active context is the first entry of the sorted contexts.
            /// </summary>
            private PresentationContext ActiveContext => usVsiService.GetSortedContexts()[0];

            #region IVisualStateUpdateProvider

            public int Priority
            {
                get { return 0; }
            }

            /// <summary>
            /// Syncs the menu tab, then updates status, title, ribbon state and menu image. A null
            /// active context throws InvalidOperationException.
            /// </summary>
            public void Refresh(UcVisualStateRefreshInfo info)
            {
                PresentationContext activeContext = ActiveContext;
                if (activeContext == null) throw new InvalidOperationException("The Active Context must be not null.");

                var menuTab = activeContext.ActiveMenuTab;

                Debug.WriteLine(
                    "-->Context: [{0}], ActiveMenuTab: [{1}], Reason: [{2}|{3}]",
                    activeContext.GetType().Name, menuTab, info.Reason, info.Stage);

                // Before a context change, or when saving the active state, the ribbon's current
                // tab is read, so the outgoing context records the tab the user had selected.
                if ((info.Stage == VisualStateUpdateStageEvent.BeforeChange) ||
                    (info.Reason == VisualStateUpdateEvent.SaveActiveState))
                {
                    menuTab = view.GetActiveMenuTab();
                }

                // After a change, or on a manual or automatic refresh while the context waits for
                // a tab change, the context's tab is selected. menuTab becomes the tab actually
                // selected, so an unknown key records the current tab.
                if (info.Stage == VisualStateUpdateStageEvent.AfterChange ||
                    (activeContext.AwaitChangeActiveMenuTab && (info.Reason == VisualStateUpdateEvent.ManualRefresh || info.Reason == VisualStateUpdateEvent.AutoRefresh)))
                {
                    menuTab = view.SetActiveMenuTab(menuTab);
                }

                Debug.WriteLine(
                    "<--Context: [{0}], ActiveMenuTab: [{1}], Reason: [{2}]",
                    activeContext.GetType().Name, menuTab, info.Reason);

                // Example: before a change with "Home" selected, the context records "Home"; after
                // switching to a context that stored "Reports", that tab is selected and "Reports"
                // is recorded again.
                activeContext.ApplyActiveMenuTab(menuTab);

                // Saving the active state only records the menu tab; nothing else on the view
                // changes.
                if (info.Reason == VisualStateUpdateEvent.SaveActiveState)
                    return;

                // The application name becomes both the host form's title and the ribbon caption.
                string text = MakeTitleString(info);

                view.SetStatusLabel(activeContext.StatusBarInfo ?? string.Empty);

                view.SetProgressInfo(activeContext.ProgressBarInfoState ?? ProgressBarInfoState.NewState());

                Form parentForm = view.ParentForm;
                if (parentForm != null) parentForm.Text = text;
                view.toolbarWorkspace.Ribbon.Caption = text;

                if (info.ActiveContext != null && ModalWindowPresentationContextHelper.IsModalWindowPresentationContext(info.ActiveContext))
                {
                    view.MinimizeRibbonMenuBeforeModalWindowShow();
                }
                else
                {
                    view.RestoreOriginalMinimizeRibbonMenuValue();
                }

                // The image is reloaded only when its name changes. lastImage is updated before
                // the lookup, so a name whose resource is not found is not looked up again until
                // the name changes.
                if (usVsiService.UnifiedClientPresentationContext.ApplicationMenuButtonImageName != lastImage)
                {
                    lastImage = usVsiService.UnifiedClientPresentationContext.ApplicationMenuButtonImageName;
                    System.Resources.ResourceManager resourceManager;
                    if (resourceManagerService.TryGet(usVsiService.UnifiedClientPresentationContext.ResourceManagerName ?? "RecourceManager: LorreNor.Uc.Infrastructure.Resources", out resourceManager))
                    {
                        view.toolbarWorkspace.Ribbon.ApplicationMenuButtonImage = resourceManager.GetObject(lastImage) as System.Drawing.Image;
                    }
                }
            }

            #endregion

            /// <summary>
            /// Binds the provider to the view whose private members Refresh drives.
            /// </summary>
            internal void SetView(ShellLayoutView pView) { view = pView; }

            /// <summary>
            /// The title is the application name from the unified client feature context's window
            /// title info.
            /// </summary>
            private string MakeTitleString(UcVisualStateRefreshInfo info)
            {
                return info.UnifiedClientContext.UcFeatureContext.WindowTitleInfo.ApplicationName;
            }
        }
    }
}
