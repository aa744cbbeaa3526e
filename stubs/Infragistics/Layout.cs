// Stands in for the layout managers of Infragistics.Win.Misc and Infragistics.Win.Layout (Infragistics WinForms):
// UltraFlowLayoutManager and UltraGridBagLayoutManager with GridBagConstraint.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Layout
{
	public enum AnchorType { Center, Top, TopRight, Right, BottomRight, Bottom, BottomLeft, Left, TopLeft }
	public enum GridBagLayoutAllowSpanSizing { Default, None, Cell }
	public enum DefaultableFlowLayoutAlignment { Default, Near, Center, Far }

	public class GridBagConstraint
	{
	}
}

namespace Infragistics.Win.Misc
{
	using Infragistics.Win.Layout;

	public class UltraFlowLayoutManager : Component
	{
		public UltraFlowLayoutManager() { }
		public UltraFlowLayoutManager(IContainer container) { container?.Add(this); }
	}

	public class UltraGridBagLayoutManager : Component
	{
		public UltraGridBagLayoutManager() { }
		public UltraGridBagLayoutManager(IContainer container) { container?.Add(this); }
	}
}
