/*
 * Shows the display fields of one classifier in an editable grid, seeded from the items handed to
 * the base dialog and from the classifier's property descriptions in the access configuration
 * file. Each row carries a visibility check box, the property name, where the column caption comes
 * from and the caption itself, plus a hidden width. A row whose caption source is the
 * configuration file has its caption filled from the configuration and locked. A row set to manual
 * entry keeps an editable caption. The grid's cell-update handler keeps this in step when the user
 * changes the source. Conversion to and from ControlDisplayField packs visibility into the column
 * width.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using LorreNor.ThesAccess.Library.Configuration;


namespace LorreNor.ThesAccess.Controls.Designtime
{
    internal class DisplayFieldEditorDlg :
        EditorBaseDialog<DisplayFieldEditorDlg.DlgItem, ControlDisplayField>
    {
        /// <summary>
        /// Property descriptions of the classifier read from the configuration, used only as the
        /// lookup source for GetPropertyCaption.
        /// </summary>
        private IEnumerable<ClassifierPropertyDesc> _allFields;


        public DisplayFieldEditorDlg(
            string wndCaption, string pathToConfig, string namedConfig,
            string classifierName, ICollection<ControlDisplayField> value) : base(wndCaption, pathToConfig,
            namedConfig, classifierName, value)
        {
            // This body reads _list and _grid, so it needs the base type to have already filled
            // them with the converted items and rows.
            ThesAccessConfig createConfig = new ThesAccessConfig(pathToConfig);
            this._allFields = createConfig.GetClassifierProperties(namedConfig, classifierName);
            
            // Captions of configuration-sourced items are overwritten from the configuration, so a
            // caption stored earlier is not kept for them.
            foreach (DlgItem dlgItem in _list)
            {
                if (CaptionSource.Config == dlgItem.ColumnCaptionSource)
                    dlgItem.ColumnCaption = GetPropertyCaption(dlgItem.PropertyName);
            }


            // Only configuration-sourced rows are locked here; manual rows keep the activation the
            // grid gives them by default.
            foreach (UltraGridRow ugr in _grid.Rows)
            {
                if (CaptionSource.Config == (CaptionSource)ugr.Cells["ColumnCaptionSource"].Value)
                    ugr.Cells["ColumnCaption"].Activation = Activation.Disabled;
            }


            // From here on, a change of caption source in a row re-locks or unlocks that row's
            // caption cell.
            _grid.AfterCellUpdate += new CellEventHandler(_grid_AfterCellUpdate);

            // Re-raises InitializeRow for every row so the grid shows the captions just written
            // into the items.
            _grid.Rows.Refresh(RefreshRow.FireInitializeRow);

        }

        /// <summary>
        /// Linear, case-insensitive search in which the first match wins. For example "name"
        /// matches a description named "Name". If nothing matches, or the classifier has no
        /// properties, it returns an empty string.
        /// </summary>
        private string GetPropertyCaption(string propertyName)
        {
            string res = "";
            foreach (ClassifierPropertyDesc propDesc in _allFields)
                if (string.Compare(propDesc.PropertyName, propertyName, true) == 0)
                {
                    res = propDesc.ColumnCaption;
                    break;
                }
            return res;
        }

        protected override void PrepareDialog(string pathToConfig, string namedConfig, string classifierName)
        {
            // The set of rows is fixed by the items passed in, so adding and deleting rows are
            // switched off; NewRow matches this by returning null.
            this._tsbNew.Enabled = this._tsbDelete.Enabled = false;

            // The column keys must match the DlgItem property names, and the constructor and the
            // cell handler look cells up by these same keys.
            ColumnsCollection columns = _grid.DisplayLayout.Bands[0].Columns;//0й UBand

            UltraGridColumn ugc = columns.Add("Visible", "Видимость");
            ugc.DataType = typeof(bool);
            ugc.Header.VisiblePosition = 0;
            ugc.Width = 55;
            ugc.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
            ugc.Style = ColumnStyle.CheckBox;
            ugc.CellClickAction = CellClickAction.Edit;

            UltraGridColumn ugc1 = columns.Add("PropertyName", "Имя поля");
            ugc1.DataType = typeof(string);
            ugc1.Header.VisiblePosition = 1;
            ugc1.Width = 110;
            ugc1.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
            ugc1.Style = ColumnStyle.Default;
            ugc1.CellClickAction = CellClickAction.CellSelect;
            ugc1.CellActivation = Activation.ActivateOnly;

            //ColumnCaptionSource
            UltraGridColumn ugc2 = columns.Add("ColumnCaptionSource", "Источник заголовка");

            ugc2.Width = 134;
            ugc2.DataType = typeof(CaptionSource);
            ugc2.Header.VisiblePosition = 2;
            ugc2.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
            ugc2.Style = ColumnStyle.DropDownList;
            // The value list maps each CaptionSource value to its display text, and DisplayText
            // makes the drop-down show the text rather than the enum value.
            _grid.DisplayLayout.ValueLists.Add("ColumnCaptionSource");
            Infragistics.Win.ValueList vl = _grid.DisplayLayout.ValueLists["ColumnCaptionSource"];

            vl.ValueListItems.Add(CaptionSource.Config, "конфиг. файл");
            vl.ValueListItems.Add(CaptionSource.Manual, "вручную");
            vl.DisplayStyle = Infragistics.Win.ValueListDisplayStyle.DisplayText;

            ugc2.ValueList = vl;

            UltraGridColumn ugc3 = columns.Add("ColumnCaption", "Заголовок");
            ugc3.DataType = typeof(string);
            ugc3.Header.VisiblePosition = 3;
            ugc3.Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
            ugc3.Style = ColumnStyle.Edit;
            ugc3.CellClickAction = CellClickAction.Edit;

            // Hidden so that the width survives the round trip through the dialog without being
            // edited.
            UltraGridColumn ugc4 = columns.Add("ColumnWidth", "");
            ugc4.DataType = typeof(int);
            ugc4.Header.VisiblePosition = 4;
            ugc4.Hidden = true;

        } //end of PrepareDialog


        /// <summary>
        /// Width carries visibility: an unticked row gives -1, and a ticked row keeps its positive
        /// width or gets 0. For example, a visible row of width 80 gives 80, and a row read in as
        /// -1 and then ticked gives 0.
        /// </summary>
        protected override ControlDisplayField ConvertInnerToOuter(DlgItem inner)
        {
            return new ControlDisplayField(
                inner.PropertyName,
                inner.ColumnCaption,
                inner.Visible ? (inner.ColumnWidth > 0 ? inner.ColumnWidth : 0) : -1,
                inner.ColumnCaptionSource);
        }

        /// <summary>
        /// The DlgItem constructor turns the width back into the Visible flag.
        /// </summary>
        protected override DlgItem ConvertOuterToInner(
            ControlDisplayField outer)
        {
            return new DlgItem(
                outer.PropertyName,
                outer.ColumnCaption,
                outer.ColumnWidth,
                outer.ColumnCaptionSource);
        }

        protected override DlgItem NewRow()
        {
            return null;
        }

        #region .  Event Handlers  .

        /// <summary>
        /// Вызывается после того, как была изменена и потеряла фокус
        /// ячейка.
        /// </summary>
        /// <param name="sender">Контрол</param>
        /// <param name="e">Аргументы события</param>
        private void _grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Активируем ячейку начального значения только если выбрано "вручную"

            if ("ColumnCaptionSource" == e.Cell.Column.Key)
            {
                // Manual unlocks the caption. Any other value discards the typed caption and
                // reloads it from the configuration, giving an empty string when the property is
                // not found.
                if ((CaptionSource)e.Cell.Value == CaptionSource.Manual)
                    e.Cell.Row.Cells["ColumnCaption"].Activation = Activation.AllowEdit;
                else
                {
                    e.Cell.Row.Cells["ColumnCaption"].Value =
                        GetPropertyCaption((string)e.Cell.Row.Cells["PropertyName"].Value);
                    e.Cell.Row.Cells["ColumnCaption"].Activation = Activation.Disabled;
                }
            }
        }
        #endregion


        #region .  Nested Types  .

        /// <summary>
        /// Grid row item that adds an editable Visible flag to ControlDisplayField.
        /// </summary>
        public class DlgItem : ControlDisplayField
        {
            private bool _visible;

            public bool Visible
            {
                get { return _visible; }
                set { _visible = value; }
            }

            public DlgItem(string propertyName, string columnCaption, int columnWidth, CaptionSource captionSource) :
                base(propertyName, columnCaption,
                columnWidth,
                captionSource)
            {
                // Any width of zero or more counts as visible, matching the widths and -1 written by
                // ConvertInnerToOuter.
                this._visible = columnWidth >= 0;
            }
        }
        #endregion
    }
}
