/*
 * Event wiring for the navigator, the filter-clear menu, the technical info dialog, list-binding
 * and condition-property sync, temp-file cleanup on dispose, and the data load that fills the grid
 * and a "headline" panel. The headline is a two-column TableLayoutPanel, with one label and one
 * read-only editor per column, showing the active row's values. PopulateData applies the
 * presentation and then calls PopulatePresentation, which clears the headline and calls
 * AddToHeadline for each key in columnsInHeadline. RefreshHeadline later re-reads the editors from
 * the active row. columnsInHeadline, navigatorColumns, columnPositions and tempFiles are shared
 * with the rest of the class.
 */
#region Using directives

using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using LorreNor.Templates;
using LorreNor.Templates.Types;
using LorreNor.Security.Authorization;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using UltraGrid = Infragistics.Win.UltraWinGrid.UltraGrid;
using UltraGridRow = Infragistics.Win.UltraWinGrid.UltraGridRow;
using UltraGridCell = Infragistics.Win.UltraWinGrid.UltraGridCell;
using UltraGridColumn = Infragistics.Win.UltraWinGrid.UltraGridColumn;
using UltraGridBand = Infragistics.Win.UltraWinGrid.UltraGridBand;
using ColumnStyle = System.Windows.Forms.ColumnStyle;
using Infragistics.Win.UltraWinTabControl;

#endregion Using directives

namespace LorreNor.Navigator
{
    #region Type declaration
    public partial class NavigatorControl : UserControl
    {
        /// <summary>
        /// Rebuilds the drop-down of the filter-clear split button with two items; it is cleared
        /// first so repeated calls don't stack duplicate entries. The item names "clear" and
        /// "reset" are what OnClickClearMenu switches on, so the captions can change but the names
        /// must stay in sync with that switch.
        /// </summary>
        private void MakeClearMenuItems()
        {
            btnFilterClear.DropDownItems.Clear();
            btnFilterClear.DropDownItems.Add(new ToolStripMenuItem("Очистить", null, OnClickClearMenu, "clear"));
            btnFilterClear.DropDownItems.Add(new ToolStripMenuItem("По умолчанию", null, OnClickClearMenu, "reset"));
        }
        private void OnClickClearMenu(object sender, EventArgs e)
        {
            // The direct cast throws InvalidCastException for any sender that is not a
            // ToolStripMenuItem; the null check only covers a null sender.
            var source = (ToolStripMenuItem)sender;
            if (source == null)
                return;

            // An unknown item name returns before RefreshConditions, so only the two known items
            // cause a refresh.
            switch (source.Name)
            {
                case "clear":
                    ClearConditions(true, true, true, true, false);
                    break;
                case "reset":
                    ResetConditions();
                    break;
                default:
                    return;
            }
            RefreshConditions();
        }

        #region Subscribe Events

