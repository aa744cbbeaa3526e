// Stands in for Infragistics.Win.UltraWinTabControl and Infragistics.Win.UltraWinTabs (Infragistics WinForms):
// UltraTabControl with its tabs, tab page controls and shared controls page. A header strip (a WinForms TabControl
// with empty pages) lists the visible tabs; clicking one shows that tab's page control, moves the shared controls onto
// it and raises ActiveTabChanged and SelectedTabChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTabs
{
	public enum TabLayoutStyle { SingleRowSizeToFit, MultiRowAutoSize }
	public enum TabSizing { Fixed }

	/// <summary>The element of the row of tab headers; its children are the tab items.</summary>
	public class TabRowUIElement : UIElement
	{
		private readonly List<UIElement> children = new List<UIElement>();

		public TabRowUIElement(UIElement parent) : base(parent, null) { }

		public IList<UIElement> ChildElements { get { return children; } }
	}

	/// <summary>The element of one tab header.</summary>
	public class TabItemUIElement : UIElement
	{
		public TabItemUIElement(UIElement parent, object tabItem) : base(parent, tabItem) { TabItem = tabItem; }

		public object TabItem { get; }
	}
}

namespace Infragistics.Win.UltraWinTabControl
{
	using Infragistics.Win.UltraWinTabs;

	public enum ViewStyle { VisualStudio }
	public enum UltraTabControlStyle { VisualStudio2005 }

	/// <summary>The page a tab shows.</summary>
	public class UltraTabPageControl : Panel
	{
	}

	/// <summary>The page whose controls every tab shows.</summary>
	public class UltraTabSharedControlsPage : UltraTabPageControl
	{
	}

	/// <summary>A tab: its text and the page control it shows.</summary>
	public class UltraTab
	{
		private string text;
		private bool visible = true;

		public UltraTab() { }
		public UltraTab(string key, string text) { Key = key; this.text = text; }

		public string Key { get; set; }
		public string Text { get { return text; } set { text = value; Control?.RefreshHeaders(); } }
		public string ToolTipText { get; set; }
		public object Tag { get; set; }
		public Appearance Appearance { get; set; }
		public bool Visible { get { return visible; } set { visible = value; Control?.RefreshHeaders(); } }
		public UltraTabPageControl TabPage { get; set; }

		/// <summary>Whether this is the control's active tab; setting it true activates it.</summary>
		public bool Active { get { return Control != null && Control.ActiveTab == this; } set { if (value && Control != null) Control.ActiveTab = this; } }
		public bool Selected { get { return Control != null && Control.SelectedTab == this; } set { if (value && Control != null) Control.SelectedTab = this; } }
		internal UltraTabControl Control;
	}

	public class TabsCollection : IEnumerable
	{
		private readonly List<UltraTab> items = new List<UltraTab>();
		private readonly UltraTabControl owner;

		internal TabsCollection(UltraTabControl owner) { this.owner = owner; }

		public UltraTab this[int index] { get { return items[index]; } }

		/// <summary>Adds a tab with a new page control.</summary>
		public UltraTab Add(string key, string text)
		{
			var tab = new UltraTab(key, text) { TabPage = new UltraTabPageControl() };
			owner.Controls.Add(tab.TabPage);
			AddRange(new[] { tab });
			return tab;
		}

		public void AddRange(UltraTab[] tabs) { foreach (var t in tabs) { t.Control = owner; items.Add(t); } owner.RefreshHeaders(); }

		public void Clear()
		{
			foreach (var t in items) { t.Control = null; if (t.TabPage != null) owner.Controls.Remove(t.TabPage); }
			items.Clear();
			owner.RefreshHeaders();
		}

