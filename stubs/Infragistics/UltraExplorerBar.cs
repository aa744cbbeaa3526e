// Stands in for Infragistics.Win.UltraWinExplorerBar (Infragistics WinForms): UltraExplorerBar with its groups. The bar
// stacks a header button per group; the selected (or expanded) group shows its container control below its header.
// In the navigation-pane style only the selected group's control is shown, as in an Outlook navigation pane.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinExplorerBar
{
	public enum UltraExplorerBarViewStyle { Office2007 }
	public enum UltraExplorerBarStyle { ExplorerBar, OutlookNavigationPane }
	public enum NavigationPaneExpansionMode { OnButtonClickOrSizeChanged }
	public enum NavigationPaneExpandedState { Expanded }
	public enum GroupStyle { ControlContainer }

	public class GroupAppearances
	{
		private Appearance header;
		public Appearance HeaderAppearance { get { return header ?? (header = new Appearance()); } set { header = value; } }
	}

	public class Margins
	{
		public int Left { get; set; }
	}

	public class GroupSettings
	{
		public GroupAppearances AppearancesSmall { get; } = new GroupAppearances();
		public UIElementButtonStyle HeaderButtonStyle { get; set; }
		public GroupStyle Style { get; set; }
		public int ContainerHeight { get; set; }
		public DefaultableBoolean HeaderVisible { get; set; }
		public DefaultableBoolean HotTracking { get; set; }
		public DefaultableBoolean ShowExpansionIndicator { get; set; }
		public Margins ItemAreaInnerMargins { get; } = new Margins();
		public string NavigationPaneCollapsedGroupAreaText { get; set; }
	}

	/// <summary>The panel a group shows.</summary>
	public class UltraExplorerBarContainerControl : Panel
	{
	}

	/// <summary>A group of the bar: a header and the container control it shows.</summary>
	public class UltraExplorerBarGroup
	{
		private bool expanded = true;
		private string text;

		public UltraExplorerBarGroup() { }
		public UltraExplorerBarGroup(string key) { Key = key; }

		public string Key { get; set; }
		public string Text { get { return text; } set { text = value; Bar?.Relayout(); } }
		public string ToolTipText { get; set; }
		public object Tag { get; set; }
		public Control Container { get { return container; } set { container = value; Bar?.Relayout(); } }
		private Control container;
		public bool Expanded { get { return expanded; } set { expanded = value; Bar?.Relayout(); } }
		public GroupSettings Settings { get; } = new GroupSettings();
		internal UltraExplorerBar Bar;
		internal Button Header;
	}

	public class GroupsCollection : IEnumerable
	{
		private readonly List<UltraExplorerBarGroup> items = new List<UltraExplorerBarGroup>();
		private readonly UltraExplorerBar bar;

		internal GroupsCollection(UltraExplorerBar bar) { this.bar = bar; }

		public int Count { get { return items.Count; } }
		public UltraExplorerBarGroup this[int index] { get { return items[index]; } }

		public UltraExplorerBarGroup Add(UltraExplorerBarGroup group) { group.Bar = bar; items.Add(group); bar.OnGroupAdded(group); return group; }
		public void AddRange(UltraExplorerBarGroup[] groups) { foreach (var g in groups) Add(g); }
		public void Remove(UltraExplorerBarGroup group) { if (items.Remove(group)) { group.Bar = null; bar.Relayout(); } }
		public void Clear() { foreach (var g in items) g.Bar = null; items.Clear(); bar.Relayout(); }
		public void ExpandAll() { foreach (var g in items) g.Expanded = true; }
		internal IList<UltraExplorerBarGroup> Items { get { return items; } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public class GroupEventArgs : EventArgs { public GroupEventArgs(UltraExplorerBarGroup group) { Group = group; } public UltraExplorerBarGroup Group { get; } }
	public class CancelableGroupEventArgs : CancelEventArgs { }
	public delegate void GroupAddedEventHandler(object sender, GroupEventArgs e);
	public class NavigationPaneExpandingEventArgs : CancelEventArgs { public int PreferredWidth { get; set; } }
	public class NavigationPaneCollapsingEventArgs : CancelEventArgs { }

	/// <summary>A bar of groups; each group's header selects it (and shows or hides its container).</summary>
	public class UltraExplorerBar : Control, ISupportInitialize
	{
		private readonly GroupsCollection groups;
		private UltraExplorerBarGroup selectedGroup;
		private NavigationPaneExpandedState expandedState = NavigationPaneExpandedState.Expanded;
		private bool initializing;

		public UltraExplorerBar() { groups = new GroupsCollection(this); }

		public event GroupAddedEventHandler GroupAdded;
		public event EventHandler<GroupEventArgs> SelectedGroupChanged;
		public event EventHandler<CancelableGroupEventArgs> SelectedGroupChanging;
		/// <summary>
		/// Nothing in this stub raises these four events or moves NavigationPaneExpandedState off
		/// Expanded, and NavigationPaneExpansionMode and NavigationPaneExpansionThreshold are only
		/// stored. In Infragistics the navigation pane collapses and expands, from its button or
		/// when resized past the threshold, and raises these events as it does.
		/// </summary>
		public event EventHandler<NavigationPaneExpandingEventArgs> NavigationPaneExpanding;
		public event EventHandler NavigationPaneExpanded;
		public event EventHandler<NavigationPaneCollapsingEventArgs> NavigationPaneCollapsing;
		public event EventHandler NavigationPaneCollapsed;

		public GroupsCollection Groups { get { return groups; } }
		/// <summary>
		/// GroupSettings, Appearance, BorderStyle and the styling and animation flags down to
		/// ViewStyle are only stored in this stub. Relayout lays out plain 24-pixel buttons
		/// whatever they hold, while Infragistics draws the bar by them. Of a group's own Settings,
		/// only ContainerHeight changes the layout here.
		/// </summary>
		public GroupSettings GroupSettings { get; } = new GroupSettings();
		public Appearance Appearance { get; set; }
		public new UIElementBorderStyle BorderStyle { get; set; }
		public int GroupSpacing { get; set; }
		public bool UseAppStyling { get; set; }
		public bool AnimationEnabled { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public DefaultableBoolean UseLargeGroupHeaderImages { get; set; }
		public UltraExplorerBarViewStyle ViewStyle { get; set; }
		public UltraExplorerBarStyle Style { get { return style; } set { style = value; Relayout(); } }
		private UltraExplorerBarStyle style;
		public int NavigationMaxGroupHeaders { get; set; } = -1;
		public NavigationPaneExpansionMode NavigationPaneExpansionMode { get; set; }
		public int NavigationPaneExpansionThreshold { get; set; }

		/// <summary>Whether the navigation pane is expanded (nothing here collapses it).</summary>
		public NavigationPaneExpandedState NavigationPaneExpandedState { get { return expandedState; } }

		/// <summary>The group shown; changing it raises SelectedGroupChanging (cancelable) and SelectedGroupChanged.</summary>
		public UltraExplorerBarGroup SelectedGroup
		{
			get { return selectedGroup; }
			set
			{
				if (value == selectedGroup) return;
				if (value != null)
				{
					var e = new CancelableGroupEventArgs();
					SelectedGroupChanging?.Invoke(this, e);
					if (e.Cancel) return;
				}
				selectedGroup = value;
				Relayout();
				if (value != null) SelectedGroupChanged?.Invoke(this, new GroupEventArgs(value));
			}
		}

		internal void OnGroupAdded(UltraExplorerBarGroup group)
		{
			if (style == UltraExplorerBarStyle.OutlookNavigationPane && selectedGroup == null) selectedGroup = group;
			Relayout();
			GroupAdded?.Invoke(this, new GroupEventArgs(group));
		}

		public void BeginInit() { initializing = true; }
		public void EndInit() { initializing = false; Relayout(); }

		protected override void OnResize(EventArgs e) { base.OnResize(e); Relayout(); }

		/// <summary>Places the group headers and the shown containers.</summary>
		internal void Relayout()
		{
			if (initializing) return;
			SuspendLayout();
			int y = 0, headerHeight = 24;
			bool navigation = style == UltraExplorerBarStyle.OutlookNavigationPane;
			var list = groups.Items;
			foreach (Control c in Controls.Cast<Control>().ToArray())
				if (!list.Any(g => g.Header == c || g.Container == c)) Controls.Remove(c);
			int shownHeaders = navigation && NavigationMaxGroupHeaders >= 0 ? Math.Min(NavigationMaxGroupHeaders, list.Count) : list.Count;
			int bottomHeaders = navigation ? shownHeaders : 0;
			for (int i = 0; i < list.Count; i++)
			{
				var g = list[i];
				if (g.Header == null)
				{
					g.Header = new Button { FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft };
					var group = g;
					g.Header.Click += (s, e) => { if (navigation) SelectedGroup = group; else { group.Expanded = !group.Expanded; SelectedGroup = group; } };
				}
				g.Header.Text = g.Text ?? g.Key;
				g.Header.Visible = i < shownHeaders || !navigation;
				if (!Controls.Contains(g.Header)) Controls.Add(g.Header);
				if (g.Container != null && !Controls.Contains(g.Container)) Controls.Add(g.Container);
			}
			if (navigation)
			{
				// The selected group's control fills the space above the stacked headers.
				int headersTop = Height - bottomHeaders * headerHeight;
				var sel = selectedGroup;
				if (sel != null) { sel.Header.SetBounds(0, 0, Width, headerHeight); sel.Header.Font = new Font(Font, FontStyle.Bold); }
				foreach (var g in list)
					if (g.Container != null) { g.Container.Visible = g == sel && expandedState == NavigationPaneExpandedState.Expanded; if (g == sel) g.Container.SetBounds(0, headerHeight, Width, Math.Max(0, headersTop - headerHeight)); }
				int hy = headersTop;
				for (int i = 0; i < shownHeaders; i++) { if (list[i] == sel) continue; list[i].Header.SetBounds(0, hy, Width, headerHeight); hy += headerHeight; }
			}
			else
			{
				foreach (var g in list)
				{
					g.Header.SetBounds(0, y, Width, headerHeight);
					y += headerHeight + GroupSpacing;
					if (g.Container != null)
					{
						g.Container.Visible = g.Expanded;
						if (g.Expanded) { int h = g.Settings.ContainerHeight > 0 ? g.Settings.ContainerHeight : Math.Max(g.Container.Height, 20); g.Container.SetBounds(0, y, Width, h); y += h + GroupSpacing; }
					}
				}
			}
			ResumeLayout();
		}
	}
}