        /// <summary>
        /// Attaches every handler with +=, so calling this a second time attaches each one again.
        /// Provider events are attached only if the providers are non-null at call time; a provider
        /// assigned later is not subscribed here.
        /// </summary>
        private void SubscribeEvents()
        {
            Disposed += NavigatorControl_Disposed;

            // dataRegion
            gridData.BeforeRowActivate += gridData_BeforeRowActivate;
            gridData.AfterRowActivate += gridData_AfterRowActivate;
            gridData.KeyDown += gridData_KeyDown;
            gridData.KeyUp += gridData_KeyUp;
            gridData.MouseDown += gridData_MouseDown;
            gridData.MouseUp += gridData_MouseUp;
            gridData.AfterRowFilterChanged += gridData_AfterRowFilterChanged;
            gridData.CellChange += gridData_CellChange;
            gridData.DoubleClickRow += gridData_DoubleClickRow;
            gridData.Paint += gridData_Paint;
            gridData.Enter += dataRegion_Enter;

            // conditionsRegion
            gridConditions.Paint += gridConditions_Paint;
            gridConditions.Enter += gridConditions_Enter;
            listInfoPanel.BoundStatusChanged += listInfoPanel_BoundStatusChanged;
            listInfoPanel.Enter += listInfoPanel_Enter;

            // toolstrip buttons
            btnRefresh.Click += btnRefresh_Click;
            btnFilter.Click += btnFilter_Click;
            btnFilterClear.ButtonClick += btnFilterClear_ButtonClick;
            btnFilterSave.Click += btnFilterSave_Click;
            btnFilterLoad.Click += btnFilterLoad_Click;
            btnUserList.Click += btnUserList_Click;
            btnListNew.Click += btnListNew_Click;
            btnView.Click += btnView_Click;
            btnViewStyle.ButtonClick += btnViewStyle_ButtonClick;
            btnExport.Click += btnExport_Click;
            btnCategoryInfo.Click += btnCategoryInfo_Click;

            // status strip labels
            lblFilteredRowsCount.Click += lblFilteredRowsCount_Click;
            lblSelectedRowsCount.Click += lblSelectedRowsCount_Click;
            lblVisibleRowsCount.Click += lblVisibleRowsCount_Click;

            btnTechInfo.Click += btnTechInfo_Click;

            // excel exporter
            excelExporter.BeginExport += excelExporter_BeginExport;
            excelExporter.EndExport += excelExporter_EndExport;
            excelExporter.CellExported += excelExporter_CellExported;

            // tooltips
            btnRefresh.MouseHover += btnRefresh_MouseHover;
            btnRefresh.MouseLeave += toolStripItem_MouseLeave;
            btnFilter.MouseHover += btnFilter_MouseHover;
            btnFilter.MouseLeave += toolStripItem_MouseLeave;
            btnFilterClear.MouseHover += btnFilterClear_MouseHover;
            btnFilterClear.MouseLeave += toolStripItem_MouseLeave;
            btnFilterSave.MouseHover += btnFilterSave_MouseHover;
            btnFilterSave.MouseLeave += toolStripItem_MouseLeave;
            btnFilterLoad.MouseHover += btnFilterLoad_MouseHover;
            btnFilterLoad.MouseLeave += toolStripItem_MouseLeave;
            btnUserList.MouseHover += btnUserList_MouseHover;
            btnUserList.MouseLeave += toolStripItem_MouseLeave;
            btnListNew.MouseHover += btnListNew_MouseHover;
            btnListNew.MouseLeave += toolStripItem_MouseLeave;
            btnListSort.MouseHover += btnListSort_MouseHover;
            btnListSort.MouseLeave += toolStripItem_MouseLeave;
            btnView.MouseHover += btnView_MouseHover;
            btnView.MouseLeave += toolStripItem_MouseLeave;
            btnViewStyle.MouseHover += btnViewStyle_MouseHover;
            btnViewStyle.MouseLeave += toolStripItem_MouseLeave;
            btnViewStyle.DropDownOpening += toolStripItem_MouseLeave;
            btnExport.MouseHover += btnExport_MouseHover;
            btnExport.MouseLeave += toolStripItem_MouseLeave;
            btnCategoryInfo.MouseHover += btnCategoryInfo_MouseHover;
            btnCategoryInfo.MouseLeave += toolStripItem_MouseLeave;
            lblRowsCount.MouseHover += lblRowsCount_MouseHover;
            lblRowsCount.MouseLeave += toolStripItem_MouseLeave;
            lblFilteredRowsCount.MouseHover += lblFilteredRowsCount_MouseHover;
            lblFilteredRowsCount.MouseLeave += toolStripItem_MouseLeave;
            lblSelectedRowsCount.MouseHover += lblSelectedRowsCount_MouseHover;
            lblSelectedRowsCount.MouseLeave += toolStripItem_MouseLeave;
            lblVisibleRowsCount.MouseHover += lblVisibleRowsCount_MouseHover;
            lblVisibleRowsCount.MouseLeave += toolStripItem_MouseLeave;
            lblLastUpdate.MouseHover += lblLastUpdate_MouseHover;
            lblLastUpdate.MouseLeave += toolStripItem_MouseLeave;
            tsControlPanel.MouseEnter += control_MouseLeave;
            tsControlPanel.MouseLeave += control_MouseLeave;
            statusStrip.MouseEnter += control_MouseLeave;
            statusStrip.MouseLeave += control_MouseLeave;

            lastUpdateTimer.Tick += lastUpdateTimer_Tick;

            // provider events
            if (conditionProvider != null)
                conditionProvider.ConditionPropertyChanged += conditionProvider_ConditionPropertyChanged;
            
            if (presentationProvider != null)
            {
                presentationProvider.ColumnVisibilityChanged += OnColumnVisibilityChanged;
                presentationProvider.BeforeHeaderMenuShow += BeforeHeaderMenuShow;
                presentationProvider.SelectionChanged += OnSelectionChanged;
                presentationProvider.HiddenRowsChanged += OnHiddenRowsChanged;
                presentationProvider.HiperlinkClicked += OnHyperlinkClicked;
                presentationProvider.ReferenceLoaded += OnReferenceLoaded;
            }

        }

