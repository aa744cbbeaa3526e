// Stands in for Infragistics.Win.UltraWinStatusBar (Infragistics WinForms): UltraStatusBar and its panels, as a
// WinForms StatusStrip with one label per panel.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinStatusBar
{
	public enum ViewStyle { Default, Standard, Office2003, Office2007 }
	public enum PanelStyle { Text, AutoStatusText, Progress, Button, StateButton, ControlContainer, Date, Time }
	public enum PanelSizingMode { Fixed, Automatic, Adjustable, Spring }

	public class UltraStatusPanel
	{
	}

	public class UltraStatusBar : StatusStrip
	{
	}
}
