// Stands in for Infragistics.Win.UltraWinTree (Infragistics WinForms): UltraTree and UltraTreeNode. The tree is a
// WinForms TreeView; its nodes are TreeNodes with keys, so the tree shows, expands, activates and selects them and
// raises the Infragistics-shaped events (AfterActivate, AfterSelect, AfterExpand, AfterCollapse).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Imitates the Infragistics tree on a WinForms TreeView. The TreeView's own selected node
	/// serves as the active node. A separate list holds the selected nodes, which are painted as
	/// node back colours. When the active node changes, OnAfterSelect raises AfterActivate, then
	/// resets the selection to that one node and raises AfterSelect once. Selection changes made
	/// through SelectedNodes go through ChangeSelection, which repaints and raises AfterSelect. The
	/// tree's and each node's Override send node fonts and fore colours through
	/// ApplyNodeAppearance. The other Override appearances are kept without being applied to nodes,
	/// and SelectedNodeAppearance gives only the back colour of selected nodes.
	/// </summary>
	public enum NodePosition { First, Last, Next }
	public enum SelectType { Default, None }
	public enum Scrollbar { ShowIfNeeded, Hide }
	public enum ScrollBounds { ScrollToFill }
	public enum CellClickAction { SelectNodeOnly }

	/// <summary>Look and behaviour settings of a tree or of one node; they keep what is set.</summary>
	public class Override
	{
		private Appearance nodeAppearance, selectedNodeAppearance, expandedNodeAppearance, activeNodeAppearance, hotTrackingNodeAppearance;

		/// <summary>Raised when the node appearance is replaced or changes.</summary>
		internal event Action Changed;

		public Appearance NodeAppearance
		{
			get { if (nodeAppearance == null) NodeAppearance = new Appearance(); return nodeAppearance; }
			set
			{
				if (nodeAppearance != null) nodeAppearance.Changed -= OnChanged;
				nodeAppearance = value;
				if (value != null) value.Changed += OnChanged;
				OnChanged();
			}
		}

		internal bool HasNodeAppearance { get { return nodeAppearance != null; } }

		private void OnChanged() { Changed?.Invoke(); }
		public Appearance SelectedNodeAppearance { get { return selectedNodeAppearance ?? (selectedNodeAppearance = new Appearance()); } set { selectedNodeAppearance = value; } }
		public Appearance ExpandedNodeAppearance { get { return expandedNodeAppearance ?? (expandedNodeAppearance = new Appearance()); } set { expandedNodeAppearance = value; } }
		public Appearance ActiveNodeAppearance { get { return activeNodeAppearance ?? (activeNodeAppearance = new Appearance()); } set { activeNodeAppearance = value; } }
		public Appearance HotTrackingNodeAppearance { get { return hotTrackingNodeAppearance ?? (hotTrackingNodeAppearance = new Appearance()); } set { hotTrackingNodeAppearance = value; } }
		/// <summary>
		/// In this stub these settings are only stored and nothing here reads them, unlike
		/// Infragistics, where they change how nodes are drawn, spaced, hot-tracked and selected.
		/// </summary>
		public UIElementBorderStyle BorderStyleNode { get; set; }
		public CellClickAction CellClickAction { get; set; }
		public int NodeSpacingAfter { get; set; }
		public int NodeSpacingBefore { get; set; }
		public DefaultableBoolean HotTracking { get; set; }
		public SelectType SelectionType { get; set; }
	}

	/// <summary>A tree node with a key; its children are <see cref="Nodes"/>.</summary>
	public class UltraTreeNode : TreeNode
	{
		private TreeNodesCollection nodes;
		private Override nodeOverride;

		public UltraTreeNode() { }
		public UltraTreeNode(string key, string text) : base(text) { Name = key; }

		public string Key { get { return Name; } set { Name = value; } }

		/// <summary>The text shown; a derived node may compute it (the view shows it as of when the node is added).</summary>
		public new virtual string Text { get { return base.Text; } set { base.Text = value; } }

		internal void ShowText()
		{
			if (base.Text != Text) base.Text = Text;
			Control?.ApplyNodeAppearance(this);
			foreach (TreeNode n in base.Nodes) (n as UltraTreeNode)?.ShowText();
		}
		public new TreeNodesCollection Nodes { get { return nodes ?? (nodes = new TreeNodesCollection(base.Nodes, this)); } }
		public new UltraTreeNode Parent { get { return base.Parent as UltraTreeNode; } }
		public UltraTree Control { get { return TreeView as UltraTree; } }
		public bool IsRootLevelNode { get { return base.Parent == null; } }
		public bool HasNodes { get { return base.Nodes.Count > 0; } }

		public Override Override
		{
			get
			{
				if (nodeOverride == null) { nodeOverride = new Override(); nodeOverride.Changed += () => Control?.ApplyNodeAppearance(this); }
				return nodeOverride;
			}
		}

		internal bool HasOverride { get { return nodeOverride != null; } }

		public bool Expanded
		{
			get { return IsExpanded; }
			set { if (value) Expand(); else Collapse(); }
		}

		/// <summary>Whether the node is among the tree's selected nodes.</summary>
		public virtual bool Selected
		{
			get { var t = Control; return t != null && t.SelectedNodes.Contains(this); }
			set
			{
				var t = Control;
				if (t == null) return;
				if (value) { if (!t.SelectedNodes.Contains(this)) { t.SelectedNodes.Add(this); } }
				else t.SelectedNodes.Remove(this);
			}
		}

		public UltraTreeNode GetSibling(NodePosition position)
		{
			TreeNodeCollection siblings = base.Parent != null ? base.Parent.Nodes : TreeView?.Nodes;
			if (siblings == null) return null;
			switch (position)
			{
				case NodePosition.First: return siblings.Count > 0 ? siblings[0] as UltraTreeNode : null;
				case NodePosition.Last: return siblings.Count > 0 ? siblings[siblings.Count - 1] as UltraTreeNode : null;
				case NodePosition.Next: return NextNode as UltraTreeNode;
				default: return PrevNode as UltraTreeNode;
			}
		}

		public bool HasSibling(NodePosition position) { return GetSibling(position) != null && GetSibling(position) != this; }

		public void BringIntoView() { EnsureVisible(); }
	}

	/// <summary>The child nodes of a tree or of a node.</summary>
	public class TreeNodesCollection : IEnumerable<UltraTreeNode>
	{
		private readonly TreeNodeCollection inner;

		internal TreeNodesCollection(TreeNodeCollection inner, UltraTreeNode parentNode) { this.inner = inner; ParentNode = parentNode; }

		public UltraTreeNode ParentNode { get; }
		public int Count { get { return inner.Count; } }
		public UltraTreeNode this[int index] { get { return (UltraTreeNode)inner[index]; } }

		public UltraTreeNode Add(UltraTreeNode node) { inner.Add(node); node.ShowText(); return node; }
		public void Insert(int index, UltraTreeNode node) { inner.Insert(index, node); node.ShowText(); }
		public void Remove(UltraTreeNode node) { inner.Remove(node); }
		public void RemoveAt(int index) { inner.RemoveAt(index); }
		public void Clear() { inner.Clear(); }

		public IEnumerator<UltraTreeNode> GetEnumerator() { foreach (TreeNode n in inner) yield return (UltraTreeNode)n; }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>The selected nodes of a tree.</summary>
	public class SelectedNodesCollection : IEnumerable<UltraTreeNode>
	{
		private readonly List<UltraTreeNode> items = new List<UltraTreeNode>();
		private readonly UltraTree owner;

		internal SelectedNodesCollection(UltraTree owner) { this.owner = owner; }

		public int Count { get { return items.Count; } }
		public UltraTreeNode this[int index] { get { return items[index]; } }

		public bool Contains(UltraTreeNode node) { return items.Contains(node); }
		public void Add(UltraTreeNode node) { owner.ChangeSelection(() => items.Add(node)); }
		public void AddRange(UltraTreeNode[] nodes, bool clearExisting) { owner.ChangeSelection(() => { if (clearExisting) items.Clear(); items.AddRange(nodes); }); }
		public void Remove(UltraTreeNode node) { owner.ChangeSelection(() => items.Remove(node)); }
		public void Clear() { owner.ChangeSelection(() => items.Clear()); }

		internal void SetRaw(IEnumerable<UltraTreeNode> nodes) { items.Clear(); items.AddRange(nodes); }

		public IEnumerator<UltraTreeNode> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(UltraTreeNode node) { TreeNode = node; }
		public UltraTreeNode TreeNode { get; }
	}

	public class SelectEventArgs : EventArgs
	{
		public SelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
		public SelectedNodesCollection NewSelections { get; }
	}

	public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
	public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

	/// <summary>A TreeView with keyed nodes, an active node and a set of selected nodes.</summary>
	public class UltraTree : TreeView, ISupportInitialize
	{
		public void BeginInit() { BeginUpdate(); }
		public void EndInit() { EndUpdate(); }

		private readonly TreeNodesCollection nodes;
		private readonly SelectedNodesCollection selectedNodes;
		private Override treeOverride = new Override();
		private UIElementBorderStyle borderStyle;
		private readonly AppearancesCollection appearances = new AppearancesCollection();
		private Appearance appearance;
		private bool changingSelection;

		public UltraTree()
		{
			nodes = new TreeNodesCollection(base.Nodes, null);
			selectedNodes = new SelectedNodesCollection(this);
			treeOverride.Changed += ApplyNodeAppearance;
			HideSelection = false;
		}

		public new event AfterNodeChangedEventHandler AfterActivate;
		public new event AfterNodeSelectEventHandler AfterSelect;
		public new event AfterNodeChangedEventHandler AfterExpand;
		public new event AfterNodeChangedEventHandler AfterCollapse;

		public new TreeNodesCollection Nodes { get { return nodes; } }
		public SelectedNodesCollection SelectedNodes { get { return selectedNodes; } }
		public Override Override
		{
			get { return treeOverride; }
			set { treeOverride.Changed -= ApplyNodeAppearance; treeOverride = value ?? new Override(); treeOverride.Changed += ApplyNodeAppearance; ApplyNodeAppearance(); }
		}

		/// <summary>Shows every node with the tree's node appearance (font, colours) and its own, where set.</summary>
		private void ApplyNodeAppearance()
		{
			Font font = treeOverride.HasNodeAppearance ? treeOverride.NodeAppearance.FontData.Apply(Font) : Font;
			ItemHeight = Math.Max(font.Height, Font.Height) + 3;
			foreach (TreeNode n in AllNodes(base.Nodes)) ApplyNodeAppearance(n as UltraTreeNode);
		}

		internal void ApplyNodeAppearance(UltraTreeNode node)
		{
			if (node == null) return;
			Appearance own = node.HasOverride && node.Override.HasNodeAppearance ? node.Override.NodeAppearance : null;
			Appearance tree = treeOverride.HasNodeAppearance ? treeOverride.NodeAppearance : null;
			Font font = Font;
			if (tree != null) font = tree.FontData.Apply(font);
			if (own != null) font = own.FontData.Apply(font);
			node.NodeFont = font == Font ? null : font;
			Color fore = own != null && !own.ForeColor.IsEmpty ? own.ForeColor : tree != null ? tree.ForeColor : Color.Empty;
			node.ForeColor = fore;
		}
		public new UIElementBorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; base.BorderStyle = value == UIElementBorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }
		public new Scrollbar Scrollable { get { return scrollable; } set { scrollable = value; base.Scrollable = value != Scrollbar.Hide; } }
		private Scrollbar scrollable;
		public AppearancesCollection Appearances { get { return appearances; } }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; value?.ApplyTo(this); } }
		/// <summary>
		/// These properties only keep their value in this stub and change nothing in the view,
		/// unlike Infragistics, where they affect scrolling, range selection and image spacing.
		/// </summary>
		public DefaultableBoolean AutoScrollHorizontal { get; set; }
		public DefaultableBoolean IncludeCollapsedDescendantsOnRangeSelection { get; set; }
		public int ImagePadding { get; set; }
		public ScrollBounds ScrollBounds { get; set; }
		public UltraTreeNode HotTrackingNode { get; private set; }

		/// <summary>The node that has the focus; setting it selects it in the TreeView.</summary>
		public UltraTreeNode ActiveNode
		{
			get { return base.SelectedNode as UltraTreeNode; }
			set { base.SelectedNode = value; }
		}

		public UltraTreeNode GetNodeByKey(string key)
		{
			TreeNode[] found = base.Nodes.Find(key, true);
			return found.Length > 0 ? found[0] as UltraTreeNode : null;
		}

		public UltraTreeNode GetNodeFromPoint(Point point) { return GetNodeAt(point) as UltraTreeNode; }

		internal void ChangeSelection(Action change)
		{
			change();
			PaintSelection();
			if (!changingSelection) AfterSelect?.Invoke(this, new SelectEventArgs(selectedNodes));
		}

		private void PaintSelection()
		{
			Color back = treeOverride.SelectedNodeAppearance.BackColor;
			foreach (TreeNode n in AllNodes(base.Nodes))
				n.BackColor = selectedNodes.Contains(n as UltraTreeNode) && n != base.SelectedNode ? (back.IsEmpty ? SystemColors.ControlLight : back) : Color.Empty;
		}

		private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection list)
		{
			foreach (TreeNode n in list) { yield return n; foreach (TreeNode c in AllNodes(n.Nodes)) yield return c; }
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			var node = e.Node as UltraTreeNode;
			AfterActivate?.Invoke(this, new NodeEventArgs(node));
			if (treeOverride.SelectionType == SelectType.None) return;
			changingSelection = true;
			try { selectedNodes.SetRaw(node == null ? new UltraTreeNode[0] : new[] { node }); PaintSelection(); }
			finally { changingSelection = false; }
			AfterSelect?.Invoke(this, new SelectEventArgs(selectedNodes));
		}

		protected override void OnAfterExpand(TreeViewEventArgs e) { base.OnAfterExpand(e); AfterExpand?.Invoke(this, new NodeEventArgs(e.Node as UltraTreeNode)); }
		protected override void OnAfterCollapse(TreeViewEventArgs e) { base.OnAfterCollapse(e); AfterCollapse?.Invoke(this, new NodeEventArgs(e.Node as UltraTreeNode)); }

		protected override void OnMouseMove(MouseEventArgs e)
		{
			HotTrackingNode = GetNodeFromPoint(e.Location);
			base.OnMouseMove(e);
		}
	}
}