        /// <summary>
        /// Builds one line per template address, with "(не задан)" for any address that is null.
        /// When Settings itself is null, a single initialisation message replaces all three lines.
        /// </summary>
        private void btnTechInfo_Click(object sender, EventArgs e)
        {
            string queryInfo = "Шаблон запроса: " + (Settings != null && Settings.QueryTemplateAddress != null
                                                        ? Settings.QueryTemplateAddress.ToString()
                                                            : "(не задан)");

            string conditionInfo = "Шаблон условий: " + (Settings != null && Settings.ConditionTemplateAddress != null
                                                            ? Settings.ConditionTemplateAddress.ToString()
                                                                : "(не задан)");

            string presentationInfo = "Шаблон представления: " + (Settings != null && Settings.PresentationTemplateAddress != null
                                                                    ? Settings.PresentationTemplateAddress.ToString()
                                                                        : "(не задан)");

            string text = Settings == null
                ? "Шаблоны не заданы. Необходима инициализация"
                    : string.Join(Environment.NewLine, queryInfo, conditionInfo, presentationInfo);

            TechInfoDialog techInfoDialog = new TechInfoDialog(text);
            // Show is modeless, so each click opens a separate dialog.
            techInfoDialog.Show();
        }

        /// <summary>
        /// Keeps NavigatorColumn.ConnectedList in step with the list panel. If the event names a
        /// column, only columns with that name are updated. Otherwise, a bind attaches the list to
        /// every column whose ListTemplateAddress equals the list's template address, and an unbind
        /// detaches it from every column currently connected to that list. Example: unbinding list
        /// L with no column name sets ConnectedList to null on each column that held L.
        /// </summary>
        private void listInfoPanel_BoundStatusChanged(object sender, ListBindingEventArgs e)
        {
            List<NavigatorColumn> updatingColumns = !string.IsNullOrEmpty(e.ColumnName)
                ? navigatorColumns.Where(c => c.Name == e.ColumnName).ToList()
                : navigatorColumns.Where(c => e.IsBound
                ? c.ListTemplateAddress == e.ListInfo.TemplateInfo.TemplateAddress
                : c.ConnectedList == e.ListInfo).ToList();

            foreach (var column in updatingColumns)
            {
                column.ConnectedList = e.IsBound ? e.ListInfo : null;
                // Each updated column's row in the conditions grid is redrawn through its
                // PatternName.
                conditionsController.UpdateView(gridConditions, column.PatternName);
            }

            // After list names change, the "ListName" column of band 0 is resized to fit the
            // visible rows; the conditions grid must have that column or the indexer fails.
            gridConditions.DisplayLayout.Bands[0].Columns["ListName"].PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
        }

