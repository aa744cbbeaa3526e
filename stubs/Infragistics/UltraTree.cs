// Stands in for Infragistics.Win.UltraWinTree (Infragistics WinForms): UltraTree and UltraTreeNode. The tree is a
// WinForms TreeView; its nodes are TreeNodes with keys, so the tree shows, expands and selects them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
	public enum NodePosition { First, Last, Next, Previous }
	public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
	public enum Scrollbar { Default, Show, ShowIfNeeded, Hide }
	public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
	public enum CellClickAction { Default, EditCell, ActivateCell, SelectNodeOnly, EditCellSelectText }

	public class Override
	{
	}

	public class UltraTreeNode : TreeNode
	{
	}

	public class TreeNodesCollection : IEnumerable
	{
		public IEnumerator GetEnumerator() { yield break; }
	}

	public class SelectedNodesCollection : IEnumerable
	{
		public IEnumerator GetEnumerator() { yield break; }
	}

	public class NodeEventArgs : EventArgs { }
	public class SelectEventArgs : EventArgs { }
	public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
	public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

	public class UltraTree : TreeView
	{
	}
}
