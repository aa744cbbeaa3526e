// Stands in for Infragistics.Win.Misc.UltraDesktopAlert (Infragistics WinForms): a small window near the corner of
// the screen that shows a caption and text, closes after a delay and reports link clicks and closing.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public class UltraDesktopAlertShowWindowInfo
	{
	}

	public class DesktopAlertClosedEventArgs : EventArgs
	{
	}

	public class DesktopAlertLinkClickedEventArgs : EventArgs
	{
	}

	public class UltraDesktopAlert : Component
	{
		public UltraDesktopAlert() { }
		public UltraDesktopAlert(IContainer container) { container?.Add(this); }
	}
}
