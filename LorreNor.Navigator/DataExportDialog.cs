/*
 * Collects export settings for a grid: which columns to export, the worksheet name, the export
 * format and the row range. The constructor matches the caller's presentation headers against the
 * grid's band 0 columns to fill a checkable list, fills both combos and then attaches the event
 * handlers. The caller sets WorksheetName and Format before showing the dialog and can call
 * UpdateExportRangeList to show row counts. After OK it reads ExportedColumns, WorksheetName,
 * Format and DataRange. The check-state handler and the name-text handler both recompute whether
 * OK is enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LorreNor.DataExporters;
using LorreNor.Navigator.Properties;
using LorreNor.Templates.Types;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Represents a dialog used to specify parameters of data export.
    /// </summary>
    internal sealed class DataExportDialog: Form
    {
        /// <summary>
        /// Exported parameters.
        /// </summary>
        private readonly List<HeaderType> headers;
        /// <summary>
        /// Columns of the grid's first band only, used by PopulateColumns to test whether a header
        /// exists and to read each column's Hidden flag.
        /// </summary>
        private readonly ColumnsCollection sourceColumns;
        /// <summary>
        /// Created on first request by PopulateSelectMenu and reused by later requests.
        /// </summary>
        private ContextMenuStrip selectMenu;

        /// <summary>
        /// Specifies worksheet name.
        /// </summary>
        public string WorksheetName { get; set; }

        /// <summary>
        /// Gets the export format.
        /// </summary>
        public string Format
        {
            // Null while nothing is selected.
            get { return this.cboExportFormat.SelectedItem?.ToString(); }
            set
            {
                // Null and the current value are ignored. A format unknown to
                // SupportedDataExportFormats leaves the selection as it is.
                if (value == null || string.Equals(this.Format, value))
                    return;

                var index = 0;
                // The index must be the position in SupportedDataExportFormats.All, the list the
                // combo is filled from.
                if (SupportedDataExportFormats.TryGetIndex(value, out index))
                    this.cboExportFormat.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Establishes row range for which export should take place.
        /// </summary>
        public DataExportRange DataRange
        {
            get
            {
                var index = this.cboExportRows.SelectedIndex;
                // Maps the combo index straight to the enum, so the item order must match the
                // enum's numeric values. No selection (-1) or an undefined index falls back to
                // All.
                var parsed = Enum.IsDefined(typeof(DataExportRange), index) ? (DataExportRange)index : DataExportRange.All;

                return parsed;
            }
        }

        /// <summary>
        /// Extracts list of names of exported columns.
        /// </summary>
        public ReadOnlyCollection<string> ExportedColumns { get; private set; }

        /// <summary>
        /// Initializes the dialog.
        /// </summary>
        public DataExportDialog(List<HeaderType> presentationHeaders, UltraGridBase sourceControl)
        {
            // Must run first, because every control used below is created inside
            // InitializeComponent.
            this.InitializeComponent();

            this.sourceColumns = sourceControl.DisplayLayout.Bands[0].Columns;
            // The caller's list is stored as is, and PopulateColumns walks it in its own order,
            // which becomes the order of the list view and of ExportedColumns.
            this.headers = presentationHeaders;
            // Stays empty unless OK is pressed, so a cancelled dialog reports no columns.
            this.ExportedColumns = new ReadOnlyCollection<string>(new string[0]);
            // This runs before the check-state handler is attached, so checks set here update no
            // label. PopulateColumns refreshes the caption itself.
            this.PopulateColumns();
            // DropDownList forbids free typing, so Format can only return one of the listed
            // formats or null.
            this.cboExportFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboExportFormat.Items.AddRange(SupportedDataExportFormats.All);
            this.cboExportRows.DropDownStyle = ComboBoxStyle.DropDownList;
            // These plain captions have no counts and no initial selection, so DataRange returns
            // All until the user picks an entry or UpdateExportRangeList selects one.
            this.cboExportRows.Items.AddRange(new object[]{"все строки", "только выбранные", "с учетом фильтра"});
            // The handlers are attached only after PopulateColumns has run, so the checks set
            // during population raise none of them.
            this.btnOK.Click += this.btnOK_Click;
            this.btnCancel.Click += this.btnCancel_Click;
            this.txtWorksheetName.TextChanged += this.txtWorksheetName_TextChanged;
            this.lblColumns.EditorButtonClick += this.lblColumns_EditorButtonClick;
            this.lvwColumns.ItemCheckStateChanged += this.lvwColumns_ItemCheckStateChanged;
            // With KeyPreview on, this lets Ctrl+S open the column menu from anywhere in the form.
            this.KeyUp += this.DataExportDialog_KeyUp;
            this.lvwColumns.MainColumn.Text = "Наименование";
            // Stays disabled until a worksheet name is typed, even if columns are already checked.
            this.btnOK.Enabled = false;
        }

        /// <summary>
        /// The worksheet name proposed by the caller is shown for editing.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Assigning a different text raises TextChanged, so a valid proposed name with at
            // least one checked column enables OK as soon as the form loads. A null WorksheetName
            // leaves the box empty and OK disabled.
            this.txtWorksheetName.Text = this.WorksheetName;
            base.OnLoad(e);
        }

        /// <summary>
        /// Replaces the row-range captions with versions that show row counts and selects one
        /// entry. For example, {120, 5, 40} with index 2 shows counts 120, 5 and 40 and selects the
        /// filtered entry, and DataRange then returns the enum value 2.
        /// </summary>
        public void UpdateExportRangeList(int[] rangeRowCount, int selectedRangeIndex)
        {
            // Expects exactly three counts in the order all, selected, filtered, matching the
            // fixed item order that DataRange relies on.
            if (rangeRowCount.Length != 3)
                throw new ArgumentException("Количество строк исходного массива должно быть равно 3", nameof(rangeRowCount));
            // With the length fixed at 3, the only valid indices are 0, 1 and 2.
            if (selectedRangeIndex < 0 || selectedRangeIndex > rangeRowCount.Length-1)
                throw new ArgumentOutOfRangeException(nameof(selectedRangeIndex));

            // Clearing the items drops the selection, so the index is set again after the rebuild.
            this.cboExportRows.Items.Clear();
            this.cboExportRows.Items.AddRange(new object[] {
                $"все строки ({rangeRowCount[0]})",
                $"только выбранные ({rangeRowCount[1]})",
                $"с учетом фильтра ({rangeRowCount[2]})"});
            this.cboExportRows.SelectedIndex = selectedRangeIndex;
        }

        /// <summary>
        /// Ctrl+S opens the same select menu as the editor button next to the column caption.
        /// </summary>
        void DataExportDialog_KeyUp(object sender, KeyEventArgs e)
        {
            // Reaches the form because KeyPreview is set, even while a child control has focus.
            if (e.Control && e.KeyCode == Keys.S)
                PopulateSelectMenu();
        }

        #region EventHandlers

        /// <summary>
        /// Reacts only to the button with key "menu", which InitializeComponent adds to lblColumns'
        /// left buttons.
        /// </summary>
        private void lblColumns_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            if (string.Equals("menu", e.Button.Key))
            {
                this.PopulateSelectMenu();
            }
        }

        /// <summary>
        /// Builds the select-all, select-none and invert menu on first use and shows it below the
        /// column caption. All three items share one click handler and are told apart by their
        /// Name, the last constructor argument.
        /// </summary>
        private void PopulateSelectMenu()
        {
            // The menu is built on first use and reused afterwards.
            if (this.selectMenu == null)
            {
                this.selectMenu = new ContextMenuStrip();
                this.selectMenu.Items.Add(
                    new ToolStripMenuItem("Выбрать все", Resources.imgCheckAll, this.OnSelectMenuClick, "select_all"));
                this.selectMenu.Items.Add(
                    new ToolStripMenuItem("Отменить выбор", Resources.imgCheckNone, this.OnSelectMenuClick, "select_none"));
                this.selectMenu.Items.Add(
                    new ToolStripMenuItem("Инвертировать выбор", null, this.OnSelectMenuClick, "select_invert"));
            }

            // Highlights the first entry before the menu opens.
            this.selectMenu.Items[0].Select();

            var position = new Point(this.lblColumns.Bounds.Left, this.lblColumns.Bounds.Bottom);
            // Opens the menu attached to lblColumns.
            this.selectMenu.Show(this.lblColumns, position);
        }

        /// <summary>
        /// Dispatches on the Name given to each item when the menu was built. A sender that isn't a
        /// menu item, or has no name or an unknown name, does nothing.
        /// </summary>
        private void OnSelectMenuClick(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem == null || string.IsNullOrEmpty(menuItem.Name))
                return;

            switch (menuItem.Name)
            {
                case "select_all":
                    SetCheckState(CheckState.Checked);
                    break;
                case "select_none":
                    SetCheckState(CheckState.Unchecked);
                    break;
                case "select_invert":
                    InvertCheckState();
                    break;
            }
        }

        /// <summary>
        /// Gives every list item the same state. Disabled items are changed too.
        /// </summary>
        private void SetCheckState(CheckState checkState)
        {
            foreach (var item in this.lvwColumns.Items)
            {
                item.CheckState = checkState;
            }
        }

        /// <summary>
        /// Checked items become unchecked and all other items become checked.
        /// </summary>
        private void InvertCheckState()
        {
            foreach (var item in this.lvwColumns.Items)
            {
                // Indeterminate items become checked.
                item.CheckState = item.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            }
        }

        /// <summary>
        /// Keeps the caption count current. For example, 3 checked out of 5 items shows "(3 из 5)".
        /// </summary>
        private void lvwColumns_ItemCheckStateChanged(object sender, ItemCheckStateChangedEventArgs e)
        {
            this.lblColumns.Text = $"Колонки для экспорта ({this.lvwColumns.CheckedItems.Count} из {this.lvwColumns.Items.Count})";
            // OK needs both a non-empty worksheet name and at least one checked column.
            this.btnOK.Enabled = !string.IsNullOrEmpty(this.txtWorksheetName.Text) && (this.lvwColumns.CheckedItems.Count > 0);
        }

        private void txtWorksheetName_TextChanged(object sender, EventArgs e)
        {
            // Rejects : \ / ? * [ ] in the name. Each change that still holds one shows a fresh
            // balloon and disables OK.
            if (!string.IsNullOrEmpty(this.txtWorksheetName.Text) &&
                Regex.IsMatch(this.txtWorksheetName.Text, @":|\\|/|\?|\*|\[|\]"))
            {
                // The balloon appears at the text box's top-left corner.
                this.ShowToolTip(
                    this.txtWorksheetName,
                    "Имя листа не должно содержать следующих символов" + Environment.NewLine + " \\ / : ? * [ ]");
                this.btnOK.Enabled = false;
            }
            else
                this.btnOK.Enabled = !string.IsNullOrEmpty(this.txtWorksheetName.Text) &&
                                     (this.lvwColumns.CheckedItems.Count > 0);
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog and leaves ExportedColumns as the empty
        /// collection set by the constructor.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Reached by the button or by Enter through AcceptButton. It gathers the checked header
        /// names, publishes them with the edited name, and closes the dialog with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            var columnsToExport = new List<string>();
            foreach (var item in this.lvwColumns.Items)
            {
                // Exports header names (grid keys), not the shown captions, in list order.
                // Unchecked and indeterminate items are left out.
                if (item.CheckState != CheckState.Checked || item.Tag == null)
                    continue;

                // PopulateColumns stores the HeaderType in Tag, so the "as" check guards only
                // against items whose Tag is some other type.
                var header = item.Tag as HeaderType;
                if (header == null)
                    continue;

                columnsToExport.Add(header.Name);
            }

            // A new collection replaces the old one, so results of an earlier OK are not kept.
            this.ExportedColumns = new ReadOnlyCollection<string>(columnsToExport);
            // Copies the edited text back, so the caller reads the final name from the same
            // property it set before showing the dialog.
            this.WorksheetName = this.txtWorksheetName.Text;
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Auxiliary Methods

        /// <summary>
        /// Rebuilds the list view from the headers. Each header's check state comes from the grid
        /// column's visibility. For example, a header with an empty Caption, TooltipText "Сумма",
        /// one appearance rule and Format " " gets "Сумма (индикатор)", and it is checked unless
        /// its column is hidden.
        /// </summary>
        private void PopulateColumns()
        {
            this.lvwColumns.Items.Clear();

            var visibleHeaders = false;
            foreach (var header in this.headers)
            {
                // Only band 0 is searched. Headers with no matching grid column are skipped
                // silently, before the duplicate check.
                var column = this.sourceColumns.Exists(header.Name)
                    ? this.sourceColumns[header.Name]
                    : null;
                if (column == null)
                {
                    continue;
                }

                // Caption falls back to the tooltip text, then to the header name.
                var caption = !string.IsNullOrEmpty(header.Caption)
                                  ? header.Caption
                                  : header.TooltipText;
                if (string.IsNullOrEmpty(caption))
                    caption = header.Name;

                // Headers with appearance rules and a single-space format get an indicator suffix.
                // It is skipped when the caption already has one, so it never doubles.
                var name = header.Appearance.Count > 0 && header.Format == " " && !caption.Contains("индикатор")
                               ? caption + " (индикатор)"
                               : caption;

                // The item key is the header name, which the duplicate check below relies on.
                // Value is the shown text, and Tag carries the header that btnOK_Click reads.
                var uplvi = new UltraListViewItem(header.Name)
                                {
                                    Value = name,
                                    CheckState = column.Hidden ? CheckState.Unchecked : CheckState.Checked,
                                    Tag = header
                                };

                // A repeated header name among matched columns throws rather than listing the
                // column twice.
                if (this.lvwColumns.Items.Exists(header.Name))
                    throw new InvalidOperationException("Дублирование имени колонки [" + header.Name + "] в шаблоне представления");
                this.lvwColumns.Items.Add(uplvi);
                // One header with Row above zero is enough to trigger the lock-down below.
                if (header.Row > 0)
                    visibleHeaders = true;
            }

            // If any header has Row > 0, every column is forced on and the list is locked, so the
            // user cannot narrow the export.
            if (visibleHeaders)
            {
                foreach (var item in this.lvwColumns.Items)
                {
                    item.CheckState = CheckState.Checked;
                }
                // Disabling the list blocks direct clicks on it.
                this.lvwColumns.Enabled = false;
            }

            // Refresh lblColumns:
            this.lblColumns.Text = $"Колонки для экспорта ({this.lvwColumns.CheckedItems.Count} из {this.lvwColumns.Items.Count})";
        }

        private void ShowToolTip(Control control, string message)
        {
            // A new tooltip object is created on every call.
            var tooltip = new Infragistics.Win.ToolTip(control) { DisplayStyle = ToolTipDisplayStyle.BalloonTip, ToolTipText = message, InitialDelay = 100, AutoPopDelay = 2000 };
            // Converts the control's client origin to screen coordinates, the point at which the
            // balloon is shown.
            var p = control.PointToScreen(new Point(control.ClientRectangle.X, control.ClientRectangle.Y));
            tooltip.Show(p);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Holds designer components, and Dispose releases it when the form is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblWorksheetName;
        private System.Windows.Forms.TextBox txtWorksheetName;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private Infragistics.Win.UltraWinListView.UltraListView lvwColumns;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel lblColumns;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.ComboBox cboExportFormat;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cboExportRows;
        private System.Windows.Forms.Label lblExportRows;

        /// <summary>
        /// Releases the designer container before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. It adds the editor button keyed "menu" that opens the
        /// select menu, and it sets KeyPreview for Ctrl+S and AcceptButton and CancelButton for
        /// Enter and Escape.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("menu");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.label1 = new System.Windows.Forms.Label();
            this.lblWorksheetName = new System.Windows.Forms.Label();
            this.txtWorksheetName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lvwColumns = new Infragistics.Win.UltraWinListView.UltraListView();
            this.lblColumns = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.lblFormat = new System.Windows.Forms.Label();
            this.cboExportFormat = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cboExportRows = new System.Windows.Forms.ComboBox();
            this.lblExportRows = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.lvwColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(230, 227);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 1;
            // 
            // lblWorksheetName
            // 
            this.lblWorksheetName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblWorksheetName.AutoSize = true;
            this.lblWorksheetName.BackColor = System.Drawing.Color.Transparent;
            this.lblWorksheetName.Location = new System.Drawing.Point(4, 281);
            this.lblWorksheetName.Name = "lblWorksheetName";
            this.lblWorksheetName.Size = new System.Drawing.Size(118, 13);
            this.lblWorksheetName.TabIndex = 2;
            this.lblWorksheetName.Text = "Наименование листа:";
            // 
            // txtWorksheetName
            // 
            this.txtWorksheetName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWorksheetName.Location = new System.Drawing.Point(127, 277);
            this.txtWorksheetName.Name = "txtWorksheetName";
            this.txtWorksheetName.Size = new System.Drawing.Size(323, 20);
            this.txtWorksheetName.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.AutoSize = true;
            this.btnOK.Location = new System.Drawing.Point(240, 388);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "Экспорт";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.AutoSize = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(346, 388);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lvwColumns
            // 
            this.lvwColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwColumns.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            this.lvwColumns.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.lvwColumns.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.lvwColumns.ItemSettings.HideSelection = false;
            this.lvwColumns.Location = new System.Drawing.Point(4, 30);
            this.lvwColumns.Name = "lvwColumns";
            this.lvwColumns.ShowGroups = false;
            this.lvwColumns.Size = new System.Drawing.Size(446, 223);
            this.lvwColumns.TabIndex = 0;
            this.lvwColumns.Text = "lvwFiles";
            this.lvwColumns.UseAppStyling = false;
            this.lvwColumns.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.lvwColumns.ViewSettingsDetails.AllowColumnMoving = false;
            this.lvwColumns.ViewSettingsDetails.AutoFitColumns = Infragistics.Win.UltraWinListView.AutoFitColumns.ResizeAllColumns;
            this.lvwColumns.ViewSettingsDetails.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
            this.lvwColumns.ViewSettingsDetails.ColumnAutoSizeMode = Infragistics.Win.UltraWinListView.ColumnAutoSizeMode.FillWorkingArea;
            this.lvwColumns.ViewSettingsDetails.ColumnHeaderStyle = Infragistics.Win.HeaderStyle.XPThemed;
            this.lvwColumns.ViewSettingsDetails.FullRowSelect = true;
            this.lvwColumns.ViewSettingsDetails.ImageSize = new System.Drawing.Size(0, 0);
            // 
            // lblColumns
            // 
            this.lblColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.TextVAlignAsString = "Middle";
            this.lblColumns.Appearance = appearance1;
            this.lblColumns.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance2.Image = global::LorreNor.Navigator.Properties.Resources.imgArrow_16_5;
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
            editorButton1.Appearance = appearance2;
            editorButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            editorButton1.Key = "menu";
            editorButton1.Text = "";
            this.lblColumns.ButtonsLeft.Add(editorButton1);
            this.lblColumns.Location = new System.Drawing.Point(4, 7);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(446, 17);
            this.lblColumns.TabIndex = 7;
            this.lblColumns.TabStop = true;
            this.lblColumns.UseAppStyling = false;
            this.lblColumns.Value = "Колонки для экспорта:";
            this.lblColumns.WrapText = false;
            // 
            // lblFormat
            // 
            this.lblFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblFormat.AutoSize = true;
            this.lblFormat.BackColor = System.Drawing.Color.Transparent;
            this.lblFormat.Location = new System.Drawing.Point(4, 310);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(52, 13);
            this.lblFormat.TabIndex = 8;
            this.lblFormat.Text = "Формат:";
            // 
            // cboExportFormat
            // 
            this.cboExportFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboExportFormat.Location = new System.Drawing.Point(127, 306);
            this.cboExportFormat.Name = "cboExportFormat";
            this.cboExportFormat.Size = new System.Drawing.Size(159, 21);
            this.cboExportFormat.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Location = new System.Drawing.Point(12, 369);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(438, 7);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            // 
            // cboExportRows
            // 
            this.cboExportRows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboExportRows.Location = new System.Drawing.Point(127, 336);
            this.cboExportRows.Name = "cboExportRows";
            this.cboExportRows.Size = new System.Drawing.Size(159, 21);
            this.cboExportRows.TabIndex = 11;
            // 
            // lblExportRows
            // 
            this.lblExportRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblExportRows.AutoSize = true;
            this.lblExportRows.BackColor = System.Drawing.Color.Transparent;
            this.lblExportRows.Location = new System.Drawing.Point(4, 340);
            this.lblExportRows.Name = "lblExportRows";
            this.lblExportRows.Size = new System.Drawing.Size(101, 13);
            this.lblExportRows.TabIndex = 12;
            this.lblExportRows.Text = "Диапазон данных:";
            // 
            // DataExportDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(456, 420);
            this.Controls.Add(this.cboExportRows);
            this.Controls.Add(this.lblExportRows);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cboExportFormat);
            this.Controls.Add(this.lblFormat);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.lvwColumns);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblWorksheetName);
            this.Controls.Add(this.txtWorksheetName);
            this.Controls.Add(this.label1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(360, 260);
            this.Name = "DataExportDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Экспорт данных";
            ((System.ComponentModel.ISupportInitialize)(this.lvwColumns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        
    }
}
