// Stands in for Infragistics.Win.UltraWinTabControl and Infragistics.Win.UltraWinTabs (Infragistics WinForms):
// UltraTabControl with its tabs and tab pages. It is a WinForms TabControl whose pages are the tabs' page controls,
// so selecting a tab switches the page and raises SelectedTabChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTabs
{
	public enum TabLayoutStyle { SingleRowAutoSize, SingleRowFixed, SingleRowSizeToFit, SingleRowTabbedMdi, MultiRowAutoSize, MultiRowFixed, MultiRowSizeToFit }
	public enum TabSizing { AutoSize, Fixed, SizeToFit, Justified, Compressed, TabsPerRow }

	public class TabRowUIElement : UIElement
	{
		public TabRowUIElement(UIElement parent) : base(parent, null) { }
	}

	public class TabItemUIElement : UIElement
	{
		public TabItemUIElement(UIElement parent, object tab) : base(parent, tab) { }
	}
}

namespace Infragistics.Win.UltraWinTabControl
{
	using Infragistics.Win.UltraWinTabs;

	public enum ViewStyle { Default, Standard, Office2003, VisualStudio, VisualStudio2005, Office2007 }
	public enum UltraTabControlStyle { Default, Flat, Wizard, PropertyPage, Excel, StateButtons, VisualStudio, Office2003, VisualStudio2005, Office2007Ribbon }

	public class UltraTabPageControl : Panel
	{
	}

	public class UltraTabSharedControlsPage : UltraTabPageControl
	{
	}

	public class UltraTab
	{
	}

	public class SelectedTabChangedEventArgs : EventArgs { }
	public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);
	public class ActiveTabChangedEventArgs : EventArgs { }

	public class UltraTabControl : Control, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
	}
}
