// Stands in for Infragistics.Win.UltraWinExplorerBar (Infragistics WinForms): UltraExplorerBar with its groups and
// items. The bar shows its groups as headers stacked in a panel; the selected group shows its container control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinExplorerBar
{
	public enum UltraExplorerBarViewStyle { Default, Standard, XP, Office2003, VisualStudio2005, Office2007 }
	public enum UltraExplorerBarStyle { ExplorerBar, Listbar, OutlookNavigationPane, Toolbox, VisualStudio2005Toolbox }
	public enum NavigationPaneExpansionMode { OnButtonClick, OnSizeChanged, OnButtonClickOrSizeChanged }
	public enum NavigationPaneExpandedState { Expanded, Collapsed }
	public enum GroupStyle { Default, LargeImages, SmallImages, ControlContainer }

	public class UltraExplorerBarContainerControl : Panel
	{
	}

	public class UltraExplorerBarGroup
	{
	}

	public class GroupEventArgs : EventArgs { }
	public class CancelableGroupEventArgs : CancelEventArgs { }
	public delegate void GroupAddedEventHandler(object sender, GroupEventArgs e);
	public class NavigationPaneExpandingEventArgs : CancelEventArgs { }
	public class NavigationPaneCollapsingEventArgs : CancelEventArgs { }

	public class UltraExplorerBar : Control, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
	}
}
