// Stands in for Infragistics.Win.UltraWinDock (Infragistics WinForms): UltraDockManager with its dockable control
// panes, dock areas, unpinned tab areas and auto-hide controls. Panes host their controls in panels docked to the
// host form's edges.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinDock
{
	public enum WindowStyle { Default, Standard, Office2003, VisualStudio2005, Office2007, WindowsVista }
	public enum PinButtonBehavior { Default, PinPane, ResetGroupPinState }
	public enum Location { Docked, Floating, Bottom, Top, Left, Right }
	public enum DragWindowStyle { Default, LayeredWindow, Outline, Solid, LayeredWindowWithIndicators }
	public enum DockAreaLayoutStyle { FillContainer, CascadingWindows }
	public enum AnimationSpeed { Default, StandardSpeed, StandardSpeedPlus10, StandardSpeedPlus20, StandardSpeedMinus10 }

	public abstract class DockablePaneBase
	{
	}

	public class DockableControlPane : DockablePaneBase
	{
	}

	public class PaneEventArgs : EventArgs { }
	public delegate void PaneEventHandler(object sender, PaneEventArgs e);
	public class ControlPaneEventArgs : EventArgs { }
	public class CancelableControlPaneEventArgs : CancelEventArgs { }
	public class CancelablePaneButtonEventArgs : CancelEventArgs { }

	public class UnpinnedTabArea : Panel
	{
	}

	public class AutoHideControl : Panel
	{
	}

	public class UltraDockManager : Component, ISupportInitialize
	{
		public UltraDockManager() { }
		public UltraDockManager(IContainer container) { container?.Add(this); }

		public void BeginInit() { }
		public void EndInit() { }
	}
}
