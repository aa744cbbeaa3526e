// Stands in for Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter and the Infragistics.Excel worksheet
// types it hands to its events (Infragistics WinForms). The tree only subscribes to the exporter's events and never
// asks it to export (its own data exporters write the files), so the exporter here only carries those events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;

namespace Infragistics.Excel
{
	/// <summary>
	/// This enum has no False value, unlike the Infragistics enum, which also has False.
	/// </summary>
	public enum ExcelDefaultableBoolean { Default, True }

	public class WorksheetCellFormat
	{
		public ExcelDefaultableBoolean WrapText { get; set; }
	}

	public class WorksheetCell
	{
		public object Value { get; set; }
	}

	public class WorksheetRow
	{
		private readonly Dictionary<int, WorksheetCell> cells = new Dictionary<int, WorksheetCell>();
		public IndexedList<WorksheetCell> Cells { get { return new IndexedList<WorksheetCell>(cells); } }
		public WorksheetCellFormat CellFormat { get; } = new WorksheetCellFormat();
	}

	public class WorksheetColumn
	{
		public WorksheetCellFormat CellFormat { get; } = new WorksheetCellFormat();
	}

	/// <summary>Items by index, made on first use.</summary>
	public class IndexedList<T> : IEnumerable<T> where T : new()
	{
		private readonly Dictionary<int, T> items;
		internal IndexedList(Dictionary<int, T> items) { this.items = items; }
		public T this[int index] { get { T t; if (!items.TryGetValue(index, out t)) items[index] = t = new T(); return t; } }
		public IEnumerator<T> GetEnumerator() { return items.Values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class Worksheet
	{
		private readonly Dictionary<int, WorksheetRow> rows = new Dictionary<int, WorksheetRow>();
		private readonly Dictionary<int, WorksheetColumn> columns = new Dictionary<int, WorksheetColumn>();
		public IndexedList<WorksheetRow> Rows { get { return new IndexedList<WorksheetRow>(rows); } }
		public IndexedList<WorksheetColumn> Columns { get { return new IndexedList<WorksheetColumn>(columns); } }
	}
}

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
	using Infragistics.Excel;

	public class BeginExportEventArgs : EventArgs
	{
		public UltraGridLayout Layout { get; set; }
	}

	public class CellExportedEventArgs : EventArgs
	{
		public Worksheet CurrentWorksheet { get; set; }
		public int CurrentRowIndex { get; set; }
		public int CurrentColumnIndex { get; set; }
		public UltraGridColumn GridColumn { get; set; }
		public object Value { get; set; }
	}

	public class EndExportEventArgs : EventArgs
	{
		public Worksheet CurrentWorksheet { get; set; }
	}

	/// <summary>
	/// Nothing here raises these events, unlike the Infragistics exporter, whose Export raises
	/// BeginExport, then CellExported for each cell, then EndExport.
	/// </summary>
	public class UltraGridExcelExporter : Component
	{
		public event EventHandler<BeginExportEventArgs> BeginExport;
		public event EventHandler<CellExportedEventArgs> CellExported;
		public event EventHandler<EndExportEventArgs> EndExport;
	}
}
