// Stands in for Infragistics.Win.UltraWinToolbars (Infragistics WinForms): UltraToolbarsManager with its ribbon
// (tabs, groups, tools, application menu, quick access toolbar), toolbars, dock areas, tools and context menus.
// The manager shows its ribbon as a TabControl of tool groups and its toolbars as ToolStrips in its top dock area
// (or at the top of DockWithinContainer), and raises ToolClick when a tool is clicked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	public enum ToolbarStyle { Office2007 }
	public enum DockedPosition { Top, Bottom, Left, Right }
	public enum MiniToolbarAutoShow { None, Never }
	public enum ToolTipDisplayStyle { Standard }
	public enum ToolDisplayStyle { Default, DefaultForToolType, TextOnlyAlways, TextOnlyInMenus, ImageAndText, ImageOnlyOnToolbars }
	public enum RibbonToolSize { Default, ImageOnly, Normal, Large }
	public enum RibbonGroupLayoutAlignment { Default, Near, Center, Far }
	public enum RibbonGroupToolLayoutDirection { Vertical, Horizontal }
	public enum DropDownArrowStyle { Default, None, Standard, Segmented, SegmentedStateButton }
	[Flags] public enum RuntimeCustomizationOptions { None = 0 }

	/// <summary>Appearance of a tool at one image size.</summary>
	public class ToolAppearances
	{
		private Appearance appearance;
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
	}

	/// <summary>Properties shared by every instance of a tool (the root tool's settings).</summary>
	public class SharedProps
	{
		private readonly ToolAppearances small = new ToolAppearances(), large = new ToolAppearances();
		internal ToolBase Owner;

		public string Caption { get { return caption; } set { caption = value; Changed(); } }
		private string caption;
		public string ToolTipText { get; set; }
		/// <summary>
		/// Key tips are only stored and never shown in this stub, while Infragistics shows them
		/// over the ribbon when Alt is pressed.
		/// </summary>
		public string KeyTip { get; set; }
		public int MergeOrder { get; set; }
		/// <summary>
		/// Only stored: pressing the key does nothing in this stub, whereas Infragistics clicks the
		/// tool when its shortcut is pressed on the form.
		/// </summary>
		public Shortcut Shortcut { get; set; }
		public ToolDisplayStyle DisplayStyle { get; set; }
		public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
		private bool enabled = true;
		public bool Visible { get { return visible; } set { visible = value; Changed(); } }
		private bool visible = true;
		public ToolAppearances AppearancesSmall { get { return small; } }
		public ToolAppearances AppearancesLarge { get { return large; } }

		public void ResetShortcut() { Shortcut = Shortcut.None; }

		private void Changed() { Owner?.Manager?.Invalidate(); }
	}

	/// <summary>Properties of one placement of a tool (in a toolbar, group or menu).</summary>
	public class InstanceProps
	{
		public string Caption { get; set; }
		public bool IsFirstInGroup { get; set; }
		public ToolDisplayStyle DisplayStyle { get; set; }
		public string KeyTip { get; set; }
		public string ButtonGroup { get; set; }
		public RibbonToolSize MinimumSizeOnRibbon { get; set; }
		public RibbonToolSize PreferredSizeOnRibbon { get; set; }
		public bool RecentlyUsed { get; set; }
	}

	public class ToolEventArgs : EventArgs
	{
		public ToolEventArgs(ToolBase tool) { Tool = tool; }
		public ToolBase Tool { get; }
	}

	public class ToolClickEventArgs : ToolEventArgs
	{
		public ToolClickEventArgs(ToolBase tool) : base(tool) { }
	}

	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
	public class ToolDropdownEventArgs : ToolEventArgs { public ToolDropdownEventArgs(ToolBase tool) : base(tool) { } }
	public class BeforeToolDropdownEventArgs : ToolEventArgs { public BeforeToolDropdownEventArgs(ToolBase tool) : base(tool) { } public bool Cancel { get; set; } }
	public class BeforeToolEnterEditModeEventArgs : ToolEventArgs { public BeforeToolEnterEditModeEventArgs(ToolBase tool) : base(tool) { } }
	public class AfterToolEnterEditModeEventArgs : ToolEventArgs { public AfterToolEnterEditModeEventArgs(ToolBase tool) : base(tool) { } }
	public class BeforeToolExitEditModeEventArgs : ToolEventArgs { public BeforeToolExitEditModeEventArgs(ToolBase tool) : base(tool) { } }
	public class AfterToolExitEditModeEventArgs : ToolEventArgs { public AfterToolExitEditModeEventArgs(ToolBase tool) : base(tool) { } }
	public class BeforeMiniToolbarShownEventArgs : EventArgs { public BeforeMiniToolbarShownEventArgs(ToolBase popupTool) { PopupTool = popupTool; } public ToolBase PopupTool { get; } }

	/// <summary>A tool: a key, shared properties and, for a placed copy, its own instance properties.</summary>
	public abstract class ToolBase : IDisposable
	{
		private readonly SharedProps ownShared = new SharedProps();
		private readonly InstanceProps instanceProps = new InstanceProps();
		private UltraToolbarsManager manager;

		protected ToolBase(string key) { Key = key; ownShared.Owner = this; }

		public string Key { get; }
		public object Tag { get; set; }
		public InstanceProps InstanceProps { get { return instanceProps; } }
		public ToolsCollection ParentCollection { get; internal set; }
		public ToolBase UnderlyingTool { get; internal set; }
		/// <summary>The tool's bounds on the screen (its caller places a popup there).</summary>
		public Rectangle Bounds { get { return item == null ? Rectangle.Empty : item.Owner != null ? item.Owner.RectangleToScreen(item.Bounds) : item.Bounds; } }

		/// <summary>The manager this tool belongs to, through its collection.</summary>
		public UltraToolbarsManager Manager { get { return manager ?? ParentCollection?.Manager; } internal set { manager = value; } }

		/// <summary>The shared properties: those of the root tool with this key, once there is one.</summary>
		public SharedProps SharedProps
		{
			get
			{
				if (UnderlyingTool != null) return UnderlyingTool.SharedProps;
				var root = Manager?.Tools.GetOrNull(Key);
				return root != null && root != this ? root.SharedProps : ownShared;
			}
		}

		public SharedProps SharedPropsInternal { get { return ownShared; } }
		public string CaptionResolved { get { return InstanceProps.Caption ?? SharedProps.Caption ?? Key; } }
		public string ToolTipTextResolved { get { return SharedProps.ToolTipText ?? CaptionResolved; } }

		public event ToolClickEventHandler ToolClick;
		public event EventHandler<ToolEventArgs> ToolDoubleClick;
		public event EventHandler<ToolEventArgs> ToolValueChanged;
		public event EventHandler<BeforeToolDropdownEventArgs> BeforeToolDropdown;
		public event EventHandler<ToolDropdownEventArgs> AfterToolDropdown;
		public event EventHandler<BeforeToolEnterEditModeEventArgs> BeforeToolEnterEditMode;
		public event EventHandler<AfterToolEnterEditModeEventArgs> AfterToolEnterEditMode;
		public event EventHandler<BeforeToolExitEditModeEventArgs> BeforeToolExitEditMode;
		public event EventHandler<AfterToolExitEditModeEventArgs> AfterToolExitEditMode;

		/// <summary>A new placed copy of this tool (same type and key).</summary>
		internal ToolBase CreateInstance() { return (ToolBase)Activator.CreateInstance(GetType(), Key); }

		internal ToolBase Root { get { var root = Manager?.Tools.GetOrNull(Key); return root ?? this; } }

		/// <summary>Raises ToolClick on the tool and on its manager, as a click on the tool does.</summary>
		internal void PerformClick()
		{
			var e = new ToolClickEventArgs(this);
			var root = Root;
			root.ToolClick?.Invoke(root, e);
			if (root != this) ToolClick?.Invoke(this, e);
			Manager?.RaiseToolClick(e);
		}

		internal bool RaiseBeforeDropdown()
		{
			var e = new BeforeToolDropdownEventArgs(this);
			Root.BeforeToolDropdown?.Invoke(this, e);
			return !e.Cancel;
		}

		internal void RaiseAfterDropdown() { Root.AfterToolDropdown?.Invoke(this, new ToolDropdownEventArgs(this)); }

		// The WinForms item that shows this placed tool.
		internal ToolStripItem item;

		internal virtual ToolStripItem CreateItem()
		{
			var b = new ToolStripButton();
			b.Click += (s, e) => PerformClick();
			b.DoubleClick += (s, e) => Root.ToolDoubleClick?.Invoke(this, new ToolEventArgs(this));
			return b;
		}

		internal ToolStripItem BuildItem(bool large)
		{
			ToolStripItem it = CreateItem();
			SharedProps sp = SharedProps;
			it.Text = CaptionResolved;
			it.ToolTipText = ToolTipTextResolved;
			it.Enabled = sp.Enabled;
			it.Visible = sp.Visible;
			Image img = (large ? sp.AppearancesLarge : sp.AppearancesSmall).Appearance.Image as Image
				?? (large ? sp.AppearancesSmall : sp.AppearancesLarge).Appearance.Image as Image;
			// Only InstanceProps.DisplayStyle TextOnlyAlways hides the image here.
			// SharedProps.DisplayStyle and values such as ImageOnlyOnToolbars are ignored, so a
			// tool with an image always shows image and text, while Infragistics honors those
			// settings.
			if (img != null && InstanceProps.DisplayStyle != ToolDisplayStyle.TextOnlyAlways) it.Image = img;
			it.DisplayStyle = img != null && InstanceProps.DisplayStyle != ToolDisplayStyle.TextOnlyAlways ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
			// Large tools are drawn at their image's own size in this stub, while Infragistics
			// scales tool images to the manager's ImageSizeLarge.
			if (large) { it.TextImageRelation = TextImageRelation.ImageAboveText; it.ImageScaling = ToolStripItemImageScaling.None; }
			item = it;
			return it;
		}

		public void Dispose() { item?.Dispose(); item = null; }
	}

	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key) : base(key) { }
	}

	public class StateButtonTool : ButtonTool
	{
		private bool isChecked;

		public StateButtonTool(string key) : base(key) { }

		public bool Checked
		{
			get { return ((StateButtonTool)Root).isChecked; }
			set { ((StateButtonTool)Root).isChecked = value; Manager?.Invalidate(); }
		}

		internal override ToolStripItem CreateItem()
		{
			var b = new ToolStripButton { Checked = Checked };
			b.Click += (s, e) => { Checked = !Checked; b.Checked = Checked; PerformClick(); };
			return b;
		}
	}

	public class LabelTool : ToolBase
	{
		public LabelTool(string key) : base(key) { }
		internal override ToolStripItem CreateItem() { return new ToolStripLabel(); }
	}

	/// <summary>A menu of tools that drops down.</summary>
	public class PopupMenuTool : ToolBase
	{
		private readonly ToolsCollection tools;
		private ContextMenuStrip shown;

		public PopupMenuTool(string key) : base(key) { tools = new ToolsCollection(this); }

		public ToolsCollection Tools { get { return ((PopupMenuTool)Root).tools; } }
		public DropDownArrowStyle DropDownArrowStyle { get; set; }

		internal override ToolStripItem CreateItem()
		{
			var b = new ToolStripDropDownButton();
			b.DropDownOpening += (s, e) => { b.DropDownItems.Clear(); if (RaiseBeforeDropdown()) FillMenu(b.DropDownItems); };
			b.DropDownOpened += (s, e) => RaiseAfterDropdown();
			b.DropDownItems.Add(new ToolStripMenuItem("..."));
			return b;
		}

		internal void FillMenu(ToolStripItemCollection items) { FillMenu(items, Tools); }

		/// <summary>Menu items for the visible <paramref name="tools"/>; clicking one raises its ToolClick.</summary>
		internal static void FillMenu(ToolStripItemCollection items, IEnumerable<ToolBase> tools)
		{
			foreach (ToolBase t in tools)
			{
				if (!t.SharedProps.Visible) continue;
				if (t.InstanceProps.IsFirstInGroup && items.Count > 0) items.Add(new ToolStripSeparator());
				// Menu items always take the small image, even for a tool whose DisplayStyle is
				// TextOnlyInMenus, which in Infragistics shows no image in menus.
				var mi = new ToolStripMenuItem(t.CaptionResolved, t.SharedProps.AppearancesSmall.Appearance.Image as Image) { Enabled = t.SharedProps.Enabled, ToolTipText = t.SharedProps.ToolTipText };
				var sb = t as StateButtonTool;
				if (sb != null) mi.Checked = sb.Checked;
				var sub = t as PopupMenuTool;
				if (sub != null) { sub.FillMenu(mi.DropDownItems); }
				else
				{
					ToolBase tool = t;
					mi.Click += (s, e) => { if (sb != null) sb.Checked = !sb.Checked; tool.PerformClick(); };
				}
				items.Add(mi);
			}
		}

		/// <summary>
		/// The shown field is never set in this class, so ClosePopup has no effect here, whereas in
		/// Infragistics it closes the tool's open menu.
		/// </summary>
		public void ClosePopup() { shown?.Close(); shown = null; }
	}

	/// <summary>A tool that drops down a control.</summary>
	public class PopupControlContainerTool : ToolBase
	{
		private Control control;
		private ToolStripDropDown shown;

		public PopupControlContainerTool(string key) : base(key) { }

		public string ControlName { get; set; }
		public DropDownArrowStyle DropDownArrowStyle { get; set; }
		public Control Control { get { return ((PopupControlContainerTool)Root).control; } set { ((PopupControlContainerTool)Root).control = value; } }

		internal override ToolStripItem CreateItem()
		{
			var b = new ToolStripDropDownButton();
			b.DropDown = new ToolStripDropDown();
			b.DropDownOpening += (s, e) => { b.DropDown.Items.Clear(); if (Control != null && RaiseBeforeDropdown()) b.DropDown.Items.Add(new ToolStripControlHost(Control)); };
			b.DropDownOpened += (s, e) => RaiseAfterDropdown();
			return b;
		}

		public void ShowPopup()
		{
			if (Control == null || !RaiseBeforeDropdown()) return;
			shown = new ToolStripDropDown();
			shown.Items.Add(new ToolStripControlHost(Control));
			shown.Show(Cursor.Position);
			RaiseAfterDropdown();
		}

		public void ClosePopup() { shown?.Close(); shown = null; }
	}

	/// <summary>A tool that shows a control in place.</summary>
	public class ControlContainerTool : ToolBase
	{
		private Control control;

		public ControlContainerTool(string key) : base(key) { }

		public string ControlName { get; set; }
		public Control Control { get { return ((ControlContainerTool)Root).control; } set { ((ControlContainerTool)Root).control = value; Manager?.Invalidate(); } }

		internal override ToolStripItem CreateItem() { return Control != null ? (ToolStripItem)new ToolStripControlHost(Control) : new ToolStripLabel(); }
	}

	/// <summary>The tools placed in a toolbar, ribbon group or menu.</summary>
	public class ToolsCollection : IEnumerable<ToolBase>
	{
		protected readonly List<ToolBase> items = new List<ToolBase>();
		private readonly object owner;

		internal ToolsCollection(object owner) { this.owner = owner; }

		internal virtual UltraToolbarsManager Manager
		{
			get
			{
				if (owner is UltraToolbarsManager m) return m;
				if (owner is ToolBase t) return t.Manager;
				if (owner is UltraToolbar tb) return tb.Manager;
				if (owner is RibbonGroup g) return g.Manager;
				if (owner is Func<UltraToolbarsManager> f) return f();
				return null;
			}
		}

		public int Count { get { return items.Count; } }
		public ToolBase this[string key] { get { var t = GetOrNull(key); if (t == null) throw new KeyNotFoundException(key); return t; } }

		internal ToolBase GetOrNull(string key) { return items.FirstOrDefault(t => t.Key == key); }

		public bool Exists(string key) { return GetOrNull(key) != null; }

		/// <summary>Places the root tool with this key here and returns the placed copy.</summary>
		public ToolBase AddTool(string key)
		{
			var root = Manager?.Tools.GetOrNull(key);
			if (root == null) throw new KeyNotFoundException(key);
			var instance = root.CreateInstance();
			Add(instance);
			return instance;
		}

		public virtual void Add(ToolBase tool) { tool.ParentCollection = this; items.Add(tool); Manager?.Invalidate(); }
		public void AddRange(ToolBase[] tools) { foreach (var t in tools) Add(t); }
		public void Remove(ToolBase tool) { if (items.Remove(tool)) tool.ParentCollection = null; Manager?.Invalidate(); }
		public void Clear() { items.Clear(); Manager?.Invalidate(); }
		public IEnumerator<ToolBase> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>The root tools of a manager: one per key, holding the shared properties.</summary>
	public class RootToolsCollection : ToolsCollection
	{
		private readonly UltraToolbarsManager manager;

		internal RootToolsCollection(UltraToolbarsManager manager) : base(manager) { this.manager = manager; }

		internal override UltraToolbarsManager Manager { get { return manager; } }

		public override void Add(ToolBase tool) { tool.Manager = manager; base.Add(tool); }
	}

	public class UltraToolbar
	{
		private readonly ToolsCollection tools;

		public UltraToolbar(string key) { Key = key; tools = new ToolsCollection(this); }

		public string Key { get; }
		public string Text { get; set; }
		public int DockedRow { get; set; }
		public int DockedColumn { get; set; }
		public ToolsCollection NonInheritedTools { get { return tools; } }
		public ToolsCollection Tools { get { return tools; } }
		internal UltraToolbarsManager Manager { get; set; }
	}

	public class UltraToolbarsCollection : IEnumerable
	{
		private readonly List<UltraToolbar> items = new List<UltraToolbar>();
		private readonly UltraToolbarsManager manager;

		internal UltraToolbarsCollection(UltraToolbarsManager manager) { this.manager = manager; }

		public int Count { get { return items.Count; } }
		public UltraToolbar this[int index] { get { return items[index]; } }

		public void AddRange(UltraToolbar[] toolbars) { foreach (var t in toolbars) { t.Manager = manager; items.Add(t); } manager.Invalidate(); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	/// <summary>A group of tools on a ribbon tab.</summary>
	public class RibbonGroup
	{
		private readonly ToolsCollection tools;
		private string caption;
		private bool visible = true;

		public RibbonGroup(string key) { Key = key; tools = new ToolsCollection(this); }

		public string Key { get; }
		public string Caption { get { return caption; } set { caption = value; Manager?.Invalidate(); } }
		public bool Visible { get { return visible; } set { visible = value; Manager?.Invalidate(); } }
		public int MergeOrder { get; set; }
		public string KeyTip { get; set; }
		public string DialogBoxLauncherKey { get; set; }
		public RibbonToolSize PreferredToolSize { get; set; }
		public RibbonGroupLayoutAlignment LayoutAlignment { get; set; }
		public RibbonGroupToolLayoutDirection LayoutDirection { get; set; }
		public ToolsCollection Tools { get { return tools; } }
		internal RibbonTab Tab { get; set; }
		internal UltraToolbarsManager Manager { get { return Tab?.Ribbon?.ToolbarsManager; } }
	}

	public class RibbonGroupCollection : IEnumerable
	{
		private readonly List<RibbonGroup> items = new List<RibbonGroup>();
		private readonly RibbonTab tab;

		internal RibbonGroupCollection(RibbonTab tab) { this.tab = tab; }

		public RibbonGroup this[string key] { get { return items.First(g => g.Key == key); } }

		public bool Exists(string key) { return items.Any(g => g.Key == key); }
		public RibbonGroup Add(string key) { var g = new RibbonGroup(key) { Tab = tab }; items.Add(g); tab.Ribbon?.ToolbarsManager?.Invalidate(); return g; }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	/// <summary>A tab of the ribbon with its groups.</summary>
	public class RibbonTab
	{
		private readonly RibbonGroupCollection groups;
		private string caption;
		private bool visible = true;

		public RibbonTab(string key) { Key = key; groups = new RibbonGroupCollection(this); }

		public string Key { get; }
		public string Caption { get { return caption; } set { caption = value; Ribbon?.ToolbarsManager?.Invalidate(); } }
		public bool Visible { get { return visible; } set { visible = value; Ribbon?.ToolbarsManager?.Invalidate(); } }
		public int MergeOrder { get; set; }
		public string KeyTip { get; set; }
		public RibbonGroupCollection Groups { get { return UnderlyingTab != null ? UnderlyingTab.Groups : groups; } }
		public Ribbon Ribbon { get; internal set; }
		public int Index { get { return Ribbon == null ? -1 : Ribbon.Tabs.IndexOf(this); } }

		/// <summary>For a tab merged in from a child manager: the child's tab.</summary>
		public RibbonTab UnderlyingTab { get; internal set; }
	}

	public class RibbonTabCollection : IEnumerable
	{
		private readonly List<RibbonTab> items = new List<RibbonTab>();
		private readonly Ribbon ribbon;

		internal RibbonTabCollection(Ribbon ribbon) { this.ribbon = ribbon; }

		public int Count { get { return items.Count; } }
		public RibbonTab this[int index] { get { return items[index]; } }
		public RibbonTab this[string key] { get { return items.First(t => t.Key == key); } }

		public bool Exists(string key) { return items.Any(t => t.Key == key); }
		public RibbonTab Add(string key) { return Insert(items.Count, key); }
		public RibbonTab Insert(int index, string key) { var t = new RibbonTab(key) { Ribbon = ribbon }; Insert(index, t); return t; }
		internal void Insert(int index, RibbonTab tab) { tab.Ribbon = ribbon; items.Insert(index, tab); ribbon.ToolbarsManager?.Invalidate(); }
		public void Remove(RibbonTab tab) { items.Remove(tab); if (ribbon.SelectedTab == tab) ribbon.SelectedTab = null; ribbon.ToolbarsManager?.Invalidate(); }
		internal int IndexOf(RibbonTab tab) { return items.IndexOf(tab); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	/// <summary>A tool area of the ribbon (application menu areas, quick access toolbar, tab item toolbar).</summary>
	public class RibbonToolArea
	{
		internal RibbonToolArea(Func<UltraToolbarsManager> manager) { Tools = new ToolsCollection(manager); ContextMenuTools = new ToolsCollection(manager); }

		public ToolsCollection Tools { get; }
		public ToolsCollection ContextMenuTools { get; }
		public ToolbarSettings Settings { get; } = new ToolbarSettings();
	}

	public class ApplicationMenu
	{
		internal ApplicationMenu(Func<UltraToolbarsManager> manager)
		{
			FooterToolbar = new RibbonToolArea(manager);
			ToolAreaLeft = new RibbonToolArea(manager);
			ToolAreaRight = new RibbonToolArea(manager);
		}

		public string KeyTip { get; set; }
		public string ToolTipText { get; set; }
		public RibbonToolArea FooterToolbar { get; }
		public RibbonToolArea ToolAreaLeft { get; }
		public RibbonToolArea ToolAreaRight { get; }
	}

	public class RibbonGroupSettings
	{
		/// <summary>
		/// Only stored: groups never collapse in this stub, while Infragistics collapses ribbon
		/// groups into drop-downs when the ribbon is too narrow.
		/// </summary>
		public DefaultableBoolean CanCollapse { get; set; }
		public Appearance CaptionAppearance { get; set; }
	}

	public class ToolbarSettings
	{
		/// <summary>
		/// Padding and spacing are only stored and never applied to the strips built here, whereas
		/// Infragistics uses them to space the tools.
		/// </summary>
		public int PaddingBottom { get; set; }
		public int PaddingTop { get; set; }
		public int ToolSpacing { get; set; }
		public ToolDisplayStyle ToolDisplayStyle { get; set; }
	}

	/// <summary>The ribbon of a manager: tabs with groups of tools.</summary>
	public class Ribbon
	{
		private RibbonTab selectedTab;
		private bool visible;
		private bool isMinimized;

		internal Ribbon(UltraToolbarsManager manager)
		{
			ToolbarsManager = manager;
			Tabs = new RibbonTabCollection(this);
			Func<UltraToolbarsManager> m = () => ToolbarsManager;
			ApplicationMenu = new ApplicationMenu(m);
			QuickAccessToolbar = new RibbonToolArea(m);
			TabItemToolbar = new RibbonToolArea(m);
		}

		public UltraToolbarsManager ToolbarsManager { get; }
		public RibbonTabCollection Tabs { get; }
		public ApplicationMenu ApplicationMenu { get; }
		public RibbonToolArea QuickAccessToolbar { get; }
		public RibbonToolArea TabItemToolbar { get; }
		public RibbonGroupSettings GroupSettings { get; } = new RibbonGroupSettings();
		public string Caption { get; set; }
		public Image ApplicationMenuButtonImage { get; set; }
		public bool Visible { get { return visible; } set { visible = value; ToolbarsManager.Invalidate(); } }
		public bool IsMinimized { get { return isMinimized; } set { isMinimized = value; ToolbarsManager.Invalidate(); } }

		public RibbonTab SelectedTab
		{
			get { return selectedTab ?? Tabs.Cast<RibbonTab>().FirstOrDefault(t => t.Visible); }
			set { selectedTab = value; ToolbarsManager.SelectTabInView(value); }
		}
	}

	public class MiniToolbar
	{
		private readonly ToolsCollection tools;

		internal MiniToolbar(UltraToolbarsManager manager) { tools = new ToolsCollection(manager); }

		public MiniToolbarAutoShow AutoShow { get; set; }
		public int ToolRowCount { get; set; }
		public ToolbarSettings Settings { get; } = new ToolbarSettings();
		public ToolsCollection NonInheritedTools { get { return tools; } }
	}

	/// <summary>A dock area of a toolbars manager on its form; the top one shows the ribbon and toolbars.</summary>
	public class UltraToolbarsDockArea : Panel
	{
		private DockedPosition dockedPosition;
		private UltraToolbarsManager manager;

		public DockedPosition DockedPosition
		{
			get { return dockedPosition; }
			set
			{
				dockedPosition = value;
				Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom : value == DockedPosition.Left ? DockStyle.Left : value == DockedPosition.Right ? DockStyle.Right : DockStyle.None;
			}
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return manager; }
			set { manager?.DockAreas.Remove(this); manager = value; if (value != null) { value.DockAreas.Add(this); value.Invalidate(); } }
		}
	}

	/// <summary>Holds tools, toolbars and the ribbon of a form and shows them; raises ToolClick.</summary>
	public class UltraToolbarsManager : Component, ISupportInitialize
	{
		private readonly RootToolsCollection tools;
		private readonly UltraToolbarsCollection toolbars;
		private readonly Ribbon ribbon;
		private readonly MiniToolbar miniToolbar;
		private Control dockWithinContainer;
		private Panel ownHost;
		private TabControl ribbonView;
		private bool dirty, initializing, idleHooked;
		private UltraToolbarsManager activeMdiChildManager;
		private readonly List<RibbonTab> mergedTabs = new List<RibbonTab>();
		private readonly List<ToolBase> mergedTools = new List<ToolBase>();
		internal readonly List<UltraToolbarsDockArea> DockAreas = new List<UltraToolbarsDockArea>();

		public UltraToolbarsManager(IContainer container)
		{
			container?.Add(this);
			tools = new RootToolsCollection(this);
			toolbars = new UltraToolbarsCollection(this);
			ribbon = new Ribbon(this);
			miniToolbar = new MiniToolbar(this);
		}

		public event ToolClickEventHandler ToolClick;
		public event EventHandler<BeforeMiniToolbarShownEventArgs> BeforeMiniToolbarShown;

		public RootToolsCollection Tools { get { return tools; } }
		public UltraToolbarsCollection Toolbars { get { return toolbars; } }
		public Ribbon Ribbon { get { return ribbon; } }
		public MiniToolbar MiniToolbar { get { return miniToolbar; } }
		/// <summary>
		/// ToolbarSettings and the settings listed below it are only stored, and nothing in this
		/// stub reads any of them but HideToolbars. In Infragistics they take effect, for instance:
		/// LockToolbars keeps users from moving toolbars, ShowShortcutsInToolTips adds shortcut
		/// keys to tooltips, and ImageSizeSmall, ImageSizeLarge and ImageTransparentColor govern
		/// how tool images are drawn.
		/// </summary>
		public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();
		public ToolbarStyle Style { get; set; }
		public int DesignerFlags { get; set; }
		public bool LockToolbars { get; set; }
		public bool MdiMergeable { get; set; }
		public int ShowFullMenusDelay { get; set; }
		public bool ShowQuickCustomizeButton { get; set; }
		public bool ShowShortcutsInToolTips { get; set; }
		public bool HideToolbars { get; set; }
		public bool IsGlassSupported { get; set; }
		public bool Office2007UICompatibility { get; set; }
		public Size ImageSizeLarge { get; set; }
		public Size ImageSizeSmall { get; set; }
		public Color ImageTransparentColor { get; set; }
		public DefaultableBoolean UseFlatMode { get; set; }
		public ToolTipDisplayStyle ToolTipDisplayStyle { get; set; }
		public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }

		/// <summary>The control whose top the ribbon and toolbars are shown in.</summary>
		public Control DockWithinContainer
		{
			get { return dockWithinContainer; }
			set { dockWithinContainer = value; Invalidate(); }
		}

		/// <summary>The tools merged in from <see cref="ActiveMdiChildManager"/>.</summary>
		public IEnumerable MergedTools { get { return mergedTools; } }

		/// <summary>A child manager whose ribbon tabs are shown in this ribbon while it is set.</summary>
		public UltraToolbarsManager ActiveMdiChildManager
		{
			get { return activeMdiChildManager; }
			set
			{
				foreach (var t in mergedTabs) ribbon.Tabs.Remove(t);
				mergedTabs.Clear();
				mergedTools.Clear();
				activeMdiChildManager = value;
				if (value != null)
				{
					foreach (RibbonTab child in value.Ribbon.Tabs)
					{
						// Merged tabs are always appended after this ribbon's own tabs. MergeOrder
						// is copied but not used for placement, whereas Infragistics orders merged
						// items by MergeOrder.
						var merged = new RibbonTab(child.Key) { Caption = child.Caption, MergeOrder = child.MergeOrder, Visible = child.Visible, UnderlyingTab = child };
						ribbon.Tabs.Insert(ribbon.Tabs.Count, merged);
						mergedTabs.Add(merged);
					}
					foreach (ToolBase child in value.Tools)
					{
						var merged = child.CreateInstance();
						merged.UnderlyingTool = child;
						mergedTools.Add(merged);
					}
				}
				Invalidate();
			}
		}

		/// <summary>Shows the popup menu tool <paramref name="popupMenuKey"/> when <paramref name="control"/> is right-clicked.</summary>
		public void SetContextMenuUltra(Control control, string popupMenuKey)
		{
			var menu = new ContextMenuStrip();
			menu.Items.Add(new ToolStripMenuItem("..."));
			menu.Opening += (s, e) =>
			{
				menu.Items.Clear();
				var popup = tools.GetOrNull(popupMenuKey) as PopupMenuTool;
				if (popup == null || !popup.RaiseBeforeDropdown()) { e.Cancel = true; return; }
				// The event is raised on every opening, yet the mini toolbar's tools are never
				// shown in this stub, while Infragistics shows the mini toolbar together with the
				// context menu.
				BeforeMiniToolbarShown?.Invoke(this, new BeforeMiniToolbarShownEventArgs(popup));
				popup.FillMenu(menu.Items);
				e.Cancel = menu.Items.Count == 0;
			};
			control.ContextMenuStrip = menu;
		}

		internal void RaiseToolClick(ToolClickEventArgs e) { ToolClick?.Invoke(this, e); }

		public void BeginInit() { initializing = true; }
		public void EndInit() { initializing = false; Invalidate(); }

		/// <summary>Marks the view out of date; it is rebuilt when the application is next idle.</summary>
		internal void Invalidate()
		{
			dirty = true;
			if (initializing || idleHooked) return;
			idleHooked = true;
			Application.Idle += OnIdle;
		}

		private void OnIdle(object sender, EventArgs e)
		{
			Application.Idle -= OnIdle;
			idleHooked = false;
			if (dirty) Rebuild();
		}

		internal void SelectTabInView(RibbonTab tab)
		{
			if (ribbonView == null || tab == null) return;
			foreach (TabPage p in ribbonView.TabPages)
				if (p.Tag == tab) { ribbonView.SelectedTab = p; return; }
		}

		/// <summary>The top dock area given to this manager, else a panel at the top of DockWithinContainer.</summary>
		private Control Host()
		{
			// Dock areas at the bottom, left or right stay empty in this stub, while Infragistics
			// docks toolbars into them.
			var area = DockAreas.FirstOrDefault(a => a.DockedPosition == DockedPosition.Top && !a.IsDisposed);
			if (area != null) return area;
			Control container = dockWithinContainer;
			if (container == null) return null;
			if (ownHost == null || ownHost.IsDisposed)
			{
				ownHost = new Panel { Dock = DockStyle.Top };
				container.Controls.Add(ownHost);
			}
			return ownHost;
		}

		/// <summary>Rebuilds the ribbon and toolbar controls from the tabs, groups, toolbars and tools.</summary>
		private void Rebuild()
		{
			dirty = false;
			Control host = Host();
			if (host == null || host.IsDisposed) return;
			host.SuspendLayout();
			foreach (Control c in host.Controls.Cast<Control>().ToArray()) { host.Controls.Remove(c); if (!(c is TabControl)) c.Dispose(); }
			int height = 0;
			if (!HideToolbars)
			{
				foreach (UltraToolbar tb in toolbars)
				{
					// Every toolbar is stacked at the top here. DockedRow and DockedColumn, which
					// place a toolbar within its dock area in Infragistics, are ignored.
					var strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Text = tb.Text };
					AddTools(strip.Items, tb.NonInheritedTools, false);
					host.Controls.Add(strip);
					height += strip.PreferredSize.Height;
				}
			}
			if (ribbon.Visible)
			{
				RibbonTab selected = ribbon.SelectedTab;
				ribbonView?.Dispose();
				ribbonView = new TabControl { Dock = DockStyle.Top, Height = ribbon.IsMinimized ? 24 : 110 };
				foreach (RibbonTab tab in ribbon.Tabs)
				{
					if (!tab.Visible) continue;
					var page = new TabPage(tab.Caption ?? tab.Key) { Tag = tab };
					var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
					foreach (RibbonGroup g in tab.Groups)
					{
						if (!g.Visible) continue;
						var strip = new ToolStrip { Dock = DockStyle.None, GripStyle = ToolStripGripStyle.Hidden, AutoSize = true, CanOverflow = false, Location = new Point(4, 16) };
						// Every tool in a group is built large. The tools' PreferredSizeOnRibbon
						// and MinimumSizeOnRibbon and the group's PreferredToolSize,
						// LayoutDirection and LayoutAlignment are ignored, although Infragistics
						// uses them to size and arrange group tools.
						AddTools(strip.Items, g.Tools, true);
						Size size = strip.PreferredSize;
						// No dialog box launcher is drawn on the group, so DialogBoxLauncherKey
						// has no effect here, unlike Infragistics, which clicks that tool from a
						// button on the group's caption.
						var box = new GroupBox { Text = g.Caption ?? g.Key, Size = new Size(Math.Max(size.Width + 8, TextRenderer.MeasureText(g.Caption ?? g.Key ?? string.Empty, flow.Font).Width + 16), size.Height + 22) };
						box.Controls.Add(strip);
						flow.Controls.Add(box);
					}
					page.Controls.Add(flow);
					ribbonView.TabPages.Add(page);
					if (tab == selected) ribbonView.SelectedTab = page;
				}
				ribbonView.SelectedIndexChanged += (s, e) => { var t = ribbonView.SelectedTab?.Tag as RibbonTab; if (t != null && ribbon.SelectedTab != t) ribbon.SelectedTab = t; };
				host.Controls.Add(ribbonView);
				height += ribbonView.Height;
				// The application menu button and the quick access toolbar share a strip above the tabs.
				var qat = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
				var menu = ribbon.ApplicationMenu;
				if (menu.ToolAreaLeft.Tools.Count + menu.ToolAreaRight.Tools.Count + menu.FooterToolbar.Tools.Count > 0)
				{
					var appButton = new ToolStripDropDownButton(ribbon.Caption ?? string.Empty, ribbon.ApplicationMenuButtonImage) { ToolTipText = menu.ToolTipText, DisplayStyle = ribbon.ApplicationMenuButtonImage != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text };
					if (appButton.Image == null) appButton.Text = "\u2261";
					// The left, right and footer areas are flattened into one drop-down separated
					// by lines, where Infragistics lays them out as separate regions of the
					// application menu.
					AddMenuTools(appButton.DropDownItems, menu.ToolAreaLeft.Tools);
					AddMenuTools(appButton.DropDownItems, menu.ToolAreaRight.Tools);
					AddMenuTools(appButton.DropDownItems, menu.FooterToolbar.Tools);
					qat.Items.Add(appButton);
				}
				AddTools(qat.Items, ribbon.QuickAccessToolbar.Tools, false);
				// The tab item toolbar sits at the right end of the row, beside the quick access toolbar.
				var tabItems = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow, AutoSize = false };
				AddTools(tabItems.Items, ribbon.TabItemToolbar.Tools, false);
				tabItems.Size = tabItems.PreferredSize;
				if (qat.Items.Count + tabItems.Items.Count > 0)
				{
					var row = new Panel { Dock = DockStyle.Top, Width = host.ClientSize.Width, Height = Math.Max(qat.PreferredSize.Height, tabItems.PreferredSize.Height) };
					qat.Dock = DockStyle.Fill;
					tabItems.Location = new Point(row.Width - tabItems.Width, 0);
					tabItems.Anchor = AnchorStyles.Top | AnchorStyles.Right;
					row.Controls.Add(tabItems);
					row.Controls.Add(qat);
					host.Controls.Add(row);
					height += row.Height;
				}
				else { qat.Dispose(); tabItems.Dispose(); }
			}
			host.Height = height;
			host.ResumeLayout(true);
		}

		private static void AddMenuTools(ToolStripItemCollection items, ToolsCollection placed)
		{
			if (placed.Count == 0) return;
			if (items.Count > 0) items.Add(new ToolStripSeparator());
			PopupMenuTool.FillMenu(items, placed);
		}

		private static void AddTools(ToolStripItemCollection items, ToolsCollection placed, bool large)
		{
			foreach (ToolBase t in placed)
			{
				if (!t.SharedProps.Visible) continue;
				if (t.InstanceProps.IsFirstInGroup && items.Count > 0) items.Add(new ToolStripSeparator());
				items.Add(t.BuildItem(large));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (idleHooked) { Application.Idle -= OnIdle; idleHooked = false; }
			base.Dispose(disposing);
		}
	}
}
