// Stands in for Infragistics.Win.UltraWinToolTip (UltraToolTipManager, UltraToolTipInfo) and Infragistics.Win.ToolTip
// (Infragistics WinForms): tooltips of controls, shown through the WinForms ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
	public class UltraToolTipInfo
	{
	}

	public class UltraToolTipManager : Component
	{
		public UltraToolTipManager() { }
		public UltraToolTipManager(IContainer container) { container?.Add(this); }
	}
}

namespace Infragistics.Win
{
	public class ToolTip
	{
	}
}