        /// <summary>
        /// PropertyValues maps a column key to its new value. Values for "Visible" and
        /// "ShowInHeadline" are cast to bool, so a non-bool value throws. Property names other than
        /// the three handled here are ignored.
        /// </summary>
        void conditionProvider_ConditionPropertyChanged(object sender, ConditionPropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Visible":
                    // Only keys that exist as data-grid columns are applied, and Hidden is set to
                    // the inverse of the new Visible value.
                    foreach (var keyValuePair in e.PropertyValues.Where(c => gridData.DisplayLayout.Bands[0].Columns.Exists(c.Key)))
                        gridData.DisplayLayout.Bands[0].Columns[keyValuePair.Key].Hidden = !(bool)keyValuePair.Value;
                    break;

                case "ShowInHeadline":
                    foreach (var keyValuePair in e.PropertyValues)
                    {
                        // true adds the column to the headline and false removes it.
                        if ((bool)keyValuePair.Value)
                            AddToHeadline(keyValuePair.Key);
                        else
                            RemoveFromHeadline(keyValuePair.Key);
                    }
                    break;

                case "ListName":
                    foreach (var keyValuePair in e.PropertyValues)
                    {
                        // Unknown keys are skipped. For each known column, the column's current
                        // ConnectedList is pushed to the list panel: it is bound if present and
                        // unbound otherwise.
                        var column = GetNavigatorColumn(keyValuePair.Key);
                        if (column == null)
                            continue;

                        if (column.ConnectedList != null)
                            listInfoPanel.BindColumnInternal(column.Name, column.ConnectedList, false);
                        else
                            listInfoPanel.UnbindColumnInternal(column.Name, false);
                    }
                    break;
            }
        }

        #endregion Subscribe Events

        #region Управление с объектами

