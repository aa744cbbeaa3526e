/*
 * Shows the user's favourites as a tree and matches each one against the navigation nodes that
 * every subsystem's task tree provider supplies. RefreshTreeNodes gathers the root nodes of the
 * task and help sources from all subsystems. LoadNodes then walks the stored favourite list one
 * level at a time: it pairs each entry with a source node by address, updates or creates a tree
 * node for it, and removes tree nodes that no longer match. Toolbar, context menu, keyboard and
 * mouse events become calls on the shared ScenarioViewPresenter or on the favourite provider, and
 * removals end in a refresh request to the presenter. Initialize must run before RefreshTreeNodes,
 * because it sets the subsystem service, the favourite provider and the resource manager service
 * that the refresh reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LorreNor.AsyncEx;
using LorreNor.CorLib.Uc.Infrastructure.Interface.Services;
using LorreNor.CorLib.Uc.Infrastructure.Layout;
using LorreNor.Instrumentation;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Layout;
using LorreNor.Uc.Infrastructure.Library.Providers;
using LorreNor.Uc.Infrastructure.Layout.UI;
using Infragistics.Practices.CompositeUI.WinForms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Infrastructure.Layout
{
    /// <summary>
    /// Windows Form user control with smart part (in accordance to CAB framework) that displays FavoriteView.
    /// </summary>
    internal class FavoriteView : UserControl, ISmartPartInfoProvider, IExplorerBarSmartPart
    {
        #region Fields
        /// <summary>
        /// Receives this view's selections, launches, searches and refresh requests. The
        /// constructor registers this view on it as FavoriteView, so the presenter can call back
        /// into it.
        /// </summary>
        private readonly ScenarioViewPresenter presenter;

        /// <summary>
        /// Used only by LogExceptionAndAlert to write a warning profiling entry for each caught
        /// exception.
        /// </summary>
        private readonly IInstrumentationService instrumentationService;

        /// <summary>
        /// Shows the alert built in LogExceptionAndAlert after the exception is logged.
        /// </summary>
        private readonly IUcMessageService messageService;

        /// <summary>
        /// Used only when this pane becomes active in the explorer bar.
        /// </summary>
        private readonly IUcNavigationTreeService navigationTreeService;

        /// <summary>
        /// The picture box is added to this control's Controls collection in ProgressIndicatorInit,
        /// so WinForms disposes it with the other child controls and not through components.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Disposed from child controls hierachy")]
        private PictureBox progressIndicator;

        /// <summary>
        /// Null until GetSmartPartInfo receives the first supported type, and then reused for every
        /// later call.
        /// </summary>
        private UltraExplorerBarSmartPartInfo spi;

        /// <summary>
        /// These three are set in Initialize and not in the constructor, so they are null until the
        /// injection method has run.
        /// </summary>
        private IUcResourceManagersService resourceManagersService;
        private ISubsystemsRuntimeInfoService subsystemsRuntimeInfoService;
        private IFavoriteTreeProvider favoriteTreeProvider;

        /// <summary>
        /// The node whose description the tooltip was last set to. MouseMove compares against it,
        /// and FavoriteTreeToolTipManagerHideToolTip clears it.
        /// </summary>
        private FavoriteTreeNode favoriteTreePromptedNode;
        #endregion

        #region Controls

        /// <summary>
        /// Every node added by LoadNodes is a FavoriteTreeNode. Several handlers cast its nodes and
        /// selections to that type without checking.
        /// </summary>
        internal UltraTree favoriteTree;
        /// <summary>
        /// Hosted in the pccAddNote popup, which names it through ControlName in
        /// InitializeComponent, and also placed directly in this control's Controls collection.
        /// </summary>
        private NoteEditorPanel noteEditorPanel1;
        private UltraPanel toolbarContainer;
        /// <summary>
        /// The four dock areas sit in toolbarContainer's client area, which is where the toolbars
        /// manager docks its toolbar.
        /// </summary>
        private UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_1_Left;
        private UltraToolbarsManager tlbFavoriteToolbar;
        private UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_1_Right;
        private UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_1_Top;
        private UltraToolbarsDockArea _ClientArea_Toolbars_Dock_Area_1_Bottom;
        /// <summary>
        /// InitializeFavoriteTreeToolTipManager sets its delays, and favoriteTree_MouseMove sets
        /// its text for each node.
        /// </summary>
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager favoriteTreeToolTipManager;

        #endregion Controls


        #region .ctor

        /// <summary>
        /// These three Get calls pass true to ask the service collection to ensure that each
        /// service exists. The null-checked call in InitializeFavoriteTreeToolTipManager passes no
        /// flag.
        /// </summary>
        public FavoriteView(WorkItem workItem, ScenarioViewPresenter presenter)
        {
            var services = workItem.Services;
            instrumentationService = services.Get<IInstrumentationService>(true);
            navigationTreeService = services.Get<IUcNavigationTreeService>(true);
            messageService = services.Get<IUcMessageService>(true);

            this.presenter = presenter;
            // Registered before InitializeComponent, so the presenter already holds this view when
            // the designer code attaches the event handlers.
            this.presenter.FavoriteView = this;

            InitializeComponent();
            // Runs after InitializeComponent because it adds to the Controls collection created
            // there. ShowProgressIndicator brings it to the front.
            ProgressIndicatorInit();

            // GotFocus is wired here, while the other tree events are wired in
            // InitializeComponent. Either way, selecting a node and focusing the tree both report
            // the first selected node's context to the presenter.
            favoriteTree.GotFocus += favoriteTree_GotFocus;
            noteEditorPanel1.OkPressed += noteEditorPanel1_OkPressed;
            noteEditorPanel1.CancelPressed += noteEditorPanel1_CancelPressed;

            // The handler is empty, so resizing does nothing beyond the tree's anchoring set in
            // InitializeComponent.
            Resize += FavoriteView_Resize;
        }

        #endregion .ctor

        #region Methods

        /// <summary>
        ///  Gets the smart part info.
        /// </summary>
        /// <param name="smartPartInfoType">The type of <see cref="ISmartPartInfo"/> implementation.</param>
        /// <returns></returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Built once on the first supported request and then cached. After that it is returned
            // for any requested type. Before that, an unsupported type gets null.
            if (spi == null
                && smartPartInfoType.IsAssignableFrom(typeof(UltraExplorerBarSmartPartInfo)))
            {
                // The image comes from the presenter's resources, so GetResource must succeed the
                // first time the explorer bar asks for the info.
                spi = new UltraExplorerBarSmartPartInfo
                {
                    Title = "Избранное",
                    Image = (Image)presenter.GetResource("Favorite16")
                };
            }

            // Returns null if the first requests are for types that UltraExplorerBarSmartPartInfo
            // cannot be assigned to.
            return spi;
        }

        [InjectionMethod]
        public virtual void Initialize(WorkItem workItem)
        {
            // The tooltip manager is set up first. It needs only the work item and none of the
            // fields assigned below.
            InitializeFavoriteTreeToolTipManager(workItem);

            resourceManagersService = workItem.Services.Get<IUcResourceManagersService>(true);
            subsystemsRuntimeInfoService = workItem.Services.Get<ISubsystemsRuntimeInfoService>(true);

            // Cached here. LoadNodes, RemoveFavorite, RemoveNote and the note OK handler all use
            // this reference.
            favoriteTreeProvider = presenter.FavoriteProvider;

            var uiOptionService = workItem.Services.Get<IUcSmartOptionsService>(true);

            // The new ScenarioSettingsContainer serves as the default that is added when no stored
            // options of that kind exist. Otherwise the stored one is returned.
            var settingsContainer = uiOptionService.GetOrAddOptions(new ScenarioSettingsContainer());

            // A size within 0.1 of zero counts as unset, and the designer font is kept. For
            // example, 0 keeps the default, and 9 sets 9 pt.
            if (Math.Abs(settingsContainer.FontSize) > 0.1)
                favoriteTree.Override.NodeAppearance.FontData.SizeInPoints = settingsContainer.FontSize;
        }

        /// <summary>
        /// Настройка отображения ToolTip на узлах дерева Избранное.
        /// </summary>
        private void InitializeFavoriteTreeToolTipManager(WorkItem workItem)
        {

            // No ensure-exists flag is passed here, so a missing service comes back as null, which
            // is what the assertion below checks.
            IUcOptionsPrivateService uiOptions =
                workItem.Services.Get<IUcOptionsPrivateService>();

            // The assertion is evaluated in debug builds only.
            Debug.Assert(uiOptions != null, "Не удалось получить сервис работы с настройками.");

            // The show delay comes from the task pane options. AutoPopDelay is set next.
            favoriteTreeToolTipManager.InitialDelay = TaskPanesOptions.GetToolTipInitialDelay(uiOptions);
            favoriteTreeToolTipManager.AutoPopDelay = 0; // не отключаем отображение подсказки
        }

        /// <summary>
        /// Can be awaited from the UI thread. When restartEvent is set before the favourites are
        /// read, the pass ends without changing the tree. When it is set during LoadNodes, the pass
        /// stops at the next check at any level.
        /// </summary>
        public async Task RefreshTreeNodes(AsyncManualResetEvent restartEvent)
        {
            // Every subsystem is asked in turn. With no subsystems, allRootNodes stays empty, so
            // no favourite matches and the pruning in LoadNodes empties the tree.
            var subsystems = subsystemsRuntimeInfoService.GetSubsystems();

            // One list collects root nodes from every subsystem and both sources. The root-level
            // search in LoadNodes treats them as a single forest.
            var allRootNodes = new List<NavigationNodeContext>();

            foreach (var subsystem in subsystems)
            {
                var nodeProvider = subsystem.Provider.TaskTreeProvider;
                // A subsystem is queried only for the sources it reports. Contains on this array
                // uses default, case-sensitive string equality.
                string[] sources = nodeProvider.GetSupportedNavigationNodeSources();

                // The exact source names must match what providers return from
                // GetSupportedNavigationNodeSources, or that subsystem contributes nothing.
                const string taskNodeSourceName = "NavigationNodeSource: LorreNor.UnifiedClient.TaskSource";
                const string helpNodeSourceName = "NavigationNodeSource: LorreNor.UnifiedClient.HelpSource";

                // Task.Run keeps the provider call off the UI thread. Calls are awaited one after
                // another, so allRootNodes is written by only one call at a time. When this method
                // is called from the UI thread, each await resumes there, and LoadNodes can touch
                // the tree.
                if (sources.Contains(taskNodeSourceName))
                    await Task.Run(() => nodeProvider.GetRootNavigationNodes(taskNodeSourceName, allRootNodes, null)); // Передача null - запрет работы с кэшем

                // The help source is queried after the task source for the same subsystem. Both
                // calls write into the same allRootNodes list.
                if (sources.Contains(helpNodeSourceName))
                    await Task.Run(() => nodeProvider.GetRootNavigationNodes(helpNodeSourceName, allRootNodes, null)); // Передача null - запрет работы с кэшем
            }

            // Просто проверка, чтобы не выполнять лишних действий
            if (restartEvent.IsSet) return;

            // The favourite list is read only after all sources are loaded, so each favourite is
            // matched against a complete snapshot.
            List<FavoriteNodeInfo> favoriteRootNodes = favoriteTreeProvider.GetFavoriteNodes();

            // Starts at the tree's root collection with rootLevel true, which turns on the deep
            // search in LoadNodes.
            await LoadNodes(favoriteRootNodes, allRootNodes, favoriteTree.Nodes, rootLevel: true, restartEvent: restartEvent);
        }

        /// <summary>
        /// Matches one level of favourites against one level of source nodes and tree nodes, then
        /// recurses into folders. For example, favourites [A, B] against a tree holding [A, C]: A
        /// is updated, B is added, and C is removed afterwards because only A and B were recorded.
        /// </summary>
        private async Task LoadNodes(List<FavoriteNodeInfo> favoriteNodes,
                                     IList<NavigationNodeContext> sourceNodes,
                                     TreeNodesCollection treeNodes,
                                     bool rootLevel,
                                     AsyncManualResetEvent restartEvent)
        {
            // Built per level. It holds favourite addresses that found a source node in this call.
            var existingAddresses = new HashSet<string>();

            // An indexed loop over the caller's list. The list is only read here, never modified.
            for (int i = 0; i < favoriteNodes.Count; i++)
            {
                FavoriteNodeInfo favoriteNodeInfo = favoriteNodes[i];

                // Просто проверка, чтобы не выполнять лишних действий
                if (restartEvent.IsSet) return;

                // Stays null when no source has the favourite's address. The favourite is then
                // skipped and gets no tree node.
                NavigationNodeContext sourceNode;

                // At the root a favourite can sit anywhere in the source tree, so the whole tree
                // is searched. Below the root only the direct children of the matched source
                // folder are compared, and case is ignored.
                if (rootLevel)
                {
                    // Folders are searched by address prefix through FindSourceFolder. Tasks go
                    // through FindSourceTask, which matches only non-expandable nodes.
                    if (favoriteNodeInfo.IsFolder)
                        sourceNode = FindSourceFolder(sourceNodes, favoriteNodeInfo.Address);
                    else
                        sourceNode = FindSourceTask(sourceNodes, favoriteNodeInfo.Address);
                }
                else
                {
                    // When several children share an address up to case, the first one wins.
                    sourceNode = sourceNodes.FirstOrDefault(n => String.Equals(n.Address,
                                                                               favoriteNodeInfo.Address,
                                                                               StringComparison.OrdinalIgnoreCase));

                }

                // A favourite without a source is kept in the provider's list but not shown, and
                // any tree node left from an earlier pass is pruned below.
                if (sourceNode == null)
                    continue;

                // The address is recorded only once a source node is found, so favourites that no
                // longer exist in any source fall to the pruning loop below. A duplicate address
                // updates the node made for its first occurrence instead of adding a second one.
                existingAddresses.Add(sourceNode.Address);

                // An existing node is updated in place rather than replaced, so the same node
                // object stays in the tree across refreshes.
                var favoriteTreeNode = FindTreeNode(treeNodes, sourceNode.Address);

                // An existing node with this address has its context and favourite info replaced,
                // then repaints itself through Update.
                if (favoriteTreeNode != null)
                {
                    favoriteTreeNode.NodeContext = sourceNode;
                    favoriteTreeNode.FavoriteNodeInfo = favoriteNodeInfo;
                    favoriteTreeNode.Update(resourceManagersService);
                }
                else
                {
                    // Root nodes go straight into the collection. Deeper nodes go through the
                    // node's own AddToCollection.
                    favoriteTreeNode = new FavoriteTreeNode(sourceNode, favoriteNodeInfo, resourceManagersService);
                    if (rootLevel)
                        treeNodes.Add(favoriteTreeNode);
                    else
                        favoriteTreeNode.AddToCollection(treeNodes);
                }

                // Only folder favourites recurse, so a task favourite's Nodes are never read here.
                if (favoriteNodeInfo.IsFolder)
                {
                    // Recursion pairs the favourite's children with the matched source node's
                    // children and the tree node's children, so each level is matched and pruned
                    // against its own parent only.
                    await LoadNodes(favoriteNodeInfo.Nodes,
                                    sourceNode.Nodes,
                                    favoriteTreeNode.Nodes,
                                    rootLevel: false,
                                    restartEvent: restartEvent);
                }
            }

            // Walks backwards so RemoveAt does not shift nodes not yet visited. Drops every node
            // at this level whose address was not matched in this pass. An early return on restart
            // skips this step, so stale nodes stay until a pass completes.
            for (int i = treeNodes.Count - 1; i >= 0; i--)
            {
                // Each node here is assumed to be a FavoriteTreeNode with a NodeContext, which
                // holds because only LoadNodes adds nodes to these collections.
                string address = ((FavoriteTreeNode)treeNodes[i]).NodeContext.Address;
                if (!existingAddresses.Contains(address))
                {
                    // Removing a folder node removes its whole subtree with it.
                    treeNodes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Exact ordinal match first. A node with children is entered only when the target address
        /// starts with that node's address, which skips unrelated branches. A branch whose prefix
        /// matches but holds no match yields null, and the loop goes on with the next sibling.
        /// </summary>
        private static NavigationNodeContext FindSourceFolder(IList<NavigationNodeContext> sourceNodes, string nodeAddress)
        {
            // Siblings are tried in order, and the first match in depth-first order wins. For
            // example, with target abc and roots [q, ab], q is skipped because abc does not start
            // with q, and ab is searched if it has children.
            foreach (NavigationNodeContext node in sourceNodes)
            {
                // Matches a node at any depth, expandable or not, as long as its address is
                // exactly equal.
                if (String.Equals(node.Address,
                                  nodeAddress,
                                  StringComparison.Ordinal))
                    return node;

                // A leaf that did not match cannot lead anywhere deeper, so it is skipped.
                if (node.Nodes == null
                    || node.Nodes.Count == 0)
                    continue;

                // Relies on a descendant's address beginning with its ancestor's address. A branch
                // that breaks this rule is never searched.
                if (nodeAddress.StartsWith(node.Address, StringComparison.Ordinal))
                {
                    var result = FindSourceFolder(node.Nodes, nodeAddress);
                    if (result != null)
                        return result;
                }
            }

            // Null tells the caller to go on with the next sibling, or at the top level that the
            // favourite has no folder.
            return null;
        }

        /// <summary>
        /// Ищет только законченные задачи.
        /// </summary>
        private static NavigationNodeContext FindSourceTask(IList<NavigationNodeContext> sourceNodes, string nodeAddress)
        {
            // Сначала поиск без рекурсивного спуска

            foreach (var node in sourceNodes.Where(n => !n.CanExpand))
            {
                // Only non-expandable nodes are compared, so an expandable node never matches a
                // task favourite even when the address is equal.
                if (String.Equals(node.Address, nodeAddress, StringComparison.Ordinal))
                    return node;
            }

            // Затем поиск с рекурсией

            foreach (var node in sourceNodes.Where(n => n.CanExpand))
            {
                // An expandable node with no loaded children is skipped.
                if (node.Nodes == null
                    || node.Nodes.Count == 0)
                    continue;

                // Unlike FindSourceFolder, every expandable branch is searched without a prefix
                // check, in order. All leaves at a level are checked before any branch is entered.
                var result = FindSourceTask(node.Nodes, nodeAddress);
                if (result != null)
                    return result;
            }

            // Null when no leaf at any depth has the exact address.
            return null;
        }

        /// <summary>
        /// Looks at direct children only, by ordinal address match. Every node in the collection is
        /// assumed to be a FavoriteTreeNode, and the cast throws otherwise.
        /// </summary>
        private static FavoriteTreeNode FindTreeNode(TreeNodesCollection treeNodes, string address)
        {
            // The collection is enumerated as UltraTreeNode, and each item is then cast. A node of
            // another type throws InvalidCastException.
            foreach (UltraTreeNode childNode in treeNodes)
            {
                var node = (FavoriteTreeNode)childNode;

                if (String.Equals(node.NodeContext.Address, address, StringComparison.Ordinal))
                    return node;
            }

            return null;
        }

        /// <summary>
        /// Passes false to PlaceRefreshRequest, the same value RemoveFavorite uses.
        /// </summary>
        private void RefreshFavorites()
        {
            // The tree is rebuilt by the refresh the presenter places, not here.
            presenter.PlaceRefreshRequest(false);
        }

        /// <summary>
        /// Unlike the other actions, every selected node is removed, not just the first.
        /// </summary>
        private void RemoveFavorite()
        {
            // Only the provider is changed inside the loop. The tree and its SelectedNodes stay
            // untouched until the refresh requested below rebuilds them.
            foreach (UltraTreeNode selectedNode in favoriteTree.SelectedNodes)
            {
                var node = (FavoriteTreeNode)selectedNode;
                // Removes the favourite from the provider's list. The matching tree node
                // disappears when the refresh requests the pass that prunes unmatched nodes.
                favoriteTreeProvider.Remove(node.FavoriteNodeInfo);
            }

            presenter.PlaceRefreshRequest(false);
        }

        /// <summary>
        /// Exceptions from the presenter are logged and shown instead of escaping the event
        /// handler.
        /// </summary>
        private void favoriteTree_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // With several nodes selected, only the first one is passed to the presenter.
                if (favoriteTree.SelectedNodes.Count > 0)
                    presenter.SelectScenario(((FavoriteTreeNode)favoriteTree.SelectedNodes[0]).NodeContext);
            }
            catch (Exception ex)
            {
                LogExceptionAndAlert(ex);
            }
        }

        /// <summary>
        /// Activation follows keyboard and mouse navigation, so the presenter's current scenario
        /// follows the active node.
        /// </summary>
        private void favoriteTree_AfterActivate(object sender, NodeEventArgs e)
        {
            try
            {
                // Activation can report no node.
                if (e.TreeNode != null)
                    presenter.SelectScenario(((FavoriteTreeNode)e.TreeNode).NodeContext);
            }
            catch (Exception ex)
            {
                LogExceptionAndAlert(ex);
            }
        }

        /// <summary>
        /// Only left double-clicks launch, so right-clicks stay with the context menu.
        /// </summary>
        private void favoriteTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Null when the double-click lands on empty space.
                UltraTreeNode treeNode = favoriteTree.GetNodeFromPoint(new Point(e.X, e.Y));

                if (treeNode != null)
                {
                    try
                    {
                        // Launches through the INavigationNode interface, and passes the node
                        // itself so the presenter can act on it.
                        presenter.TryLaunchScenario(treeNode, ((INavigationNode)treeNode).NodeContext);
                    }
                    catch (Exception ex)
                    {
                        LogExceptionAndAlert(ex);
                    }
                }
            }
        }

        /// <summary>
        /// The toolbar and the FavoriteViewMenu context menu use the same tool keys, so both raise
        /// this one event.
        /// </summary>
        private void tlbFavoriteToolbar_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                // Keys must match the tool keys set in InitializeComponent. Keys without a case,
                // such as btnAddNote, do nothing here.
                switch (e.Tool.Key)
                {
                    // Both btnRefresh and btnRemoveFavorite end in PlaceRefreshRequest(false).
                    case "btnRefresh":
                        RefreshFavorites();
                        break;
                    case "btnRemoveFavorite":
                        RemoveFavorite();
                        break;
                    case "btnCopyPath":
                        CopyPath();
                        break;
                    case "btnOpen":
                        Open();
                        break;
                    case "btnRemoveNote":
                        RemoveNote();
                        break;
                    case "btnSearchInTasks":
                        SearchInTasks();
                        break;
                    case "btnSearch":
                        Search();
                        break;
                    // pccAddNote normally opens its popup by itself. This call also refills the
                    // note panel from the selected node and moves focus into it.
                    case "pccAddNote":
                        ShowNotePanelPopup();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogExceptionAndAlert(ex); 
            }
        }

        /// <summary>
        /// Acts only on the first selected node, even when several are selected.
        /// </summary>
        private void RemoveNote()
        {
            if (favoriteTree.SelectedNodes.Count == 0)
                return;

            var favoriteTreeNode = (FavoriteTreeNode)favoriteTree.SelectedNodes[0];

            // The node display is updated first, then the provider is asked to update.
            favoriteTreeNode.FavoriteNodeInfo.UserNotes = string.Empty;
            // The note is cleared before Update, so the node redraws without it.
            // favoriteTreeProvider.Update then runs with the changed FavoriteNodeInfo.
            favoriteTreeNode.Update(resourceManagersService);
            favoriteTreeProvider.Update();
        }

        /// <summary>
        /// Passes the first selected node's context to the presenter.
        /// </summary>
        private void SearchInTasks()
        {
            if (favoriteTree.SelectedNodes.Count == 0)
                return;

            var navNode = ((INavigationNode)favoriteTree.SelectedNodes[0]).NodeContext;

            presenter.SearchInTasks(navNode);
        }

        /// <summary>
        /// btnSearch has its shared Visible set to false in InitializeComponent, so its toolbar and
        /// menu copies are hidden.
        /// </summary>
        private void Search()
        {
            presenter.Search();
        }

        /// <summary>
        /// Does the same as a left double-click, but on the first selected node instead of the node
        /// under the pointer.
        /// </summary>
        private void Open()
        {
            if (favoriteTree.SelectedNodes.Count == 0)
                return;

            UltraTreeNode selectedNode = favoriteTree.SelectedNodes[0];
            presenter.TryLaunchScenario(selectedNode, ((INavigationNode)selectedNode).NodeContext);
        }

        /// <summary>
        /// Passes the first selected node's context to the presenter.
        /// </summary>
        private void CopyPath()
        {
            if (favoriteTree.SelectedNodes.Count == 0)
                return;

            presenter.CopyPath(((INavigationNode)favoriteTree.SelectedNodes[0]).NodeContext);
        }

        /// <summary>
        /// The presenter receives the tree itself, not a node, so it reads the selection on its
        /// own.
        /// </summary>
        private void favoriteTree_KeyDown(object sender, KeyEventArgs e)
        {
            // Hot keys are ignored when nothing is selected.
            if (favoriteTree.SelectedNodes.Count == 0)
                return;

            presenter.ProcessHotKey(favoriteTree, e);
        }

        #region NoteTOPanelEvents

        /// <summary>
        /// Both popups are looked up by key and skipped when the key does not resolve to the
        /// expected tool type.
        /// </summary>
        private void noteEditorPanel1_CancelPressed(object sender, EventArgs e)
        {
            // The note panel can be open from the toolbar or from the context menu, so both popups
            // are closed.
            var popup = tlbFavoriteToolbar.Toolbars[0].Tools["pccAddNote"] as PopupControlContainerTool;
            if (popup != null)
                popup.ClosePopup();

            var viewMenu = tlbFavoriteToolbar.Tools["FavoriteViewMenu"] as PopupMenuTool;
            if (viewMenu != null)
                viewMenu.ClosePopup();
        }

        /// <summary>
        /// The same closing steps run as in CancelPressed, inside a try block, so a failure is
        /// reported and not thrown.
        /// </summary>
        private void noteEditorPanel1_OkPressed(object sender, EventArgs e)
        {
            try
            {
                var popup = tlbFavoriteToolbar.Toolbars[0].Tools["pccAddNote"] as PopupControlContainerTool;
                if (popup != null)
                    popup.ClosePopup();

                var viewMenu = tlbFavoriteToolbar.Tools["FavoriteViewMenu"] as PopupMenuTool;
                if (viewMenu != null)
                    viewMenu.ClosePopup();

                // The popups close before this check, so the panel closes even when nothing is
                // selected.
                if (favoriteTree.SelectedNodes.Count == 0)
                    return;

                // The note is written to the first selected node, which NotePanelInit loaded when
                // the selection or popup opened.
                var newFavoriteTreeNode = (FavoriteTreeNode)favoriteTree.SelectedNodes[0];
                FavoriteNodeInfo newFvNodeInfo = newFavoriteTreeNode.FavoriteNodeInfo;

                // Any other EventArgs leaves the note unchanged.
                var addNoteArgs = e as AddNoteEventArgs;
                if (addNoteArgs != null)
                {
                    newFvNodeInfo.UserNotes = addNoteArgs.Note;
                    newFavoriteTreeNode.Update(resourceManagersService);
                    favoriteTreeProvider.Update();
                }
            }
            catch (Exception ex)
            {
                LogExceptionAndAlert(ex); 
            }
        }

        #endregion NoteTOPanelEvents

        /// <summary>
        /// Runs after each selection change, so the note panel always shows the newest selection's
        /// note and title.
        /// </summary>
        private void favoriteTree_AfterSelect(object sender, SelectEventArgs e)
        {
            // Note tools are enabled only while something is selected. The panel shows the first
            // newly selected node.
            if (e.NewSelections.Count == 0)
            {
                NodeNotePanelEnable(false);
            }
            else
            {
                var favoriteTreeNode = (FavoriteTreeNode)e.NewSelections[0];
                NodeNotePanelEnable(true);
                NotePanelInit(favoriteTreeNode);
            }
        }

        /// <summary>
        /// Internal, so other code can open the note editor for the current selection. With nothing
        /// selected it does nothing.
        /// </summary>
        internal void ShowNotePanelPopup()
        {
            if (favoriteTree.SelectedNodes.Count == 0)
                return;

            var favoriteTreeNode = (FavoriteTreeNode)favoriteTree.SelectedNodes[0];
            // The panel is filled before the popup opens, so it never shows a previous node's
            // note.
            NotePanelInit(favoriteTreeNode);

            var popup = tlbFavoriteToolbar.Toolbars[0].Tools["pccAddNote"] as PopupControlContainerTool;
            if (popup != null)
                popup.ShowPopup();

            var popupNote = tlbFavoriteToolbar.Toolbars[0].Tools["pccAddNote"] as PopupControlContainerTool;
            // Moves focus into the hosted note panel, so typing goes straight to the editor.
            if (popupNote != null)
                popupNote.Control.Select();
        }

        /// <summary>
        /// The panel title is the node context's UfName, and the text is the favourite's stored
        /// note.
        /// </summary>
        private void NotePanelInit(FavoriteTreeNode favoriteTreeNode)
        {
            string note = favoriteTreeNode.FavoriteNodeInfo.UserNotes;
            // A missing note is shown as an empty string.
            noteEditorPanel1.Initialize(favoriteTreeNode.NodeContext.UfName, note ?? string.Empty);
        }

        /// <summary>
        /// Throws if either key is missing from the first toolbar's tools.
        /// </summary>
        private void NodeNotePanelEnable(bool flag)
        {
            // Toolbars[0] is the only toolbar. Changing SharedProps also affects the same-keyed
            // tools in the context menu.
            tlbFavoriteToolbar.Toolbars[0].Tools["pccAddNote"].SharedProps.Enabled = flag;
            tlbFavoriteToolbar.Toolbars[0].Tools["btnRemoveNote"].SharedProps.Enabled = flag;
        }
        #endregion Methods

        #region FocusEvents

        /// <summary>
        /// Restores the default selection colour that FavoriteView_Leave replaced.
        /// </summary>
        private void FavoriteView_Enter(object sender, EventArgs e)
        {
            favoriteTree.Override.SelectedNodeAppearance.ResetBackColor();
        }

        private void FavoriteView_Leave(object sender, EventArgs e)
        {
            // HideSelection is off, so the selection stays visible without focus. The darker
            // colour marks it as inactive until Enter resets it.
            favoriteTree.Override.SelectedNodeAppearance.BackColor = SystemColors.ControlDark;
        }
        #endregion FocusEvents

        #region ProgressIndicator

        /// <summary>
        /// Disables the tree first, so it takes no input while the indicator covers it.
        /// HideProgressIndicator re-enables it.
        /// </summary>
        public void ShowProgressIndicator()
        {
            favoriteTree.Enabled = false;
            // Centres the indicator over the tree. For example, with the tree at (0,28) sized
            // 301×551 and a 32×32 image: Left = 0 + 150 - 16 = 134, Top = 28 + 275 - 16 = 287.
            progressIndicator.Left = favoriteTree.Location.X + favoriteTree.Width / 2 - progressIndicator.Width / 2;
            progressIndicator.Top = favoriteTree.Location.Y + favoriteTree.Height / 2 - progressIndicator.Height / 2;
            progressIndicator.BringToFront();
            progressIndicator.Visible = true;
        }

        /// <summary>
        /// Undoes ShowProgressIndicator and leaves the indicator's position unchanged.
        /// </summary>
        public void HideProgressIndicator()
        {
            favoriteTree.Enabled = true;
            progressIndicator.Visible = false;
        }

        /// <summary>
        /// Called once from the constructor. The picture box starts visible until
        /// HideProgressIndicator or ShowProgressIndicator sets it.
        /// </summary>
        private void ProgressIndicatorInit()
        {
            progressIndicator = new PictureBox();
            progressIndicator.Image = CorLib.Uc.Properties.Resources.progressIndicator;
            Controls.Add(progressIndicator);
            progressIndicator.SizeMode = PictureBoxSizeMode.StretchImage;
            // The client size equals the image size, so StretchImage draws it at 1:1.
            progressIndicator.ClientSize = new Size(progressIndicator.Image.Width, progressIndicator.Image.Height);
        }

        /// <summary>
        /// Disables every tool in the manager. SharedProps are shared by all instances of a tool
        /// key, so the toolbar and the context menu copies are both covered.
        /// </summary>
        public void OnBeginRefreshing()
        {
            // Iterates the manager's Tools collection of shared tools, which includes
            // FavoriteViewMenu and the popup container tools.
            foreach (var tool in tlbFavoriteToolbar.Tools)
            {
                tool.SharedProps.Enabled = false;
            }
        }

        /// <summary>
        /// Re-enables all tools, including the note tools that NodeNotePanelEnable may have turned
        /// off. The note actions return early when nothing is selected.
        /// </summary>
        public void OnEndRefreshing()
        {
            foreach (var tool in tlbFavoriteToolbar.Tools)
            {
                tool.SharedProps.Enabled = true;
            }
        }
        #endregion ProgressIndicator

        private void FavoriteView_Resize(object sender, EventArgs e)
        { }

        /// <summary>
        /// No tooltip over empty space, over expandable nodes, or when the node text already equals
        /// its description.
        /// </summary>
        private void favoriteTree_MouseMove(object sender, MouseEventArgs e)
        {
            // The cast yields null both over empty space and over a node that is not a
            // FavoriteTreeNode.
            var newFavoriteTreeNode = favoriteTree.GetNodeFromPoint(e.Location) as FavoriteTreeNode;
            if (newFavoriteTreeNode == null)
                FavoriteTreeToolTipManagerHideToolTip();
            else if (newFavoriteTreeNode.NodeContext.CanExpand)
                FavoriteTreeToolTipManagerHideToolTip();
            else if (newFavoriteTreeNode.Text == newFavoriteTreeNode.NodeContext.Description)
                FavoriteTreeToolTipManagerHideToolTip();
            else if (newFavoriteTreeNode != favoriteTreePromptedNode)
            {
                // The tooltip info is attached to the whole tree control, so one text is swapped
                // as the pointer moves between nodes.
                Infragistics.Win.UltraWinToolTip.UltraToolTipInfo info =
                        favoriteTreeToolTipManager.GetUltraToolTip(favoriteTree);

                // Если ToolTip отображается, то просто так перенастроить информацию информацию не получится
                info.ToolTipText = String.Empty;
                info.ToolTipText = newFavoriteTreeNode.NodeContext.Description;

                // Remembered so that further moves within the same node do not reset the tooltip
                // text.
                favoriteTreePromptedNode = newFavoriteTreeNode;

                System.Diagnostics.Debug.WriteLine("Show ToolTip for " + newFavoriteTreeNode.Text);
            }
        }

        /// <summary>
        /// Called on every mouse move over an excluded spot, so HideToolTip runs repeatedly even
        /// when no tooltip is showing.
        /// </summary>
        private void FavoriteTreeToolTipManagerHideToolTip()
        {
            favoriteTreeToolTipManager.HideToolTip();
            // Cleared so that returning to the same node shows its tooltip again.
            favoriteTreePromptedNode = null;

            System.Diagnostics.Debug.WriteLine("Hide ToolTip");
        }

        /// <summary>
        /// Used by every event handler that catches, so a failure in a handler is written to
        /// instrumentation and then shown to the user instead of escaping into WinForms.
        /// </summary>
        private void LogExceptionAndAlert(Exception ex, string message = null)
        {
            // Every entry uses Warning level and the same title, whatever the handler that caught
            // it.
            IProfilingEntry entry = instrumentationService.CreateProfilingEntry(TraceEventType.Warning, HandlingPriority.None, "FavoriteView - Unhandled exception");

            if (!String.IsNullOrWhiteSpace(message))
                entry.SetMessage(message);

            // The exception object goes into the entry, so its full details reach instrumentation,
            // while the alert shows only ex.Message.
            entry.AddMonitoringItem("Exception", ex);
            entry.Write();

            // Every caller here passes no message, so only ex.Message appears in the brackets.
            var msgCtx = new MessageInfoContext("Внимание",
                                                $"Произошла ошибка: {message} ({ex.Message})",
                                                MessageCategory.Exclamation)
                         {
                             DisplayMode = MessageDisplayMode.ShowAlert,
                         };

            // The alert is shown after the entry is written, so the log is kept even if showing
            // the alert fails.
            messageService.ShowExclamation(msgCtx);
        }

        /// <summary>
        /// Explicit interface implementation, called through IExplorerBarSmartPart.
        /// </summary>
        void IExplorerBarSmartPart.OnActivated()
        {
            // Empty name and path for the Favorites kind when this pane becomes active.
            navigationTreeService.SetActiveNodeNameAndPath(string.Empty, string.Empty, false, UcTreeKind.Favorites);
        }

        /// <summary>
        /// Deactivation needs no action, so the navigation tree service keeps whatever value
        /// OnActivated set.
        /// </summary>
        void IExplorerBarSmartPart.OnDeactivated()
        {
        }

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// components holds the toolbars manager and the tooltip manager, both created with it in
        /// InitializeComponent.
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
        /// Each tool key appears in the manager's shared Tools, in UltraToolbar1, in the
        /// FavoriteViewMenu context menu and in the mini toolbar. Captions, images and Enabled live
        /// in the shared props, so one change applies to every copy. The pccAddNote container hosts
        /// noteEditorPanel1 by name, and the tree starts at (0,28), just below the 28-pixel toolbar
        /// panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRefresh1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRefresh");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRemoveFavorite1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRemoveFavorite");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnCopyPath1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnCopyPath");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnOpen1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnOpen");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnAddNote1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnAddNote");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRemoveNote1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRemoveNote");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnSearchInTasks1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnSearchInTasks");
            Infragistics.Win.UltraWinToolbars.UltraToolbar UltraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnOpen2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnOpen");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRefresh2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRefresh");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRemoveFavorite2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRemoveFavorite");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnCopyPath2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnCopyPath");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnSearch2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnSearch");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool pccAddNote1 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("pccAddNote");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRemoveNote2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRemoveNote");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnSearchInTasks2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnSearchInTasks");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRefresh1AppearanceShared = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRefresh");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRemoveFavorite1AppearanceShared = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRemoveFavorite");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnCopyPath1AppearanceShared = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnCopyPath");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnOpen1AppearanceShared = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnOpen");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnAddNote1AppearanceShared = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnAddNote");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRemoveNote1AppearanceShared = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRemoveNote");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnSearchInTasks1AppearanceShared = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnSearchInTasks");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool btnSearch1AppearanceShared = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnSearch");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool FavoriteViewMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("FavoriteViewMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnOpen1ToolPopup = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnOpen");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRefresh1ToolPopup = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRefresh");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRemoveFavorite1ToolPopup = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRemoveFavorite");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnCopyPath1ToolPopup = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnCopyPath");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnSearch1ToolPopup = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnSearch");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool pccAddNoteTool = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("pccAddNote");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnRemoveNote1ToolPopup = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnRemoveNote");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnSearchInTasks1ToolPopup = new Infragistics.Win.UltraWinToolbars.ButtonTool("btnSearchInTasks");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerFavoriteView = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("pccAddNote");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool AddNoteMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("AddNoteMenu");
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            this.toolbarContainer = new Infragistics.Win.Misc.UltraPanel();
            this._ClientArea_Toolbars_Dock_Area_1_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tlbFavoriteToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.favoriteTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this._ClientArea_Toolbars_Dock_Area_1_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ClientArea_Toolbars_Dock_Area_1_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ClientArea_Toolbars_Dock_Area_1_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.noteEditorPanel1 = new NoteEditorPanel();
            this.favoriteTreeToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.toolbarContainer.ClientArea.SuspendLayout();
            this.toolbarContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlbFavoriteToolbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.favoriteTree)).BeginInit();
            this.SuspendLayout();
            // 
            // toolbarContainer
            // 
            this.toolbarContainer.AutoSize = true;
            // 
            // toolbarContainer.ClientArea
            // 
            this.toolbarContainer.ClientArea.Controls.Add(this._ClientArea_Toolbars_Dock_Area_1_Left);
            this.toolbarContainer.ClientArea.Controls.Add(this._ClientArea_Toolbars_Dock_Area_1_Right);
            this.toolbarContainer.ClientArea.Controls.Add(this._ClientArea_Toolbars_Dock_Area_1_Top);
            this.toolbarContainer.ClientArea.Controls.Add(this._ClientArea_Toolbars_Dock_Area_1_Bottom);
            this.toolbarContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarContainer.Location = new System.Drawing.Point(0, 0);
            this.toolbarContainer.Name = "toolbarContainer";
            this.toolbarContainer.Size = new System.Drawing.Size(301, 28);
            this.toolbarContainer.TabIndex = 18;
            // 
            // _ClientArea_Toolbars_Dock_Area_1_Left
            // 
            this._ClientArea_Toolbars_Dock_Area_1_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ClientArea_Toolbars_Dock_Area_1_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._ClientArea_Toolbars_Dock_Area_1_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ClientArea_Toolbars_Dock_Area_1_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ClientArea_Toolbars_Dock_Area_1_Left.Location = new System.Drawing.Point(0, 28);
            this._ClientArea_Toolbars_Dock_Area_1_Left.Name = "_ClientArea_Toolbars_Dock_Area_1_Left";
            this._ClientArea_Toolbars_Dock_Area_1_Left.Size = new System.Drawing.Size(0, 0);
            this._ClientArea_Toolbars_Dock_Area_1_Left.ToolbarsManager = this.tlbFavoriteToolbar;
            // 
            // tlbFavoriteToolbar
            // 
            this.tlbFavoriteToolbar.DesignerFlags = 1;
            this.tlbFavoriteToolbar.DockWithinContainer = this.toolbarContainer.ClientArea;
            this.tlbFavoriteToolbar.LockToolbars = true;
            this.tlbFavoriteToolbar.MiniToolbar.AutoShow = Infragistics.Win.UltraWinToolbars.MiniToolbarAutoShow.None;
            this.tlbFavoriteToolbar.MiniToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            btnOpen1,
            btnRefresh1,
            btnRemoveFavorite1,
            btnCopyPath1,
            btnAddNote1,
            btnRemoveNote1,
            btnSearchInTasks1});
            this.tlbFavoriteToolbar.MiniToolbar.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            this.tlbFavoriteToolbar.MiniToolbar.ToolRowCount = 8;
            this.tlbFavoriteToolbar.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tlbFavoriteToolbar.ShowFullMenusDelay = 500;
            this.tlbFavoriteToolbar.ShowQuickCustomizeButton = false;
            this.tlbFavoriteToolbar.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
            UltraToolbar1.DockedColumn = 0;
            UltraToolbar1.DockedRow = 0;
            UltraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            btnOpen2,
            btnRefresh2,
            btnRemoveFavorite2,
            btnCopyPath2,
            btnSearch2,
            pccAddNote1,
            btnRemoveNote2,
            btnSearchInTasks2});
            UltraToolbar1.Text = "Инструменты окна Избранное";
            this.tlbFavoriteToolbar.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            UltraToolbar1});
            appearance2.Image = CorLib.Uc.Properties.Resources.imgRefresh;
            btnRefresh1AppearanceShared.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
            btnRefresh1AppearanceShared.SharedPropsInternal.Caption = "Обновить";
            appearance6.Image = CorLib.Uc.Properties.Resources.imgRemoveFavorite;
            btnRemoveFavorite1AppearanceShared.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
            btnRemoveFavorite1AppearanceShared.SharedPropsInternal.Caption = "Удалить из избранного";
            appearance3.Image = CorLib.Uc.Properties.Resources.imgCopy;
            btnCopyPath1AppearanceShared.SharedPropsInternal.AppearancesSmall.Appearance = appearance3;
            btnCopyPath1AppearanceShared.SharedPropsInternal.Caption = "Скопировать путь узла дерева";
            appearance7.Image = CorLib.Uc.Properties.Resources.folder_open;
            btnOpen1AppearanceShared.SharedPropsInternal.AppearancesSmall.Appearance = appearance7;
            btnOpen1AppearanceShared.SharedPropsInternal.Caption = "Открыть";
            appearance10.Image = CorLib.Uc.Properties.Resources.Note;
            btnAddNote1AppearanceShared.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
            btnAddNote1AppearanceShared.SharedPropsInternal.Caption = "Добавить примечание";
            appearance12.Image = CorLib.Uc.Properties.Resources.NoteDel;
            btnRemoveNote1AppearanceShared.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            btnRemoveNote1AppearanceShared.SharedPropsInternal.Caption = "Удалить примечание";
            appearance13.Image = CorLib.Uc.Properties.Resources.imgGearView;
            btnSearchInTasks1AppearanceShared.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            btnSearchInTasks1AppearanceShared.SharedPropsInternal.Caption = "Найти в задачах";
            appearance11.Image = CorLib.Uc.Properties.Resources.find;
            btnSearch1AppearanceShared.SharedPropsInternal.AppearancesSmall.Appearance = appearance11;
            btnSearch1AppearanceShared.SharedPropsInternal.Caption = "Поиск";
            btnSearch1AppearanceShared.SharedPropsInternal.Visible = false;
            FavoriteViewMenu.SharedPropsInternal.Caption = "FavoriteViewMenu";
            FavoriteViewMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            btnOpen1ToolPopup,
            btnRefresh1ToolPopup,
            btnRemoveFavorite1ToolPopup,
            btnCopyPath1ToolPopup,
            btnSearch1ToolPopup,
            pccAddNoteTool,
            btnRemoveNote1ToolPopup,
            btnSearchInTasks1ToolPopup});
            popupControlContainerFavoriteView.ControlName = "noteEditorPanel1";
            appearance14.Image = CorLib.Uc.Properties.Resources.Note;
            popupControlContainerFavoriteView.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            popupControlContainerFavoriteView.SharedPropsInternal.Caption = "Добавить примечание";
            this.tlbFavoriteToolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            btnRefresh1AppearanceShared,
            btnRemoveFavorite1AppearanceShared,
            btnCopyPath1AppearanceShared,
            btnOpen1AppearanceShared,
            btnAddNote1AppearanceShared,
            btnRemoveNote1AppearanceShared,
            btnSearchInTasks1AppearanceShared,
            btnSearch1AppearanceShared,
            FavoriteViewMenu,
            popupControlContainerFavoriteView,
            AddNoteMenu});
            this.tlbFavoriteToolbar.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tlbFavoriteToolbar_ToolClick);
            // 
            // favoriteTree
            // 
            this.favoriteTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.favoriteTree.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.tlbFavoriteToolbar.SetContextMenuUltra(this.favoriteTree, "FavoriteViewMenu");
            this.favoriteTree.HideSelection = false;
            this.favoriteTree.IncludeCollapsedDescendantsOnRangeSelection = Infragistics.Win.DefaultableBoolean.True;
            this.favoriteTree.Location = new System.Drawing.Point(0, 28);
            this.favoriteTree.Name = "favoriteTree";
            override1.CellClickAction = Infragistics.Win.UltraWinTree.CellClickAction.SelectNodeOnly;
            this.favoriteTree.Override = override1;
            this.favoriteTree.Size = new System.Drawing.Size(301, 551);
            this.favoriteTree.TabIndex = 4;
            this.favoriteTree.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.favoriteTree_AfterActivate);
            this.favoriteTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.favoriteTree_AfterSelect);
            this.favoriteTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.favoriteTree_KeyDown);
            this.favoriteTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.favoriteTree_MouseDoubleClick);
            this.favoriteTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.favoriteTree_MouseMove);
            // 
            // _ClientArea_Toolbars_Dock_Area_1_Right
            // 
            this._ClientArea_Toolbars_Dock_Area_1_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ClientArea_Toolbars_Dock_Area_1_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._ClientArea_Toolbars_Dock_Area_1_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ClientArea_Toolbars_Dock_Area_1_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ClientArea_Toolbars_Dock_Area_1_Right.Location = new System.Drawing.Point(301, 28);
            this._ClientArea_Toolbars_Dock_Area_1_Right.Name = "_ClientArea_Toolbars_Dock_Area_1_Right";
            this._ClientArea_Toolbars_Dock_Area_1_Right.Size = new System.Drawing.Size(0, 0);
            this._ClientArea_Toolbars_Dock_Area_1_Right.ToolbarsManager = this.tlbFavoriteToolbar;
            // 
            // _ClientArea_Toolbars_Dock_Area_1_Top
            // 
            this._ClientArea_Toolbars_Dock_Area_1_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ClientArea_Toolbars_Dock_Area_1_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._ClientArea_Toolbars_Dock_Area_1_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ClientArea_Toolbars_Dock_Area_1_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ClientArea_Toolbars_Dock_Area_1_Top.Location = new System.Drawing.Point(0, 0);
            this._ClientArea_Toolbars_Dock_Area_1_Top.Name = "_ClientArea_Toolbars_Dock_Area_1_Top";
            this._ClientArea_Toolbars_Dock_Area_1_Top.Size = new System.Drawing.Size(301, 28);
            this._ClientArea_Toolbars_Dock_Area_1_Top.ToolbarsManager = this.tlbFavoriteToolbar;
            // 
            // _ClientArea_Toolbars_Dock_Area_1_Bottom
            // 
            this._ClientArea_Toolbars_Dock_Area_1_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ClientArea_Toolbars_Dock_Area_1_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._ClientArea_Toolbars_Dock_Area_1_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ClientArea_Toolbars_Dock_Area_1_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ClientArea_Toolbars_Dock_Area_1_Bottom.Location = new System.Drawing.Point(0, 28);
            this._ClientArea_Toolbars_Dock_Area_1_Bottom.Name = "_ClientArea_Toolbars_Dock_Area_1_Bottom";
            this._ClientArea_Toolbars_Dock_Area_1_Bottom.Size = new System.Drawing.Size(301, 0);
            this._ClientArea_Toolbars_Dock_Area_1_Bottom.ToolbarsManager = this.tlbFavoriteToolbar;
            // 
            // noteEditorPanel1
            // 
            this.noteEditorPanel1.AutoSize = true;
            this.noteEditorPanel1.Location = new System.Drawing.Point(43, 99);
            this.noteEditorPanel1.Name = "noteEditorPanel1";
            this.noteEditorPanel1.Size = new System.Drawing.Size(203, 150);
            this.noteEditorPanel1.TabIndex = 9;
            // 
            // favoriteTreeToolTipManager
            // 
            this.favoriteTreeToolTipManager.ContainingControl = this;
            // 
            // FavoriteView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolbarContainer);
            this.Controls.Add(this.noteEditorPanel1);
            this.Controls.Add(this.favoriteTree);
            this.Name = "FavoriteView";
            this.Size = new System.Drawing.Size(301, 579);
            this.Enter += new System.EventHandler(this.FavoriteView_Enter);
            this.Leave += new System.EventHandler(this.FavoriteView_Leave);
            this.toolbarContainer.ClientArea.ResumeLayout(false);
            this.toolbarContainer.ResumeLayout(false);
            this.toolbarContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlbFavoriteToolbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.favoriteTree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Component Designer generated code

    }
}
