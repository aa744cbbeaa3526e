/*
 * Handles the navigator's grid and toolbar events, and the helpers behind them. For export, it
 * builds a DataTable and a matching set of column exporters from the first band's columns in
 * on-screen order, then copies cell values from all rows, selected rows or rows that pass the
 * filters. Column layout and the active row are saved into shared fields (columnPositions,
 * primaryKeyValues), and the restore methods read back whatever the last save stored. The mouse
 * handlers record the pressed data cell in activeCell, which the double-click handler reads.
 * Toolbar buttons switch panels and layout and save or load filter conditions as files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorreNor.DataExporters;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace LorreNor.Navigator
{
	public partial class NavigatorControl : UserControl
	{
        /// <summary>
        /// Fills two outputs that line up: each exported column gets a DataTable column and a
        /// ColumnExporter whose index is that column's position in the table, so the exporter with
        /// index 2 describes data.Columns[2]. Only grid columns whose key appears in
        /// exportedColumns are taken, and dataRange decides which grid rows are copied.
        /// </summary>
        private void GetDataFromGrid(DataExportRange dataRange, out DataTable data, out ColumnExporterCollection columnExporters)
        {
            columnExporters = new ColumnExporterCollection();
            data = new DataTable("ExportData");
            // Counts exported columns only, so a skipped grid column leaves no gap in the exporter
            // indexes.
            int columnIndex = 0;

            // перебор в визуальном порядке
            var columns = new UltraGridColumn[gridData.DisplayLayout.Bands[0].Columns.Count];
            // The columns are copied to an array so they can be sorted by VisiblePosition; the
            // exported column shown leftmost becomes data column 0 even if its collection index is
            // 5.
            gridData.DisplayLayout.Bands[0].Columns.CopyTo(columns, 0);
            foreach (var column in columns.OrderBy(c => c.Header.VisiblePosition))
            {
                // The key match ignores case under the current culture, so "Name" in
                // exportedColumns selects a grid column keyed "NAME".
                if (!exportedColumns.Contains(column.Key, StringComparer.CurrentCultureIgnoreCase))
                    continue;
                data.Columns.Add(column.Key, column.DataType);
                // The header text falls back from caption to tooltip to key; for example, an empty
                // caption with the tooltip "Total sum" gives "Total sum".
                var caption = !string.IsNullOrEmpty(column.Header.Caption) ? column.Header.Caption
                    : !string.IsNullOrEmpty(column.Header.ToolTipText) ? column.Header.ToolTipText : column.Key;

                // Unlike the export filter above, this match is exact and case-sensitive; when
                // navigatorColumns is null or has no match, the type name falls back to the grid
                // column's CLR type name.
                var navigatorColumn = navigatorColumns?.FirstOrDefault(c => string.Equals(c.Name, column.Key));
                var dataTypeName = navigatorColumn != null ? navigatorColumn.TypeInfo.Name : column.DataType.Name;
                var referenceNavigatorColumn = GetReferenceNavigatorColumn(column.Key);
                // The header cell position and spans come from the row-layout origin and span, so
                // headers that cover several rows or columns can be rebuilt in the export.
                var columnExporter = new ColumnExporter(column.Key, columnIndex, column.DataType)
                {
                    DataTypeName = dataTypeName,
                    ColumnWidth = column.Width + 10, // ширина колонки в Excel задаётся в символах, которые в пикселах немного шире (определяется типом шрифта). Это поправка на ширину
                    Header = caption,
                    HeaderCol = column.RowLayoutColumnInfo.OriginX,
                    HeaderRow = column.RowLayoutColumnInfo.OriginY,
                    HeaderColSpan = column.RowLayoutColumnInfo.SpanX,
                    HeaderRowSpan = column.RowLayoutColumnInfo.SpanY,
                    IsBound = column.IsBound,
                    IsReference = referenceNavigatorColumn != null
                };
                // задаём категории
                if (navigatorColumn?.Appearances != null && navigatorColumn.Appearances.Count > 0)
                {
                    // Each appearance with a known operator becomes an export category whose value
                    // is converted to the exporter's column type.
                    foreach (var categoryInfo in navigatorColumn.Appearances)
                    {
                        // если операция не определена в перечислении CategoryComparisonOperator - пропускаем
                        if (!Enum.IsDefined(typeof(CategoryComparisonOperator), categoryInfo.ConditionOperator))
                            continue;
                        // !! возможно значение не будет преобразовано в требуемый тип
                        var category = Convert.ChangeType(categoryInfo.Value, columnExporter.ColumnType);
                        // The cast is valid here because undefined operator values were skipped
                        // above.
                        var categoryOperator = (CategoryComparisonOperator)categoryInfo.ConditionOperator;
                        var columnCategory = new ColumnCategoryInfo(categoryOperator, category, categoryInfo.Caption);
                        columnExporter.Categories.Add(columnCategory);
                    }
                }
                // Exporters are appended in visual order, matching the order in which data columns
                // were added.
                columnExporters.Add(columnExporter);
                columnIndex++;
            }
            UltraGridRow[] gridRows;
            // All takes every non-group-by row, Selected asks the presentation provider, and
            // Filtered takes the non-group-by rows that pass the grid filters; any other value
            // throws.
            switch (dataRange)
            {
                case DataExportRange.All:
                    gridRows = gridData.Rows.GetAllNonGroupByRows();
                    break;
                case DataExportRange.Selected:
                    gridRows = GetSelectedGridRows();
                    break;
                case DataExportRange.Filtered:
                    gridRows = gridData.Rows.GetFilteredInNonGroupByRows();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("dataRange", dataRange, null);
            }
            foreach (var gridRow in gridRows)
            {
                // Each row is filled by column name in data.Columns order, so the values follow
                // the visual column order chosen above.
                var row = new object[data.Columns.Count];
                for (var colIndex = 0; colIndex < data.Columns.Count; colIndex++)
                {
                    var column = data.Columns[colIndex];
                    row[colIndex] = gridRow.Cells[column.ColumnName].Value;
                }
                data.Rows.Add(row);
            }
        }

        /// <summary>
        /// Returns the rows the presentation provider tracks as selected for gridData, or an empty
        /// array when the grid is not registered; a Selected export then gives a table with columns
        /// and no rows.
        /// </summary>
        private UltraGridRow[] GetSelectedGridRows()
        {
            return !presentationProvider.ControlCollection.ContainsKey(gridData)
                ? new UltraGridRow[] { }
                : presentationProvider.ControlCollection[gridData].SelectedRows.ToArray();
        }

        /// <summary>
        /// Replaces the previous snapshot with the hidden flag and visible position of every
        /// first-band column.
        /// </summary>
        private void SaveColumnPositions()
        {
            columnPositions.Clear();
            foreach (var column in gridData.DisplayLayout.Bands[0].Columns)
                columnPositions.Add(new PresentationColumnInfo(column.Key)
                {
                    Hidden = column.Hidden,
                    Position = column.Header.VisiblePosition
                });
        }

        /// <summary>
        /// Reapplies the snapshot by column key in stored order; keys no longer present in the band
        /// are skipped, so a changed column set does not throw.
        /// </summary>
        private void RestoreColumnPositions()
        {
            foreach (var column in columnPositions)
            {
                if (!gridData.DisplayLayout.Bands[0].Columns.Exists(column.Name))
                    continue;
                gridData.DisplayLayout.Bands[0].Columns[column.Name].Hidden = column.Hidden;
                gridData.DisplayLayout.Bands[0].Columns[column.Name].Header.VisiblePosition = column.Position;
            }
        }

        /// <summary>
        /// Records the active row's primary key cell texts by key name. Clearing first means that
        /// with no keys or no active row the store stays empty, and RestoreActiveRow then falls
        /// back to the first row. Keys missing from the row's cells are not stored.
        /// </summary>
        private void SaveActiveRow()
        {
            primaryKeyValues.Clear();
            if (PrimaryKeys.Count == 0 || gridData.ActiveRow == null)
                return;
            foreach (var key in PrimaryKeys)
            {
                if (gridData.ActiveRow.Cells.Exists(key))
                    primaryKeyValues.Add(key, gridData.ActiveRow.Cells[key].Text);
            }
        }

        /// <summary>
        /// With no data source or no rows, the saved keys are dropped. With no saved keys, the
        /// first row is activated. Otherwise, the first row whose saved key cells all match is
        /// activated, and if none matches, the first row.
        /// </summary>
        private void RestoreActiveRow()
        {
            if (gridData.DataSource == null || gridData.Rows.Count == 0)
            {
                primaryKeyValues.Clear();
                return;
            }

            if (primaryKeyValues.Count == 0)
            {
                gridData.Rows[0].Selected = true;
                gridData.Rows[0].Activate();
                return;
            }

            // A row matches only when every saved key matches by display text; with saved
            // {Id:"42", Code:"A"}, a row with Id 42 and Code "B" counts 1 of 2 and is passed over.
            foreach (var row in gridData.Rows)
            {
                var gotRow = 0;
                foreach (var keyValue in primaryKeyValues)
                {
                    if (row.Cells.Exists(keyValue.Key) && row.Cells[keyValue.Key].Text == keyValue.Value)
                        gotRow++;
                }
                if (primaryKeyValues.Count == gotRow)
                {
                    row.Selected = true;
                    row.Activate();
                    return;
                }
            }

            gridData.Rows[0].Selected = true;
            gridData.Rows[0].Activate();
        }

        /// <summary>
        /// After activation, the headline is refreshed and the category info is synced if its panel
        /// is visible. AfterDataRowChanged fires only once data has loaded and the active row is a
        /// data row, not a group-by row.
        /// </summary>
        private void gridData_AfterRowActivate(Object sender, EventArgs e)
        {
            RefreshHeadline();
            if (InfoPanelVisible)
                SelectCurrentCategoryInfo();
            if (AfterDataRowChanged != null && isDataLoaded && gridData.ActiveRow != null && gridData.ActiveRow.IsDataRow)
                AfterDataRowChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Group-by rows and a null row raise nothing; if the row's list object is not a
        /// DataRowView, the event carries null.
        /// </summary>
        private void gridData_BeforeRowActivate(Object sender, RowEventArgs e)
        {
            if ((BeforeDataRowChanged == null) || (e.Row == null) || !e.Row.IsDataRow)
                return;
            var dataRow = e.Row.ListObject as DataRowView;
            BeforeDataRowChanged(this, new DataRowEventArgs(dataRow));
        }

        /// <summary>
        /// The column name comes from activeCell, which the last mouse press or release set, and is
        /// used only when the row's table has that column; otherwise an empty string is passed.
        /// </summary>
        private void gridData_DoubleClickRow(Object sender, DoubleClickRowEventArgs e)
        {
            if ((DoubleClickDataRow == null) || (e.Row == null) || !e.Row.IsDataRow)
                return;            
            var dataRow = e.Row.ListObject as DataRowView;
            if (dataRow == null)
                return;
            var columnName = activeCell != null && dataRow.DataView.Table.Columns.Contains(activeCell.Column.Key) ? activeCell.Column.Key : string.Empty;
            DoubleClickDataRow(this, new DataRowDoubleClickEventArgs(dataRow, columnName));
        }

		/// <summary>
		/// Hit-tests the release point and walks up to the enclosing cell element. Outside a
		/// data-row cell, activeCell is cleared and DataRegionMouseUp is not raised; with no
		/// element at the point, activeCell is left unchanged.
		/// </summary>
		private void gridData_MouseUp(Object sender, MouseEventArgs e)
		{
			UIElement element = gridData.DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));
            if (element == null)
                return;
            UIElement ancestor = element.GetAncestor(typeof(CellUIElement));
            if (ancestor == null || !((CellUIElement)ancestor).Cell.Row.IsDataRow)
            {
                activeCell = null;
                return;
            }
            activeCell = ((CellUIElement)ancestor).Cell;

            if (DataRegionMouseUp != null)
				DataRegionMouseUp(this, e);
		}

		/// <summary>
		/// Uses the same cell lookup as the mouse-up handler, so a double click sees the cell from
		/// the latest press or release.
		/// </summary>
		private void gridData_MouseDown(Object sender, MouseEventArgs e)
		{
			UIElement element = gridData.DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));
			if (element == null)
				return;
			UIElement ancestor = element.GetAncestor(typeof (CellUIElement));
            if (ancestor == null || !((CellUIElement)ancestor).Cell.Row.IsDataRow)
            {
                activeCell = null;
                return;
            }
            activeCell = ((CellUIElement)ancestor).Cell;

            if (DataRegionMouseDown != null) 
				DataRegionMouseDown(this, e); 
		}

		/// <summary>
		/// Forwards grid key events to the control's own DataRegionKeyUp subscribers, with this
		/// control as the sender.
		/// </summary>
		private void gridData_KeyUp(Object sender, KeyEventArgs e)
		{
			if (DataRegionKeyUp != null)
				DataRegionKeyUp(this, e);
		}

		/// <summary>
		/// Forwards key-down in the same way, through DataRegionKeyDown.
		/// </summary>
		private void gridData_KeyDown(Object sender, KeyEventArgs e)
		{
			if (DataRegionKeyDown != null)
				DataRegionKeyDown(this, e);
		}

		/// <summary>
		/// For each navigator column with a list template address, collects the distinct non-null,
		/// non-DBNull values from the selected rows, converts them into an array of the column's
		/// declared type and hands it to the list panel. For example, selected values 5, 5, 7 in an
		/// int column give a two-element int array.
		/// </summary>
		private void RefreshListValues()
		{
		    if (navigatorColumns.Count == 0)
		        return;
			foreach (var navigatorColumn in navigatorColumns.Where(c => c.ListTemplateAddress != null)) 
			{
				// The HashSet removes duplicates using each value's Equals, so repeated values
				// across selected rows are passed once.
				var columnValues = new HashSet<object>();
				foreach (var row in SelectedRows)
				{
					if( row.Row.Table.Columns.Contains(navigatorColumn.Name) && row[navigatorColumn.Name] != null && !row[navigatorColumn.Name].Equals(DBNull.Value))
						columnValues.Add(row[navigatorColumn.Name]);
				}
				var index = 0;
			    // The array is typed with the column's declared type, not object, and sized to the
			    // distinct count.
			    var value = Array.CreateInstance(navigatorColumn.TypeInfo.Type, columnValues.Count);
                foreach (var columnValue in columnValues)
				{
					value.SetValue(Convert.ChangeType(columnValue, navigatorColumn.TypeInfo.Type), index);
					index++;
				}
				listInfoPanel.SetValues(navigatorColumn.ListTemplateAddress, value);
			}
		}

		/// <summary>
		/// Clearing the text of a filter-row cell is reported as a filter change with an empty
		/// filter, so the filtered-count label and RowFilterChanged update at once.
		/// </summary>
		private void gridData_CellChange(object sender, CellEventArgs e)
        {
            if(e.Cell.IsFilterRowCell && string.IsNullOrEmpty(e.Cell.Text))
                gridData_AfterRowFilterChanged(sender, new AfterRowFilterChangedEventArgs(e.Cell.Column, new ColumnFilter(e.Cell.Column, FilterLogicalOperator.And)));
        }

        /// <summary>
        /// The filtered-rows label is shown, with the current count, only while ResultFiltered is
        /// true; RowFilterChanged is then raised.
        /// </summary>
        private void gridData_AfterRowFilterChanged(Object sender, AfterRowFilterChangedEventArgs e)
		{
		    lblFilteredRowsCount.Visible = ResultFiltered;
		    if (lblFilteredRowsCount.Visible)
		        lblFilteredRowsCount.Text = FilteredRowsCount.ToString();
		    if (RowFilterChanged != null)
		        RowFilterChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Анимация пиктограммы источника данных.
		/// </summary>
		private void gridData_Paint(object sender, PaintEventArgs e)
		{
			// Advances the caption's animated image to its current frame; OnAnimateDataGridImage
			// invalidates the grid to trigger this paint.
			ImageAnimator.UpdateFrames((Image)gridData.DisplayLayout.CaptionAppearance.Image);
		}

		/// <summary>
		/// Entering the data region checks the View button and unchecks the other two, unless the
		/// layout is Simple or View is already checked.
		/// </summary>
		private void dataRegion_Enter(object sender, EventArgs e)
		{
			if (controlLayout == NavigatorLayout.Simple || btnView.Checked)
				return;
			btnFilter.Checked = false;
			btnUserList.Checked = false;
			btnView.Checked = true;
		}

		/// <summary>
		/// Same frame advance for the conditions grid caption, driven by
		/// OnAnimateConditionsGridImage.
		/// </summary>
		private void gridConditions_Paint(object sender, PaintEventArgs e)
		{
			ImageAnimator.UpdateFrames((Image)gridConditions.DisplayLayout.CaptionAppearance.Image);
		}

		/// <summary>
		/// Entering the conditions grid checks Filter and unchecks the others, under the same
		/// Simple or already-checked exit.
		/// </summary>
		private void gridConditions_Enter(object sender, EventArgs e)
		{
			if (controlLayout == NavigatorLayout.Simple || btnFilter.Checked)
				return;
			btnFilter.Checked = true;
			btnUserList.Checked = false;
			btnView.Checked = false;
		}

		/// <summary>
		/// Entering the list panel checks UserList and unchecks the others in the same way.
		/// </summary>
		private void listInfoPanel_Enter(object sender, EventArgs e)
		{
			if (controlLayout == NavigatorLayout.Simple || btnUserList.Checked)
				return;
			btnFilter.Checked = false;
			btnUserList.Checked = true;
			btnView.Checked = false;
		}

		/// <summary>
		/// With OS themes turned off, the caption shows the text and image left-aligned, in the
		/// given fore colour on the window background, and is made visible.
		/// </summary>
		private void PopulateGridCaption(UltraGrid control, String text, System.Drawing.Bitmap image, System.Drawing.Color foreColor)
		{
			control.UseOsThemes = DefaultableBoolean.False;
			control.DisplayLayout.CaptionAppearance.BackColor = SystemColors.Window;
			control.DisplayLayout.CaptionAppearance.ForeColor = foreColor;
			control.DisplayLayout.CaptionAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
			control.DisplayLayout.CaptionAppearance.ImageHAlign = Infragistics.Win.HAlign.Left;
			control.DisplayLayout.CaptionAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
			control.DisplayLayout.Grid.Text = text;
			control.DisplayLayout.CaptionAppearance.Image = image;
			control.DisplayLayout.CaptionVisible = DefaultableBoolean.True;
		}

		private void HideGridCaption(UltraGrid control)
		{
			control.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
		}

		/// <summary>
		/// May run off the UI thread; in that case the call is re-posted to the grid's thread with
		/// BeginInvoke, and on the UI thread the grid is invalidated so gridData_Paint advances the
		/// frame.
		/// </summary>
		private void OnAnimateDataGridImage(object sender, System.EventArgs args)
		{
			if (gridData.IsHandleCreated && gridData.InvokeRequired)
				gridData.BeginInvoke(new EventHandler(OnAnimateDataGridImage), (Image)sender);
			else
				gridData.Invalidate();
		}

		/// <summary>
		/// Same marshalling for the conditions grid.
		/// </summary>
		private void OnAnimateConditionsGridImage(object sender, EventArgs args)
		{
			if (gridConditions.IsHandleCreated && gridConditions.InvokeRequired)
				gridConditions.BeginInvoke(new EventHandler(OnAnimateConditionsGridImage), (Image)sender);
			else
				gridConditions.Invalidate();
		}

		/// <summary>
		/// Обновить данные навигатора
		/// </summary>
		private void btnRefresh_Click(Object sender, EventArgs e)
		{
			// Settings must be set first. With templates already loaded, only the data is
			// refreshed; otherwise templates are loaded and the query run, and the result view is
			// shown either way.
			if (Settings == null)
				throw new InvalidOperationException("Не заданы настройки навигатора. Воспользуйтесь методом SetSettings.");
			if (Settings.TemplatesLoaded)
				RefreshData();
			else
				LoadAndExecute();
			ShowResult();
		}


		/// <summary>
		/// Templates are loaded on first use only when a service provider exists; the conditions
		/// editor is shown even if loading was skipped.
		/// </summary>
		private void btnFilter_Click(Object sender, EventArgs e)
		{
			if (Settings == null)
				throw new InvalidOperationException("Не заданы настройки навигатора. Воспользуйтесь методом SetSettings.");
			if (Settings.ServiceProvider != null && !Settings.TemplatesLoaded)
				LoadTemplates();
			ShowConditionsEditor();
		}

		/// <summary>
		/// Vertical sizes the top pane to fit the visible condition rows plus the header, capped at
		/// a third of the height. For example, 20 px rows, 4 visible and a 25 px header give 105,
		/// and a 240 px container caps that at 80. Horizontal splits the width in half, and Simple
		/// leaves the splitter alone.
		/// </summary>
		private void FitSplitPanels()
		{
			switch (controlLayout)
			{
				case NavigatorLayout.Simple:
					break;
				case NavigatorLayout.Vertical:
					splitContainer.SplitterDistance = gridConditions.DataSource != null
						? gridConditions.Rows[0].Height*gridConditions.Rows.VisibleRowCount + gridConditions.DisplayLayout.Bands[0].Header.Height
						: splitContainer.Height/3;
					if (splitContainer.SplitterDistance > splitContainer.Height/3)
						splitContainer.SplitterDistance = splitContainer.Height/3;
					break;
				case NavigatorLayout.Horizontal:
					splitContainer.SplitterDistance = splitContainer.Width/2;
					break;
			}
		}

		private void btnFilterClear_ButtonClick(object sender, EventArgs e)
		{
            // Clears conditions by the given flags, then refreshes the conditions view so it
            // reflects the cleared state.
            ClearConditions(true, true, true, true, false);
			RefreshConditions();
		}

		/// <summary>
		/// Saving stops with a warning when there is nothing to save, when the dialog is cancelled,
		/// or when the file name has characters invalid in file names. Otherwise every non-hidden
		/// navigator column is written as one stored condition in UTF-8 JSON, and any exception
		/// becomes a warning message.
		/// </summary>
		private void btnFilterSave_Click(object sender, EventArgs e)
		{
            if (!CanSaveConditions)
            {
                PopulateMessage(Settings.ServiceProvider, "Сохранение условий", 
                    "Условия не заданы. Сохранение невозможно.", LorreNor.Uc.Infrastructure.Interface.Contexts.MessageCategory.Warning);
                return;
            }

			var pack = conditionProvider.templatesPack[gridConditions.Name];
            var saveDialog = new ConditionsFileDialog(ConditionsFileDialogMode.Save)
            {
                QueryTemplateAddress = pack.QueryTemplate.CurrentTemplate.Address,
                FileName = GetFileNameFromTemplate()
            };
			if (saveDialog.ShowDialog(this) != DialogResult.OK)
				return;

			if (saveDialog.FileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
			{
				PopulateMessage(Settings.ServiceProvider, "Сохранение условий",
					"В имени файла встречаются недопустимые символы. Проверьте имя файла и повторите попытку.", LorreNor.Uc.Infrastructure.Interface.Contexts.MessageCategory.Warning);
				return;
			}

			try
			{
				// Commits the row being edited in the conditions grid before the conditions are
				// read.
				gridConditions.PerformAction(UltraGridAction.CommitRow);

				var storedConditions = new StoredConditionCollection { QueryTemplateAddress = saveDialog.QueryTemplateAddress };
				// Null operator, function or value lists are stored as null through the
				// null-conditional accesses.
				foreach (var column in navigatorColumns.Where(nc => !nc.Hidden))
				{
					var condition = new StoredCondition
					                {
					                	PatternName = column.PatternName,
					                	ColumnName = column.Name,
					                	Operator = column.WhereOperator?.Id,
					                	Values = column.Values?.ToArray(),
					                	Function = column.Function?.Id,
					                	SortOrder = column.SortOrder,
					                	ListName = column.ListName,
					                	Visible = column.Visible,
										ShowInHeadline = column.ShowInHeadline
					                };
					storedConditions.Conditions.Add(condition);
				}

				var fileName = saveDialog.FullFileName;
				// FileMode.Create overwrites an existing file, and FileShare.None keeps other
				// openers out while writing.
				using (var fileStream = System.IO.File.Open(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
				using (var textWriter = new System.IO.StreamWriter(fileStream, System.Text.Encoding.UTF8))
				{
					var serializer = new Shared.Json.JsonSerializer();
					serializer.Serialize(textWriter, storedConditions);
				}
			}
			catch (Exception)
			{
				PopulateMessage(Settings.ServiceProvider, "Сохранение условий",
					"Произошла ошибка при сохранении в файл", LorreNor.Uc.Infrastructure.Interface.Contexts.MessageCategory.Warning);
			}
			finally
			{
				btnFilterSave.Enabled = true;
			}

		}

	    /// <summary>
	    /// Proposes a file name from the first non-empty description, in order: current query
	    /// template, query template, first conditions template that has one, then presentation
	    /// template. It gives an empty string when the pack for the conditions grid is missing.
	    /// </summary>
	    private string GetFileNameFromTemplate()
	    {
	        if (!conditionProvider.templatesPack.ContainsKey(gridConditions.Name))
	            return string.Empty;
	        var pack = conditionProvider.templatesPack[gridConditions.Name];
	        if (pack.QueryTemplate.CurrentTemplate != null && !string.IsNullOrEmpty(pack.QueryTemplate.CurrentTemplate.Description))
	            return pack.QueryTemplate.CurrentTemplate.Description;
            if (pack.QueryTemplate != null && !string.IsNullOrEmpty(pack.QueryTemplate.Description))
	            return pack.QueryTemplate.Description;
	        if (pack.ConditionsTemplates != null)
	        {
	            var ct = pack.ConditionsTemplates.FirstOrDefault(t => !string.IsNullOrEmpty(t.Description));
	            if (ct != null)
	                return ct.Description;
	        }
	        return pack.PresentationTemplate != null ? pack.PresentationTemplate.Description : string.Empty;
	    }

		private void btnFilterLoad_Click(object sender, EventArgs e)
		{
			var pack = conditionProvider.templatesPack[gridConditions.Name];
			// The open dialog is given the current query template address, as the save dialog is.
			var loadDialog = new ConditionsFileDialog(ConditionsFileDialogMode.Open) {QueryTemplateAddress = pack.QueryTemplate.CurrentTemplate.Address};
			if (loadDialog.ShowDialog(this) != DialogResult.OK)
				return;

			var fileName = loadDialog.FullFileName;
			btnFilterLoad.Enabled = false;
            // JSON is tried first and XML second. btnFilterLoad is re-enabled after the attempt,
            // whether or not one of them succeeds.
            if (LoadConditionsFromJson(fileName))
            {
                btnFilterLoad.Enabled = true;
                return;
            }
            if (LoadConditionsFromXml(fileName))
            {
                btnFilterLoad.Enabled = true;
                return;
            }
            btnFilterLoad.Enabled = true;
            // Reached only when neither JSON nor XML loading succeeded.
            PopulateMessage(Settings.ServiceProvider, "Загрузка условий запроса", 
                "При загрузке условий запроса произошла ошибка.", LorreNor.Uc.Infrastructure.Interface.Contexts.MessageCategory.Warning);            
		}

		/// <summary>
		/// Same settings check and lazy template load as the Filter button, then shows the user
		/// list panel.
		/// </summary>
		private void btnUserList_Click(Object sender, EventArgs e)
		{
			if (Settings == null)
				throw new InvalidOperationException("Не заданы настройки навигатора. Воспользуйтесь методом SetSettings.");
			if (Settings.ServiceProvider != null && !Settings.TemplatesLoaded)
				LoadTemplates();
			ShowUserListPanel();
		}

		/// <summary>
		/// Only checks settings and shows the result view; the data is not reloaded.
		/// </summary>
		private void btnView_Click(Object sender, EventArgs e)
		{
			if (Settings == null)
				throw new InvalidOperationException("Не заданы настройки навигатора. Воспользуйтесь методом SetSettings.");
			ShowResult();
		}

		/// <summary>
		/// Cycles Simple to Vertical to Horizontal and back to Simple, assigning the ControlLayout
		/// property rather than the field.
		/// </summary>
		private void btnViewStyle_ButtonClick(Object sender, EventArgs e)
		{
			switch (controlLayout)
			{
				case NavigatorLayout.Simple:
					ControlLayout = NavigatorLayout.Vertical;
					break;
				case NavigatorLayout.Vertical:
					ControlLayout = NavigatorLayout.Horizontal;
					break;
				case NavigatorLayout.Horizontal:
					ControlLayout = NavigatorLayout.Simple;
					break;
			}
		}

        private void btnExport_Click(Object sender, EventArgs e)
		{
		    // Opens the export dialog.
		    ShowExportDialog();
		}

	    private void btnCategoryInfo_Click(object sender, EventArgs e)
		{
			// Toggles the category info panel through the InfoPanelVisible property.
			InfoPanelVisible = !InfoPanelVisible;
		}

		private void btnListNew_Click(object sender, EventArgs e)
		{
			// Opens the list panel's dialog for creating a new list.
			listInfoPanel.ShowCreateListDialog();
		}

		/// <summary>
		/// Removes all first-band column filters and turns row filtering off, hides the count label
		/// and then runs the toolbar item's mouse-leave handler.
		/// </summary>
		private void lblFilteredRowsCount_Click(Object sender, EventArgs e)
		{
			gridData.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
			gridData.DisplayLayout.Bands[0].Override.AllowRowFiltering = DefaultableBoolean.False;
			lblFilteredRowsCount.Visible = false;
			toolStripItem_MouseLeave(sender, e);
		}

		/// <summary>
		/// Does nothing without a presentation provider; otherwise it opens the row selector menu
		/// from the label's owning strip at the label's top-left corner, dropping above and to the
		/// right.
		/// </summary>
		private void lblSelectedRowsCount_Click(Object sender, EventArgs e)
		{
			if( presentationProvider == null)
				return;

		    var populationLocation = new System.Drawing.Point(lblSelectedRowsCount.Bounds.Left, lblSelectedRowsCount.Bounds.Top);
	        const ToolStripDropDownDirection aboveRightDirection = ToolStripDropDownDirection.AboveRight;
			presentationProvider.PopulateRowSelectorMenu(lblSelectedRowsCount.Owner, populationLocation, gridData, aboveRightDirection);
		}

		/// <summary>
		/// Unhides every top-level row and hides the label that reported hidden rows.
		/// </summary>
		private void lblVisibleRowsCount_Click(Object sender, EventArgs e)
		{
			foreach (var row in gridData.Rows)
				row.Hidden = false;
			lblVisibleRowsCount.Visible = false;
		}

        /// <summary>
        /// Builds markup text: for each column with validation messages, a break with the bold
        /// italic column description, then one break and one dash line per message. For example, a
        /// column "Price" with the message "required" adds the header line for [Price] followed by
        /// "&lt;br/&gt;-required;". The result is empty when no column has messages.
        /// </summary>
        private string ConcatValidationMessages()
        {
            var result = string.Empty;
            foreach (var c in navigatorColumns.Where(c => c.ValidationMessages.Count > 0))
            {
                result += "<br/>Колонка [<b><i>" + c.Description + "</i></b>]:";
                foreach (var s in c.ValidationMessages)
                    result += "<br/>-" + s + ";";
            }
            return result;
        }
	}
}
