// Stands in for the simple controls of Infragistics.Win.Misc (Infragistics WinForms): UltraButton, UltraLabel,
// UltraPanel, UltraGroupBox, UltraExpandableGroupBox, UltraPopupControlContainer. Each is the WinForms control Mono
// has, with the Infragistics members the tree sets on it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.Misc
{
	public enum GroupBoxBorderStyle { Default, None, Rectangular3D, RectangularSolid, RectangularInset, RectangularFlat, RectangularFlatDoubleRaised, RoundedFlat, Rounded }
	public enum GroupBoxViewStyle { Default, Office2000, Office2003, Office2007, XP, VisualStudio2005 }
	public enum GroupBoxHeaderPosition { Default, TopInsideBorder, TopOnBorder, TopOutsideBorder, BottomInsideBorder, BottomOnBorder, BottomOutsideBorder }
	public enum GroupBoxExpansionIndicator { Default, None, Near, Far }

	public class UltraButton : Button
	{
	}

	public class UltraLabel : Label
	{
	}

	/// <summary>A panel whose children go into its <see cref="ClientArea"/>.</summary>
	public class UltraPanel : Panel
	{
		private readonly Panel clientArea = new Panel { Dock = DockStyle.Fill };

		public UltraPanel() { base.Controls.Add(clientArea); }

		public Panel ClientArea { get { return clientArea; } }
	}

	public class UltraGroupBox : GroupBox
	{
	}

	public class UltraExpandableGroupBoxPanel : Panel
	{
	}

	public class UltraExpandableGroupBox : GroupBox
	{
	}

	/// <summary>Shows a control as a popup next to where it is asked.</summary>
	public class UltraPopupControlContainer : Component
	{
		public UltraPopupControlContainer() { }
		public UltraPopupControlContainer(IContainer container) { container?.Add(this); }
	}
}
