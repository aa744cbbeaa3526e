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
	public enum GridBagLayoutAllowSpanSizing { Default, None, Cell }
	public enum DefaultableFlowLayoutAlignment { Default, Near, Center, Far }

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
	public class UltraFlowLayoutManager : Component
	{
		private Control container;

		public UltraFlowLayoutManager() { }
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
	public class UltraGridBagLayoutManager : Component
	{
		private readonly Dictionary<Control, GridBagConstraint> constraints = new Dictionary<Control, GridBagConstraint>();
		private Control container;

		public UltraGridBagLayoutManager() { }
		public UltraGridBagLayoutManager(IContainer container) { container?.Add(this); }

		public Control ContainerControl
		{
			get { return container; }
			set { if (container != null) container.Layout -= OnLayout; container = value; if (value != null) value.Layout += OnLayout; }
		}

		public void SetGridBagConstraint(Control control, GridBagConstraint constraint) { constraints[control] = constraint; container?.PerformLayout(); }

		private void OnLayout(object sender, LayoutEventArgs e)
		{
			if (constraints.Count == 0) return;
			int cols = constraints.Values.Max(c => c.OriginX) + 1, rows = constraints.Values.Max(c => c.OriginY) + 1;
			Rectangle area = container.DisplayRectangle;
			int cw = area.Width / cols, rh = area.Height / rows;
			foreach (var pair in constraints)
			{
				Control c = pair.Key;
				if (c.Parent != container) continue;
				var cell = new Rectangle(area.Left + pair.Value.OriginX * cw, area.Top + pair.Value.OriginY * rh, cw, rh);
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
