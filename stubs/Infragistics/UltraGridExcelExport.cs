// Stands in for Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter and the Infragistics.Excel workbook
// types it hands to its events (Infragistics WinForms). The tree only subscribes to the exporter's events; it never
// asks it to export (its own exporters write the files), so nothing here writes a workbook.
using System;
using System.ComponentModel;

namespace Infragistics.Excel
{
	public enum ExcelDefaultableBoolean { Default, True, False }
}

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
	using Infragistics.Excel;

	public class BeginExportEventArgs : EventArgs { }
	public class CellExportedEventArgs : EventArgs { }
	public class EndExportEventArgs : EventArgs { }

	public class UltraGridExcelExporter : Component
	{
		public UltraGridExcelExporter() { }
		public UltraGridExcelExporter(IContainer container) { container?.Add(this); }
	}
}
