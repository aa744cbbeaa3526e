// Stands in for Infragistics.Win.UltraWinDock (Infragistics WinForms): UltraDockManager with its dockable control
// panes, unpinned tab areas and auto-hide controls. The manager hosts its panes as pages of a tab control that fills
// its HostControl; each page shows the pane's control, and closing a page asks BeforePaneButtonClick first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinDock
{
	public enum WindowStyle { Office2007 }
	public enum PinButtonBehavior { ResetGroupPinState }
	public enum Location { Bottom }
	public enum DragWindowStyle { Solid }
	public enum DockAreaLayoutStyle { CascadingWindows }
	public enum AnimationSpeed { StandardSpeedPlus10 }
	public enum ChildPaneStyle { TabGroup }
	public enum PaneButton { Close, Pin }

	public class PaneSettings
	{
		public UIElementBorderStyle BorderStylePane { get; set; }
		public UIElementBorderStyle BorderStyleCaption { get; set; }
		public DefaultableBoolean CanDisplayAsMdiChild { get; set; }
		public int PaddingBottom { get; set; }
		public int PaddingLeft { get; set; }
		public int PaddingRight { get; set; }
		public int PaddingTop { get; set; }
	}

	public class GroupSettings
	{
		public PinButtonBehavior PinButtonBehavior { get; set; }
		public Location TabLocation { get; set; }
		public TabSizing TabSizing { get; set; }
	}

	/// <summary>A pane of a dock manager.</summary>
	public abstract class DockablePaneBase
	{
		private string text;

		public string Key { get; set; }
		public string Text { get { return text; } set { text = value; TextChanged(); } }
		internal virtual void TextChanged() { }
		public PaneSettings Settings { get; } = new PaneSettings();

		/// <summary>The area pane that holds this pane (the manager's one tab area here).</summary>
		public DockAreaPane DockAreaPane { get; internal set; }
	}

	/// <summary>The area that groups panes.</summary>
	public class DockAreaPane : DockablePaneBase
	{
	}

	/// <summary>A pane that shows one control.</summary>
	public class DockableControlPane : DockablePaneBase
	{
		public DockableControlPane(string key, string text, Control control) { Key = key; Text = text; Control = control; }

		public Control Control { get; }
		public string ToolTipCaption { get { return toolTip; } set { toolTip = value; TextChanged(); } }
		private string toolTip;
		public bool Pinned { get; set; } = true;
		public Size FlyoutSize { get; set; }
		public Control Parent { get { return Page; } }
		internal TabPage Page;
		internal UltraDockManager Manager;

		internal override void TextChanged() { if (Page != null) { Page.Text = Text ?? Key; Page.ToolTipText = ToolTipCaption; } }

		/// <summary>Brings the pane forward and raises the manager's PaneActivate.</summary>
		public void Activate() { Manager?.ActivatePane(this); }

		/// <summary>Removes the pane from its manager.</summary>
		public void Close() { Manager?.RemovePane(this); }
	}

	public class PaneEventArgs : EventArgs { }
	public delegate void PaneEventHandler(object sender, PaneEventArgs e);
	public class ControlPaneEventArgs : EventArgs { public ControlPaneEventArgs(DockableControlPane pane) { Pane = pane; } public DockableControlPane Pane { get; } }
	public class CancelableControlPaneEventArgs : CancelEventArgs { public DockableControlPane Pane { get; } }
	public class CancelablePaneButtonEventArgs : CancelEventArgs { public CancelablePaneButtonEventArgs(DockablePaneBase pane, PaneButton button) { Pane = pane; Button = button; } public DockablePaneBase Pane { get; } public PaneButton Button { get; } }

	/// <summary>The strip at an edge of the host where unpinned panes show their tabs.</summary>
	public class UnpinnedTabArea : Panel
	{
		public UltraDockManager Owner { get; set; }
	}

	/// <summary>The control that shows an unpinned pane when it flies out.</summary>
	public class AutoHideControl : Panel
	{
		public UltraDockManager Owner { get; set; }
	}

	/// <summary>Keeps the dockable panes of a host control and shows them as tabbed pages filling the host.</summary>
	public class UltraDockManager : Component, ISupportInitialize
	{
		private readonly List<DockableControlPane> panes = new List<DockableControlPane>();
		private readonly DockAreaPane area = new DockAreaPane();
		private Control hostControl;
		private TabControl tabs;
		private Button closeButton;

		public UltraDockManager(IContainer container) { container?.Add(this); }

		public event PaneEventHandler AfterDockChange;

		public Control HostControl { get { return hostControl; } set { hostControl = value; } }
		public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();
		public GroupSettings DefaultGroupSettings { get; } = new GroupSettings();
		public AnimationSpeed AnimationSpeed { get; set; }
		public int AutoHideDelay { get; set; }
		public UIElementButtonStyle CaptionButtonStyle { get; set; }
		public bool CompressUnpinnedTabs { get; set; }
		public DragWindowStyle DragWindowStyle { get; set; }
		public Size ImageSizeCaption { get; set; }
		public DockAreaLayoutStyle LayoutStyle { get; set; }
		public SaveSettingsFormat SaveSettingsFormat { get; set; }
		public bool ShowDisabledButtons { get; set; }
		public DefaultableBoolean ShowMenuButton { get; set; }
		public DefaultableBoolean ShowUnpinnedTabAreas { get; set; }
		public WindowStyle WindowStyle { get; set; }
		public bool UseDefaultContextMenus { get; set; }

		public DockablePaneBase PaneFromKey(string key) { return panes.FirstOrDefault(p => p.Key == key); }

		/// <summary>Docks <paramref name="pane"/> into the host and shows it.</summary>
		public void DockControlPane(DockableControlPane pane)
		{
			EnsureView();
			pane.Manager = this;
			pane.DockAreaPane = area;
			pane.Page = new TabPage(pane.Text ?? pane.Key) { ToolTipText = pane.ToolTipCaption };
			if (pane.Control != null) { pane.Control.Dock = DockStyle.Fill; pane.Page.Controls.Add(pane.Control); }
			panes.Add(pane);
			tabs?.TabPages.Add(pane.Page);
			AfterDockChange?.Invoke(this, new PaneEventArgs());
		}

		/// <summary>Shows a pane's current text and tooltip on its tab.</summary>
		public void RefreshPane(DockableControlPane pane) { pane.TextChanged(); }

		internal void ActivatePane(DockableControlPane pane)
		{
			if (tabs != null && pane.Page != null && tabs.SelectedTab != pane.Page) tabs.SelectedTab = pane.Page;
			else OnPaneActivate(new ControlPaneEventArgs(pane));
		}

		internal void RemovePane(DockableControlPane pane)
		{
			if (!panes.Remove(pane)) return;
			if (pane.Page != null) { pane.Page.Controls.Clear(); tabs?.TabPages.Remove(pane.Page); pane.Page.Dispose(); pane.Page = null; }
			pane.Manager = null;
			AfterDockChange?.Invoke(this, new PaneEventArgs());
		}

		protected virtual void OnBeforePaneButtonClick(CancelablePaneButtonEventArgs e) { }
		protected virtual void OnBeforeShowFlyout(CancelableControlPaneEventArgs e) { }
		protected virtual void OnPaneActivate(ControlPaneEventArgs e) { }

		private void EnsureView()
		{
			if (tabs != null || hostControl == null) return;
			tabs = new TabControl { Dock = DockStyle.Fill, ShowToolTips = true };
			closeButton = new Button { Text = "X", Width = 22, Height = 20, FlatStyle = FlatStyle.Flat, Anchor = AnchorStyles.Top | AnchorStyles.Right };
			closeButton.Location = new Point(hostControl.ClientSize.Width - closeButton.Width - 2, 1);
			closeButton.Click += (s, e) =>
			{
				var pane = panes.FirstOrDefault(p => p.Page == tabs.SelectedTab);
				if (pane == null) return;
				var args = new CancelablePaneButtonEventArgs(pane, PaneButton.Close);
				OnBeforePaneButtonClick(args);
				if (!args.Cancel) pane.Close();
			};
			tabs.SelectedIndexChanged += (s, e) =>
			{
				var pane = panes.FirstOrDefault(p => p.Page == tabs.SelectedTab);
				if (pane != null) OnPaneActivate(new ControlPaneEventArgs(pane));
			};
			hostControl.Controls.Add(closeButton);
			hostControl.Controls.Add(tabs);
			closeButton.BringToFront();
		}

		public void BeginInit() { }
		public void EndInit() { }
	}
}
