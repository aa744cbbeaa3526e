// Stands in for Infragistics.Win.UltraWinListView (Infragistics WinForms): UltraListView and its items, as a
// WinForms ListView in details view with check boxes.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinListView
{
	public enum UltraListViewStyle { Details, List, Icons, Tiles, Thumbnails }
	public enum ColumnAutoSizeMode { None, Header, AllItems, VisibleItems, FillWorkingArea }
	public enum CheckBoxStyle { None, CheckBox, RadioButton }
	public enum AutoFitColumns { None, ResizeAllColumns, ExtendLastColumn }

	public class UltraListViewItem
	{
	}

	public class ItemCheckStateChangedEventArgs : EventArgs { }

	public class UltraListView : ListView
	{
	}
}