        /// <summary>
        /// Deletes the temporary files when the control is disposed. A failed deletion is swallowed
        /// so that one locked file does not stop the others. The finally block empties the list
        /// even if the enumeration itself throws.
        /// </summary>
        private void NavigatorControl_Disposed(object sender, EventArgs e)
        {
            try
            {
                foreach (var tempFile in tempFiles.Where(File.Exists))
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }
                }
            }
            finally
            {
                tempFiles.Clear();
            }
        }

        #endregion Управление с объектами

        #region Helper methods

        /// <summary>
        /// Returns the control to an empty state: controllers, list panel, headline, category panel
        /// and grid captions are reset, both data sources are cleared and the timer is stopped.
        /// Clearing columnsInHeadline means a later PopulatePresentation adds no headline rows
        /// until the list is filled again, for example by SetHeadlineCollection.
        /// </summary>
        private void ResetControllers()
        {
            presentationController.Reset(gridData);
            conditionsController.Reset(gridConditions);
            listInfoPanel.Reset();

            ResetHeadline();
            ResetCategoryInfoPanel();

            HideGridCaption(gridData);
            HideGridCaption(gridConditions);

            gridData.DataSource = null;
            gridConditions.DataSource = null;
            columnsInHeadline.Clear();
            columnPositions.Clear();
            lastUpdateTimer.Enabled = false;
        }

        /// <summary>
        /// Appends the names of the headers flagged ShowInHeadline in the default template for
        /// gridData. Nothing is added if there is no provider, no entry for gridData or no default
        /// template. Names are appended without a duplicate check, so calling this twice without
        /// ResetControllers in between leaves each name in the list twice.
        /// </summary>
        private void SetHeadlineCollection()
        {
            if (presentationProvider != null && 
                presentationProvider.ControlCollection.ContainsKey(gridData) && 
                presentationProvider.ControlCollection[gridData].HasDefaultTemplate)
            {
                this.columnsInHeadline.AddRange(
                    presentationProvider.ControlCollection[gridData].DefaultTemplate.Header
                        .Where(h => h.ShowInHeadline).Select(h => h.Name));
            }
        }

        /// <summary>
        /// Both arguments are required. Settings is used without a null check, so a null Settings
        /// throws at SetPresentation. DataLoading receives order.Result before anything on the grid
        /// changes.
        /// </summary>
        private void PopulateData(ExecuteQueryTemplateOrderItem order, PresentationTemplateContainerType presentation)
        {
            if (order == null)
                throw new ArgumentNullException("order");
            if (presentation == null)
                throw new ArgumentNullException("presentation");

            if (DataLoading != null)
                DataLoading(this, new DataLoadingEventArgs(order.Result));

            gridData.Cursor = Cursors.AppStarting;
            gridData.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            presentationController.SetPresentation(
                Settings.ServiceProvider, Settings.CommunicationContextName, Settings.Sites, gridData, presentation);

            // Runs after SetPresentation because it reads gridData's DataSource and rows and
            // returns early while they are empty. Column positions and the active row are restored
            // only after that.
            PopulatePresentation();
            RestoreColumnPositions();
            RestoreActiveRow();

            // An empty result shows a grid caption saying no data matched the conditions instead
            // of leaving a blank grid.
            if (order.Result.Rows.Count > 0)
                HideGridCaption(gridData);
            else
                PopulateGridCaption(gridData, "Данные, удовлетворяющие заданным условиям не найдены.", null, Color.DarkSlateGray);

            Bounded = order.Bounded;
            isDataLoaded = true;

            // The count comes from gridData.Rows rather than order.Result. Example: Bounded true
            // with 500 grid rows gives "Всего записей: более 500" (more than 500) plus the
            // bounded-table image; with Bounded false it gives "Всего записей: 500" and no image.
            lblRowsCount.Text = string.Concat("Всего записей: ", Bounded ? "более " : string.Empty, gridData.Rows.Count);
            lblRowsCount.ForeColor = SystemColors.ControlText;
            lblRowsCount.Image = Bounded ? Properties.Resources.imgTableBounded : null;
            lblLastUpdate.Text = "Последнее обновление менее минуты назад";
            lblLastUpdate.Visible = true;
            EnablePanelButtons();
            gridData.Cursor = Cursors.Default;
            if (DataLoaded != null)
                DataLoaded(this, EventArgs.Empty);
        }

        private void PopulatePresentation()
        {
            // The headline is cleared first, so each early return below leaves it empty and
            // hidden.
            ResetHeadline();

            if (gridData.DataSource == null || gridData.Rows.Count == 0)
                return;

            #region Бизнес-логика

            if (navigatorColumns.Count == 0)
                return;

            #endregion

            // Column visibility is synced from navigatorColumns, and columns with a connected list
            // get the paper-pin header image; names missing from band 0 are skipped.
            foreach (var navigatorColumn in navigatorColumns.Where(c => gridData.DisplayLayout.Bands[0].Columns.Exists(c.Name)))
            {
                gridData.DisplayLayout.Bands[0].Columns[navigatorColumn.Name].Hidden = !navigatorColumn.Visible;
                if (navigatorColumn.ConnectedList != null)
                    gridData.DisplayLayout.Bands[0].Columns[navigatorColumn.Name].Header.Appearance.Image = Properties.Resources.imgPaperPin;
            }

            // Each key already exists in columnsInHeadline, so AddToHeadline's Contains check
            // keeps it from changing the list while it is being enumerated.
            foreach (string columnName in columnsInHeadline)
                AddToHeadline(columnName);
        }

        private void ResetHeadline()
        {
            // Rebuilds the panel with two empty column styles: column 0 holds the labels and
            // column 1 holds the editors, as AddToHeadline places them. The panel stays hidden
            // until a row is added.
            tlpHeadline.Controls.Clear();
            tlpHeadline.RowStyles.Clear();
            tlpHeadline.ColumnStyles.Clear();
            tlpHeadline.ColumnStyles.Add(new ColumnStyle());
            tlpHeadline.ColumnStyles.Add(new ColumnStyle());
            tlpHeadline.Visible = false;
        }

        /// <summary>
        /// Adds one headline row for columnKey: a caption label and a read-only editor tagged with
        /// the key, plus filter and remove buttons. The caption is empty when no presentation
        /// header matches. A null or empty key throws ArgumentNullException.
        /// </summary>
        private void AddToHeadline(string columnKey)
        {
            if (string.IsNullOrEmpty(columnKey))
                throw new ArgumentNullException("columnKey");

            string columnCaption;
            HeaderType header;
            if (TryGetPresentationHeader(columnKey, out header))
                columnCaption = header.Caption;
            else
                columnCaption = string.Empty;

            var lbl = new Label
            {
                Name = "lbl" + columnKey,
                Text = columnCaption,
                TextAlign = ContentAlignment.MiddleLeft,
                AutoSize = true,
                Dock = DockStyle.Fill
            };

            var te = new UltraTextEditor
            {
                Name = "txt" + columnKey,
                ReadOnly = true,
                Tag = columnKey,
                DisplayStyle = EmbeddableElementDisplayStyle.Office2007,
                UseAppStyling = false,
                Dock = DockStyle.Fill
            };

            // This local btnFilter is the editor's own button and shadows the toolbar button field
            // of the same name inside this method.
            var btnFilter = new EditorButton("filter")
            {
                Appearance = { Image = Properties.Resources.imgFilter_16_4, ImageHAlign = HAlign.Center, ImageVAlign = VAlign.Middle }
            };
            var btnRemove = new EditorButton("remove")
            {
                Appearance = { Image = Properties.Resources.imgDelete_16_1, ImageHAlign = HAlign.Center, ImageVAlign = VAlign.Middle }
            };

            // The text is filled from the active row right away; without a header the editor keeps
            // an empty text.
            if (header != null)
                RefreshHeadlineText(te, header);

            var column = GetReferenceNavigatorColumn(columnKey) ?? GetNavigatorColumn(columnKey);
            OperationInfo operatorOp;
            // The reference column is preferred over the plain one. Because RefreshHeadlineText
            // ran just above, this operator check decides the button state at creation, while
            // later refreshes with a valid active row set it to enabled.
            btnFilter.Enabled = column != null && TryGetWhereOperator(column, false, out operatorOp);

            te.ButtonsRight.Add(btnFilter);
            te.ButtonsRight.Add(btnRemove);
            te.EditorButtonClick += headlineEditor_ButtonClick;
            te.MouseEnterElement += headlineEditor_MouseEnterElement;
            te.MouseLeaveElement += headlineEditor_MouseLeaveElement;
            te.Enter += dataRegion_Enter;

            // RowStyles.Add returns the new style's index, which is used as the row for both
            // controls, so rows stack in the order they are added.
            int rowIndex = tlpHeadline.RowStyles.Add(new RowStyle());
            tlpHeadline.Controls.Add(lbl, 0, rowIndex);
            tlpHeadline.Controls.Add(te, 1, rowIndex);
            tlpHeadline.Visible = true;

            // The key is recorded only once, so PopulatePresentation can rebuild the headline
            // after a reload.
            if (!columnsInHeadline.Contains(columnKey))
                columnsInHeadline.Add(columnKey);

            // Only columns with a presentation part get their ShowInHeadline flag set; the
            // conditions grid is then repainted to reflect the flag.
            if (column != null && column.HasPresentationPart)
            {
                column.ShowInHeadline = true;
                gridConditions.Refresh();
            }
        }

        private void RefreshHeadline()
        {
            // Editors with no string tag, or whose key no longer has a presentation header, are
            // skipped and keep their previous text.
            foreach (var te in tlpHeadline.Controls.OfType<UltraTextEditor>())
            {
                string columnKey = te.Tag as string;
                if (string.IsNullOrEmpty(columnKey))
                    continue;

                HeaderType header;
                if (TryGetPresentationHeader(columnKey, out header))
                    RefreshHeadlineText(te, header);
            }
        }

        /// <summary>
        /// Shows the active row's cell value in the editor. With no active data row, or a tag that
        /// is empty or not a column of band 0, the editor is switched to the disabled placeholder
        /// instead. Both arguments are required.
        /// </summary>
        private void RefreshHeadlineText(UltraTextEditor textEditor, HeaderType header)
        {
            if (textEditor == null)
                throw new ArgumentNullException("textEditor");
            if (header == null)
                throw new ArgumentNullException("header");

            if (gridData.ActiveRow == null || !gridData.ActiveRow.IsDataRow)
            {
                DisableHeadlineText(textEditor);
                return;
            }

            string columnKey = textEditor.Tag as string;
            if (string.IsNullOrEmpty(columnKey) || !gridData.DisplayLayout.Bands[0].Columns.Exists(columnKey))
            {
                DisableHeadlineText(textEditor);
                return;
            }

            HeaderAppearanceType appearance = null;
            UltraGridColumn column = gridData.DisplayLayout.Bands[0].Columns[columnKey];

            #region Доступ и значение
            
            // The first header appearance whose value equals the cell wins, and its Caption
            // replaces the raw value. Otherwise the editor shows Value.ToString(), except for a
            // null value or a DateTime column, where the grid's formatted cell Text is used so
            // that dates match what the grid displays.
            if (header.Appearance.Count > 0)
                appearance = header.Appearance.FirstOrDefault(app => 
                    UltraGridCellToolTipHelper.CellValueEquals(gridData.ActiveRow.Cells[column], app));

            if (appearance == null)
                textEditor.Text = gridData.ActiveRow.Cells[column].Value != null && column.DataType != typeof(DateTime)
                    ? gridData.ActiveRow.Cells[column].Value.ToString()
                    : gridData.ActiveRow.Cells[column].Text;
            else
                textEditor.Text = appearance.Caption;

            #endregion Доступ и значение

            #region Шрифт (label)

            // The cell's fore colour is copied, or reset when the cell has none.
            if (gridData.ActiveRow.Cells[column].Appearance.ForeColor.IsEmpty)
                textEditor.Appearance.ResetForeColor();
            else
                textEditor.Appearance.ForeColor = gridData.ActiveRow.Cells[column].Appearance.ForeColor;

            // The direct cast requires the cell image to be null or a Bitmap. When the cell has a
            // back colour, a 16×16 swatch of that colour is used as the image, merged with the
            // cell image if there is one.
            var image = (Bitmap)gridData.ActiveRow.Cells[column].Appearance.Image;
            if (gridData.ActiveRow.Cells[column].Appearance.BackColor.IsEmpty)
            {
                textEditor.Appearance.Image = image;
            }
            else
            {
                var backgroundImage = ImageManager.GetBackgroundBitmap(
                    gridData.ActiveRow.Cells[column].Appearance.BackColor, new Size(16, 16));
                textEditor.Appearance.Image = image == null ? backgroundImage : ImageManager.Merge(backgroundImage, image);
            }

            // A valid active row always re-enables the filter button, whatever the operator check
            // in AddToHeadline decided.
            if (textEditor.ButtonsRight.Exists("filter"))
                textEditor.ButtonsRight["filter"].Enabled = true;
            
            #endregion Шрифт (label)

        }

        private void DisableHeadlineText(UltraTextEditor textEditor)
        {
            // Shows the placeholder text in gray, clears the background and image, and disables
            // the filter button so no filter can be built from a missing value.
            textEditor.Text = "(недоступно)";
            textEditor.Appearance.ForeColor = SystemColors.GrayText;
            textEditor.Appearance.ResetBackColor();
            textEditor.Appearance.ResetImage();

            if (textEditor.ButtonsRight.Exists("filter"))
                textEditor.ButtonsRight["filter"].Enabled = false;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive Name through the current presentation template;
        /// the first match wins. A null template or no match gives false and a null header.
        /// </summary>
        private bool TryGetPresentationHeader(string columnName, out HeaderType header)
        {
            var presentation = GetPresentationTemplate();
            if (presentation == null)
            {
                header = null;
                return false;
            }

            for (int i = 0; i < presentation.Header.Count; i++)
            {
                var currentHeader = presentation.Header[i];
                if (currentHeader.Name != columnName)
                    continue;
                header = currentHeader;
                return true;
            }

            header = null;
            return false;
        }

        #endregion Helper methods
    }
    #endregion Type declaration
}
