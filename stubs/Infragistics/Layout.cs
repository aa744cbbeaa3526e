// Stands in for the layout managers of Infragistics.Win.Misc and Infragistics.Win.Layout (Infragistics WinForms):
// UltraFlowLayoutManager (lays the container's controls out in a centred row) and UltraGridBagLayoutManager
// (places each control in the cell its GridBagConstraint names).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.Layout
{
	public enum AnchorType { Center, Top, TopRight, Right, BottomRight, Bottom, BottomLeft, Left, TopLeft }
	public enum GridBagLayoutAllowSpanSizing { Cell }
	public enum DefaultableFlowLayoutAlignment { Default, Center, Far }

	/// <summary>Where a control goes in a grid-bag layout: its cell and the anchor within it.</summary>
	public class GridBagConstraint
	{
		public int OriginX { get; set; }
		public int OriginY { get; set; }
		public AnchorType Anchor { get; set; }
	}
}

namespace Infragistics.Win.Misc
{
	using Infragistics.Win.Layout;

	/// <summary>Lays the controls of its container out in one row, aligned as set.</summary>
	public class UltraFlowLayoutManager : Component, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { container?.PerformLayout(); }

		private Control container;

		public UltraFlowLayoutManager(IContainer container) { container?.Add(this); }

		public DefaultableFlowLayoutAlignment HorizontalAlignment { get; set; }
		public DefaultableFlowLayoutAlignment VerticalAlignment { get; set; }

		public Control ContainerControl
		{
			get { return container; }
			set { if (container != null) container.Layout -= OnLayout; container = value; if (value != null) value.Layout += OnLayout; }
		}

		private void OnLayout(object sender, LayoutEventArgs e)
		{
			var controls = container.Controls.Cast<Control>().Where(c => c.Visible).ToList();
			Rectangle area = container.DisplayRectangle;
			int total = controls.Sum(c => c.Width + c.Margin.Horizontal);
			// All visible controls go into one row that never wraps, unlike the Infragistics flow
			// layout manager, which moves controls that do not fit onto a new row. When centred, a
			// row wider than the area starts left of it: width 100 and total 140 give x =
			// area.Left - 20.
			int x = HorizontalAlignment == DefaultableFlowLayoutAlignment.Center ? area.Left + (area.Width - total) / 2 : HorizontalAlignment == DefaultableFlowLayoutAlignment.Far ? area.Right - total : area.Left;
			foreach (var c in controls)
			{
				int y = VerticalAlignment == DefaultableFlowLayoutAlignment.Center ? area.Top + (area.Height - c.Height) / 2 : VerticalAlignment == DefaultableFlowLayoutAlignment.Far ? area.Bottom - c.Height : area.Top;
				c.Location = new Point(x + c.Margin.Left, y);
				x += c.Width + c.Margin.Horizontal;
			}
		}
	}

	/// <summary>Places each control of its container in the grid cell its constraint names.</summary>
	public class UltraGridBagLayoutManager : Component, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { container?.PerformLayout(); }

		private readonly Dictionary<Control, GridBagConstraint> constraints = new Dictionary<Control, GridBagConstraint>();
		private Control container;

		public UltraGridBagLayoutManager(IContainer container) { container?.Add(this); }

		public Control ContainerControl
		{
			get { return container; }
			set { if (container != null) container.Layout -= OnLayout; container = value; if (value != null) value.Layout += OnLayout; }
		}

		public void SetGridBagConstraint(Control control, GridBagConstraint constraint) { constraints[control] = constraint; container?.PerformLayout(); }

		/// <summary>Columns are as wide as their widest control and rows as high as their highest; the grid is centred.</summary>
		private void OnLayout(object sender, LayoutEventArgs e)
		{
			var placed = constraints.Where(p => p.Key.Parent == container && p.Key.Visible).ToList();
			if (placed.Count == 0) return;
			// Each control keeps its own size inside its cell. Spare space is left around the
			// grid, unlike the Infragistics grid-bag manager, which can stretch controls and share
			// out space by row and column weights.
			int cols = placed.Max(p => p.Value.OriginX) + 1, rows = placed.Max(p => p.Value.OriginY) + 1;
			var widths = new int[cols];
			var heights = new int[rows];
			foreach (var p in placed)
			{
				widths[p.Value.OriginX] = Math.Max(widths[p.Value.OriginX], p.Key.Width + p.Key.Margin.Horizontal);
				heights[p.Value.OriginY] = Math.Max(heights[p.Value.OriginY], p.Key.Height + p.Key.Margin.Vertical);
			}
			Rectangle area = container.DisplayRectangle;
			int left = area.Left + Math.Max(0, (area.Width - widths.Sum()) / 2), top = area.Top + Math.Max(0, (area.Height - heights.Sum()) / 2);
			foreach (var pair in placed)
			{
				Control c = pair.Key;
				var cell = new Rectangle(left + widths.Take(pair.Value.OriginX).Sum(), top + heights.Take(pair.Value.OriginY).Sum(), widths[pair.Value.OriginX], heights[pair.Value.OriginY]);
				int x = cell.Left + (cell.Width - c.Width) / 2, y = cell.Top + (cell.Height - c.Height) / 2;
				switch (pair.Value.Anchor)
				{
					case AnchorType.Left: case AnchorType.TopLeft: case AnchorType.BottomLeft: x = cell.Left; break;
					case AnchorType.Right: case AnchorType.TopRight: case AnchorType.BottomRight: x = cell.Right - c.Width; break;
				}
				switch (pair.Value.Anchor)
				{
					case AnchorType.Top: case AnchorType.TopLeft: case AnchorType.TopRight: y = cell.Top; break;
					case AnchorType.Bottom: case AnchorType.BottomLeft: case AnchorType.BottomRight: y = cell.Bottom - c.Height; break;
				}
				c.Location = new Point(x, y);
			}
		}
	}
}