		internal IList<UltraTab> Items { get { return items; } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public class SharedControlsCollection
	{
		private readonly UltraTabControl owner;
		internal SharedControlsCollection(UltraTabControl owner) { this.owner = owner; }
		internal readonly List<Control> Items = new List<Control>();
		public void AddRange(Control[] controls) { Items.AddRange(controls); owner.SharedControlsPage?.Controls.AddRange(controls); }
	}

	public class TabPageMargins
	{
		public bool ForceSerialization { get; set; }
	}

	public class SelectedTabChangedEventArgs : EventArgs
	{
	}

	public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

	public class ActiveTabChangedEventArgs : EventArgs
	{
		public ActiveTabChangedEventArgs(UltraTab tab) { Tab = tab; }
		public UltraTab Tab { get; }
	}

	/// <summary>Tabs over page controls: the active tab's page fills the control below the header strip.</summary>
	public class UltraTabControl : Control, ISupportInitialize
	{
		private readonly TabsCollection tabs;
		private readonly TabControl headers = new TabControl { Dock = DockStyle.Top, Height = 24 };
		private UltraTab activeTab;
		private bool initializing, refreshing;
		private UltraTabSharedControlsPage sharedPage;

		public UltraTabControl()
		{
			tabs = new TabsCollection(this);
			SharedControls = new SharedControlsCollection(this);
			Controls.Add(headers);
			headers.SelectedIndexChanged += (s, e) => { if (!refreshing) ActiveTab = headers.SelectedTab?.Tag as UltraTab; };
		}

		public event EventHandler<ActiveTabChangedEventArgs> ActiveTabChanged;
		public event SelectedTabChangedEventHandler SelectedTabChanged;

		public TabsCollection Tabs { get { return tabs; } }
		public SharedControlsCollection SharedControls { get; }
		public TabPageMargins TabPageMargins { get; } = new TabPageMargins();
		public TabLayoutStyle TabLayoutStyle { get { return layoutStyle; } set { layoutStyle = value; headers.Multiline = value.ToString().StartsWith("MultiRow"); } }
		private TabLayoutStyle layoutStyle;
		public UltraTabControlStyle Style { get; set; }
		public ViewStyle ViewStyle { get; set; }
		public Appearance ActiveTabAppearance { get; set; }

		public UltraTabSharedControlsPage SharedControlsPage
		{
			get { return sharedPage; }
			set { sharedPage = value; ShowActivePage(); }
		}

		/// <summary>The tab shown; setting it switches the page and raises ActiveTabChanged and SelectedTabChanged.</summary>
		public UltraTab ActiveTab
		{
			get { return activeTab; }
			set
			{
				if (value == activeTab) return;
				activeTab = value;
				ShowActivePage();
				SelectHeader();
				ActiveTabChanged?.Invoke(this, new ActiveTabChangedEventArgs(value));
				SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs());
			}
		}

		public UltraTab SelectedTab { get { return ActiveTab; } set { ActiveTab = value; } }

		/// <summary>The header row as an element, with one item element per visible tab.</summary>
		public TabControlUIElement UIElement { get { return new TabControlUIElement(this); } }

		public void BeginInit() { initializing = true; }
		public void EndInit() { initializing = false; RefreshHeaders(); }

		internal void RefreshHeaders()
		{
			if (initializing) return;
			refreshing = true;
			try
			{
				headers.TabPages.Clear();
				foreach (UltraTab t in tabs.Items)
					if (t.Visible) headers.TabPages.Add(new TabPage(t.Text ?? t.Key ?? string.Empty) { Tag = t, ToolTipText = t.ToolTipText });
				headers.Visible = headers.TabPages.Count > 0;
			}
			finally { refreshing = false; }
			if (activeTab == null || !activeTab.Visible || activeTab.Control != this) ActiveTab = tabs.Items.FirstOrDefault(t => t.Visible);
			else { ShowActivePage(); SelectHeader(); }
		}

		private void SelectHeader()
		{
			refreshing = true;
			try { foreach (TabPage p in headers.TabPages) if (p.Tag == activeTab) headers.SelectedTab = p; }
			finally { refreshing = false; }
		}

		private void ShowActivePage()
		{
			if (initializing) return;
			foreach (Control c in Controls)
			{
				var page = c as UltraTabPageControl;
				if (page == null || page is UltraTabSharedControlsPage) continue;
				bool shown = activeTab != null && page == activeTab.TabPage;
				page.Visible = shown;
				if (shown)
				{
					page.Dock = DockStyle.Fill;
					page.BringToFront();
					if (sharedPage != null)
						foreach (Control sc in sharedPage.Controls.Cast<Control>().Concat(SharedControls.Items).Distinct().ToArray()) page.Controls.Add(sc);
				}
			}
			if (sharedPage != null) sharedPage.Visible = false;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is UltraTabPageControl && !initializing) ShowActivePage();
		}
	}

	/// <summary>The element of a tab control: its one descendant is the row of tab headers.</summary>
	public class TabControlUIElement : UIElement
	{
		private readonly UltraTabControl owner;

		internal TabControlUIElement(UltraTabControl owner) : base(null, owner) { this.owner = owner; }

		public UIElement GetDescendant(Type type)
		{
			if (type != typeof(TabRowUIElement)) return null;
			var row = new TabRowUIElement(this);
			TabControl headers = owner.Controls.OfType<TabControl>().FirstOrDefault();
			if (headers == null) return row;
			for (int i = 0; i < headers.TabPages.Count; i++)
				row.ChildElements.Add(new TabItemUIElement(row, headers.TabPages[i].Tag) { Rect = headers.GetTabRect(i) });
			return row;
		}
	}
}
