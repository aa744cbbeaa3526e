/*
 * A WinForms user control, registered as a smart part, that shows the application's windows as a
 * tree grouped by subsystem and optional window group, and lets the user switch to one of them.
 * Two command handlers rebuild the tree from the injected windows-tree service. One lists the top
 * windows unsorted and without sub-windows, for a ribbon drop-down. The other loads all windows,
 * newest first, with their nested sub-windows. LoadTree creates subsystem and group nodes on
 * demand, appends window nodes, recurses through LoadSubTree and returns the active window's
 * visualisation so the handler can activate its node. Mouse and key handlers show the details of
 * the hovered or active window, copy its title, or clear the tree, hide the parent form and ask
 * the service to activate the window; Initialize must have stored the services before any of this
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Layout
{
	[SmartPart]
	internal class WindowTreeView : UserControl
	{
   		/// <summary>
   		/// Keys of the appearances registered in InitializeComponent. Every use checks Exists
   		/// first, so a missing key only leaves the node with its default look.
   		/// </summary>
   		private const string ActiveWindowAppearance = "ActiveWindow";
		private const string WindowAppearance = "Window";
		private const string ActiveSubsystemAppearance = "ActiveSubsystem";
		private const string SubsystemAppearance = "Subsystem";
		private const string AppearanceGroup = "Group";
		
		private IUcCommandService commandService;
		
		/// <summary>
		/// Node whose details are currently shown in the bottom group box. The mouse-move handler
		/// compares against it to skip redundant updates, the key handler sets it to the active
		/// node, and the copy handler reads its title.
		/// </summary>
		private UltraTreeNode htn;

		private IWindowsTreeService windowsTreeService;

		private UltraExpandableGroupBox ultraExpandableGroupBox;
		private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
		private UltraLabel ultraLabel;
		private Splitter splitter1;
		private UltraTree windowTree;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem copyWindowTitleTool;
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Settings made after InitializeComponent override the designer values, e.g. the Rounded1
		/// border becomes None. SelectionType None stops clicks from selecting nodes;
		/// WindowTreeNode.Selected marks the active window instead.
		/// </summary>
		public WindowTreeView()
		{
            InitializeComponent();
			windowTree.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			windowTree.Override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
            windowTree.Override.HotTracking = Infragistics.Win.DefaultableBoolean.True;
            windowTree.AfterActivate += WindowTreeAfterActivateHandler;
            windowTree.MouseClick += WindowTreeMouseClickHandler;
            windowTree.KeyDown += WindowTreeKeyDownHandler;
            windowTree.MouseMove += WindowTreeMouseMoveHandler;
		}

        /// <summary>
        /// Заполнить дерево окон и подсистем
        /// </summary>
        /// <param name="owner">Родительский узел в конструируемом дереве</param>
        /// <param name="wts">Сервис, предоставляющий информацию об окнах и подсистемах</param>
        /// <param name="apperances">Элементы оформления дерева</param>
        /// <param name="windows">Окна, которые будут отображаться в дереве</param>
        /// <param name="comparison">Метод сравнения объектов окон, который будет использован для сортировки окон</param>
        /// <param name="grouping">Определяет, какой будет группировка окон в дереве</param>
        /// <param name="loadFullTree">Признак необходимости загружать поддеревья подокон. Если true - загружаются вложенные подокна</param>
        /// <returns>Визуализация активного окна</returns>
        private WindowVisualisationInfo LoadTree(WindowVisualisationInfo owner, IWindowsTreeService wts, AppearancesCollection apperances, IEnumerable<IWindowInfo> windows, Comparison<IWindowInfo> comparison, WindowGrouping grouping, bool loadFullTree)
        {
            // Keyed by subsystem name and by "subsystem/group", so each subsystem and each group
            // gets exactly one node per call, whatever order the sorted windows arrive in.
            Dictionary<string, WindowVisualisationInfo> loadedSubsystems = new Dictionary<string, WindowVisualisationInfo>();
            Dictionary<string, WindowVisualisationInfo> loadedGroups = new Dictionary<string, WindowVisualisationInfo>();

            WindowVisualisationInfo activeWindowVisualisation = null;

            IWindowInfo sortWindow;
            string asn = string.Empty;

            // The active window's subsystem name decides which subsystem header gets the
            // ActiveSubsystem appearance.
            if (wts.TryGetActiveWindow(out sortWindow))
                asn = sortWindow.SubsystemInfo.Name;

            // Sorting a copy leaves the caller's sequence untouched; with a null comparison the
            // source order is kept, which is how the drop-down list is built.
            List<IWindowInfo> sortList = new List<IWindowInfo>(windows);
            if (comparison != null)
                sortList.Sort(comparison);

            foreach (IWindowInfo window in sortList)
            {
                WindowVisualisationInfo subsystemWindowInfo;
                // With Subsystem grouping each window goes under a header node for its subsystem;
                // with None it hangs directly under owner.
                if (grouping == WindowGrouping.Subsystem)
                {
                    SubsystemInstanceInfoContext subsystemInfo = window.SubsystemInfo;
                    if (!loadedSubsystems.TryGetValue(subsystemInfo.Name, out subsystemWindowInfo))
                    {
                        subsystemWindowInfo = new WindowVisualisationInfo(null, subsystemInfo);
                        WindowTreeNode node = new WindowTreeNode(apperances, subsystemWindowInfo);
						if (asn == subsystemInfo.Name) // Предок активного окна - выделяем наименование более явно
						{
							if (apperances.Exists(ActiveSubsystemAppearance))
								node.Override.NodeAppearance = apperances[ActiveSubsystemAppearance];
						}
						else	// Обычные предки окон
						{
							if (apperances.Exists(SubsystemAppearance))
								node.Override.NodeAppearance = apperances[SubsystemAppearance];
						}
						node.Override.HotTracking = DefaultableBoolean.False;
                        node.Override.NodeSpacingBefore = 5;
                        owner.Nodes.Add(node);
                        // Pointing the info's Nodes at the new node's child collection makes later
                        // Add calls on the info place children inside that node.
                        subsystemWindowInfo.Nodes = node.Nodes;
                        loadedSubsystems.Add(subsystemInfo.Name, subsystemWindowInfo);
                    }
                }
                else
                {
                    subsystemWindowInfo = owner;
                }
                if (!string.IsNullOrEmpty(window.Context.WindowGroupName))
                {
                    // The subsystem prefix keeps equal group names in different subsystems apart:
                    // "A/Reports" and "B/Reports" become two separate group nodes.
                    string winGroupName = string.Format("{0}/{1}", window.SubsystemInfo.Name, window.Context.WindowGroupName);
                    WindowVisualisationInfo groupInfo;
                    if (!loadedGroups.TryGetValue(winGroupName, out groupInfo))
                    {
                        groupInfo = new WindowVisualisationInfo(window.Context.WindowGroupName);
                        WindowTreeNode groupNode = new WindowTreeNode(apperances, groupInfo);
						if (apperances.Exists(AppearanceGroup))
							groupNode.Override.NodeAppearance = apperances[AppearanceGroup];
						groupNode.Override.HotTracking = DefaultableBoolean.False;
                        groupNode.Override.NodeSpacingBefore = 1;
                        subsystemWindowInfo.Nodes.Add(groupNode);
                        groupInfo.Nodes = groupNode.Nodes;
                        loadedGroups.Add(winGroupName, groupInfo);
                    }
                    subsystemWindowInfo = groupInfo;
                }
                // Under a group node, subsystemWindowInfo was built by the text constructor, so
                // the window's SubsystemInfo is null; directly under a subsystem header it is that
                // subsystem's info.
                WindowVisualisationInfo windowInfo = new WindowVisualisationInfo(window, subsystemWindowInfo.SubsystemInfo);
                WindowTreeNode windowNode = new WindowTreeNode(apperances, windowInfo);
                subsystemWindowInfo.Nodes.Add(windowNode);
                windowInfo.Nodes = windowNode.Nodes;
                if (window.IsActive)
                    activeWindowVisualisation = windowInfo;
                WindowVisualisationInfo windowVI = null;
                if (loadFullTree)
                    LoadSubTree(apperances, windowInfo, window.Nodes, comparison, out windowVI);
                activeWindowVisualisation = activeWindowVisualisation ?? windowVI;
            }
            return activeWindowVisualisation;
        }

        /// <summary>
        /// Загрузить поддерево окон
        /// </summary>
        /// <param name="apperances">Элементы оформления дерева</param>
        /// <param name="windows">Коллекция окон под загружемым поддеревом</param>
        /// <param name="comparison">Метод сравнения объектов окон, который будет использован для сортировки окон</param>
        /// <param name="activeWindowVisualisation">Ссылка на поле, которое будет соджержать визуализацию активного окна</param>
        private void LoadSubTree(AppearancesCollection apperances, WindowVisualisationInfo parentInfo, IEnumerable<IWindowInfo> windows, Comparison<IWindowInfo> comparison, out WindowVisualisationInfo activeWindowVisualisation)
        {
            // An out parameter must be assigned, and null means no active window was found in this
            // subtree.
            activeWindowVisualisation = null;

            // Each nesting level is sorted separately with the same comparison, and every child
            // inherits parentInfo's subsystem. Recursion depth follows the nesting of
            // window.Nodes.
            List<IWindowInfo> sortList = new List<IWindowInfo>(windows);

            // The comparison is required here, unlike in LoadTree. The only caller reaches this
            // when loadFullTree is true, and the tree command then supplies a comparison.
            sortList.Sort(comparison);
            foreach (IWindowInfo window in sortList)
            {
                WindowVisualisationInfo windowInfo = new WindowVisualisationInfo(window, parentInfo.SubsystemInfo);
                WindowTreeNode windowNode = new WindowTreeNode(apperances, windowInfo);
                parentInfo.Nodes.Add(windowNode);
                windowInfo.Nodes = windowNode.Nodes;
                if (window.IsActive)
                    activeWindowVisualisation = windowInfo;
                WindowVisualisationInfo windowVI;
                LoadSubTree(apperances, windowInfo, window.Nodes, comparison, out windowVI);
                activeWindowVisualisation = activeWindowVisualisation ?? windowVI;
            }
        }
		
        /// <summary>
        /// Passing focus on to the tree makes the key handlers work as soon as the control is
        /// entered.
        /// </summary>
        protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			windowTree.Focus();
		}
        
        #region Обработчики событий

        /// <summary>
        /// ObjectBuilder calls this when building the smart part and supplies the services. Both
        /// command handlers and the key and click handlers rely on windowsTreeService being set
        /// here.
        /// </summary>
        [InjectionMethod]
		public void Initialize(WorkItem workItem, IWindowsTreeService pWindowsTreeService, IUcCommandService pCommandService)
        {
            windowsTreeService = pWindowsTreeService;
            commandService = pCommandService;
        }

        /// <summary>
        /// Показать список окон
        /// </summary>
        [CommandHandler("command: UnifiedClient.CAI.Interface.UcShowWindowsListWindow")]
        public void UcShowWindowsListWindowCommandHandler(object sender, EventArgs e)
        {
            // The cast assumes the command always passes CommandNodeEventArgs. The tree is rebuilt
            // only before the ribbon tool's drop-down opens; for other events the tree just gets
            // focus.
            CommandNodeEventArgs ce = (CommandNodeEventArgs) e;
            if (ce.EventName== "UcRibbonToolEvent: LorreNor.UnifiedClient.BeforeToolDropdown")
            {
				windowTree.Nodes.Clear();
                var holder = new WindowVisualisationInfo(string.Empty)
                    {
                        Nodes = windowTree.Nodes
                    };
                // At most TopWindowMaxCount windows, kept in the service's order and without
                // sub-windows.
                WindowVisualisationInfo wInfo = LoadTree(holder, windowsTreeService,
                                              windowTree.Appearances, windowsTreeService.GetTopWindows(windowsTreeService.TopWindowMaxCount), null, WindowGrouping.Subsystem, false);
                ultraExpandableGroupBox.Text = string.Empty;
                ultraLabel.Text = string.Empty;

                // wInfo.Nodes is the child collection of the active window's node, so its
                // ParentNode is that node itself.
                if (wInfo != null) windowTree.ActiveNode = wInfo.Nodes.ParentNode;
            }
            windowTree.Select();
        }
		
        /// <summary>  
        /// Построить дерево окон и подсистем
        /// </summary>
        [CommandHandler("command: UnifiedClient.CAI.Interface.UcShowWindowsTreeWindow")]
        public void UcShowWindowsTreeWindowCommandHandler(object sender, EventArgs e)
        {
			windowTree.Nodes.Clear();
            var holder = new WindowVisualisationInfo(string.Empty)
            {
                Nodes = windowTree.Nodes
            };
            // Comparing item2 to item1 gives descending LoadTime: a window with load time 5 sorts
            // before one with load time 3, so the newest window comes first.
            WindowVisualisationInfo wInfo = LoadTree(holder, windowsTreeService,
                                          windowTree.Appearances, windowsTreeService.GetWindows(), new Comparison<IWindowInfo>((item1, item2) => item2.LoadTime.CompareTo(item1.LoadTime)), WindowGrouping.Subsystem, true);
            ultraExpandableGroupBox.Text = string.Empty;
            ultraLabel.Text = string.Empty;

            if (wInfo != null) windowTree.ActiveNode = wInfo.Nodes.ParentNode;
            windowTree.Select();
        }
        #endregion

        private void WindowTreeMouseMoveHandler(object sender, MouseEventArgs e)
        {
            UltraTreeNode nodeToShow;
            // The hovered node wins; when nothing is hovered the panel falls back to the active
            // node.
            nodeToShow = windowTree.HotTrackingNode ?? windowTree.ActiveNode;
            // This runs on every mouse move, so returning when the node is unchanged avoids
            // resetting the texts each time.
            if (htn == nodeToShow)
            {
                return;
            }
            htn = nodeToShow;
            // The panel is cleared and copying disabled first, so subsystem and group nodes show
            // an empty panel.
            ultraExpandableGroupBox.Text = string.Empty;
            ultraLabel.Text = string.Empty;
            copyWindowTitleTool.Enabled = false;
            if (htn == null)
                return;
            // Every node in windowTree is created as a WindowTreeNode by LoadTree or LoadSubTree,
            // so the cast holds.
            WindowTreeNode node = (WindowTreeNode)htn;
            if (!node.WindowInfo.IsWindow) return;
            IWindowInfo window = node.WindowInfo.Window;
            // The title is placed first, then the subsystem's UfName, then the load time: "Title;
            // Подсистема:Name; Создано: time".
            ultraExpandableGroupBox.Text = string.Format("{1}; Подсистема:{0}; Создано: {2}", window.SubsystemInfo.UfName,
                                  window.WindowTitle, window.LoadTime);
            ultraLabel.Text = window.Context.WindowDescription;
            copyWindowTitleTool.Enabled = true;
        }
       
        /// <summary>
        /// Fills the same panel when a node is activated, e.g. from the keyboard. For non-window
        /// nodes it only disables copying and leaves the previous texts in place.
        /// </summary>
        private void WindowTreeAfterActivateHandler(object sender, NodeEventArgs e)
        {
            var node = (WindowTreeNode) e.TreeNode;
            copyWindowTitleTool.Enabled = false;
            if (!node.WindowInfo.IsWindow) return;
            IWindowInfo window = node.WindowInfo.Window;
            ultraExpandableGroupBox.Text = string.Format("{1}; Подсистема:{0}; Создано: {2}", window.SubsystemInfo.UfName,
                                  window.WindowTitle, window.LoadTime);
            ultraLabel.Text = window.Context.WindowDescription;            
            copyWindowTitleTool.Enabled = true;
        }

        private void WindowTreeKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Escape hides the parent form, but handling continues, so the checks below still run.
            Form pForm = ParentForm;
            if (e.KeyCode == Keys.Escape && pForm != null)
                pForm.Hide();
            if (windowTree.ActiveNode == null)
                return;
            // Makes Ctrl+C copy the title of the keyboard-active node rather than the last hovered
            // one.
            htn = windowTree.ActiveNode;
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.C)
            {
                CopyWindowTitleToolClickHandler(sender, EventArgs.Empty);
            }
            // Only Space and Enter navigate.
            if (e.KeyCode != Keys.Space && !(e.KeyCode == Keys.Return))
                return;
            var node = (WindowTreeNode) windowTree.ActiveNode;
            if (!node.WindowInfo.IsWindow) return;
            IWindowInfo window = node.WindowInfo.Window;
            if (!window.CanNavigate) return;
            // The tree is cleared before the form is hidden and the window activated, so the next
            // opening starts from a fresh build.
            windowTree.Nodes.Clear();
            if (pForm != null)
                pForm.Hide();
            windowsTreeService.ActivateWindow(window);
        }

        private void WindowTreeMouseClickHandler(object sender, MouseEventArgs e)
        {
            Form pForm = ParentForm;
            // Only left clicks are handled, and only while some node is active.
            if (windowTree.ActiveNode == null || e.Button != MouseButtons.Left)
                return;
            UltraTreeNode node = windowTree.GetNodeFromPoint(new Point(e.X, e.Y));
            var activeNode = (WindowTreeNode) windowTree.ActiveNode;
            // Navigation needs the node under the cursor to be the active window node, so clicks
            // on empty space, headers or groups do nothing.
            if (!activeNode.WindowInfo.IsWindow || node != activeNode) return;
            IWindowInfo window = activeNode.WindowInfo.Window;
            if (!window.CanNavigate) return;
			windowTree.Nodes.Clear();
            if (pForm != null)
                pForm.Hide();
            windowsTreeService.ActivateWindow(window);
        }

        /// <summary>
        /// Shared by the context-menu item and Ctrl+C; it copies the title of htn, not necessarily
        /// of the active node.
        /// </summary>
        private void CopyWindowTitleToolClickHandler(object sender, EventArgs e)
        {
            var wnd = htn as WindowTreeNode;
            if (wnd == null || !wnd.WindowInfo.IsWindow) return;
            IWindowInfo window = wnd.WindowInfo.Window;
            // An empty or missing title leaves the clipboard unchanged.
            if (string.IsNullOrEmpty(window.WindowTitle)) return;
            Clipboard.SetText(window.WindowTitle, TextDataFormat.UnicodeText);
        }

		/// <summary>
		/// Disposes the designer container, which owns the context menu.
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
		/// The tree fills the control, with a splitter and a collapsed group box for details docked
		/// at the bottom. The named appearances added to windowTree.Appearances are the ones the
		/// constants look up.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance("ActiveSubsystem", 788196813);
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance("Subsystem", 785472844);
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance("ActiveWindow", 786516626);
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance("Window", 788221063);
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance("Group", 943721485);
			Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			ultraExpandableGroupBox = new Infragistics.Win.Misc.UltraExpandableGroupBox();
			ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
			ultraLabel = new Infragistics.Win.Misc.UltraLabel();
			splitter1 = new System.Windows.Forms.Splitter();
			windowTree = new Infragistics.Win.UltraWinTree.UltraTree();
			contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
			copyWindowTitleTool = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)ultraExpandableGroupBox).BeginInit();
			ultraExpandableGroupBox.SuspendLayout();
			ultraExpandableGroupBoxPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)windowTree).BeginInit();
			contextMenuStrip.SuspendLayout();
			SuspendLayout();
			// 
			// ultraExpandableGroupBox
			// 
			ultraExpandableGroupBox.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularSolid;
			ultraExpandableGroupBox.Controls.Add(ultraExpandableGroupBoxPanel1);
			ultraExpandableGroupBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			ultraExpandableGroupBox.Expanded = false;
			ultraExpandableGroupBox.ExpandedSize = new System.Drawing.Size(443, 71);
			ultraExpandableGroupBox.ExpansionIndicator = Infragistics.Win.Misc.GroupBoxExpansionIndicator.None;
			ultraExpandableGroupBox.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.TopOutsideBorder;
			ultraExpandableGroupBox.Location = new System.Drawing.Point(0, 331);
			ultraExpandableGroupBox.Name = "ultraExpandableGroupBox";
			ultraExpandableGroupBox.Size = new System.Drawing.Size(443, 18);
			ultraExpandableGroupBox.TabIndex = 8;
			ultraExpandableGroupBox.TabStop = false;
			ultraExpandableGroupBox.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
			// 
			// ultraExpandableGroupBoxPanel1
			// 
			ultraExpandableGroupBoxPanel1.Controls.Add(ultraLabel);
			ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(-10000, -10000);
			ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
			ultraExpandableGroupBoxPanel1.Size = new System.Drawing.Size(200, 100);
			ultraExpandableGroupBoxPanel1.TabIndex = 0;
			ultraExpandableGroupBoxPanel1.Visible = false;
			// 
			// ultraLabel
			// 
			appearance1.BackColor = System.Drawing.Color.Transparent;
			ultraLabel.Appearance = appearance1;
			ultraLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			ultraLabel.Location = new System.Drawing.Point(0, 0);
			ultraLabel.Name = "ultraLabel";
			ultraLabel.Size = new System.Drawing.Size(200, 100);
			ultraLabel.TabIndex = 0;
			// 
			// splitter1
			// 
			splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			splitter1.Location = new System.Drawing.Point(0, 326);
			splitter1.Name = "splitter1";
			splitter1.Size = new System.Drawing.Size(443, 5);
			splitter1.TabIndex = 9;
			splitter1.TabStop = false;
			// 
			// windowTree
			// 
			appearance2.BackColor = System.Drawing.Color.WhiteSmoke;
			appearance2.BackColor2 = System.Drawing.Color.Gainsboro;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop20;
			windowTree.Appearance = appearance2;
			appearance3.BackColor = System.Drawing.Color.DarkGray;
			appearance3.BackColor2 = System.Drawing.Color.Gainsboro;
			appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop37;
			appearance4.BackColor = System.Drawing.Color.DarkGray;
			appearance4.BackColor2 = System.Drawing.Color.Gainsboro;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop37;
			appearance5.FontData.BoldAsString = "True";
			appearance7.BackColor = System.Drawing.Color.Gainsboro;
			appearance7.BackColor2 = System.Drawing.Color.Transparent;
			appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			windowTree.Appearances.Add(appearance3);
			windowTree.Appearances.Add(appearance4);
			windowTree.Appearances.Add(appearance5);
			windowTree.Appearances.Add(appearance6);
			windowTree.Appearances.Add(appearance7);
			windowTree.AutoScrollHorizontal = Infragistics.Win.DefaultableBoolean.False;
			windowTree.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded1;
			windowTree.ContextMenuStrip = contextMenuStrip;
			windowTree.Dock = System.Windows.Forms.DockStyle.Fill;
			windowTree.FullRowSelect = true;
			windowTree.ImagePadding = 1;
			windowTree.Indent = 10;
			windowTree.Location = new System.Drawing.Point(0, 0);
			windowTree.Margin = new System.Windows.Forms.Padding(0);
			windowTree.Name = "windowTree";
			appearance8.BackColor = System.Drawing.Color.Gainsboro;
			appearance8.BackColor2 = System.Drawing.Color.WhiteSmoke;
			appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Rectangular;
			appearance8.ForeColor = System.Drawing.Color.Navy;
			override1.ActiveNodeAppearance = appearance8;
			appearance9.FontData.BoldAsString = "True";
			override1.HotTrackingNodeAppearance = appearance9;
			override1.NodeSpacingAfter = 0;
			override1.NodeSpacingBefore = 0;
			appearance10.BackColor = System.Drawing.Color.LightSteelBlue;
			appearance10.BackColor2 = System.Drawing.Color.AliceBlue;
			appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalWithGlassBottom50;
			appearance10.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			override1.SelectedNodeAppearance = appearance10;
			windowTree.Override = override1;
			windowTree.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
			windowTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
			windowTree.ShowLines = false;
			windowTree.ShowRootLines = false;
			windowTree.Size = new System.Drawing.Size(443, 326);
			windowTree.TabIndex = 0;
			// 
			// contextMenuStrip
			// 
			contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { copyWindowTitleTool });
			contextMenuStrip.Name = "contextMenuStrip";
			contextMenuStrip.Size = new System.Drawing.Size(229, 26);
			// 
			// copyWindowTitleTool
			// 
			copyWindowTitleTool.Name = "copyWindowTitleTool";
			copyWindowTitleTool.Size = new System.Drawing.Size(228, 22);
			copyWindowTitleTool.Text = "Копировать заголовок окна";
			copyWindowTitleTool.Click += CopyWindowTitleToolClickHandler;
			// 
			// WindowTreeView
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(windowTree);
			Controls.Add(splitter1);
			Controls.Add(ultraExpandableGroupBox);
			Name = "WindowTreeView";
			Size = new System.Drawing.Size(443, 349);
			((System.ComponentModel.ISupportInitialize)ultraExpandableGroupBox).EndInit();
			ultraExpandableGroupBox.ResumeLayout(false);
			ultraExpandableGroupBoxPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)windowTree).EndInit();
			contextMenuStrip.ResumeLayout(false);
			ResumeLayout(false);
		}

        #region Техническая информация
        /// <summary>
        /// None hangs windows directly under the owner; Subsystem inserts one header node per
        /// subsystem name.
        /// </summary>
        public enum WindowGrouping
	    {
		    None,
            Subsystem
	    }

        /// <summary>
        /// Model behind one tree node: a window (Window set), a subsystem header (only
        /// SubsystemInfo set), or a group or root holder (text only). Nodes is assigned after the
        /// matching tree node exists.
        /// </summary>
        private class WindowVisualisationInfo
        {
            private readonly string text;

            public WindowVisualisationInfo(IWindowInfo windowInfo, SubsystemInstanceInfoContext subsystemInfo)
            {
                Window = windowInfo;
                SubsystemInfo = subsystemInfo;
            }

            public WindowVisualisationInfo(string text)
            {
                this.text = text;
            }

            public bool IsWindow
            {
                get { return Window != null; }
            }

            /// <summary>
            /// Окно
            /// </summary>
            public IWindowInfo Window
            {
                get;
                private set;
            }

            /// <summary>
            /// Информация о подсистеме
            /// </summary>
            public SubsystemInstanceInfoContext SubsystemInfo 
            {
                get;
                private set;
            }

            /// <summary>
            /// The window title comes first, or a placeholder when the title is empty. A disposed
            /// window falls through to its subsystem's name when SubsystemInfo is set. Without a
            /// subsystem the stored text or a group placeholder is shown.
            /// </summary>
            public string Text
            {
                get
                {
                    if (Window != null && !Window.IsDisposed)
                        return !string.IsNullOrEmpty(Window.WindowTitle) ? Window.WindowTitle : "<Без названия>";
                    else if (SubsystemInfo != null)
                    {
                        string fullSubsystemName;
						if (string.IsNullOrEmpty(SubsystemInfo.UfName))
							fullSubsystemName = "<Подсистема>";
						else
							fullSubsystemName = SubsystemInfo.PresentationContext.WindowListTitle ?? SubsystemInfo.UfName;
                        return fullSubsystemName;
                    }
					else
						return !string.IsNullOrEmpty(text) ? text : "<Группа>";
                }
            }

            /// <summary>
            /// Child collection of this item's tree node. The root holder uses windowTree.Nodes, so
            /// top-level items land at the tree root.
            /// </summary>
            public TreeNodesCollection Nodes
            {
                get; 
                set;
            }
        }

        /// <summary>
        /// The appearance is chosen once, from IsActive at construction. Text and Selected are
        /// recomputed from WindowInfo on every read and their setters ignore values, so the node
        /// follows the live title and active state.
        /// </summary>
        private class WindowTreeNode: UltraTreeNode
        {
            public WindowTreeNode(AppearancesCollection apperances, WindowVisualisationInfo windowInfo)
            {
                // The Text and Selected overrides read WindowInfo unconditionally, so a null is
                // rejected here.
                if (windowInfo == null)
                    throw new ArgumentNullException("windowInfo");
                WindowInfo = windowInfo;
                if (WindowInfo.Window != null && WindowInfo.Window.IsActive)
                {
                	if (apperances.Exists(ActiveWindowAppearance))
                	{
                		Override.NodeAppearance = apperances[ActiveWindowAppearance];
                		Override.BorderStyleNode = Infragistics.Win.UIElementBorderStyle.Solid;
                	}
                }
                else
                {
                	if (apperances.Exists(WindowAppearance))
                	{
                		Override.NodeAppearance = apperances[WindowAppearance];
                		Override.BorderStyleNode = Infragistics.Win.UIElementBorderStyle.Rounded1;
                	}
                }
                // Every node starts expanded, so the whole tree is visible.
                Expanded = true;
            }

            public override string Text { get { return WindowInfo.Text; } set { } }
            /// <summary>
            /// Mirrors the window's active state, so SelectedNodeAppearance highlights the active
            /// window even though SelectionType is None.
            /// </summary>
            public override bool Selected { get { return WindowInfo.Window != null && WindowInfo.Window.IsActive; } set { } }
            public WindowVisualisationInfo WindowInfo { get; private set; }
        }
        #endregion
    }
}
