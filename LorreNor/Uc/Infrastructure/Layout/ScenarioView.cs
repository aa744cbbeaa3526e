/*
 * Shows a navigation tree of task scenarios or help links, chosen by the mode passed to the
 * constructor, and hands user actions to a presenter. The presenter fills the tree through
 * RefreshTreeNodes, which matches existing UltraTree nodes to node contexts by address one depth
 * level at a time. It yields to the UI between changed groups and stops when a restart event is
 * set. Initialize loads a settings container; its expanded-node addresses are applied to newly
 * created nodes, and font size changes are saved back to it. Tool clicks, selection, activation,
 * double clicks and keys go to the presenter, and handler exceptions are logged and shown as an
 * alert. OnBeginRefreshing and OnEndRefreshing switch the tools off and back on around a refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using LorreNor.AsyncEx;
using LorreNor.CorLib.Uc.Infrastructure.Layout;
using LorreNor.Instrumentation;
using LorreNor.Uc.Configuration;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Layout;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Infragistics.Practices.CompositeUI.WinForms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using LorreNor.CorLib.Uc.Properties;
using Infragistics.Win.UltraWinToolTip;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using UcTreeKind = LorreNor.Uc.Infrastructure.Interface.Layout.UcTreeKind;
using LanneTra.Configuration;

namespace LorreNor.Uc.Infrastructure.Layout
{
    internal class ScenarioView : UserControl, ISmartPartInfoProvider, ITreeContainer, IExplorerBarSmartPart
    {
        /// <summary>
        /// Stored in a toolbar tool's Tag. When OnBeginRefreshing and OnEndRefreshing find it with
        /// a handler, they let the tool set its own enabled state instead of forcing it.
        /// </summary>
        private sealed class ToolContext
        {
            /// <summary>
            /// Если записан обработчик, при обновлении дерева
            /// будет запускаться он вместо того, чтобы отключать инструмент.
            /// </summary>
            public Action<ToolBase, bool> ContextfulStateHandler { get; set; }
        }

        /// <summary>
        /// Resolved in the constructor from rootWorkItem services. Used for profiling entries and
        /// for logging caught exceptions.
        /// </summary>
        private readonly IInstrumentationService instrumentationService;
        /// <summary>
        /// Shows the alert raised by LogExceptionAndAlert.
        /// </summary>
        private readonly IUcMessageService messageService;
        private readonly ScenarioViewPresenter presenter;
        /// <summary>
        /// OpenRating and ShowWebGlossary get the command service from this work item and run their
        /// commands against it.
        /// </summary>
        private readonly WorkItem rootWorkItem;

        /// <summary>
        /// Режим работы: список сценариев или ссылки на документацию
        /// </summary>
        private readonly Mode mode;

        /// <summary>
        /// Picks the smart part title and icon, the settings container, the tree kind reported to
        /// the presenter, and whether the glossary and rating buttons are visible.
        /// </summary>
        public enum Mode
        {
            Scenario,
            Help
        }

        #region Progress Indicator

        /// <summary>
        /// Created visible in ProgressIndicatorInit, so the view starts in the busy state until
        /// HideProgressIndicator is called.
        /// </summary>
        private PictureBox progressIndicator;

        #endregion

        /// <summary>
        /// Built once by GetSmartPartInfo and then returned on every later call.
        /// </summary>
        private UltraExplorerBarSmartPartInfo spi;
        /// <summary>
        /// Set in Initialize and passed to each NavigationTreeNode that RefreshTreeNodes creates.
        /// </summary>
        private IUcResourceManagersService resourceManagersService;
        /// <summary>
        /// Holds the persisted font size and expanded-node addresses. It is a
        /// ScenarioSettingsContainer or a HelpSettingsContainer, depending on mode.
        /// </summary>
        private PanelSettingsContainer settings;

        /// <summary>
        /// Pairs one tree level's node collection with a case-insensitive index of its nodes by
        /// address. The root bunch lives in scenarioTree.Tag and each node's bunch in that node's
        /// Tag, so RefreshTreeNodes can find an existing child without scanning the collection.
        /// </summary>
        private class NodeBunch
        {
            public readonly TreeNodesCollection TreeNodesCollection;
            public readonly Dictionary<string, NavigationTreeNode> Nodes = new Dictionary<string, NavigationTreeNode>(StringComparer.OrdinalIgnoreCase);

            public NodeBunch(TreeNodesCollection treeNodesCollection)
            {
                TreeNodesCollection = treeNodesCollection;
            }
        }

        /// <summary>
        /// Registers this view on the presenter, builds the controls and configures mode-dependent
        /// tools. Initialize must still run before the view is used.
        /// </summary>
        public ScenarioView(ScenarioViewPresenter presenter, WorkItem rootWorkItem, Mode mode)
        {
            this.presenter = presenter;
            this.rootWorkItem = rootWorkItem;
            this.mode = mode;
            var services = rootWorkItem.Services;
            instrumentationService = services.Get<IInstrumentationService>(true);
            messageService = services.Get<IUcMessageService>(true);
            // One presenter can serve both a scenario view and a help view, so the view registers
            // in the slot that matches its mode.
            if (mode == Mode.Scenario)
                this.presenter.ScenarioView = this;
            else
                this.presenter.HelpView = this;

            // The progress indicator is added after InitializeComponent, so BringToFront places it
            // above the tree.
            InitializeComponent();
            ProgressIndicatorInit();

            scenarioTree.GotFocus += ScenarioTreeGotFocusHandler;
            Resize += ScenarioViewResizeHandler;

            // The root bunch wraps the tree's top-level collection; RefreshTreeNodes starts from
            // it.
            scenarioTree.Tag = new NodeBunch(scenarioTree.Nodes);

            // The glossary button is shown only in Scenario mode.
            if (contextMenuManager.Tools.Exists("btnOpenWebGlossary"))
            {
                contextMenuManager.Tools["btnOpenWebGlossary"].SharedProps.Visible = mode == Mode.Scenario;
            }

            // The rating button is shown only when the configuration enables it and the view is in
            // Scenario mode.
            var conf = ConfigurationDeclaration.Take<CorLibUcConfiguration>();
            if (contextMenuManager.Tools.Exists("btnRating"))
                contextMenuManager.Tools["btnRating"].SharedProps.Visible = conf.RatingEnabled && mode == Mode.Scenario;
            // Through this ToolContext, the rating button's enabled state follows the selected
            // node during a refresh instead of being switched on unconditionally.
            if (contextMenuManager.Tools.Exists("btnRating"))
                contextMenuManager.Tools["btnRating"].Tag = new ToolContext
                {
                    ContextfulStateHandler = OnSelectedNodeDependencyHandler,
                };
        }

        #region ISmartPartInfoProvider Members

        /// <summary>
        /// Creates the info only when the requested type can hold an UltraExplorerBarSmartPartInfo,
        /// for example ISmartPartInfo itself. After that the cached instance is returned for any
        /// requested type; before that an unmatched request returns null.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            if (spi == null && smartPartInfoType.IsAssignableFrom(typeof(UltraExplorerBarSmartPartInfo)))
            {
                spi = new UltraExplorerBarSmartPartInfo
                {
                    Title = mode == Mode.Scenario ? "Задачи по подсистемам" : "Справка",
                    Image = (Image)presenter.GetResource(mode == Mode.Scenario ? "windows16" : "help16")
                };
            }
            return spi;
        }

        #endregion

        #region Injection event handlers
        
        /// <summary>
        /// Runs after construction with the work item. It sets up the tooltip timing, takes the
        /// resource service, loads the mode's settings, applies a stored font size and loads the
        /// saved expanded addresses.
        /// </summary>
        [InjectionMethod]
        public virtual void Initialize(WorkItem workItem)
        {
            InitializeScenarioTreeToolTipManager(workItem);
            resourceManagersService = workItem.Services.Get<IUcResourceManagersService>(true);

            var smartOptions = workItem.Services.Get<IUcSmartOptionsService>(true);
            if (mode == Mode.Scenario)
                settings = smartOptions.GetOrAddOptions(new ScenarioSettingsContainer());
            else
                if (mode == Mode.Help)
                    settings = smartOptions.GetOrAddOptions(new HelpSettingsContainer());

            // A stored size of 0 means no override, because SaveFontSettings writes 0 when the
            // tree uses its base font. The 0.1 tolerance absorbs float noise.
            if (Math.Abs(settings.FontSize) > 0.1)
            {
                scenarioTree.Override.NodeAppearance.FontData.SizeInPoints = settings.FontSize;
            }

            RestoreExpandedNodesFromSettings();
        }

        /// <summary>
        /// Builds the tag from the caller's name plus an optional subject. Called from
        /// RefreshTreeNodes with subject "Updating", it yields
        /// "Core-Uc-ScenarioViewPresenter-RefreshTreeNodes-Updating". When profiling is off for
        /// that tag and level it returns NullProfilingEntry.NullEntry, so callers can chain calls
        /// without checks. The service must implement IInternalInstrumentationService, or the cast
        /// throws.
        /// </summary>
        private IProfilingEntry CreateProfilingEntry(int level = 3, TraceEventType traceEventType = TraceEventType.Information, string subject = null,
            [CallerMemberName] string caller = null)
        {
            var internalInstrumentationService = (IInternalInstrumentationService)instrumentationService;

            // Значения в эту строку вписаны вручную, так как views не кешируються и конструируються динамически
            string profilingTag = string.IsNullOrWhiteSpace(subject) ? "Core-Uc-ScenarioViewPresenter-" + caller : "Core-Uc-ScenarioViewPresenter-" + caller + "-" + subject;
            if (internalInstrumentationService.ShouldProfile(level, TimeMeasurement.Off, profilingTag))
            {
                return instrumentationService.CreateProfilingEntry(traceEventType, level, profilingTag, TimeMeasurement.Off);
            }
            return NullProfilingEntry.NullEntry;
        }

        /// <summary>
        /// Sets the tooltip's initial delay from the user options service.
        /// </summary>
        private void InitializeScenarioTreeToolTipManager(WorkItem workItem)
        {
            var optionsPrivateService = workItem.Services.Get<IUcOptionsPrivateService>();
            Debug.Assert(optionsPrivateService != null, "Не удалось получить сервис работы с настройками.");

            scenarioTreeToolTipManager.InitialDelay = TaskPanesOptions.GetToolTipInitialDelay(optionsPrivateService);
            scenarioTreeToolTipManager.AutoPopDelay = 0;
        }

        /// <summary>
        /// Hands the refresh request to the presenter; this view does not rebuild anything here.
        /// </summary>
        private void RefreshTaskList()
        {
            presenter.PlaceRefreshRequest(false);
        }

        /// <summary>
        /// Walks breadth-first, one level per outer pass. At each level it matches contexts to
        /// existing nodes by address, replaces nodes whose context reports ShouldUpdate, creates
        /// missing nodes and removes nodes whose address is no longer listed. For example, with
        /// root contexts A and B and an existing tree of B and C: A is created, B is kept, C is
        /// removed, and the next pass handles the children of A and B.
        /// </summary>
        public async Task RefreshTreeNodes(IList<NavigationNodeContext> rootNodeContexts, AsyncManualResetEvent restartEvent)
        {
            var rootBunch = (NodeBunch)scenarioTree.Tag;

            var currentBunchList = new List<(NodeBunch TreeBunch, IList<NavigationNodeContext> Contexts)>
            {
                (rootBunch, rootNodeContexts)
            };

            // Each iteration handles every bunch found at one depth. The loop ends when no context
            // at this depth has children.
            while (true)
            {
                // If a restart is signalled, the method returns and leaves the tree partly
                // reconciled.
                if (restartEvent.IsSet)
                    return;

                var nextBunchList = new List<(NodeBunch TreeBunch, IList<NavigationNodeContext> Contexts)>();

                foreach (var currentBunch in currentBunchList)
                {
                    var hasChanges = false;
                    // Collects every address listed at this level for this parent, so the backward
                    // pass below can drop nodes that are no longer listed.
                    var liveAddresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                    foreach (var context in currentBunch.Contexts)
                    {
                        string address = context.Address;
                        liveAddresses.Add(address);

                        NodeBunch nextBunch = null;

                        // An existing node is reused with the bunch in its Tag, so its children
                        // are reconciled on the next level rather than rebuilt.
                        if (currentBunch.TreeBunch.Nodes.TryGetValue(address, out var childNode))
                        {
                            nextBunch = (NodeBunch)childNode.Tag;

                            // Cправочные (и прочие) узлы могут обновляться
                            if (childNode.NodeContext.ShouldUpdate(context))
                            {
                                // НЕ трогайте экземпляры UltraTreeNode 
                                // (типа SetDataContext или CloneContext и т.д.)
                                CreateProfilingEntry(2, TraceEventType.Error, "Updating")
                                    .AddMonitoringItem("Old", childNode.NodeContext)
                                    .AddMonitoringItem("New", context)
                                    .Write();

                                // The node is removed from both the UI collection and the index.
                                // Clearing childNode and nextBunch then sends it through the
                                // creation branch below, which builds a fresh node with an empty
                                // child bunch, so its whole subtree is recreated.
                                currentBunch.TreeBunch.TreeNodesCollection.Remove(childNode);
                                currentBunch.TreeBunch.Nodes.Remove(address);

                                childNode = null;
                                nextBunch = null;

                                hasChanges = true;
                            }
                        }

                        // Reached for addresses that had no node and for nodes just removed as
                        // outdated.
                        if (childNode == null)
                        {
                            // Копируем данные узла в провайдер дерева

                            childNode = new NavigationTreeNode(context, resourceManagersService);

                            // Only expandable nodes take their expanded state from the saved
                            // addresses; other nodes keep the default.
                            if (childNode.NodeContext.CanExpand)
                                childNode.Expanded = expandedNodesSettings.Contains(childNode.NodeContext.Address);

                            childNode.AddToCollection(currentBunch.TreeBunch.TreeNodesCollection);

                            // Indexing the new node keeps NodeBunch.Nodes in step with
                            // TreeNodesCollection; the next refresh depends on that.
                            currentBunch.TreeBunch.Nodes[address] = childNode;

                            // The child bunch wraps the new node's own Nodes collection, so the
                            // next level adds its children directly under it.
                            nextBunch = new NodeBunch(childNode.Nodes);
                            childNode.Tag = nextBunch;

                            hasChanges = true;
                        }

                        // A child level is scheduled only when the context has children, paired
                        // with the bunch that should receive them.
                        if (context.Nodes.Count > 0)
                        {
                            var nextLevelNodes = new List<NavigationNodeContext>();
                            foreach (var nextLevelChild in context.Nodes)
                            {
                                nextLevelNodes.Add(nextLevelChild);
                            }

                            nextBunchList.Add((nextBunch, nextLevelNodes));
                        }

                        // Both variables are reset so that values from one context cannot leak
                        // into the next iteration.
                        nextBunch = null;
                        childNode = null;
                    }

                    // This pass walks backwards because RemoveAt shifts later items. It removes UI
                    // nodes whose address is not among the new contexts; stale nodes recreated above are
                    // already gone from both. The cast assumes the collection holds only
                    // NavigationTreeNode items.
                    for (int i = currentBunch.TreeBunch.TreeNodesCollection.Count - 1; i >= 0; i--)
                    {
                        var node = (NavigationTreeNode)currentBunch.TreeBunch.TreeNodesCollection[i];
                        string address = node.NodeContext.Address;

                        if (!liveAddresses.Contains(address))
                        {
                            currentBunch.TreeBunch.TreeNodesCollection.RemoveAt(i);
                            currentBunch.TreeBunch.Nodes.Remove(address);

                            hasChanges = true;
                        }
                    }

                    // break leaves this level; the check at the top of the outer loop then
                    // returns.
                    if (restartEvent.IsSet)
                        break;

                    // The method yields only after a group that actually changed, so message
                    // processing can repaint between groups while unchanged groups are not
                    // delayed.
                    if (hasChanges)
                        await Task.Yield();
                }

                if (nextBunchList.Count == 0)
                {
                    break;
                }

                currentBunchList = nextBunchList;
            }
        }

        /// <summary>
        /// Looks only at top-level nodes.
        /// </summary>
        public bool IsEmptyTree()
        {
            return scenarioTree.Nodes.Count == 0;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Only the first newly selected node counts. Empty selections and nodes of other types are
        /// ignored.
        /// </summary>
        private void ScenarioTreeAfterSelectHandler(object sender, SelectEventArgs e)
        {
            try
            {
                if (e.NewSelections == null || e.NewSelections.Count == 0) return;

                NavigationTreeNode sn = e.NewSelections[0] as NavigationTreeNode;
                if (sn == null) return;

                SetActiveNodeAndPath(sn);
            }
            catch (Exception ex)
            {
                LogExceptionAndAlert(ex);
            }
        }

        /// <summary>
        /// Reports the node's name, its parent's path and whether it has no children to the
        /// presenter, with the tree kind that matches the mode. A root node, which has no
        /// NavigationTreeNode parent, gets an empty path. A null node reports an empty name and
        /// path, leaf false, and disables rating.
        /// </summary>
        private void SetActiveNodeAndPath(NavigationTreeNode node)
        {
            string path = string.Empty;
            string name = string.Empty;
            bool leaf = false;
            if (node != null)
            {
                name = node.NodeContext.UfName;

                leaf = node.Nodes == null || node.Nodes.Count == 0;
                if (node.Parent is NavigationTreeNode parentNode)
                {
                    path = parentNode.NodeContext.GetPath("\\");
                }
            }
            // Rating is enabled only when the node's unit is a GenericUserTaskNode; a null node or
            // context yields false.
            bool enabled = node?.NodeContext?.Unit is GenericPlatform.GenericUserTaskNode;
            contextMenuManager.Tools["btnRating"].SharedProps.Enabled = enabled;

            presenter.SetActiveNodeNameAndPath(name, path, leaf, mode == Mode.Help ? UcTreeKind.Help : UcTreeKind.Scenarios);
        }

        /// <summary>
        /// Sets the rating tool's state for the refresh hooks. At refresh start (globalEnable
        /// false) the tool is disabled. At the end it is enabled only if the first selected node's
        /// unit is a GenericUserTaskNode.
        /// </summary>
        private void OnSelectedNodeDependencyHandler(ToolBase tool, bool globalEnable)
        {
            bool state = false;
            if (globalEnable)
            {
                if (scenarioTree.SelectedNodes.Count > 0)
                    if (scenarioTree.SelectedNodes[0] is NavigationTreeNode nodeContext)
                    {
                        bool enabled = nodeContext.NodeContext?.Unit is GenericPlatform.GenericUserTaskNode;
                        state = enabled;
                    }
            }
            tool.SharedProps.Enabled = state;
        }

        /// <summary>
        /// When the tree regains focus, the first selected node is sent to the presenter again so
        /// it stays in step with this view.
        /// </summary>
        private void ScenarioTreeGotFocusHandler(object sender, EventArgs e)
        {
            try
            {
                if (scenarioTree.SelectedNodes.Count > 0)
                    if (scenarioTree.SelectedNodes[0] is NavigationTreeNode node)
                        presenter.SelectScenario(node.NodeContext);
            }
            catch (Exception ex)
            {
                LogExceptionAndAlert(ex);
            }
        }

        /// <summary>
        /// Activation of a node that is not a NavigationTreeNode is ignored.
        /// </summary>
        private void ScenarioTreeAfterActivateHandler(object sender, NodeEventArgs e)
        {
            try
            {
                if (!(e.TreeNode is NavigationTreeNode node)) return;

                presenter.SelectScenario(node.NodeContext);
            }
            catch (Exception ex)
            {
                LogExceptionAndAlert(ex);
            }
        }

        /// <summary>
        /// По двойному щелчку на узле дерева
        /// запускаем сценарий.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScenarioTreeMouseDoubleClickHandler(object sender, MouseEventArgs e)
        {
            // Only a left double click counts, and it acts on the node under the pointer rather
            // than on the current selection.
            if (!(e.Button == MouseButtons.Left)) return;
            if (!(scenarioTree.GetNodeFromPoint(new Point(e.X, e.Y)) is NavigationTreeNode node)) return;

            try
            {
                presenter.TryLaunchScenario(node, node.NodeContext);
            }
            catch (Exception ex)
            {
                LogExceptionAndAlert(ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Dispatches on the tool key; a key without a case does nothing. Any exception from an
        /// action is logged and shown instead of propagating.
        /// </summary>
        private void ContextMenuManagerToolClickHandler(object sender, ToolClickEventArgs e)
        {
            try
            {
                switch (e.Tool.Key)
                {
                    case "btnRefresh":
                        RefreshTaskList();
                        break;
                    case "btnAddFavorite":
                        AddFavorite();
                        break;
                    case "btnCopyPath":
                        CopyPath();
                        break;
                    case "btnOpen":
                        Open();
                        break;
                    case "btnSearch":
                        Search();
                        break;
                    case "btnCollapse":
                        CollapseTree();
                        break;
                    case "IncreaseFontSize":
                        IncreaseFontSize();
                        break;
                    case "DecreaseFontSize":
                        DecreaseFontSize();
                        break;
                    case "btnRating":
                        OpenRating();
                        break;
                    case "btnOpenWebGlossary":
                        ShowWebGlossary();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogExceptionAndAlert(ex);
            }
        }

        /// <summary>
        /// Uses the first selected node only. It notifies the presenter, then looks up the rating
        /// command node by name and runs it with global handler lookup.
        /// </summary>
        private void OpenRating()
        {
            if (scenarioTree.SelectedNodes.Count == 0) return;
            if (scenarioTree.SelectedNodes[0] is NavigationTreeNode node)
            {
                presenter.SendRatingNotification(node.NodeContext);

                var commandService = rootWorkItem.Services.Get<IUcCommandService>();

                const string commandName = "command: UnifiedClient.CAI.Interface.UcRateButton";

                CommandNode treeNode = commandService.GetCommandNode(rootWorkItem, commandName);
                CommandNodeEventArgs args = new CommandNodeEventArgs(
                    commandName,
                    treeNode,
                    Microsoft.Practices.CompositeUI.Commands.CommandHandlerLookupFlag.Global,
                    null, null);

                commandService.ExecuteCommand(rootWorkItem, presenter, args);
            }
        }

        /// <summary>
        /// Открытия Глоссария
        /// </summary>
        private void ShowWebGlossary()
        {
            var commandService = rootWorkItem.Services.Get<IUcCommandService>();

            const string commandName = "command: UnifiedClient.CAI.Interface.ShowGlossary";

            CommandNode treeNode = commandService.GetCommandNode(rootWorkItem, commandName);
            CommandNodeEventArgs args = new CommandNodeEventArgs(commandName, treeNode,
                Microsoft.Practices.CompositeUI.Commands.CommandHandlerLookupFlag.Global, null, null);
            commandService.ExecuteCommand(rootWorkItem, presenter, args);
        }

        /// <summary>
        /// Unlike Open and CopyPath, this goes through every selected node, so a multi-selection
        /// adds each one.
        /// </summary>
        private void AddFavorite()
        {
            try
            {
                foreach (UltraTreeNode currNode in scenarioTree.SelectedNodes)
                {
                    NavigationTreeNode currTaskNode = (NavigationTreeNode)currNode;
                    if (currTaskNode != null) presenter.TryAddFavorite(currTaskNode.NodeContext);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Does the same as a double click, but on the first selected node.
        /// </summary>
        private void Open()
        {
            if (scenarioTree.SelectedNodes.Count == 0) return;
            NavigationTreeNode node = scenarioTree.SelectedNodes[0] as NavigationTreeNode;
            if (node == null) return;

            try
            {
                presenter.TryLaunchScenario(node, node.NodeContext);
            }
            finally
            {
            }
        }

        private void Search()
        {
            presenter.Search();
        }

        /// <summary>
        /// Only the first selected node is used, cast through the INavigationNode interface.
        /// </summary>
        private void CopyPath()
        {
            if (scenarioTree.SelectedNodes.Count == 0) return;
            presenter.CopyPath(((INavigationNode)scenarioTree.SelectedNodes[0]).NodeContext);
        }

        /// <summary>
        /// Keys are forwarded only when the first selected node is a NavigationTreeNode. The
        /// presenter gets the tree and the key arguments, not the node.
        /// </summary>
        private void ScenarioTreeKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (scenarioTree.SelectedNodes.Count == 0) return;
            if (scenarioTree.SelectedNodes[0] is NavigationTreeNode node)
                presenter.ProcessHotKey(scenarioTree, e);
        }

        /// <summary>
        /// Restores the normal highlight when focus returns. Leave sets a dimmed color, and
        /// HideSelection is off, so the selection stays visible without focus.
        /// </summary>
        private void ScenarioViewEnterHandler(object sender, EventArgs e)
        {
            scenarioTree.Override.SelectedNodeAppearance.ResetBackColor();
        }

        private void ScenarioViewLeaveHandler(object sender, EventArgs e)
        {
            scenarioTree.Override.SelectedNodeAppearance.BackColor = SystemColors.ControlDark;
        }

        #endregion

        #region ScenarioViewProgressServices Members

        /// <summary>
        /// The tree is disabled while the indicator is shown, so the user cannot act on nodes
        /// during loading.
        /// </summary>
        public void ShowProgressIndicator()
        {
            scenarioTree.Enabled = false;
            progressIndicator.Visible = true;
        }

        public void HideProgressIndicator()
        {
            scenarioTree.Enabled = true;
            progressIndicator.Visible = false;
        }

        #endregion

        #region Progress indicator

        /// <summary>
        /// The indicator is sized to its image and centered on the control's current size. With no
        /// anchors, WinForms keeps it centered when the control is resized.
        /// </summary>
        private void ProgressIndicatorInit()
        {
            progressIndicator = new PictureBox
            {
                Image = Resources.progressIndicator
            };
            progressIndicator.Size = new Size(Resources.progressIndicator.Width, Resources.progressIndicator.Height);
            progressIndicator.Location = new Point(Width / 2 - progressIndicator.Width / 2, Height / 2 - progressIndicator.Height / 2);
            progressIndicator.Anchor = AnchorStyles.None;
            Controls.Add(progressIndicator);
            progressIndicator.Visible = true;
            progressIndicator.BringToFront();
        }

        #endregion

        #region Activation blocker

        /// <summary>
        /// Every tool is disabled at refresh start unless its ToolContext handler decides, which it
        /// does with false.
        /// </summary>
        public void OnBeginRefreshing()
        {
            foreach (var tool in contextMenuManager.Tools)
            {
                if (tool.Tag is ToolContext toolContext && toolContext.ContextfulStateHandler != null)
                {
                    toolContext.ContextfulStateHandler.Invoke(tool, false);
                }
                else
                {
                    tool.SharedProps.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Tools are re-enabled at the end, except those with a handler, which decide their state
        /// from the current selection.
        /// </summary>
        public void OnEndRefreshing()
        {
            foreach (var tool in contextMenuManager.Tools)
            {
                if (tool.Tag is ToolContext toolContext && toolContext.ContextfulStateHandler != null)
                {
                    toolContext.ContextfulStateHandler.Invoke(tool, true);
                }
                else
                {
                    tool.SharedProps.Enabled = true;
                }
            }
        }

        #endregion

        private void ScenarioViewResizeHandler(object sender, EventArgs e)
        {
        }

        #region Saving/Restoring expanded nodes info

        /// <summary>
        /// Recurses depth-first, so expanded descendants of collapsed nodes are recorded too. Every
        /// child is expected to be a NavigationTreeNode.
        /// </summary>
        internal static void CollectExpandedNodes(NavigationTreeNode node, HashSet<string> set)
        {
            if (node.Expanded)
                set.Add(node.NodeContext.Address);

            foreach (NavigationTreeNode childNode in node.Nodes)
            {
                CollectExpandedNodes(childNode, set);
            }
        }

        /// <summary>
        /// Rebuilds the whole set from the tree and stores it both in the persisted settings and in
        /// expandedNodesSettings, so the next RefreshTreeNodes recreates nodes with the same
        /// expansion.
        /// </summary>
        private void SaveExpandedNodesInfo()
        {
            var hashSet = new HashSet<string>();

            foreach (NavigationTreeNode rootNode in scenarioTree.Nodes)
            {
                CollectExpandedNodes(rootNode, hashSet);
            }

            settings.ExpandedNodes = hashSet;
            settings.SetModified();

            expandedNodesSettings = hashSet;
        }

        /// <summary>
        /// Addresses whose nodes were expanded; RefreshTreeNodes reads it when it creates nodes.
        /// </summary>
        private HashSet<string> expandedNodesSettings = new HashSet<string>();
        /// <summary>
        /// The node whose description the tooltip currently shows, so moving within it does not
        /// reset the tooltip text.
        /// </summary>
        private NavigationTreeNode scenarioTreePromptedNode;

        /// <summary>
        /// A missing stored set becomes an empty one, so lookups in RefreshTreeNodes never hit
        /// null.
        /// </summary>
        private void RestoreExpandedNodesFromSettings()
        {
            expandedNodesSettings = settings.ExpandedNodes ?? new HashSet<string>();
        }

        #endregion

        #region Collapse All

        /// <summary>
        /// While true, the expand and collapse handlers skip saving, so CollapseAll leads to a
        /// single save instead of one per node.
        /// </summary>
        private bool dontHandleSortChange = false;

        /// <summary>
        /// Finds the top-level ancestor of the first selected node, collapses everything, saves
        /// once, then activates and selects that ancestor so the selection stays visible. For a
        /// selection at depth three, its root node ends up active and selected.
        /// </summary>
        private void CollapseTree()
        {
            UltraTreeNode activeNodeRoot = null;
            SelectedNodesCollection selectedNodes = scenarioTree.SelectedNodes;
            if (selectedNodes.Count > 0)
            {
                UltraTreeNode node = selectedNodes[0];
                while (true)
                {
                    UltraTreeNode parentNode = node.Parent;
                    if (parentNode == null)
                    {
                        break;
                    }
                    node = parentNode;
                }
                activeNodeRoot = node;
            }

            // The finally clears the flag even if CollapseAll throws, so later expand and collapse
            // events are saved again.
            dontHandleSortChange = true;
            try
            {
                scenarioTree.CollapseAll();
            }
            finally
            {
                dontHandleSortChange = false;
            }

            SaveExpandedNodesInfo();

            if (activeNodeRoot != null)
            {
                scenarioTree.ActiveNode = activeNodeRoot;
                activeNodeRoot.Selected = true;
            }
        }

        #endregion

        #region Tooltip

        /// <summary>
        /// Shows the node's description as a tooltip only for non-expandable nodes whose text
        /// differs from that description. Off a node, on a group node or on a duplicate text, the
        /// tooltip is hidden and the remembered node cleared.
        /// </summary>
        private void ScenarioTreeMouseMoveHandler(object sender, MouseEventArgs e)
        {
            var node = scenarioTree.GetNodeFromPoint(e.Location) as NavigationTreeNode;

            if (node == null)
            {
                ScenarioTreeToolTipManagerHideToolTip();
                return;
            }

            // Grouping node?
            if (node.NodeContext.CanExpand)
            {
                ScenarioTreeToolTipManagerHideToolTip();
                return;
            }

            // Лишний тултип не совместимый с текстом узла 
            if (node.Text == node.NodeContext.Description)
            {
                ScenarioTreeToolTipManagerHideToolTip();
                return;
            }

            // Same node as last time: the tooltip is already set.
            if (node == scenarioTreePromptedNode)
                return;

            var toolTipInfo = scenarioTreeToolTipManager.GetUltraToolTip(scenarioTree);

            // Защита от воспроизведения ситуации описаной в DFCORE-358
            toolTipInfo.ToolTipText = string.Empty;
            toolTipInfo.ToolTipText = node.NodeContext.Description;

            scenarioTreePromptedNode = node;
            Debug.WriteLine("Show ToolTip for " + node.Text);
        }

        /// <summary>
        /// Clearing the remembered node means the next move onto any node sets the text again.
        /// </summary>
        private void ScenarioTreeToolTipManagerHideToolTip()
        {
            scenarioTreeToolTipManager.HideToolTip();
            scenarioTreePromptedNode = null;
            Debug.WriteLine("Hide ToolTip");
        }

        #endregion

        #region Error handling

        /// <summary>
        /// Writes a level 2 warning entry with the exception, then shows an alert. With a null
        /// message, the alert text is "Произошла ошибка: " followed by the exception message in
        /// parentheses.
        /// </summary>
        private void LogExceptionAndAlert(Exception ex, string message = null)
        {
            var profilingEntry = instrumentationService.CreateProfilingEntry(TraceEventType.Warning, 2, LogExceptionAndAlertHeaderText);

            if (!string.IsNullOrWhiteSpace(message)) profilingEntry.SetMessage(message);

            profilingEntry.AddMonitoringItem("Exception", ex);
            instrumentationService.Write(profilingEntry);

            var context = new MessageInfoContext("Внимание", "Произошла ошибка: " + message + " (" + ex.Message + ")", MessageCategory.Exclamation)
            {
                DisplayMode = MessageDisplayMode.ShowAlert
            };
            messageService.ShowExclamation(context);
        }

        #endregion

        /// <summary>
        /// A user collapse saves the expanded set at once; it is skipped during CollapseTree.
        /// </summary>
        private void scenarioTree_AfterCollapse(object sender, NodeEventArgs e)
        {
            if (dontHandleSortChange) return;

            SaveExpandedNodesInfo();
        }

        /// <summary>
        /// A user expand saves the expanded set at once, like collapse.
        /// </summary>
        private void scenarioTree_AfterExpand(object sender, NodeEventArgs e)
        {
            if (dontHandleSortChange) return;

            SaveExpandedNodesInfo();
        }

        #region Font size

        private const string LogExceptionAndAlertHeaderText = "ScenarioView - Unhandled exception";

        /// <summary>
        /// Uses the override size if set, otherwise the tree font. With base 8.25 and no override,
        /// it asks for 9.25. SaveFontSettings then reads back whatever override is in effect.
        /// </summary>
        private void IncreaseFontSize()
        {
            var currentPxFontSize = scenarioTree.Font.SizeInPoints;
            var scenarioTreeOverrideFontSizeInPoints = scenarioTree.Override.NodeAppearance.FontData.SizeInPoints;

            var currentFontSize = Math.Abs(scenarioTreeOverrideFontSizeInPoints) > 0.1 ? scenarioTreeOverrideFontSizeInPoints : currentPxFontSize;

            var newFontSizeInPoints = currentFontSize + 1;
            presenter.SetPanelTreeFontSize(newFontSizeInPoints);

            SaveFontSettings();
        }

        /// <summary>
        /// Same basis as IncreaseFontSize; an override of 10 becomes 9.
        /// </summary>
        private void DecreaseFontSize()
        {
            var currentPxFontSize = scenarioTree.Font.SizeInPoints;
            var scenarioTreeOverrideFontSizeInPoints = scenarioTree.Override.NodeAppearance.FontData.SizeInPoints;

            var currentFontSize = Math.Abs(scenarioTreeOverrideFontSizeInPoints) > 0.1 ? scenarioTreeOverrideFontSizeInPoints : currentPxFontSize;

            var newFontSizeInPoints = currentFontSize - 1;
            presenter.SetPanelTreeFontSize(newFontSizeInPoints);

            SaveFontSettings();
        }

        /// <summary>
        /// Stores 0 when the override is unset or within 0.1 of the base font, so the default is
        /// saved as "no override". Settings are written and marked modified only on a change
        /// greater than 0.1. With base 8.25, override 8.25 and a stored 9, it writes 0.
        /// </summary>
        private void SaveFontSettings()
        {
            var currentPxFontSize = scenarioTree.Font.SizeInPoints;
            var currentFontSizeInPoints = scenarioTree.Override.NodeAppearance.FontData.SizeInPoints;

            if (Math.Abs(currentFontSizeInPoints) <= 0.1 || Math.Abs(currentFontSizeInPoints - currentPxFontSize) <= 0.1)
            {
                currentFontSizeInPoints = 0;
            }

            if (Math.Abs(currentFontSizeInPoints - settings.FontSize) > 0.1)
            {
                settings.FontSize = currentFontSizeInPoints;
                settings.SetModified();
            }
        }
        #endregion

        /// <summary>
        /// Limits the font buttons to a range of 0 to under 4 points above the base font. With base
        /// 8.25, an override of 12.25 disables increase, since the difference 4.0 is not under 4.
        /// An unset override (0) disables decrease and leaves increase enabled. The popup is
        /// expected to contain both keys.
        /// </summary>
        private void contextMenuManager_BeforeMiniToolbarShown(object sender, BeforeMiniToolbarShownEventArgs e)
        {
            var tool = (PopupMenuTool)e.PopupTool;
            var toolIncreaseFontSize = tool.Tools["IncreaseFontSize"];
            var toolDecreaseFontSize = (ButtonTool)tool.Tools["DecreaseFontSize"];

            var currentPxFontSize = scenarioTree.Font.SizeInPoints;
            var scenarioTreeOverrideFontSizeInPoints = scenarioTree.Override.NodeAppearance.FontData.SizeInPoints;

            toolDecreaseFontSize.SharedProps.Enabled = scenarioTreeOverrideFontSizeInPoints > currentPxFontSize;
            toolIncreaseFontSize.SharedProps.Enabled = (scenarioTreeOverrideFontSizeInPoints - currentPxFontSize) < 4.0;
        }

        #region IExplorerBarSmartPart implementation

        /// <summary>
        /// When the explorer bar activates this part, the current selection is reported again, or
        /// an empty one when nothing is selected.
        /// </summary>
        void IExplorerBarSmartPart.OnActivated()
        {
            NavigationTreeNode node = null;
            if (scenarioTree.SelectedNodes != null && scenarioTree.SelectedNodes.Count>0)
                node = scenarioTree.SelectedNodes[0] as NavigationTreeNode;
            SetActiveNodeAndPath(node);
        }

        void IExplorerBarSmartPart.OnDeactivated()
        {
        }

        #endregion

        #region SelectNode on right button click

        /// <summary>
        /// A right click selects only the node under the pointer before the context menu opens, so
        /// menu actions that read SelectedNodes[0] act on that node.
        /// </summary>
        private void scenarioTree_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (scenarioTree.GetNodeFromPoint(new Point(e.X, e.Y)) is NavigationTreeNode node)
                {
                    scenarioTree.ActiveNode = node;
                    scenarioTree.SelectedNodes.Clear();
                    node.Selected = true;
                }
            }
        }

        #endregion        

        #region Component Designer generated code

        private IContainer components = null;
        private UltraPanel toolbarContainer;
        private UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_Left;
        private UltraToolbarsManager contextMenuManager;
        private UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_Bottom;
        internal UltraTree scenarioTree;
        private UltraToolTipManager scenarioTreeToolTipManager;

        /// <summary>
        /// Disposes the component container, which owns the toolbars manager and the tooltip
        /// manager.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tree, the toolbar panel and the tool set. The instances on the toolbar and in
        /// ScenarioViewMenu refer by key to the root tools in contextMenuManager.Tools, which carry
        /// captions, images and visibility. Rating starts disabled, and remove-favorite and search
        /// start hidden. Tree, toolbar and menu events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            Override treeOverride = new Override();
            UltraToolbar scenarioToolbar = new UltraToolbar("ScenarioTools");
            ButtonTool toolbarBtnOpen = new ButtonTool("btnOpen");
            ButtonTool toolbarBtnRefresh = new ButtonTool("btnRefresh");
            ButtonTool toolbarBtnAddFavorite = new ButtonTool("btnAddFavorite");
            ButtonTool toolbarBtnRemoveFavorite = new ButtonTool("btnRemoveFavorite");
            ButtonTool toolbarBtnCopyPath = new ButtonTool("btnCopyPath");
            ButtonTool toolbarBtnSearch = new ButtonTool("btnSearch");
            ButtonTool toolbarBtnCollapse = new ButtonTool("btnCollapse");
            ButtonTool toolbarBtnRating = new ButtonTool("btnRating");
            ButtonTool toolbarBtnOpenWebGlossary = new ButtonTool("btnOpenWebGlossary");
            ButtonTool btnRefresh = new ButtonTool("btnRefresh");
            Infragistics.Win.Appearance refreshAppearance = new Infragistics.Win.Appearance();
            ButtonTool btnAddFavorite = new ButtonTool("btnAddFavorite");
            Infragistics.Win.Appearance addFavoriteAppearance = new Infragistics.Win.Appearance();
            ButtonTool btnRemoveFavorite = new ButtonTool("btnRemoveFavorite");
            Infragistics.Win.Appearance removeFavoriteAppearance = new Infragistics.Win.Appearance();
            ButtonTool btnCopyPath = new ButtonTool("btnCopyPath");
            Infragistics.Win.Appearance copyPathAppearance = new Infragistics.Win.Appearance();
            ButtonTool btnOpen = new ButtonTool("btnOpen");
            Infragistics.Win.Appearance openAppearance = new Infragistics.Win.Appearance();
            ButtonTool btnSearch = new ButtonTool("btnSearch");
            Infragistics.Win.Appearance searchAppearance = new Infragistics.Win.Appearance();
            PopupMenuTool scenarioViewMenu = new PopupMenuTool("ScenarioViewMenu");
            ButtonTool menuBtnOpen = new ButtonTool("btnOpen");
            ButtonTool menuBtnRefresh = new ButtonTool("btnRefresh");
            ButtonTool menuBtnAddFavorite = new ButtonTool("btnAddFavorite");
            ButtonTool menuBtnCopyPath = new ButtonTool("btnCopyPath");
            ButtonTool menuBtnSearch = new ButtonTool("btnSearch");
            ButtonTool menuBtnRating = new ButtonTool("btnRating");
            ButtonTool menuIncreaseFontSize = new ButtonTool("IncreaseFontSize");
            ButtonTool menuDecreaseFontSize = new ButtonTool("DecreaseFontSize");
            ButtonTool btnCollapse = new ButtonTool("btnCollapse");
            Infragistics.Win.Appearance collapseLargeAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance collapseSmallAppearance = new Infragistics.Win.Appearance();
            ButtonTool decreaseFontSize = new ButtonTool("DecreaseFontSize");
            Infragistics.Win.Appearance decreaseFontLargeAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance decreaseFontSmallAppearance = new Infragistics.Win.Appearance();
            ButtonTool increaseFontSize = new ButtonTool("IncreaseFontSize");
            Infragistics.Win.Appearance increaseFontLargeAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance increaseFontSmallAppearance = new Infragistics.Win.Appearance();
            ButtonTool btnOpenWebGlossary = new ButtonTool("btnOpenWebGlossary");
            Infragistics.Win.Appearance glossaryAppearance = new Infragistics.Win.Appearance();
            ButtonTool btnRating = new ButtonTool("btnRating");
            Infragistics.Win.Appearance ratingAppearance = new Infragistics.Win.Appearance();
            scenarioTree = new UltraTree();
            toolbarContainer = new UltraPanel();
            _ClientArea_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            contextMenuManager = new UltraToolbarsManager(components);
            _ClientArea_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            _ClientArea_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            _ClientArea_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            scenarioTreeToolTipManager = new UltraToolTipManager(components);
            ((ISupportInitialize)scenarioTree).BeginInit();
            toolbarContainer.ClientArea.SuspendLayout();
            toolbarContainer.SuspendLayout();
            ((ISupportInitialize)contextMenuManager).BeginInit();
            SuspendLayout();
            // 
            // scenarioTree
            // 
            scenarioTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            scenarioTree.BorderStyle = UIElementBorderStyle.None;
            contextMenuManager.SetContextMenuUltra(scenarioTree, "ScenarioViewMenu");
            scenarioTree.HideSelection = false;
            scenarioTree.IncludeCollapsedDescendantsOnRangeSelection = DefaultableBoolean.True;
            scenarioTree.Location = new Point(0, 28);
            scenarioTree.Name = "scenarioTree";
            treeOverride.CellClickAction = CellClickAction.SelectNodeOnly;
            scenarioTree.Override = treeOverride;
            scenarioTree.Size = new Size(252, 453);
            scenarioTree.TabIndex = 12;
            scenarioTree.AfterActivate += ScenarioTreeAfterActivateHandler;
            scenarioTree.AfterCollapse += scenarioTree_AfterCollapse;
            scenarioTree.AfterExpand += scenarioTree_AfterExpand;
            scenarioTree.AfterSelect += ScenarioTreeAfterSelectHandler;
            scenarioTree.KeyDown += ScenarioTreeKeyDownHandler;
            scenarioTree.Leave += ScenarioViewLeaveHandler;
            scenarioTree.MouseClick += scenarioTree_MouseClick;
            scenarioTree.MouseDoubleClick += ScenarioTreeMouseDoubleClickHandler;
            scenarioTree.MouseMove += ScenarioTreeMouseMoveHandler;
            // 
            // toolbarContainer
            // 
            toolbarContainer.AutoSize = true;
            toolbarContainer.ClientArea.Controls.Add(_ClientArea_Toolbars_Dock_Area_Left);
            toolbarContainer.ClientArea.Controls.Add(_ClientArea_Toolbars_Dock_Area_Right);
            toolbarContainer.ClientArea.Controls.Add(_ClientArea_Toolbars_Dock_Area_Top);
            toolbarContainer.ClientArea.Controls.Add(_ClientArea_Toolbars_Dock_Area_Bottom);
            toolbarContainer.Dock = DockStyle.Top;
            toolbarContainer.Location = new Point(0, 0);
            toolbarContainer.Name = "toolbarContainer";
            toolbarContainer.Size = new Size(252, 28);
            toolbarContainer.TabIndex = 17;
            // 
            // _ClientArea_Toolbars_Dock_Area_Left
            // 
            _ClientArea_Toolbars_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
            _ClientArea_Toolbars_Dock_Area_Left.BackColor = Color.FromArgb(191, 219, 255);
            _ClientArea_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _ClientArea_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _ClientArea_Toolbars_Dock_Area_Left.Location = new Point(0, 28);
            _ClientArea_Toolbars_Dock_Area_Left.Name = "_ClientArea_Toolbars_Dock_Area_Left";
            _ClientArea_Toolbars_Dock_Area_Left.Size = new Size(0, 0);
            _ClientArea_Toolbars_Dock_Area_Left.ToolbarsManager = contextMenuManager;
            // 
            // contextMenuManager
            // 
            contextMenuManager.DesignerFlags = 1;
            contextMenuManager.DockWithinContainer = toolbarContainer.ClientArea;
            contextMenuManager.LockToolbars = true;
            contextMenuManager.MiniToolbar.Settings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;
            contextMenuManager.MiniToolbar.ToolRowCount = 1;
            contextMenuManager.RuntimeCustomizationOptions = RuntimeCustomizationOptions.None;
            contextMenuManager.ShowFullMenusDelay = 500;
            contextMenuManager.ShowQuickCustomizeButton = false;
            contextMenuManager.Style = ToolbarStyle.Office2007;
            scenarioToolbar.DockedColumn = 0;
            scenarioToolbar.DockedRow = 0;
            scenarioToolbar.NonInheritedTools.AddRange(new ToolBase[]
            {
                toolbarBtnOpen,
                toolbarBtnRefresh,
                toolbarBtnAddFavorite,
                toolbarBtnRemoveFavorite,
                toolbarBtnCopyPath,
                toolbarBtnSearch,
                toolbarBtnCollapse,
                toolbarBtnRating,
                toolbarBtnOpenWebGlossary
            });
            scenarioToolbar.Text = "Инструменты окна Задачи";
            contextMenuManager.Toolbars.AddRange(new UltraToolbar[] { scenarioToolbar });
            refreshAppearance.Image = Resources.imgRefresh;
            btnRefresh.SharedPropsInternal.AppearancesSmall.Appearance = refreshAppearance;
            btnRefresh.SharedPropsInternal.Caption = "Обновить";
            addFavoriteAppearance.Image = Resources.imgAddFavorite;
            btnAddFavorite.SharedPropsInternal.AppearancesSmall.Appearance = addFavoriteAppearance;
            btnAddFavorite.SharedPropsInternal.Caption = "Добавить в избранное";
            removeFavoriteAppearance.Image = Resources.imgRemoveFavorite;
            btnRemoveFavorite.SharedPropsInternal.AppearancesSmall.Appearance = removeFavoriteAppearance;
            btnRemoveFavorite.SharedPropsInternal.Caption = "Удалить из избранного";
            btnRemoveFavorite.SharedPropsInternal.Visible = false;
            copyPathAppearance.Image = Resources.imgCopy;
            btnCopyPath.SharedPropsInternal.AppearancesSmall.Appearance = copyPathAppearance;
            btnCopyPath.SharedPropsInternal.Caption = "Скопировать путь узла дерева";
            btnCopyPath.SharedPropsInternal.DisplayStyle = ToolDisplayStyle.ImageOnlyOnToolbars;
            openAppearance.Image = Resources.folder_open;
            btnOpen.SharedPropsInternal.AppearancesSmall.Appearance = openAppearance;
            btnOpen.SharedPropsInternal.Caption = "Открыть";
            searchAppearance.Image = Resources.find;
            btnSearch.SharedPropsInternal.AppearancesSmall.Appearance = searchAppearance;
            btnSearch.SharedPropsInternal.Caption = "Поиск";
            btnSearch.SharedPropsInternal.Visible = false;
            scenarioViewMenu.SharedPropsInternal.Caption = "ScenarioViewMenu";
            menuIncreaseFontSize.InstanceProps.IsFirstInGroup = true;
            scenarioViewMenu.Tools.AddRange(new ToolBase[]
            {
                menuBtnOpen,
                menuBtnRefresh,
                menuBtnAddFavorite,
                menuBtnCopyPath,
                menuBtnSearch,
                menuBtnRating,
                menuIncreaseFontSize,
                menuDecreaseFontSize
            });
            collapseLargeAppearance.Image = Resources.Collapse;
            btnCollapse.SharedPropsInternal.AppearancesLarge.Appearance = collapseLargeAppearance;
            collapseSmallAppearance.Image = Resources.Collapse;
            btnCollapse.SharedPropsInternal.AppearancesSmall.Appearance = collapseSmallAppearance;
            btnCollapse.SharedPropsInternal.Caption = "Свернуть все";
            decreaseFontLargeAppearance.Image = Resources.FontDecrease;
            decreaseFontSize.SharedPropsInternal.AppearancesLarge.Appearance = decreaseFontLargeAppearance;
            decreaseFontSmallAppearance.Image = Resources.FontDecrease;
            decreaseFontSize.SharedPropsInternal.AppearancesSmall.Appearance = decreaseFontSmallAppearance;
            decreaseFontSize.SharedPropsInternal.Caption = "Уменьшить шрифт";
            increaseFontLargeAppearance.Image = Resources.FontIncrease;
            increaseFontSize.SharedPropsInternal.AppearancesLarge.Appearance = increaseFontLargeAppearance;
            increaseFontSmallAppearance.Image = Resources.FontIncrease;
            increaseFontSize.SharedPropsInternal.AppearancesSmall.Appearance = increaseFontSmallAppearance;
            increaseFontSize.SharedPropsInternal.Caption = "Увеличить шрифт";
            glossaryAppearance.Image = Resources.webPage_16;
            btnOpenWebGlossary.SharedPropsInternal.AppearancesSmall.Appearance = glossaryAppearance;
            btnOpenWebGlossary.SharedPropsInternal.Caption = "Открыть Глоссарий";
            ratingAppearance.Image = Resources.favorites16;
            btnRating.SharedPropsInternal.AppearancesSmall.Appearance = ratingAppearance;
            btnRating.SharedPropsInternal.Caption = "Оценить режим";
            btnRating.SharedPropsInternal.Enabled = false;
            contextMenuManager.Tools.AddRange(new ToolBase[]
            {
                btnRefresh,
                btnAddFavorite,
                btnRemoveFavorite,
                btnCopyPath,
                btnOpen,
                btnSearch,
                scenarioViewMenu,
                btnCollapse,
                decreaseFontSize,
                increaseFontSize,
                btnOpenWebGlossary,
                btnRating
            });
            contextMenuManager.BeforeMiniToolbarShown += contextMenuManager_BeforeMiniToolbarShown;
            contextMenuManager.ToolClick += ContextMenuManagerToolClickHandler;
            // 
            // _ClientArea_Toolbars_Dock_Area_Right
            // 
            _ClientArea_Toolbars_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
            _ClientArea_Toolbars_Dock_Area_Right.BackColor = Color.FromArgb(191, 219, 255);
            _ClientArea_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _ClientArea_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _ClientArea_Toolbars_Dock_Area_Right.Location = new Point(252, 28);
            _ClientArea_Toolbars_Dock_Area_Right.Name = "_ClientArea_Toolbars_Dock_Area_Right";
            _ClientArea_Toolbars_Dock_Area_Right.Size = new Size(0, 0);
            _ClientArea_Toolbars_Dock_Area_Right.ToolbarsManager = contextMenuManager;
            // 
            // _ClientArea_Toolbars_Dock_Area_Top
            // 
            _ClientArea_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            _ClientArea_Toolbars_Dock_Area_Top.BackColor = Color.FromArgb(191, 219, 255);
            _ClientArea_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _ClientArea_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _ClientArea_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _ClientArea_Toolbars_Dock_Area_Top.Name = "_ClientArea_Toolbars_Dock_Area_Top";
            _ClientArea_Toolbars_Dock_Area_Top.Size = new Size(252, 28);
            _ClientArea_Toolbars_Dock_Area_Top.ToolbarsManager = contextMenuManager;
            // 
            // _ClientArea_Toolbars_Dock_Area_Bottom
            // 
            _ClientArea_Toolbars_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
            _ClientArea_Toolbars_Dock_Area_Bottom.BackColor = Color.FromArgb(191, 219, 255);
            _ClientArea_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _ClientArea_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _ClientArea_Toolbars_Dock_Area_Bottom.Location = new Point(0, 28);
            _ClientArea_Toolbars_Dock_Area_Bottom.Name = "_ClientArea_Toolbars_Dock_Area_Bottom";
            _ClientArea_Toolbars_Dock_Area_Bottom.Size = new Size(252, 0);
            _ClientArea_Toolbars_Dock_Area_Bottom.ToolbarsManager = contextMenuManager;
            // 
            // scenarioTreeToolTipManager
            // 
            scenarioTreeToolTipManager.ContainingControl = this;
            // 
            // ScenarioView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(toolbarContainer);
            Controls.Add(scenarioTree);
            Name = "ScenarioView";
            Size = new Size(252, 481);
            Enter += ScenarioViewEnterHandler;
            ((ISupportInitialize)scenarioTree).EndInit();
            toolbarContainer.ClientArea.ResumeLayout(false);
            toolbarContainer.ResumeLayout(false);
            toolbarContainer.PerformLayout();
            ((ISupportInitialize)contextMenuManager).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
