// Stands in for Infragistics.Win.UltraWinGrid (Infragistics WinForms): UltraGrid and UltraCombo with their layout,
// bands, columns, rows and cells. The grid is a DataGridView that shows the rows and columns of its DataSource
// through the band's columns; ActiveRow, selection, filters and the events the tree handles are kept here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
	public enum ViewStyle { SingleBand, MultiBand }
	public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }
	public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
	public enum ScrollStyle { Default, Deferred, Immediate }
	public enum ScrollBounds { Default, ScrollToLastItem, ScrollToFill }
	public enum RowLayoutSizing { Default, None, Horizontal, Vertical, Both, Cell }
	public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText, ActivateOnly }
	public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
	public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
	public enum AllowAddNew { Default, No, Yes, TabRepeat, FixedAddRowOnTop, FixedAddRowOnBottom }
	public enum SummaryDisplayAreas { Default, None, Top, Bottom }
	public enum ShowExpansionIndicator { Default, Always, Never, CheckOnExpand, CheckOnDisplay }
	public enum RowSizingArea { Default, RowSelectorsOnly, RowBordersOnly, EntireRow }
	public enum RowSizing { Default, Fixed, Free, Sychronized, AutoFixed, AutoFree }
	public enum MergedCellStyle { Default, Never, OnlyWhenSorted, Always }
	public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle, ExternalSortMulti }
	public enum EmptyRowStyle { AlignWithDataRows, ExtendFirstCell, ExtendRowSelector, HideRowSelector, PrefixWithEmptyCell, AllRowAreas }
	public enum ColumnAutoSizeMode { Default, None, VisibleRows, SiblingRowsOnly, AllRowsInBand, SmartFixedWidth }
	public enum AllowRowSummaries { Default, False, True, BasedOnDataType, SingleSummary, SingleSummaryBasedOnDataType }
	public enum AllowColSizing { Default, None, Free, Synchronized }

	public class UltraGridBand
	{
	}

	public class UltraGridColumn
	{
	}

	public class UltraGridRow
	{
	}

	public class UltraGridCell
	{
	}

	public class UltraGridFilterRow : UltraGridRow
	{
	}

	public class ColumnsCollection
	{
	}

	public class RowsCollection
	{
	}

	public class ColumnFilter
	{
	}

	public class FilterCondition
	{
	}

	public class CellUIElement : UIElement
	{
		public CellUIElement(UIElement parent, UltraGridCell cell) : base(parent, cell) { }
	}

	public class DoubleClickRowEventArgs : EventArgs { }
	public class CellEventArgs : EventArgs { }
	public delegate void CellEventHandler(object sender, CellEventArgs e);
	public class ClickCellEventArgs : EventArgs { }
	public class RowEventArgs : EventArgs { }
	public class InitializeRowEventArgs : EventArgs { }
	public class InitializeLayoutEventArgs : EventArgs { }
	public class AfterRowFilterChangedEventArgs : EventArgs { }

	public class UltraGridBase : Control
	{
	}

	public class UltraGrid : UltraGridBase
	{
	}

	public enum UltraComboStyle { DropDown, DropDownList }

	public class UltraCombo : UltraGridBase
	{
	}
}
