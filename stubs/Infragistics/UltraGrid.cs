// Stands in for Infragistics.Win.UltraWinGrid (Infragistics WinForms): UltraGrid and UltraCombo with their display
// layout, bands, columns, rows, cells (with their drop-down lists and editor drop-downs) and column filters. The grid binds its DataSource (a list, an IListSource such as
// a DataTable, or an ITypedList) to the columns of band 0 by key, keeps its rows, ActiveRow, selection and filters,
// shows them in a DataGridView (with the layout's caption above them) and raises the grid events the tree handles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
	public enum ViewStyle { SingleBand }
	public enum ViewStyleBand { Vertical, OutlookGroupBy }
	public enum SelectType { Default, None, Single, Extended }
	public enum ScrollStyle { Default, Immediate }
	public enum ScrollBounds { Default, ScrollToFill }
	public enum RowLayoutSizing { Default, Cell }
	public enum CellClickAction { Default, Edit, RowSelect, CellSelect }
	public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
	public enum AllowColMoving { Default, NotAllowed, WithinBand }
	public enum AllowAddNew { Default, Yes }
	public enum SummaryDisplayAreas { Default, None }
	public enum ShowExpansionIndicator { Default, Never }
	public enum RowSizingArea { Default, EntireRow }
	public enum RowSizing { Default, AutoFree }
	public enum MergedCellStyle { Default, Always }
	public enum HeaderClickAction { Default, SortMulti }
	public enum EmptyRowStyle { AlignWithDataRows, AllRowAreas }
	public enum ColumnAutoSizeMode { Default, SmartFixedWidth }
	public enum AllowRowSummaries { Default, False }
	public enum AllowColSizing { Default, Free }
	public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }
	public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
	public enum ColumnStyle { Default, Edit, CheckBox, DropDownList }
	public enum UltraGridAction { CommitRow, CommitRowAndStay }
	public enum RefreshRow { FireInitializeRow, RefreshDisplay }
	public enum RowFilterMode { Default, AllRowsInBand }
	public enum RowFilterAction { Default, HideFilteredOutRows }
	public enum FilterUIType { Default, FilterRow }
	public enum FilterLogicalOperator { And }
	public enum LabelPosition { Default, None }
	internal enum FilterComparisionOperator { Contains }

	/// <summary>Look and behaviour settings of the grid or of one band; they keep what is set.</summary>
	public class UltraGridOverride
	{
		/// <summary>
		/// Of these settings the grid in this stub reads only RowSelectors, SelectTypeRow,
		/// AllowRowFiltering and AllowUpdate from the layout's Override, and only AllowRowFiltering
		/// from a band's Override. The rest are only stored, whereas Infragistics applies them to
		/// the grid's look and behaviour.
		/// </summary>
		public DefaultableBoolean RowSelectors { get; set; }
		public SelectType SelectTypeRow { get; set; }
		public CellClickAction CellClickAction { get; set; }
		public DefaultableBoolean AllowRowFiltering { get; set; }
		public RowFilterMode RowFilterMode { get; set; }
		public RowFilterAction RowFilterAction { get; set; }
		public FilterUIType FilterUIType { get; set; }
		public AllowAddNew AllowAddNew { get; set; }
		public DefaultableBoolean AllowDelete { get; set; }
		public DefaultableBoolean AllowUpdate { get; set; }
		public AllowColMoving AllowColMoving { get; set; }
		public AllowColSizing AllowColSizing { get; set; }
		public AllowRowSummaries AllowRowSummaries { get; set; }
		public RowLayoutSizing AllowRowLayoutCellSizing { get; set; }
		public RowLayoutSizing AllowRowLayoutLabelSizing { get; set; }
		public Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing AllowRowLayoutCellSpanSizing { get; set; }
		public Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing AllowRowLayoutLabelSpanSizing { get; set; }
		public UIElementBorderStyle BorderStyleCell { get; set; }
		public UIElementBorderStyle BorderStyleRow { get; set; }
		public int CellPadding { get; set; }
		public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
		public ShowExpansionIndicator ExpansionIndicator { get; set; }
		public HeaderClickAction HeaderClickAction { get; set; }
		public HeaderStyle HeaderStyle { get; set; }
		public MergedCellStyle MergedCellStyle { get; set; }
		public RowSizing RowSizing { get; set; }
		public RowSizingArea RowSizingArea { get; set; }
		public SummaryDisplayAreas SummaryDisplayArea { get; set; }
		public Appearance ActiveCellAppearance { get; set; }
		public Appearance ActiveRowAppearance { get; set; }
		public Appearance CardAreaAppearance { get; set; }
		public Appearance CellAppearance { get; set; }
		public Appearance GroupByRowAppearance { get; set; }
		public Appearance HeaderAppearance { get; set; }
		public Appearance RowAppearance { get; set; }
		public Appearance RowSelectorAppearance { get; set; }
		public Appearance TemplateAddRowAppearance { get; set; }
	}

	public class GroupByBox
	{
		public bool Hidden { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public Appearance Appearance { get; set; }
		public Appearance BandLabelAppearance { get; set; }
		public Appearance PromptAppearance { get; set; }
	}

	public class EmptyRowSettings
	{
		public EmptyRowStyle Style { get; set; }
	}

	/// <summary>The layout of a grid: its bands, overrides and value lists.</summary>
	public class UltraGridLayout
	{
		private readonly BandsCollection bands;
		private Appearance captionAppearance, appearance;

		internal UltraGridLayout(UltraGridBase grid) { Grid = grid; bands = new BandsCollection(this); }

		public UltraGridBase Grid { get; }
		public BandsCollection Bands { get { if (bands.Count == 0) bands.Add(new UltraGridBand("Band 0", -1)); return bands; } }
		public BandsCollection BandsSerializer { get { return bands; } }
		public UltraGridOverride Override { get; } = new UltraGridOverride();
		/// <summary>
		/// GroupByBox, EmptyRowSettings and the view style, border, scroll and scroll-region
		/// settings of this layout are only stored. The stub always shows one flat band with no
		/// group-by area, whatever they hold, unlike Infragistics.
		/// </summary>
		public GroupByBox GroupByBox { get; } = new GroupByBox();
		public EmptyRowSettings EmptyRowSettings { get; } = new EmptyRowSettings();
		public ValueListsCollection ValueLists { get; } = new ValueListsCollection();
		public Appearance CaptionAppearance { get { return captionAppearance ?? (captionAppearance = new Appearance()); } set { captionAppearance = value; } }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
		private DefaultableBoolean captionVisible;
		/// <summary>True shows the grid's text above its rows.</summary>
		public DefaultableBoolean CaptionVisible { get { return captionVisible; } set { captionVisible = value; Grid.RefreshCaption(); } }
		public AutoFitStyle AutoFitStyle { get; set; }
		public ViewStyle ViewStyle { get; set; }
		public ViewStyleBand ViewStyleBand { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public ScrollStyle ScrollStyle { get; set; }
		public ScrollBounds ScrollBounds { get; set; }
		public int MaxColScrollRegions { get; set; }
		public int MaxRowScrollRegions { get; set; }

		/// <summary>The element of the grid's surface; ElementFromPoint gives the cell under a point.</summary>
		public GridUIElement UIElement { get { return new GridUIElement(Grid); } }
	}

	/// <summary>The grid's main element: finds the cell element under a point.</summary>
	public class GridUIElement : UIElement
	{
		private readonly UltraGridBase grid;

		internal GridUIElement(UltraGridBase grid) : base(null, grid) { this.grid = grid; }

		public UIElement ElementFromPoint(Point point)
		{
			UltraGridColumn header = grid.HeaderColumnFromPoint(point);
			if (header != null) return new HeaderUIElement(this, header);
			UltraGridCell cell = grid.CellFromPoint(point);
			return cell == null ? (UIElement)this : new CellUIElement(this, cell);
		}
	}

	public class ValueListsCollection : IEnumerable
	{
		private readonly List<ValueList> items = new List<ValueList>();
		public ValueList Add(string key) { var v = new ValueList(key); items.Add(v); return v; }
		public ValueList this[string key] { get { return items.First(v => v.Key == key); } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public class BandsCollection : IEnumerable
	{
		private readonly List<UltraGridBand> items = new List<UltraGridBand>();
		private readonly UltraGridLayout layout;

		internal BandsCollection(UltraGridLayout layout) { this.layout = layout; }

		public int Count { get { return items.Count; } }
		public UltraGridBand this[int index] { get { return items[index]; } }
		public void Add(UltraGridBand band) { band.Layout = layout; items.Add(band); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public class BandHeader
	{
		private readonly UltraGridBand band;
		private int height;

		internal BandHeader(UltraGridBand band) { this.band = band; }

		/// <summary>The height of the band's column header row as shown (while the grid shows one), else the height set.</summary>
		public int Height
		{
			get { var grid = band.Layout?.Grid; return grid != null && band.ColHeadersVisible && grid.GridView.ColumnHeadersVisible ? grid.GridView.ColumnHeadersHeight : height; }
			set { height = value; }
		}
	}

	/// <summary>A band: the columns of one level of the data source.</summary>
	public class UltraGridBand
	{
		private readonly ColumnsCollection columns;

		/// <summary>
		/// The key and parentIndex are ignored in this stub, so the band keeps no key and no parent
		/// band, unlike Infragistics bands, which expose both.
		/// </summary>
		public UltraGridBand(string key, int parentIndex) { columns = new ColumnsCollection(this); ColumnFilters = new ColumnFiltersCollection(this); Header = new BandHeader(this); }

		public ColumnsCollection Columns { get { return columns; } }
		public ColumnFiltersCollection ColumnFilters { get; }
		public UltraGridOverride Override { get; } = new UltraGridOverride();
		public BandHeader Header { get; }
		public bool ColHeadersVisible { get { return colHeadersVisible; } set { colHeadersVisible = value; Layout?.Grid?.RefreshView(); } }
		private bool colHeadersVisible = true;
		internal UltraGridLayout Layout { get; set; }
	}

	public class ColumnHeader
	{
		internal UltraGridColumn Column;
		private Appearance appearance;

		public string Caption { get { return caption ?? Column?.Property?.DisplayName ?? Column?.Key; } set { caption = value; Column?.Changed(); } }
		private string caption;
		public string ToolTipText { get; set; }
		public int VisiblePosition { get; set; }
		public bool Selected { get; set; }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
	}

	public class RowLayoutColumnInfo
	{
		public int OriginX { get; set; }
		public int OriginY { get; set; }
		public int SpanX { get; set; }
		public int SpanY { get; set; }
		public LabelPosition LabelPosition { get; set; }
	}

	/// <summary>A column of a band: bound to a property of the data source's items, or unbound.</summary>
	public class UltraGridColumn
	{
		private bool hidden;
		private int width = 100;
		private Appearance cellAppearance;

		public UltraGridColumn(string key) { Key = key; Header = new ColumnHeader { Column = this }; }

		public string Key { get; }
		public ColumnHeader Header { get; }
		public RowLayoutColumnInfo RowLayoutColumnInfo { get; } = new RowLayoutColumnInfo();
		public UltraGridBand Band { get; internal set; }
		public Type DataType { get { return dataType ?? Property?.PropertyType ?? typeof(string); } set { dataType = value; } }
		private Type dataType;
		public bool IsBound { get { return Property != null; } }
		public bool Hidden { get { return hidden; } set { hidden = value; Changed(); } }
		public int Width { get { return width; } set { width = value; Changed(); } }
		public string Format { get { return format; } set { format = value; Changed(); } }
		private string format;
		public ColumnStyle Style { get; set; }
		public CellClickAction CellClickAction { get; set; }
		public Activation CellActivation { get; set; }
		public DefaultableBoolean CellMultiLine { get; set; }
		public DefaultableBoolean AllowGroupBy { get; set; }
		public ValueList ValueList { get; set; }
		public object DefaultCellValue { get; set; }
		public bool HasCellAppearance { get { return cellAppearance != null; } }
		public Appearance CellAppearance { get { return cellAppearance ?? (cellAppearance = new Appearance()); } set { cellAppearance = value; } }

		internal PropertyDescriptor Property { get; set; }

		internal void Changed() { Band?.Layout?.Grid?.RefreshView(); }

		/// <summary>The width that fits the header and the cell texts of the rows.</summary>
		public int CalculateAutoResizeWidth(PerformAutoSizeType type, bool includeHeader)
		{
			var grid = Band?.Layout?.Grid;
			Font font = grid?.Font ?? Control.DefaultFont;
			int w = includeHeader ? TextRenderer.MeasureText(Header.Caption ?? string.Empty, font).Width : 0;
			// Any type but None measures every row, hidden and filtered-out rows included, and
			// adds a fixed 8-pixel margin. In Infragistics, VisibleRows measures only the rows
			// that are shown.
			if (grid != null && type != PerformAutoSizeType.None)
				foreach (UltraGridRow r in grid.Rows)
					w = Math.Max(w, TextRenderer.MeasureText(r.Cells[this].Text, font).Width);
			return w + 8;
		}

		public void PerformAutoResize(PerformAutoSizeType type, bool includeHeader) { Width = CalculateAutoResizeWidth(type, includeHeader); }
	}

	public class ColumnsCollection : IEnumerable<UltraGridColumn>
	{
		private readonly List<UltraGridColumn> items = new List<UltraGridColumn>();
		private readonly UltraGridBand band;

		internal ColumnsCollection(UltraGridBand band) { this.band = band; }

		public int Count { get { return items.Count; } }
		public UltraGridColumn this[int index] { get { return items[index]; } }
		public UltraGridColumn this[string key] { get { var c = items.FirstOrDefault(x => x.Key == key); if (c == null) throw new KeyNotFoundException(key); return c; } }

		public bool Exists(string key) { return items.Any(x => x.Key == key); }
		public int IndexOf(string key) { return items.FindIndex(x => x.Key == key); }

		public UltraGridColumn Add(string key) { return Add(key, null); }

		public UltraGridColumn Add(string key, string caption)
		{
			var c = new UltraGridColumn(key) { Band = band };
			if (caption != null) c.Header.Caption = caption;
			c.Header.VisiblePosition = items.Count;
			items.Add(c);
			band.Layout?.Grid?.ColumnsChanged();
			return c;
		}

		public void AddRange(object[] columns) { foreach (UltraGridColumn c in columns) { c.Band = band; items.Add(c); } }
		public void CopyTo(UltraGridColumn[] array, int index) { items.CopyTo(array, index); }

		public IEnumerator<UltraGridColumn> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>One condition of a column filter.</summary>
	public class FilterCondition
	{
		/// <summary>
		/// This stub has only the Contains operator, and conditions can be made only inside the
		/// stub. Infragistics offers many comparison operators and public constructors for its
		/// conditions.
		/// </summary>
		internal FilterCondition(FilterComparisionOperator comparisionOperator, object compareValue) { ComparisionOperator = comparisionOperator; CompareValue = compareValue; }

		internal FilterComparisionOperator ComparisionOperator { get; }
		internal object CompareValue { get; }

		public override string ToString() { return ComparisionOperator + " '" + CompareValue + "'"; }

		/// <summary>Whether the text of <paramref name="value"/> contains the compare value (the only condition the filter row makes).</summary>
		internal bool Matches(object value)
		{
			string a = Convert.ToString(value) ?? string.Empty, b = Convert.ToString(CompareValue) ?? string.Empty;
			return a.IndexOf(b, StringComparison.CurrentCultureIgnoreCase) >= 0;
		}
	}

	public class FilterConditionsCollection : IEnumerable<FilterCondition>
	{
		private readonly List<FilterCondition> items = new List<FilterCondition>();
		private readonly ColumnFilter filter;

		internal FilterConditionsCollection(ColumnFilter filter) { this.filter = filter; }

		public int Count { get { return items.Count; } }
		public FilterCondition this[int index] { get { return items[index]; } }
		internal void Clear() { items.Clear(); filter.Changed(); }
		internal void SetSilently(FilterCondition only) { items.Clear(); if (only != null) items.Add(only); }
		public IEnumerator<FilterCondition> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>The filter on one column: a row passes when its cell meets the conditions.</summary>
	public class ColumnFilter
	{
		internal readonly ColumnFiltersCollection Owner;

		internal ColumnFilter(ColumnFiltersCollection owner, UltraGridColumn column) { Owner = owner; Column = column; FilterConditions = new FilterConditionsCollection(this); }
		/// <summary>
		/// The logical operator is ignored and a filter made this way has no owner, so changes to
		/// it reach no grid. Passes always joins the conditions with And.
		/// </summary>
		public ColumnFilter(UltraGridColumn column, FilterLogicalOperator logicalOperator) : this(null, column) { }

		public UltraGridColumn Column { get; }
		public string Key { get { return Column.Key; } }
		public FilterConditionsCollection FilterConditions { get; }

		internal bool Passes(UltraGridRow row)
		{
			if (FilterConditions.Count == 0) return true;
			object v = row.Cells[Column].Value;
			return FilterConditions.All(c => c.Matches(v));
		}

		internal void Changed() { Owner?.Band.Layout?.Grid?.FiltersChanged(Column, this); }

		/// <summary>Replaces the conditions by one "contains <paramref name="text"/>" condition (none for empty text), with one change.</summary>
		internal void SetContains(string text)
		{
			FilterConditions.SetSilently(string.IsNullOrEmpty(text) ? null : new FilterCondition(FilterComparisionOperator.Contains, text));
			Changed();
		}
	}

	public class ColumnFiltersCollection : IEnumerable<ColumnFilter>
	{
		private readonly Dictionary<UltraGridColumn, ColumnFilter> items = new Dictionary<UltraGridColumn, ColumnFilter>();
		internal readonly UltraGridBand Band;

		internal ColumnFiltersCollection(UltraGridBand band) { Band = band; }

		public ColumnFilter this[UltraGridColumn column] { get { ColumnFilter f; if (!items.TryGetValue(column, out f)) items[column] = f = new ColumnFilter(this, column); return f; } }
		public void ClearAllFilters() { foreach (var f in items.Values) f.FilterConditions.Clear(); }
		public IEnumerator<ColumnFilter> GetEnumerator() { return items.Values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>A cell: the value of a row in a column.</summary>
	public class UltraGridCell
	{
		private object unboundValue;
		private Appearance appearance;

		internal UltraGridCell(UltraGridRow row, UltraGridColumn column) { Row = row; Column = column; }

		public UltraGridRow Row { get; }
		public UltraGridColumn Column { get; }
		public bool Selected { get; set; }
		/// <summary>Whether the cell may be edited; takes effect in the view at once.</summary>
		public Activation Activation { get { return activation; } set { activation = value; Row.Grid?.CellValueSet(this); } }
		private Activation activation;
		public bool IsFilterRowCell { get { return Row is UltraGridFilterRow; } }
		public bool HasAppearance { get { return appearance != null; } }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
		/// <summary>The cell's own choice list (else the column's); the cell shows it as a drop-down.</summary>
		public ValueList ValueList { get; set; }
		/// <summary>The editor whose drop-down button the cell shows (an UltraTextEditor with a DropDownEditorButton).</summary>
		public Component EditorComponent { get; set; }
		internal ValueList ValueListResolved { get { return ValueList ?? Column.ValueList; } }

		public object Value
		{
			get
			{
				if (Column.Property != null && Row.ListObject != null) return Column.Property.GetValue(Row.ListObject);
				return unboundValue ?? Column.DefaultCellValue;
			}
			set
			{
				if (Column.Property != null && Row.ListObject != null && !Column.Property.IsReadOnly) Column.Property.SetValue(Row.ListObject, value);
				else unboundValue = value;
				Row.Grid?.CellValueSet(this);
			}
		}

		/// <summary>The value as shown: through the column's value list and format.</summary>
		public string Text
		{
			get
			{
				object v = Value;
				if (v == null || v == DBNull.Value) return string.Empty;
				string listText = ValueListResolved?.GetText(v);
				if (listText != null) return listText;
				if (!string.IsNullOrEmpty(Column.Format) && v is IFormattable) return ((IFormattable)v).ToString(Column.Format, null);
				return v.ToString();
			}
		}

		/// <summary>
		/// storeInUndo is ignored because this stub keeps no undo history, unlike the Infragistics
		/// grid.
		/// </summary>
		public void SetValue(object value, bool storeInUndo) { Value = value; }

		/// <summary>Makes this the grid's active cell (and its row the active row).</summary>
		public void Activate() { var g = Row.Grid; if (g == null) return; g.ActiveRow = Row; g.ActiveCell = this; }

		/// <summary>Shows the cell's current value.</summary>
		public void Refresh() { Row.Grid?.CellValueSet(this); }
	}

	public class CellsCollection : IEnumerable<UltraGridCell>
	{
		private readonly UltraGridRow row;
		private readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();

		internal CellsCollection(UltraGridRow row) { this.row = row; }

		private IEnumerable<UltraGridColumn> Columns { get { return row.Band != null ? (IEnumerable<UltraGridColumn>)row.Band.Columns : new UltraGridColumn[0]; } }

		public UltraGridCell this[UltraGridColumn column] { get { UltraGridCell c; if (!cells.TryGetValue(column, out c)) cells[column] = c = new UltraGridCell(row, column); return c; } }
		public UltraGridCell this[string key] { get { return this[row.Band.Columns[key]]; } }
		public UltraGridCell this[int index] { get { return this[row.Band.Columns[index]]; } }
		public bool Exists(string key) { return row.Band != null && row.Band.Columns.Exists(key); }

		public IEnumerator<UltraGridCell> GetEnumerator() { foreach (var c in Columns.ToArray()) yield return this[c]; }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>A row: one item of the data source.</summary>
	public class UltraGridRow
	{
		private Appearance cellAppearance;

		internal UltraGridRow(UltraGridBase grid, UltraGridBand band, object listObject, int index)
		{
			Grid = grid; Band = band; ListObject = listObject; Index = index; Cells = new CellsCollection(this);
		}

		internal UltraGridBase Grid { get; }
		public UltraGridBand Band { get; }
		public object ListObject { get; }
		public int Index { get; internal set; }
		public CellsCollection Cells { get; }
		public bool IsDataRow { get { return !(this is UltraGridFilterRow); } }
		public bool Hidden { get; set; }
		internal bool IsFilteredOut { get; set; }
		/// <summary>
		/// Setting Selected only changes Grid.Selected.Rows. The view in this stub highlights just
		/// the active row, whereas Infragistics highlights each selected row.
		/// </summary>
		public bool Selected { get { return Grid != null && Grid.Selected.Rows.Contains(this); } set { if (Grid == null) return; if (value) Grid.Selected.Rows.Add(this); else Grid.Selected.Rows.Remove(this); } }
		public bool HasCellAppearance { get { return cellAppearance != null; } }
		public Appearance CellAppearance { get { return cellAppearance ?? (cellAppearance = new Appearance()); } set { cellAppearance = value; } }

		public void Activate() { if (Grid != null) Grid.ActiveRow = this; }

		/// <summary>The height of the row as shown.</summary>
		public int Height { get { return Grid != null ? Grid.RowHeight(this) : 0; } }
	}

	/// <summary>
	/// The grid in this stub never creates a filter row, because its filter row is a strip of text
	/// boxes. Cells of Rows therefore never report IsFilterRowCell, and typing a filter raises
	/// AfterRowFilterChanged but no CellChange, unlike Infragistics, whose filter row cells raise
	/// cell events.
	/// </summary>
	public class UltraGridFilterRow : UltraGridRow
	{
		internal UltraGridFilterRow(UltraGridBase grid, UltraGridBand band) : base(grid, band, null, -1) { }
	}

	public class RowsCollection : IEnumerable<UltraGridRow>
	{
		internal readonly List<UltraGridRow> Items = new List<UltraGridRow>();

		public int Count { get { return Items.Count; } }
		public UltraGridRow this[int index] { get { return Items[index]; } }
		public int FilteredInRowCount { get { return Items.Count(r => !r.IsFilteredOut); } }
		public int VisibleRowCount { get { return Items.Count(r => !r.IsFilteredOut && !r.Hidden); } }

		public UltraGridRow[] GetFilteredInNonGroupByRows() { return Items.Where(r => !r.IsFilteredOut).ToArray(); }
		public UltraGridRow[] GetAllNonGroupByRows() { return Items.ToArray(); }

		/// <summary>Re-reads the rows' values into the view (and raises InitializeRow when asked).</summary>
		public void Refresh(RefreshRow action) { Grid?.RefreshRows(action); }

		internal UltraGridBase Grid;

		public IEnumerator<UltraGridRow> GetEnumerator() { return Items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class SelectedRowsCollection : IEnumerable<UltraGridRow>
	{
		private readonly List<UltraGridRow> items = new List<UltraGridRow>();
		public bool Contains(UltraGridRow row) { return items.Contains(row); }
		public void Add(UltraGridRow row) { if (!items.Contains(row)) items.Add(row); }
		public void Remove(UltraGridRow row) { items.Remove(row); }
		public void Clear() { items.Clear(); }
		public IEnumerator<UltraGridRow> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class Selected
	{
		public SelectedRowsCollection Rows { get; } = new SelectedRowsCollection();
	}

	public class CellUIElement : UIElement
	{
		public CellUIElement(UIElement parent, UltraGridCell cell) : base(parent, cell) { Cell = cell; }
		public UltraGridCell Cell { get; }
		public UltraGridColumn Column { get { return Cell?.Column; } }
	}

	/// <summary>A column header; its context is the column.</summary>
	public class HeaderUIElement : UIElement { public HeaderUIElement(UIElement parent, UltraGridColumn column) : base(parent, column) { } }

	public class CellEventArgs : EventArgs { public CellEventArgs(UltraGridCell cell) { Cell = cell; } public UltraGridCell Cell { get; } }
	public delegate void CellEventHandler(object sender, CellEventArgs e);
	public class ClickCellEventArgs : EventArgs { public ClickCellEventArgs(UltraGridCell cell) { Cell = cell; } public UltraGridCell Cell { get; } }
	public class RowEventArgs : EventArgs { public RowEventArgs(UltraGridRow row) { Row = row; } public UltraGridRow Row { get; } }
	public class DoubleClickRowEventArgs : EventArgs { public DoubleClickRowEventArgs(UltraGridRow row) { Row = row; } public UltraGridRow Row { get; } }
	public class InitializeRowEventArgs : EventArgs { public InitializeRowEventArgs(UltraGridRow row) { Row = row; } public UltraGridRow Row { get; } }
	public class InitializeLayoutEventArgs : EventArgs { public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; } public UltraGridLayout Layout { get; } }
	public class AfterRowFilterChangedEventArgs : EventArgs { public AfterRowFilterChangedEventArgs(UltraGridColumn column, ColumnFilter newColumnFilter) { Column = column; NewColumnFilter = newColumnFilter; } public UltraGridColumn Column { get; } public ColumnFilter NewColumnFilter { get; } }

	/// <summary>The grid: binds a data source to band 0 and shows its rows in a DataGridView.</summary>
	public class UltraGridBase : Control, ISupportInitialize
	{
		private readonly UltraGridLayout layout;
		private readonly RowsCollection rows = new RowsCollection();
		private readonly DataGridView view;
		internal DataGridView GridView { get { return view; } }
		private object dataSource;
		private UltraGridRow activeRow;
		private bool filling, initializing;
		private UltraGridCell hoverCell;

		public UltraGridBase()
		{
			layout = new UltraGridLayout(this);
			rows.Grid = this;
			view = new DataGridView
			{
				Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoGenerateColumns = false, BackgroundColor = SystemColors.Window,
				BorderStyle = BorderStyle.None,
			};
			// Only the user's moves (in the focused view) activate rows; the view makes its first cell current by itself when shown.
			view.CurrentCellChanged += (s, e) => { if (!filling && view.Focused) ActivateFromView(); };
			view.CellClick += (s, e) => { var c = CellAt(e.RowIndex, e.ColumnIndex); if (c != null) OnClickCell(new ClickCellEventArgs(c)); };
			view.CellMouseClick += OnViewCellMouseClick;
			// A click on a check box changes the cell (Mono's view reports no dirty state for it).
			view.CellContentClick += (s, e) => { var c = CellAt(e.RowIndex, e.ColumnIndex); if (c != null && c.Column.Style == ColumnStyle.CheckBox && Editable(c)) CellChange?.Invoke(this, new CellEventArgs(c)); };
			view.CellPainting += OnViewCellPainting;
			view.CellDoubleClick += (s, e) => { var r = RowAt(e.RowIndex); if (r != null) DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(r)); };
			view.CellValueChanged += OnViewCellValueChanged;
			view.CurrentCellDirtyStateChanged += (s, e) => { var c = CellAt(view.CurrentCell?.RowIndex ?? -1, view.CurrentCell?.ColumnIndex ?? -1); if (c != null) CellChange?.Invoke(this, new CellEventArgs(c)); };
			view.CellMouseEnter += (s, e) => { hoverCell = CellAt(e.RowIndex, e.ColumnIndex); if (hoverCell != null) MouseEnterElement?.Invoke(this, new UIElementEventArgs(new CellUIElement(layout.UIElement, hoverCell))); };
			view.CellMouseLeave += (s, e) => { if (hoverCell != null) MouseLeaveElement?.Invoke(this, new UIElementEventArgs(new CellUIElement(layout.UIElement, hoverCell))); hoverCell = null; };
			view.MouseDown += (s, e) => OnMouseDown(e);
			view.MouseUp += (s, e) => OnMouseUp(e);
			view.MouseMove += (s, e) => OnMouseMove(e);
			view.KeyDown += (s, e) => OnKeyDown(e);
			view.KeyUp += (s, e) => OnKeyUp(e);
			view.VisibleChanged += (s, e) => { if (view.Visible && view.IsHandleCreated) SelectInView(activeRow); };
			// Focus from the keyboard puts the view's current cell on the active row (a click sets it itself).
			view.Enter += (s, e) => { if (Control.MouseButtons == MouseButtons.None) MoveCurrentCellToActiveRow(); OnEnter(e); };
			Controls.Add(view);
			Controls.Add(filterPanel);
			Controls.Add(captionBar);
			captionBar.Paint += OnCaptionPaint;
			view.BringToFront();
			view.ColumnWidthChanged += (s, e) => PlaceFilterBoxes();
			view.Scroll += (s, e) => PlaceFilterBoxes();
			view.SizeChanged += (s, e) => PlaceFilterBoxes();
		}

		public event EventHandler AfterRowActivate;
		public event EventHandler<RowEventArgs> BeforeRowActivate;
		public event CellEventHandler CellChange;
		public event CellEventHandler AfterCellUpdate;
		public event EventHandler<DoubleClickRowEventArgs> DoubleClickRow;
		public event EventHandler<AfterRowFilterChangedEventArgs> AfterRowFilterChanged;
		public event EventHandler<UIElementEventArgs> MouseEnterElement;
		public event EventHandler<UIElementEventArgs> MouseLeaveElement;
		/// <summary>An item was picked from a cell's drop-down list (its list's SelectedItem); the cell then takes its data value.</summary>
		public event CellEventHandler CellListSelect;

		public UltraGridLayout DisplayLayout { get { return layout; } }
		public RowsCollection Rows { get { return rows; } }
		public Selected Selected { get; } = new Selected();
		public bool UseAppStyling { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public string DisplayMember { get; set; }

		/// <summary>The data shown: a list, an IListSource (DataTable, DataSet's first table) or an ITypedList.</summary>
		public object DataSource
		{
			get { return dataSource; }
			// The rows are read once on each assignment, and later changes to the list are not
			// followed. Infragistics tracks the list's changes through its binding.
			set { dataSource = value; Bind(); }
		}

		/// <summary>The row that has the focus; setting it raises BeforeRowActivate and AfterRowActivate.</summary>
		public UltraGridRow ActiveRow
		{
			get { return activeRow; }
			set
			{
				if (value == activeRow) return;
				if (value != null) BeforeRowActivate?.Invoke(this, new RowEventArgs(value));
				activeRow = value;
				SelectInView(value);
				AfterRowActivate?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>The cell that has the focus.</summary>
		public UltraGridCell ActiveCell
		{
			get { var c = view.CurrentCell; return c == null ? null : CellAt(c.RowIndex, c.ColumnIndex); }
			set { if (value == null) { view.CurrentCell = null; return; } int ri = rows.Items.IndexOf(value.Row); var col = view.Columns[value.Column.Key]; if (ri >= 0 && col != null && ri < view.Rows.Count) view.CurrentCell = view.Rows[ri].Cells[col.Index]; }
		}

		public bool PerformAction(UltraGridAction action)
		{
			// The edited value is committed first (a check box's too, which ending the edit alone leaves pending).
			if (action == UltraGridAction.CommitRowAndStay) return view.CommitEdit(DataGridViewDataErrorContexts.Commit);
			return view.CommitEdit(DataGridViewDataErrorContexts.Commit) && view.EndEdit();
		}

		public void BeginInit() { initializing = true; }
		public void EndInit() { initializing = false; RefreshView(); }

		/// <summary>
		/// These three hooks have empty bodies here and raise no event. In Infragistics they raise
		/// InitializeLayout, InitializeRow and ClickCell, so in this stub only derived classes that
		/// override them see these moments.
		/// </summary>
		protected virtual void OnInitializeLayout(InitializeLayoutEventArgs e) { }
		protected virtual void OnInitializeRow(InitializeRowEventArgs e) { }
		protected virtual void OnClickCell(ClickCellEventArgs e) { }

		private bool Editable(UltraGridCell cell)
		{
			return cell.Activation == Activation.AllowEdit && cell.Column.CellActivation == Activation.AllowEdit && layout.Override.AllowUpdate != DefaultableBoolean.False;
		}

		private static UltraWinEditors.DropDownEditorButton DropDownButton(UltraGridCell cell)
		{
			var editor = cell.EditorComponent as UltraWinEditors.UltraTextEditor;
			return editor?.ButtonsRight.Items.OfType<UltraWinEditors.DropDownEditorButton>().FirstOrDefault(b => b.Visible && b.Enabled);
		}

		private static Rectangle GlyphBounds(Rectangle cellBounds) { return new Rectangle(cellBounds.Right - 17, cellBounds.Top + 1, 16, cellBounds.Height - 3); }

		/// <summary>Cells with a drop-down (a choice list or an editor's drop-down button) show a drop-down button on their right.</summary>
		private void OnViewCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			var cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null || !Editable(cell) || cell.ValueListResolved == null && DropDownButton(cell) == null) return;
			e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
			ControlPaint.DrawComboButton(e.Graphics, GlyphBounds(e.CellBounds), ButtonState.Flat);
			e.Handled = true;
		}

		/// <summary>A click on a list cell drops its list down; a click on the drop-down button of an editor's cell drops the editor's control down.</summary>
		private void OnViewCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			var cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null || e.Button != MouseButtons.Left || !Editable(cell)) return;
			Rectangle bounds = view.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
			ValueList list = cell.ValueListResolved;
			if (list != null)
			{
				var menu = new ContextMenuStrip();
				foreach (ValueListItem item in list.ValueListItems)
				{
					ValueListItem picked = item;
					menu.Items.Add(new ToolStripMenuItem(item.DisplayText, item.Appearance?.Image as Image, (s, a) => SelectListItem(cell, list, picked)) { Checked = item.DisplayText == cell.Text });
				}
				menu.Closed += (s, a) => menu.BeginInvoke(new Action(menu.Dispose));
				menu.Show(view, new Point(bounds.Left, bounds.Bottom));
				return;
			}
			var button = DropDownButton(cell);
			if (button != null && GlyphBounds(bounds).Contains(bounds.Left + e.X, bounds.Top + e.Y))
			{
				cell.Activate();
				((UltraWinEditors.UltraTextEditor)cell.EditorComponent).ShowDropDown(button, view, bounds);
			}
		}

		private void SelectListItem(UltraGridCell cell, ValueList list, ValueListItem item)
		{
			list.SelectedIndex = list.ValueListItems.IndexOf(item);
			CellListSelect?.Invoke(this, new CellEventArgs(cell));
			cell.Value = item.DataValue;
			AfterCellUpdate?.Invoke(this, new CellEventArgs(cell));
		}

		internal UltraGridColumn HeaderColumnFromPoint(Point p)
		{
			var hit = view.HitTest(p.X, p.Y);
			return hit.Type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0 ? view.Columns[hit.ColumnIndex].Tag as UltraGridColumn : null;
		}

		internal UltraGridCell CellFromPoint(Point p)
		{
			var hit = view.HitTest(p.X, p.Y);
			return CellAt(hit.RowIndex, hit.ColumnIndex);
		}

		private UltraGridBand Band { get { return layout.Bands[0]; } }

		private readonly Panel captionBar = new Panel { Dock = DockStyle.Top, Visible = false };

		/// <summary>While the layout's CaptionVisible is True, a strip above the rows shows the grid's text, wrapped to the grid's width.</summary>
		internal void RefreshCaption()
		{
			captionBar.Visible = layout.CaptionVisible == DefaultableBoolean.True;
			var image = layout.CaptionAppearance.Image as Image;
			var textSize = new Size(Math.Max(Width - (image?.Width ?? 0) - 12, 20), 0);
			captionBar.Height = Math.Max(image?.Height ?? 0, TextRenderer.MeasureText(Text, Font, textSize, TextFormatFlags.WordBreak).Height) + 6;
			captionBar.Invalidate();
		}

		/// <summary>The caption appearance's image (its current frame) on the left, then the text in its fore colour.</summary>
		private void OnCaptionPaint(object sender, PaintEventArgs e)
		{
			var image = layout.CaptionAppearance.Image as Image;
			int x = 4;
			if (image != null) { ImageAnimator.UpdateFrames(image); e.Graphics.DrawImage(image, x, (captionBar.Height - image.Height) / 2); x += image.Width + 4; }
			Color foreColor = layout.CaptionAppearance.ForeColor.IsEmpty ? ForeColor : layout.CaptionAppearance.ForeColor;
			TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, 0, captionBar.Width - x, captionBar.Height), foreColor, TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter);
		}

		protected override void OnTextChanged(EventArgs e) { RefreshCaption(); base.OnTextChanged(e); }
		protected override void OnSizeChanged(EventArgs e) { RefreshCaption(); base.OnSizeChanged(e); }
		// The host's invalidations (an animated caption image's frames) repaint the caption too.
		protected override void OnInvalidated(InvalidateEventArgs e) { captionBar.Invalidate(); base.OnInvalidated(e); }

		private readonly Panel filterPanel = new Panel { Dock = DockStyle.Top, Height = 22, Visible = false };
		private readonly Dictionary<UltraGridColumn, TextBox> filterBoxes = new Dictionary<UltraGridColumn, TextBox>();
		private bool syncingBoxes;

		/// <summary>Whether a row of filter boxes is shown above the data (row filtering allowed).</summary>
		private bool FilterRowShown
		{
			get { return layout.Override.AllowRowFiltering == DefaultableBoolean.True || Band.Override.AllowRowFiltering == DefaultableBoolean.True; }
		}

		/// <summary>One filter box per visible column, placed under its header; typed text filters the column (rows whose cell contains it stay).</summary>
		private void RefreshFilterBoxes()
		{
			filterPanel.Visible = FilterRowShown;
			var visible = view.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => (UltraGridColumn)c.Tag).ToList();
			foreach (var gone in filterBoxes.Keys.Where(c => !visible.Contains(c) || !filterPanel.Visible).ToList()) { filterPanel.Controls.Remove(filterBoxes[gone]); filterBoxes[gone].Dispose(); filterBoxes.Remove(gone); }
			if (!filterPanel.Visible) return;
			syncingBoxes = true;
			try { foreach (var pair in filterBoxes) if (Band.ColumnFilters[pair.Key].FilterConditions.Count == 0 && pair.Value.Text.Length > 0) pair.Value.Text = string.Empty; }
			finally { syncingBoxes = false; }
			foreach (UltraGridColumn column in visible)
			{
				if (filterBoxes.ContainsKey(column)) continue;
				var box = new TextBox { BackColor = Color.LightYellow, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
				UltraGridColumn c = column;
				box.TextChanged += (s, e) => { if (!syncingBoxes) Band.ColumnFilters[c].SetContains(box.Text); };
				filterBoxes[column] = box;
				filterPanel.Controls.Add(box);
			}
			PlaceFilterBoxes();
		}

		private void PlaceFilterBoxes()
		{
			foreach (DataGridViewColumn vc in view.Columns)
			{
				TextBox box;
				if (!vc.Visible || !filterBoxes.TryGetValue((UltraGridColumn)vc.Tag, out box)) continue;
				Rectangle r = view.IsHandleCreated ? view.GetColumnDisplayRectangle(vc.Index, false) : Rectangle.Empty;
				box.Visible = !r.IsEmpty || !view.IsHandleCreated;
				box.SetBounds(r.IsEmpty ? 0 : r.X, 0, r.IsEmpty ? vc.Width : r.Width, filterPanel.Height);
			}
		}

		internal int RowHeight(UltraGridRow row)
		{
			foreach (DataGridViewRow vr in view.Rows) if (vr.Tag == row) return vr.Height;
			return view.RowTemplate.Height;
		}

		private UltraGridRow RowAt(int viewRow) { return viewRow >= 0 && viewRow < view.Rows.Count ? view.Rows[viewRow].Tag as UltraGridRow : null; }

		private UltraGridCell CellAt(int viewRow, int viewColumn)
		{
			var row = RowAt(viewRow);
			if (row == null || viewColumn < 0 || viewColumn >= view.Columns.Count) return null;
			var column = view.Columns[viewColumn].Tag as UltraGridColumn;
			return column == null ? null : row.Cells[column];
		}

		/// <summary>Binds the columns of band 0 to the item properties of the data source and makes the rows.</summary>
		private void Bind()
		{
			// Only band 0 is bound. List-valued item properties become plain columns here, where
			// Infragistics would make child bands of them.
			UltraGridBand band = Band;
			PropertyDescriptorCollection props = dataSource == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(dataSource);
			foreach (UltraGridColumn c in band.Columns) c.Property = null;
			foreach (PropertyDescriptor p in props)
			{
				UltraGridColumn c = band.Columns.Exists(p.Name) ? band.Columns[p.Name] : band.Columns.Add(p.Name);
				c.Property = p;
			}
			activeRow = null;
			Selected.Rows.Clear();
			rows.Items.Clear();
			IList list = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
			if (list != null)
				for (int i = 0; i < list.Count; i++) rows.Items.Add(new UltraGridRow(this, band, list[i], i));
			if (dataSource != null) OnInitializeLayout(new InitializeLayoutEventArgs(layout));
			foreach (var r in rows.Items) OnInitializeRow(new InitializeRowEventArgs(r));
			ApplyFilters();
			RefreshView();
		}

		internal void ColumnsChanged() { RefreshView(); }

		internal void RefreshRows(RefreshRow action)
		{
			if (action == UltraWinGrid.RefreshRow.FireInitializeRow) foreach (var r in rows.Items) OnInitializeRow(new InitializeRowEventArgs(r));
			RefreshView();
		}

		internal void FiltersChanged(UltraGridColumn column, ColumnFilter filter)
		{
			ApplyFilters();
			// A row the filter hides is no longer the active one.
			if (activeRow != null && activeRow.IsFilteredOut) ActiveRow = null;
			RefreshView();
			AfterRowFilterChanged?.Invoke(this, new AfterRowFilterChangedEventArgs(column, filter));
		}

		private void ApplyFilters()
		{
			var filters = Band.ColumnFilters.ToArray();
			foreach (var r in rows.Items) r.IsFilteredOut = !filters.All(f => f.Passes(r));
		}

		internal void CellValueSet(UltraGridCell cell)
		{
			if (filling) return;
			int ri = rows.Items.IndexOf(cell.Row);
			var col = view.Columns[cell.Column.Key];
			if (ri >= 0 && col != null)
			{
				foreach (DataGridViewRow vr in view.Rows)
					if (vr.Tag == cell.Row)
					{
						filling = true;
						try
						{
							var viewCell = vr.Cells[col.Index];
							viewCell.Value = ViewValue(cell);
							bool readOnly = cell.Activation != Activation.AllowEdit || cell.ValueListResolved != null;
							if (readOnly || !col.ReadOnly) viewCell.ReadOnly = readOnly;
						}
						finally { filling = false; }
					}
			}
		}

		private void OnViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (filling) return;
			var cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null) return;
			object v = view.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
			// The view reports a committed value again when the edit ends; only a change updates the cell.
			if (Equals(ViewValue(cell), v)) return;
			filling = true;
			try { cell.Value = v; } finally { filling = false; }
			AfterCellUpdate?.Invoke(this, new CellEventArgs(cell));
		}

		private static object ViewValue(UltraGridCell cell) { return cell.Column.Style == ColumnStyle.CheckBox ? cell.Value : (object)cell.Text; }

		/// <summary>Rebuilds the DataGridView from the columns and the filtered-in rows.</summary>
		internal void RefreshView()
		{
			if (initializing || filling) return;
			filling = true;
			try
			{
				UltraGridBand band = Band;
				view.Rows.Clear();
				view.Columns.Clear();
				view.ColumnHeadersVisible = band.ColHeadersVisible;
				view.RowHeadersVisible = layout.Override.RowSelectors == DefaultableBoolean.True;
				foreach (UltraGridColumn c in band.Columns.OrderBy(c => c.Header.VisiblePosition))
				{
					DataGridViewColumn vc = c.Style == ColumnStyle.CheckBox ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
					vc.Name = c.Key;
					vc.HeaderText = c.Header.Caption;
					vc.ToolTipText = c.Header.ToolTipText;
					vc.Width = Math.Max(c.Width, 5);
					vc.Visible = !c.Hidden;
					vc.Tag = c;
					vc.ReadOnly = c.CellActivation != Activation.AllowEdit || (c.IsBound && c.Property.IsReadOnly) || layout.Override.AllowUpdate == DefaultableBoolean.False;
					if (c.CellMultiLine == DefaultableBoolean.True) vc.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
					view.Columns.Add(vc);
				}
				view.AutoSizeColumnsMode = layout.AutoFitStyle == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
				if (layout.AutoFitStyle == AutoFitStyle.ExtendLastColumn && view.Columns.Count > 0)
				{
					var last = view.Columns.Cast<DataGridViewColumn>().LastOrDefault(c => c.Visible);
					if (last != null) last.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				}
				foreach (UltraGridRow r in rows.Items)
				{
					if (r.IsFilteredOut) continue;
					int i = view.Rows.Add();
					DataGridViewRow vr = view.Rows[i];
					vr.Tag = r;
					vr.Visible = !r.Hidden;
					foreach (DataGridViewColumn vc in view.Columns)
					{
						UltraGridCell cell = r.Cells[(UltraGridColumn)vc.Tag];
						vr.Cells[vc.Index].Value = ViewValue(cell);
						if (cell.Activation != Activation.AllowEdit || cell.ValueListResolved != null) vr.Cells[vc.Index].ReadOnly = true;
					}
					if (r.HasCellAppearance)
					{
						if (!r.CellAppearance.BackColor.IsEmpty) vr.DefaultCellStyle.BackColor = r.CellAppearance.BackColor;
						if (!r.CellAppearance.ForeColor.IsEmpty) vr.DefaultCellStyle.ForeColor = r.CellAppearance.ForeColor;
					}
				}
			}
			finally { filling = false; }
			RefreshFilterBoxes();
			SelectInView(activeRow);
		}

		private void SelectInView(UltraGridRow row)
		{
			if (filling) return;
			filling = true;
			try
			{
				view.ClearSelection();
				if (row == null) return;
				foreach (DataGridViewRow vr in view.Rows)
					if (vr.Tag == row && vr.Visible)
					{
						// The row is selected and scrolled to; the view's current cell follows it when the view gets
						// the focus (setting it earlier makes Mono's view scroll by a row).
						if (view.IsHandleCreated && view.Visible && view.DisplayedRowCount(false) > 0 && !vr.Displayed && vr.Visible) view.FirstDisplayedScrollingRowIndex = vr.Index;
						vr.Selected = true;
						break;
					}
			}
			finally { filling = false; }
		}

		private void MoveCurrentCellToActiveRow()
		{
			if (activeRow == null || view.CurrentCell?.OwningRow?.Tag == activeRow) return;
			var first = view.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
			var vr = view.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == activeRow && r.Visible);
			if (first == null || vr == null) return;
			filling = true;
			try { view.CurrentCell = vr.Cells[first.Index]; }
			finally { filling = false; }
		}

		private void ActivateFromView()
		{
			var r = RowAt(view.CurrentCell?.RowIndex ?? -1);
			if (r == null || r == activeRow) return;
			// Any SelectTypeRow but None leaves exactly the newly active row selected. Extended
			// therefore acts like Single in this stub, unlike Infragistics, where Extended lets
			// the user select several rows.
			if (layout.Override.SelectTypeRow != SelectType.None) { Selected.Rows.Clear(); Selected.Rows.Add(r); }
			ActiveRow = r;
		}
	}

	public class UltraGrid : UltraGridBase
	{
	}

	public enum UltraComboStyle { DropDown }

	/// <summary>Check boxes of the combo's rows: the member holding each row's check state.</summary>
	public class CheckedListSettings
	{
		/// <summary>
		/// CheckStateMember is only stored. The combo in this stub draws no check boxes and reads
		/// no check state, unlike Infragistics, which shows a check box per row bound to that
		/// member.
		/// </summary>
		public string CheckStateMember { get; set; }
	}

	/// <summary>A text box whose drop-down is the grid of its data source; picking a row sets the value.</summary>
	public class UltraCombo : UltraGridBase
	{
		private readonly TextBox textBox = new TextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };
		private readonly Button dropButton = new Button { Dock = DockStyle.Right, Width = 18, Text = "\u25BE", FlatStyle = FlatStyle.Flat };
		private ToolStripDropDown dropDown;
		private bool settingText;

		public UltraCombo()
		{
			Controls.Remove(GridView);
			Controls.Add(textBox);
			Controls.Add(dropButton);
			Height = textBox.PreferredHeight + 4;
			dropButton.Click += (s, e) => ShowDropDown(string.Empty);
			// Suggest mode: typing drops the list down with the rows that contain the typed text.
			textBox.TextChanged += (s, e) => { base.Text = textBox.Text; if (!settingText && AutoCompleteMode == AutoCompleteMode.Suggest) ShowDropDown(textBox.Text); };
			// A click on a row picks it (the active row too, whose text typing may have changed).
			GridView.CellClick += (s, e) => { if (e.RowIndex >= 0) { var row = GridView.Rows[e.RowIndex].Tag as UltraGridRow; if (row == ActiveRow) Text = DisplayText(row); ActiveRow = row; CloseDropDown(); } };
			// The list on the form (Suggest mode) closes when the focus goes elsewhere.
			Leave += (s, e) => { if (!GridView.Focused) CloseDropDown(); };
			GridView.Leave += (s, e) => { if (!ContainsFocus) CloseDropDown(); };
			AfterRowActivate += (s, e) => { Text = DisplayText(ActiveRow); OnValueChanged(EventArgs.Empty); };
		}

		public event EventHandler ValueChanged;

		public UltraComboStyle DropDownStyle { get; set; }
		public AutoCompleteMode AutoCompleteMode { get; set; }
		public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
		public CheckedListSettings CheckedListSettings { get; } = new CheckedListSettings();
		/// <summary>When set, leaving the combo with a text that no row shows is refused.</summary>
		public bool LimitToList { get; set; }

		protected override void OnValidating(CancelEventArgs e)
		{
			if (LimitToList && textBox.Text.Length > 0 && !Rows.Any(r => DisplayText(r) == textBox.Text)) e.Cancel = true;
			base.OnValidating(e);
		}

		public override string Text { get { return textBox.Text; } set { settingText = true; try { textBox.Text = value; } finally { settingText = false; } } }

		protected virtual void OnValueChanged(EventArgs e) { ValueChanged?.Invoke(this, e); }

		private string DisplayText(UltraGridRow r)
		{
			if (r == null) return string.Empty;
			if (!string.IsNullOrEmpty(DisplayMember) && r.Cells.Exists(DisplayMember)) return r.Cells[DisplayMember].Text;
			return Convert.ToString(r.ListObject);
		}

		/// <summary>Drops the list down with the rows whose display text contains the given text in any case (all rows for an empty one).</summary>
		private void ShowDropDown(string text)
		{
			foreach (DataGridViewRow vr in GridView.Rows)
				vr.Visible = !((UltraGridRow)vr.Tag).Hidden && DisplayText((UltraGridRow)vr.Tag).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
			GridView.Dock = DockStyle.None;
			GridView.Size = new Size(Math.Max(Width, 200), 200);
			// In Suggest mode the list lies on the form under the box, which keeps the keyboard for typing (a drop-down takes it under Mono).
			Form form = FindForm();
			if (AutoCompleteMode == AutoCompleteMode.Suggest && form != null)
			{
				form.Controls.Add(GridView);
				GridView.Location = form.PointToClient(PointToScreen(new Point(0, Height)));
				GridView.Visible = true;
				GridView.BringToFront();
				return;
			}
			if (dropDown == null)
			{
				var host = new ToolStripControlHost(GridView) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
				dropDown = new ToolStripDropDown { Padding = Padding.Empty };
				dropDown.Items.Add(host);
			}
			((ToolStripControlHost)dropDown.Items[0]).Size = GridView.Size;
			dropDown.Show(this, new Point(0, Height));
		}

		private void CloseDropDown()
		{
			dropDown?.Close();
			if (GridView.Parent is Form) GridView.Visible = false;
		}
	}
}
