// Stands in for the simple controls of Infragistics.Win.Misc (Infragistics WinForms): UltraButton, UltraLabel,
// UltraPanel, UltraGroupBox, UltraExpandableGroupBox and UltraPopupControlContainer. Each is the WinForms control
// Mono has, with the Infragistics members the tree sets on it; appearances are applied to the control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.Misc
{
	public enum GroupBoxBorderStyle { RectangularSolid, RectangularFlatDoubleRaised, RoundedFlat }
	public enum GroupBoxViewStyle { Office2007 }
	public enum GroupBoxHeaderPosition { TopOutsideBorder }
	public enum GroupBoxExpansionIndicator { Default, None }

	/// <summary>A button whose image and colours come from its appearance.</summary>
	public class UltraButton : Button
	{
		private Appearance appearance, hotTrackAppearance;

		public UltraButton() { TextImageRelation = TextImageRelation.ImageBeforeText; }

		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; Apply(); } }
		public Appearance HotTrackAppearance { get { return hotTrackAppearance ?? (hotTrackAppearance = new Appearance()); } set { hotTrackAppearance = value; } }
		public UIElementButtonStyle ButtonStyle { get { return buttonStyle; } set { buttonStyle = value; FlatStyle = value == UIElementButtonStyle.Borderless ? FlatStyle.Flat : FlatStyle.Standard; if (value == UIElementButtonStyle.Borderless) FlatAppearance.BorderSize = 0; } }
		private UIElementButtonStyle buttonStyle;
		public bool UseAppStyling { get; set; }
		public DefaultableBoolean UseFlatMode { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }

		private void Apply() { appearance?.ApplyTo(this); Image = appearance?.Image as Image; }

		protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); if (hotTrackAppearance?.Image is Image) Image = (Image)hotTrackAppearance.Image; }
		protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); Image = appearance?.Image as Image; }
		protected override void OnPaint(PaintEventArgs e) { if (appearance != null && Image == null && appearance.Image is Image) Image = (Image)appearance.Image; base.OnPaint(e); }
	}

	/// <summary>A label whose colours, font, alignment and trimming come from its appearance.</summary>
	public class UltraLabel : Label
	{
		private Appearance appearance;

		public Appearance Appearance
		{
			get { return appearance ?? (appearance = new Appearance()); }
			set { appearance = value; value?.ApplyTo(this); if (value?.Image is Image) Image = (Image)value.Image; }
		}

		public bool WrapText { get { return !AutoEllipsis; } set { AutoEllipsis = !value; } }

		/// <summary>The space around the text.</summary>
		public new Size Padding { get { return new Size(base.Padding.Left, base.Padding.Top); } set { base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height); } }
	}

	/// <summary>A panel whose children go into its <see cref="ClientArea"/>.</summary>
	public class UltraPanel : Panel
	{
		private readonly Panel clientArea;
		private Appearance appearance;
		private UIElementBorderStyle borderStyle;

		public UltraPanel()
		{
			clientArea = new Panel { Dock = DockStyle.Fill };
			base.Controls.Add(clientArea);
			clientArea.MouseEnter += (s, e) => MouseEnterClient?.Invoke(this, e);
			clientArea.MouseLeave += (s, e) => MouseLeaveClient?.Invoke(this, e);
		}

		public event EventHandler MouseEnterClient;
		public event EventHandler MouseLeaveClient;

		public Panel ClientArea { get { return clientArea; } }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; value?.ApplyTo(this); value?.ApplyTo(clientArea); } }
		public new UIElementBorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; base.BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }
		public ScrollBarLook ScrollBarLook { get; set; }
		public bool UseAppStyling { get; set; }
		public DefaultableBoolean UseFlatMode { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public override bool AutoScroll { get { return clientArea.AutoScroll; } set { clientArea.AutoScroll = value; } }

		/// <summary>The client area takes the panel's size at once, also while layout is suspended: the designer code
		/// sizes the panel before it places (and anchors) the controls in the client area.</summary>
		protected override void OnResize(EventArgs e) { clientArea.Bounds = DisplayRectangle; base.OnResize(e); }
	}

	/// <summary>A group box whose colours come from its appearance.</summary>
	public class UltraGroupBox : GroupBox, ISupportInitialize
	{
		public void BeginInit() { SuspendLayout(); }
		public void EndInit() { ResumeLayout(); }

		private Appearance appearance;

		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; value?.ApplyTo(this); } }
		public GroupBoxBorderStyle BorderStyle { get; set; }
		public GroupBoxViewStyle ViewStyle { get; set; }
		public GroupBoxHeaderPosition HeaderPosition { get; set; }
		public UIElementBorderStyle HeaderBorderStyle { get; set; }
	}

	/// <summary>The panel that holds the controls of an expandable group box.</summary>
	public class UltraExpandableGroupBoxPanel : Panel
	{
		public UltraExpandableGroupBoxPanel() { Dock = DockStyle.Fill; }
	}

	/// <summary>A group box that collapses to its header and expands back to ExpandedSize when its header is clicked.</summary>
	public class UltraExpandableGroupBox : UltraGroupBox
	{
		private bool expanded = true;
		private Size expandedSize;

		public event CancelEventHandler ExpandedStateChanging;
		public event EventHandler ExpandedStateChanged;

		public GroupBoxExpansionIndicator ExpansionIndicator { get; set; }
		public Size ExpandedSize { get { return expandedSize.IsEmpty ? Size : expandedSize; } set { expandedSize = value; if (expanded) Size = value; } }

		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (value == expanded) return;
				var e = new CancelEventArgs();
				ExpandedStateChanging?.Invoke(this, e);
				if (e.Cancel) return;
				if (!value) expandedSize = Size;
				expanded = value;
				foreach (Control c in Controls) c.Visible = value;
				Height = value ? ExpandedSize.Height : Font.Height + 8;
				ExpandedStateChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Y <= Font.Height + 4 && ExpansionIndicator != GroupBoxExpansionIndicator.None) Expanded = !Expanded;
		}
	}

	/// <summary>Shows a control as a popup below or at a point of another control.</summary>
	public class UltraPopupControlContainer : Component
	{
		private static readonly Dictionary<Control, UltraPopupControlContainer> shownFor = new Dictionary<Control, UltraPopupControlContainer>();
		private ToolStripDropDown dropDown;

		public UltraPopupControlContainer(IContainer container) { container?.Add(this); }

		public event EventHandler Opened;

		public Control PopupControl { get; set; }
		public bool IsDisplayed { get { return dropDown != null && dropDown.Visible; } }

		/// <summary>The popup container that shows <paramref name="control"/> (or one of its parents), if any.</summary>
		public static UltraPopupControlContainer FromControl(Control control)
		{
			for (Control c = control; c != null; c = c.Parent)
			{
				UltraPopupControlContainer p;
				if (shownFor.TryGetValue(c, out p)) return p;
			}
			return null;
		}

		public void Show(Control owner) { Show(owner, owner.PointToScreen(new Point(0, owner.Height))); }

		/// <summary>Shows the popup control (hidden on its form until shown here) at <paramref name="location"/> (screen coordinates, as the callers compute it).</summary>
		public void Show(Control owner, Point location)
		{
			if (PopupControl == null) return;
			Close();
			PopupControl.Visible = true;
			PopupControl.Location = Point.Empty;
			var host = new ToolStripControlHost(PopupControl) { AutoSize = false, Size = PopupControl.Size, Margin = Padding.Empty, Padding = Padding.Empty };
			dropDown = new ToolStripDropDown { Padding = Padding.Empty };
			dropDown.Items.Add(host);
			dropDown.Closed += (s, e) => shownFor.Remove(PopupControl);
			shownFor[PopupControl] = this;
			dropDown.Show(owner, owner.PointToClient(location));
			Opened?.Invoke(this, EventArgs.Empty);
		}

		public void Close()
		{
			if (dropDown == null) return;
			dropDown.Close();
			dropDown.Items.Clear();
			dropDown.Dispose();
			dropDown = null;
		}
	}
}
