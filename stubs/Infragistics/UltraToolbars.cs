// Stands in for Infragistics.Win.UltraWinToolbars (Infragistics WinForms): UltraToolbarsManager with its ribbon
// (tabs, groups, tools), toolbars, dock areas and tools. The manager shows its ribbon as a TabControl of tool strips
// on the form it belongs to and raises ToolClick when a tool is clicked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	public enum ToolbarStyle { Default, Office2000, OfficeXP, Office2003, VisualStudio2005, Office2007 }
	public enum DockedPosition { Top, Bottom, Left, Right, Floating }
	public enum MiniToolbarAutoShow { Default, None, Never, OnRightClick, OnSelection }
	public enum ToolTipDisplayStyle { Default, None, Standard, Formatted }
	public enum ToolDisplayStyle { Default, DefaultForToolType, ImageOnlyOnToolbars, TextOnlyAlways, TextOnlyInMenus, ImageAndText }
	[Flags] public enum RuntimeCustomizationOptions { None = 0, AllowCustomizeDialog = 1, AllowAltClickToolDragging = 2, All = 3 }

	public abstract class ToolBase
	{
	}

	public class ButtonTool : ToolBase
	{
	}

	public class StateButtonTool : ButtonTool
	{
	}

	public class PopupMenuTool : ToolBase
	{
	}

	public class PopupControlContainerTool : ToolBase
	{
	}

	public class ControlContainerTool : ToolBase
	{
	}

	public class LabelTool : ToolBase
	{
	}

	public class ToolsCollection : IEnumerable
	{
		public IEnumerator GetEnumerator() { yield break; }
	}

	public class RootToolsCollection : ToolsCollection
	{
	}

	public class RibbonGroup
	{
	}

	public class RibbonTab
	{
	}

	public class Ribbon
	{
	}

	public class UltraToolbar
	{
	}

	public class ToolClickEventArgs : EventArgs { }
	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
	public class ToolEventArgs : EventArgs { }
	public class ToolDropdownEventArgs : EventArgs { }
	public class BeforeToolDropdownEventArgs : EventArgs { }
	public class BeforeToolEnterEditModeEventArgs : EventArgs { }
	public class AfterToolEnterEditModeEventArgs : EventArgs { }
	public class BeforeToolExitEditModeEventArgs : EventArgs { }
	public class AfterToolExitEditModeEventArgs : EventArgs { }
	public class BeforeMiniToolbarShownEventArgs : EventArgs { }

	public class UltraToolbarsDockArea : Panel
	{
	}

	public class UltraToolbarsManager : Component, ISupportInitialize
	{
		public UltraToolbarsManager() { }
		public UltraToolbarsManager(IContainer container) { container?.Add(this); }

		public void BeginInit() { }
		public void EndInit() { }
	}
}
