/*
 * Drives the presentation side of the navigator control. It resolves a presentation template from
 * a template-engine order, builds the category info panel from that template's headers, and
 * highlights the entries that match the active data row. It extends the grid header menu so a
 * column can be put into the headline, or the selected cell values can become a filter condition.
 * It also adjusts the Excel export and keeps the row-count labels current. Selected values flow
 * from gridData into a NavigatorColumn and then into that column's row in gridConditions.
 * PopulateCategoryInfoPanel must run before SelectCurrentCategoryInfo, which reads the headers
 * stored in the group tags.
 */
using LorreNor.Instrumentation;
using LorreNor.Templates;
using LorreNor.Templates.Query;
using LorreNor.Templates.Types;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Utils;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinListView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace LorreNor.Navigator
{
    public partial class NavigatorControl : UserControl
    {
        /// <summary>
        /// Only successful orders of the two handled order types produce a container. When the
        /// order's container is not a presentation container, an error is logged and null is
        /// returned, and any other order type returns null without logging.
        /// </summary>
        private PresentationTemplateContainerType GetPresentationTemplateFromOrder(TemplateEngineOrderItem orderItem, IServiceProvider serviceProvider)
        {
            if (!orderItem.Success)
                return null;

            // The instrumentation service is resolved up front, but it is used only when a cast
            // fails and an error entry has to be written.
            IInstrumentationService instrumentation = (IInstrumentationService)serviceProvider.GetService(typeof(IInstrumentationService));

            OpenTemplateOrderItem openOrder = orderItem as OpenTemplateOrderItem;
            if (openOrder != null)
            {
                PresentationTemplateContainerType container = openOrder.TemplateContainer as PresentationTemplateContainerType;
                if (container == null)
                {
                    IProfilingEntry entry = instrumentation.CreateProfilingEntry(TraceEventType.Error, 2, Profiling.MadeMessageType("Csc-Abs-Nav", new[] { "SetPresentation" }), 10);
                    ProfilingEntryHelper.SetMessage(entry, "Шаблон не является шаблоном представления");
                    // The address of the rejected container is attached so the log shows which
                    // template failed the cast.
                    ProfilingEntryHelper.AddMonitoringItem(entry, "Template address", openOrder.TemplateContainer.Address);
                    instrumentation.Write(entry);
                }
                // After logging, the null cast result is still returned, so the caller receives
                // null rather than an exception.
                return container;
            }

            NavigatorGetDefaultPresentationTemplateOrderItem defaultOrder = orderItem as NavigatorGetDefaultPresentationTemplateOrderItem;
            if (defaultOrder != null)
            {
                PresentationTemplateContainerType container = defaultOrder.TemplateContainer as PresentationTemplateContainerType;
                if (container == null)
                {
                    // Same handling as the open-template branch, with its own message for the
                    // default-template case.
                    IProfilingEntry entry = instrumentation.CreateProfilingEntry(TraceEventType.Error, 2, Profiling.MadeMessageType("Csc-Abs-Nav", new[] { "SetPresentation" }), 10);
                    ProfilingEntryHelper.SetMessage(entry, "Шаблон не является шаблоном представления по умолчанию");
                    ProfilingEntryHelper.AddMonitoringItem(entry, "Template address", defaultOrder.TemplateContainer.Address);
                    instrumentation.Write(entry);
                }
                return container;
            }

            return null;
        }

        /// <summary>
        /// Builds a column-key to cell-value map of the row; a null row or a non-data row yields an
        /// empty dictionary.
        /// </summary>
        private Dictionary<string, object> GetDataRow(UltraGridRow row)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (row != null && row.IsDataRow)
            {
                foreach (UltraGridCell cell in row.Cells)
                    values.Add(cell.Column.Key, cell.Value);
            }
            return values;
        }

        /// <summary>
        /// Only band 0 columns listed in exportedColumns stay visible in the layout handed to the
        /// exporter; the AppStarting cursor stays until EndExport restores it.
        /// </summary>
        private void excelExporter_BeginExport(object sender, BeginExportEventArgs e)
        {
            Cursor = Cursors.AppStarting;
            foreach (var column in e.Layout.Bands[0].Columns)
                column.Hidden = !exportedColumns.Contains(column.Key);
        }

        /// <summary>
        /// Long values of 15 or more characters are rewritten as text because Excel keeps only 15
        /// significant digits; for example, 1234567890123456 (16 characters) becomes a string cell,
        /// while 12345 keeps the exported numeric cell.
        /// </summary>
        private void excelExporter_CellExported(object sender, CellExportedEventArgs e)
        {
            if (e.GridColumn.DataType == typeof(Int64))
            {
                //Format long (but not int)
                string value = e.Value.ToString();
                // Shorter values leave the cell exactly as the exporter wrote it.
                if (value.Length < 15)
                    return;
                e.CurrentWorksheet.Rows[e.CurrentRowIndex].Cells[e.CurrentColumnIndex].Value = value;
            }
            if (e.GridColumn.DataType == typeof(decimal))
            {
                // Decimals are formatted with currentCulture so the separator checked below
                // matches the text.
                string value = Convert.ToString(e.Value, currentCulture);
                if (string.IsNullOrEmpty(value) || value.Length < 15)
                    return;

                // Trailing zeros are trimmed only when a decimal separator is present, so integral
                // values keep their zeros; for example, "1234567890.12000" (16 characters) trims
                // to "1234567890.12" (13 characters) and stays numeric, whereas
                // "123456789012.3400" trims to 15 characters and is written as text.
                if (value.Contains(currentCulture.NumberFormat.NumberDecimalSeparator))
                    value = value.TrimEnd('0');

                if (value.Length < 15)
                    return;
                e.CurrentWorksheet.Rows[e.CurrentRowIndex].Cells[e.CurrentColumnIndex].Value = value;
            }
        }

        /// <summary>
        /// Turns on text wrapping for every worksheet column and row, then resets the cursor set in
        /// BeginExport.
        /// </summary>
        private void excelExporter_EndExport(object sender, EndExportEventArgs e)
        {
            foreach (var c in e.CurrentWorksheet.Columns)
                c.CellFormat.WrapText = ExcelDefaultableBoolean.True;
            foreach (var r in e.CurrentWorksheet.Rows)
                r.CellFormat.WrapText = ExcelDefaultableBoolean.True;

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Matches by name among navigator columns whose Hidden flag is false; returns null when
        /// none match or the list is empty.
        /// </summary>
        private NavigatorColumn GetNavigatorColumn(string name)
        {
            if (navigatorColumns.Count == 0)
                return null;
            return navigatorColumns.FirstOrDefault(c => c.Name == name && !c.Hidden);
        }

        /// <summary>
        /// Mirrors a grid column being hidden or shown into the navigator column's Visible flag,
        /// then redraws the conditions grid so it reflects the change.
        /// </summary>
        private void OnColumnVisibilityChanged(object sender, HeaderClickEventArgs e)
        {
            NavigatorColumn column = GetNavigatorColumn(e.Column.Key);
            if (column == null)
                return;
            column.Visible = !e.Column.Hidden;
            gridConditions.Refresh();
        }

        /// <summary>
        /// The menu items are added to the strip only once and are looked up by key later, so their
        /// Enabled and Checked state is refreshed on every opening.
        /// </summary>
        private void BeforeHeaderMenuShow(object sender, HeaderMenuEventArgs e)
        {
            if (!e.MenuStrip.Items.ContainsKey("headline"))
                e.MenuStrip.Items.Add(new ToolStripMenuItem("Поместить в заголовок", Properties.Resources.imgHeadline, HeaderMenuClick, "headline"));
            ToolStripMenuItem headlineItem = (ToolStripMenuItem)e.MenuStrip.Items["headline"];
            // The headline option is available only for columns that show a label, and it is
            // checked when a headline editor named "txt" plus the column key already exists.
            headlineItem.Enabled = e.Column.RowLayoutColumnInfo.LabelPosition != LabelPosition.None;
            headlineItem.Checked = tlpHeadline.Controls.ContainsKey("txt" + e.Column.Key);

            // The separator is added only when neither filter item exists yet, which keeps
            // repeated openings from stacking separators.
            if (!e.MenuStrip.Items.ContainsKey("filter") && !e.MenuStrip.Items.ContainsKey("filter_add"))
                e.MenuStrip.Items.Add(new ToolStripSeparator());

            if (!e.MenuStrip.Items.ContainsKey("filter"))
                e.MenuStrip.Items.Add(new ToolStripMenuItem("Задать условие", Properties.Resources.imgFilter_16_2, HeaderMenuClick, "filter")
                { ToolTipText = "Задать новое условие с выбранными значениями." + Environment.NewLine + "Текущие условия фильтрации не сохраняются." });
            // A reference column takes priority over the plain visible-column lookup, the same
            // order SetColumnValues uses; filter items are enabled only when the column has
            // operators.
            NavigatorColumn navigatorColumn = GetReferenceNavigatorColumn(e.Column.Key) ?? GetNavigatorColumn(e.Column.Key);
            e.MenuStrip.Items["filter"].Enabled = navigatorColumn != null && navigatorColumn.Operators.Count > 0;

            if (!e.MenuStrip.Items.ContainsKey("filter_add"))
                e.MenuStrip.Items.Add(new ToolStripMenuItem("Добавить к условию", Properties.Resources.imgFilter_16_3, HeaderMenuClick, "filter_add")
                { ToolTipText = "Добавить выбранные значения в условия." + Environment.NewLine + "Оператор условия не изменяется." });
            e.MenuStrip.Items["filter_add"].Enabled = navigatorColumn != null && navigatorColumn.Operators.Count > 0;
        }

        /// <summary>
        /// The target column comes from the menu strip's Tag; if that is not an UltraGridColumn,
        /// the click does nothing.
        /// </summary>
        private void HeaderMenuClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
                return;
            UltraGridColumn currentColumn = menuItem.GetCurrentParent().Tag as UltraGridColumn;
            if (currentColumn == null)
                return;
            switch (menuItem.Name)
            {
                case "headline":
                    // The Checked state is toggled by hand, and the new state decides whether the
                    // column is added to or removed from the headline.
                    menuItem.Checked = !menuItem.Checked;
                    if (menuItem.Checked)
                        AddToHeadline(currentColumn.Key);
                    else
                        RemoveFromHeadline(currentColumn.Key);
                    break;
                case "filter":
                    SetColumnValues(currentColumn.Key, true);
                    break;
                case "filter_add":
                    SetColumnValues(currentColumn.Key, false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With setWhereOperator true the existing values are replaced and a new operator is
        /// chosen; with false the selected values are appended and the current operator is kept.
        /// </summary>
        private void SetColumnValues(string columnName, bool setWhereOperator)
        {
            NavigatorColumn navigatorColumn = GetReferenceNavigatorColumn(columnName) ?? GetNavigatorColumn(columnName);
            if (navigatorColumn == null)
                return;
            UltraGridColumn column = gridData.DisplayLayout.Bands[0].Columns[navigatorColumn.Name];
            if (setWhereOperator)
                navigatorColumn.Values.Clear();
            navigatorColumn.AddValues(GetSelectedValues(column));
            navigatorColumn.RefreshValuesString();

            if (setWhereOperator)
            {
                OperationInfo whereOperator;
                // No collected values selects the empty-value operator; otherwise the flag tells
                // TryGetWhereOperator whether more than one value is present. Whatever the out
                // parameter holds is assigned, regardless of the Try result.
                if (navigatorColumn.Values.Count == 0)
                    TryGetEmptyWhereOperator(navigatorColumn, out whereOperator);
                else
                    TryGetWhereOperator(navigatorColumn, navigatorColumn.Values.Count > 1, out whereOperator);
                navigatorColumn.WhereOperator = whereOperator;
            }

            // If the conditions grid has no row bound to this column, the values are stored but no
            // cell is refreshed.
            UltraGridRow row = gridConditions.Rows.FirstOrDefault(r => r.ListObject == navigatorColumn);
            if (row == null)
                return;

            // Rebuilds the where cell, resizes the operator column to fit visible rows, and
            // refreshes the value text; it then selects and activates the operator cell so the
            // user can adjust it straight away.
            conditionProvider.InitializeWhereCell(row, navigatorColumn);
            gridConditions.DisplayLayout.Bands[0].Columns["WhereOperatorName"].PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
            row.Cells["ValueString"].Refresh();
            row.Cells["WhereOperatorName"].Selected = true;
            row.Cells["WhereOperatorName"].Activate();
        }

        /// <summary>
        /// Selected rows come from the presentation provider's entry for gridData, and cells with
        /// null values are skipped.
        /// </summary>
        private IEnumerable<string> GetSelectedValues(UltraGridColumn column)
        {
            List<string> values = new List<string>();
            if (presentationProvider.ControlCollection[gridData].SelectedRows.Count > 0)
            {
                foreach (UltraGridRow row in presentationProvider.ControlCollection[gridData].SelectedRows)
                {
                    if (row.Cells[column].Value == null)
                        continue;
                    // DateTime cells use their display Text so the condition matches what the user
                    // sees; other types use Value.ToString().
                    values.Add(column.DataType == typeof(DateTime) ? row.Cells[column].Text : row.Cells[column].Value.ToString());
                }
                return values;
            }

            // Use active row if no record is selected
            if (gridData.ActiveRow != null && gridData.ActiveRow.IsDataRow && gridData.ActiveRow.Cells[column].Value != null)
                values.Add(column.DataType == typeof(DateTime) ? gridData.ActiveRow.Cells[column].Text : gridData.ActiveRow.Cells[column].Value.ToString());

            // With no selection, only the active data row contributes, giving at most one value;
            // otherwise the list may be empty.
            return values;
        }

        /// <summary>
        /// Refreshes the list values and updates the selection label, which reads as "all records"
        /// when the selected count equals RowsCount. With nothing selected, the visible-rows label
        /// is also hidden. SelectionChanged is raised last, after the labels are updated.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            RefreshListValues();
            int selectedRowCount = SelectedRowsCount;
            lblSelectedRowsCount.Visible = selectedRowCount > 0;
            if (lblSelectedRowsCount.Visible)
                lblSelectedRowsCount.Text = selectedRowCount == RowsCount ? "выбраны все записи" : selectedRowCount.ToString();
            if (selectedRowCount == 0)
                lblVisibleRowsCount.Visible = false;

            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The visible count is the total rows minus hidden rows; for example, 100 rows with 30
        /// hidden shows "70". The label is hidden when nothing is hidden.
        /// </summary>
        private void OnHiddenRowsChanged(object sender, HiddenRowsEventArgs e)
        {
            lblVisibleRowsCount.Visible = e.HiddenRowsCount > 0;
            if (lblVisibleRowsCount.Visible)
                lblVisibleRowsCount.Text = (gridData.Rows.Count - e.HiddenRowsCount).ToString();
        }

        /// <summary>
        /// Re-raises the grid's hyperlink event with this control as the sender.
        /// </summary>
        private void OnHyperlinkClicked(object sender, HiperlinkClickEventArgs e)
        {
            if (HiperlinkClicked != null)
                HiperlinkClicked(this, e);
        }

        /// <summary>
        /// Refreshes headline text only when the column is in columnsInHeadline, has a headline
        /// editor, and has a presentation header; otherwise the loaded reference is ignored.
        /// </summary>
        private void OnReferenceLoaded(object sender, ReferenceEventEventArgs e)
        {
            if (!columnsInHeadline.Contains(e.ColumnName))
                return;
            if (!tlpHeadline.Controls.ContainsKey("txt" + e.ColumnName))
                return;

            HeaderType header;
            if (!TryGetPresentationHeader(e.ColumnName, out header))
                return;

            UltraTextEditor txt = tlpHeadline.Controls["txt" + e.ColumnName] as UltraTextEditor;
            RefreshHeadlineText(txt, header);
        }

        /// <summary>
        /// Clears both the groups and the container controls they own, so a rebuild starts empty.
        /// </summary>
        private void ResetCategoryInfoPanel()
        {
            categoryInfoPanel.Groups.Clear();
            categoryInfoPanel.Controls.Clear();
        }
        /// <summary>
        /// Rebuilds the panel with one group per header that has appearances, keyed by header name.
        /// Each group's Tag holds its header so SelectCurrentCategoryInfo can match it to a grid
        /// column. Nothing is built when there is no template.
        /// </summary>
        private void PopulateCategoryInfoPanel()
        {
            ResetCategoryInfoPanel();

            PresentationTemplateType presentationTemplate = GetPresentationTemplate();
            if (presentationTemplate == null)
                return;

            IUcResourceManagersService resourceManager = (IUcResourceManagersService)Settings.ServiceProvider.GetService(typeof(IUcResourceManagersService));

            for (int i = 0; i < presentationTemplate.Header.Count; i++)
            {
                HeaderType header = presentationTemplate.Header[i];

                if (header.Appearance.Count == 0)
                    continue;

                UltraExplorerBarContainerControl headerContainer = new UltraExplorerBarContainerControl() { BackColor = Color.Transparent, AutoSize = true };
                categoryInfoPanel.Controls.Add(headerContainer);

                UltraExplorerBarGroup group = new UltraExplorerBarGroup(header.Name);
                group.Text = header.Caption;
                group.Container = headerContainer;
                group.ToolTipText = header.TooltipText;
                group.Settings.AppearancesSmall.HeaderAppearance.Image = Properties.Resources.imgExpanded;
                group.Tag = header;
                categoryInfoPanel.Groups.Add(group);
                // The container height is zeroed after the group is attached; it is an auto-sized
                // container, and its top-docked labels are added next.
                group.Container.Height = 0;

                for (int j = 0; j < header.Appearance.Count; j++)
                {
                    HeaderAppearanceType appearance = header.Appearance[j];
                    Image img = GetAppearanceImage(appearance, resourceManager);
                    // Each label shows the appearance caption followed by its operator name, and
                    // the label keeps the appearance in its Tag for later matching.
                    string txt = appearance.Caption + UltraGridCellToolTipHelper.GetOperatorName(appearance);

                    UltraLabel lbl = new UltraLabel() { Text = txt, Dock = DockStyle.Top, WrapText = false, Tag = appearance, ForeColor = Color.DimGray };
                    lbl.Appearance.TextTrimming = TextTrimming.EllipsisWordWithLineLimit;
                    lbl.Appearance.Image = img;
                    lbl.Appearance.ImageVAlign = VAlign.Middle;
                    lbl.Appearance.TextVAlign = VAlign.Middle;
                    group.Container.Controls.Add(lbl);
                }
            }

            // All groups start expanded.
            categoryInfoPanel.Groups.ExpandAll();
        }
        /// <summary>
        /// Compares the active data row against each group's appearances. Labels whose appearance
        /// equals the cell in the header's column turn black, and all others go back to dim gray,
        /// which clears the previous highlight. Groups whose header name is not a grid column are
        /// skipped.
        /// </summary>
        private void SelectCurrentCategoryInfo()
        {
            if (gridData.ActiveRow == null || !gridData.ActiveRow.IsDataRow)
                return;

            for (int i = 0; i < categoryInfoPanel.Groups.Count; i++)
            {
                UltraExplorerBarGroup group = categoryInfoPanel.Groups[i];
                HeaderType header = group.Tag as HeaderType;
                if (header == null)
                    continue;
                int gridColumnIndex = gridData.ActiveRow.Band.Columns.IndexOf(header.Name);
                if (gridColumnIndex == -1)
                    continue;
                UltraGridCell cell = gridData.ActiveRow.Cells[gridColumnIndex];

                for (int j = 0; j < group.Container.Controls.Count; j++)
                {
                    UltraLabel lbl = group.Container.Controls[j] as UltraLabel;
                    if (lbl == null)
                        continue;
                    HeaderAppearanceType appearance = lbl.Tag as HeaderAppearanceType;
                    if (appearance == null)
                        continue;
                    bool isSelected = UltraGridCellToolTipHelper.CellValueEquals(cell, appearance);
                    lbl.ForeColor = isSelected ? Color.Black : Color.DimGray;
                }
            }
        }
        /// <summary>
        /// A non-null CurrentTemplate wins even if it is not a PresentationTemplateType, in which
        /// case the result is null; otherwise the first PresentationTemplate entry is used, if any.
        /// </summary>
        private PresentationTemplateType GetPresentationTemplate()
        {
            if (presentationTemplateContainer == null)
                return null;

            if (presentationTemplateContainer.CurrentTemplate != null)
                return presentationTemplateContainer.CurrentTemplate as PresentationTemplateType;
            return presentationTemplateContainer.PresentationTemplate != null && presentationTemplateContainer.PresentationTemplate.Count > 0 ? presentationTemplateContainer.PresentationTemplate[0] : null;
        }
        /// <summary>
        /// Loads the image from the named resource manager when one is given, otherwise from the
        /// default lookup. When a BackColor is set, a swatch of that color is drawn at the image
        /// size, or 16x16 without an image. The image is merged over the swatch, or the bare swatch
        /// gets a dim gray border.
        /// </summary>
        private Image GetAppearanceImage(HeaderAppearanceType appearance, IUcResourceManagersService resourceManager)
        {
            Bitmap image = !String.IsNullOrEmpty(appearance.ResourceManagerName) ? ImageManager.GetImageFromResource(resourceManager, appearance.ResourceManagerName, appearance.ImageName) :
                                                                                    ImageManager.GetImageFromResource(resourceManager, appearance.ImageName);
            if (String.IsNullOrEmpty(appearance.BackColor))
                return image;
            Bitmap back = ImageManager.GetBackgroundBitmap(Color.FromName(appearance.BackColor), image?.Size ?? new Size(16, 16));
            if (image != null)
                return ImageManager.Merge(back, image);
            ImageManager.DrawBorder(back, Color.DimGray);
            return back;
        }

        /// <summary>
        /// Returns the control to its not-loaded state. Settings is created only if missing and is
        /// marked as having no templates loaded. Keys, key values and export columns are cleared,
        /// controllers are reset, and both the grid caption and the rows label show the not-loaded
        /// message.
        /// </summary>
        private void ResetSettings()
        {
            if (Settings == null)
                Settings = new NavigatorSettings();
            Settings.TemplatesLoaded = false;

            PrimaryKeys = new List<string>();
            primaryKeyValues.Clear();
            exportedColumns.Clear();
            HideInfoLabels();

            ResetControllers();
            ShowResult();
            PopulateGridCaption(gridData, "Данные не загружены. Нажмите кнопку 'Обновить' для загрузки данных",
                Properties.Resources.imgRefresh_16_1, SystemColors.ControlText);

            lblRowsCount.Image = null;
            lblRowsCount.Text = @"Данные не загружены.";
            lblRowsCount.Visible = true;
        }

        /// <summary>
        /// Disposes the designer components container when disposing explicitly, then defers to the
        /// base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
