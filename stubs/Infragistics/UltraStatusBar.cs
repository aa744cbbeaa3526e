// Stands in for Infragistics.Win.UltraWinStatusBar (Infragistics WinForms): UltraStatusBar and its panels, as a
// WinForms StatusStrip with a label per text panel and a hosted control per control-container panel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinStatusBar
{
	public enum ViewStyle { Office2007 }
	public enum PanelStyle { Text, ControlContainer }
	public enum PanelSizingMode { Automatic, Spring }

	/// <summary>A panel of the status bar; it shows its text, or its control for a control-container panel.</summary>
	public class UltraStatusPanel
	{
		private readonly ToolStripStatusLabel label = new ToolStripStatusLabel();
		private ToolStripControlHost host;
		private Control control;
		private int minWidth;

		internal UltraStatusPanel() { Item = label; }

		internal ToolStripItem Item { get; private set; }
		internal UltraStatusBar Bar;

		public string Text { get { return label.Text; } set { label.Text = value; } }
		public bool Visible { get { return Item.Available; } set { Item.Available = value; } }
		public int MinWidth { get { return minWidth; } set { minWidth = value; Item.AutoSize = false; Item.Width = Math.Max(Item.Width, value); } }

		public PanelSizingMode SizingMode
		{
			get { return sizingMode; }
			set { sizingMode = value; label.Spring = value == PanelSizingMode.Spring; label.AutoSize = value == PanelSizingMode.Automatic; }
		}
		private PanelSizingMode sizingMode;

		/// <summary>The control shown in a control-container panel.</summary>
		public Control Control
		{
			get { return control; }
			set
			{
				control = value;
				if (value == null) return;
				host = new ToolStripControlHost(value) { AutoSize = false, Width = Math.Max(minWidth, value.Width) };
				ToolStripItem old = Item;
				Item = host;
				if (Bar != null) { int i = Bar.Items.IndexOf(old); if (i >= 0) { Bar.Items.RemoveAt(i); Bar.Items.Insert(i, host); } }
			}
		}
	}

	public class PanelsCollection
	{
		private readonly UltraStatusBar bar;

		internal PanelsCollection(UltraStatusBar bar) { this.bar = bar; }

		/// <summary>Adds a panel at the end of the bar.</summary>
		public UltraStatusPanel Add(string key, PanelStyle style)
		{
			var p = new UltraStatusPanel { Bar = bar };
			bar.Items.Add(p.Item);
			return p;
		}
	}

	/// <summary>A status bar with panels.</summary>
	public class UltraStatusBar : StatusStrip
	{
		public UltraStatusBar() { Panels = new PanelsCollection(this); Dock = DockStyle.Bottom; }

		public PanelsCollection Panels { get; }
		public UIElementBorderStyle BorderStylePanel { get; set; }
		public DefaultableBoolean SizeGripVisible { get { return SizingGrip ? DefaultableBoolean.True : DefaultableBoolean.False; } set { SizingGrip = value != DefaultableBoolean.False; } }
		public ViewStyle ViewStyle { get; set; }
	}
}
