/*
 * Provides a filterable grid that loads reference data on a background thread and can add a
 * checkbox column for choosing several rows. Populate disables the grid, shows an animated loading
 * overlay and starts the worker. The completion handler binds the lookup result, hides and orders
 * columns from the display fields, ticks the rows matched by CheckedRowsLocator, activates the row
 * matched by ActiveRowLocator, restores Enabled and raises AfterPopulate. Locators set after a
 * successful load are applied at once; otherwise they are stored until the next load completes.
 * SelectedRows returns cloned items, either for the active row or for the ticked rows depending on
 * MultiRowSelect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace LorreNor.ThesAccess.Controls
{
    /// <summary>
    /// Hidden from the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    class ThesAccessGrid : UltraGrid
    {
        /// <summary>
        /// Supplies LookUp and DisplayFields; unlike the drop-down, callers can replace it through
        /// ThesAccess, and the worker uses whichever instance is set when it runs.
        /// </summary>
        private ThessAccessProperties _thesAccessProperties = new ThessAccessProperties();

        private List<string> _userDefinedColumns = new List<string>();

        /// <summary>
        /// Enabled state saved by Populate and restored by the completion handler.
        /// </summary>
        private bool _oldEnableState;
        /// <summary>
        /// While true, OnPaint draws the centred loading overlay.
        /// </summary>
        private bool _loading = false;
        protected Bitmap _loadingAnimatedImage;
        private bool _currentlyAnimating = false;
        /// <summary>
        /// Whether OptimizedDoubleBuffer was on before animating; StopAnimateImage clears the style
        /// only if it was off.
        /// </summary>
        private bool _setOptimizedDoubleBuffer;

        /// <summary>
        /// Read when the layout is initialized, when rows are initialized, when columns are laid
        /// out and by SelectedRows; it must be set before binding for the checkbox column to be
        /// added.
        /// </summary>
        private bool _multiRowSelect;
        /// <summary>
        /// Key of the added boolean checkbox column; the same key reads and writes the tick in each
        /// row's cells.
        /// </summary>
        private const string checkSelectedColumnName = "check_E1DF0B68-5AAE-4efd-A66D-8BF98B4F1AF7";
        private const string checkSelectedColumnCaption = "Выбрать";

        /// <summary>
        /// Set after a successful load and cleared when a load fails; the locator setters apply
        /// themselves at once only while it is true.
        /// </summary>
        private bool _gridPopulated;
        /// <summary>
        /// Null makes SetActiveRow activate the first row.
        /// </summary>
        private IComparable<IDataItem> _activeRowLocator;
        /// <summary>
        /// A row is ticked when CompareTo from any of these locators returns 0 for the row's item.
        /// </summary>
        private ICollection<IComparable<IDataItem>> _checkedRowsLocator;
        /// <summary>
        /// Separate locks, one for each locator, so a setter cannot replace a locator while
        /// SetActiveRow or SetCheckedRows is reading it.
        /// </summary>
        private object _objectLockedSetActiveRow = new object();
        private object _objectLockedSetCheckedRows = new object();

        private BackgroundWorker populateBackgroundWorker;
        private IContainer components = null;

        public delegate void AfterPopulateEventHandler(object sender, EventArgs e);
        private event AfterPopulateEventHandler _afterPopulateEvent;

        public ThesAccessGrid()
        {
            InitializeComponent();
            
            // Clones the shared resource so this grid animates its own copy. The settings below
            // give a flat single-band table where clicking any cell activates the whole row and
            // row selection is off, so the active row and the checkboxes are the ways of choosing.
            _loadingAnimatedImage = (Bitmap)LorreNor.ThesAccess.Controls.Properties.Resources.loading5.Clone();

            // автоматическое растягивание столбцов
            this.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            // удаление области "Перетащите заголовок колонки для группирования в режиме(x View Style)"
            this.DisplayLayout.GroupByBox.Hidden = true;
            // отображение данных в табличной форме
            this.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            // выбор всей строки при щелчке в любом столбце
            this.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            // отключение квадрата в левом краю под фильтрами
            this.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            // выделение строк отключено
            this.DisplayLayout.Override.SelectTypeRow = SelectType.None;
        }

        #region Свойства

        /// <summary>
        /// Настройки для работы с кэшированной справочной информации.
        /// </summary>
        [Browsable(false)]
        public ThessAccessProperties ThesAccess {
            get
            {
                return _thesAccessProperties;
            }

            set
            {
                _thesAccessProperties = value;
            }
        }

        /// <summary>
        /// Набор данных, в котором содержится информация о выбранных в справочнике записях.
        /// </summary>
        [Browsable(false)]
        public ICollection<IDataItem> SelectedRows
        {
            get
            {
                #region Проверки
                // Returns null rather than an empty collection when nothing is loaded or nothing
                // is chosen, so callers must check for null.
                if (this.Rows == null || this.Rows.Count == 0)
                    return null;
                #endregion // проверки

                // In single mode the result is a one-element array holding the Clone of the active
                // row's item.
                if (!_multiRowSelect)
                {
                    if (this.ActiveRow == null || this.ActiveRow.ListObject == null)
                        return null;

                    var item = (IDataItem)this.ActiveRow.ListObject;
                    return new IDataItem[] { (IDataItem)item.Clone() };
                }

                // In multi mode the result holds the ticked rows in row order. Example: ticks on
                // rows 1 and 3 of four return the clones of those two items; the cast relies on
                // the column's default value of false.
                var rows = this.Rows.AsEnumerable()
                    .Where(r => (bool)r.Cells[checkSelectedColumnName].Value);

                if (rows.Count() == 0)
                    return null;

                var result = new List<IDataItem>();
                foreach (var item in rows)
                {
                    var ourDataItem = (IDataItem)item.ListObject;
                    result.Add((IDataItem)ourDataItem.Clone());
                }
                return result;
            }
        }

        /// <summary>
        /// Признак множественного выбора.
        /// </summary>
        [Browsable(false)]
        public bool MultiRowSelect
        {
            get
            {
                return _multiRowSelect;
            }
            set
            {
                _multiRowSelect = value;
            }
        }

        #endregion // свойства

        #region События

        /// <summary>
        /// Событие, выбрасываемое при окончании заполнения управляющего элемента данными.
        /// </summary>
        [Description(
            "Событие, выбрасываемое при окончании заполнения управляющего элемента данными."
            )]
        public event AfterPopulateEventHandler AfterPopulate
        {
            add
            {
                _afterPopulateEvent += value;
            }

            remove
            {
                _afterPopulateEvent -= value;
            }
        }
        #endregion // События

        #region Методы

        /// <summary>
        /// Строка доступа, которая должна стать активной.
        /// Если равна <c>null</c>, то с сервера всегда загружается первая строка.
        /// </summary>
        [Browsable(false)]
        public IComparable<IDataItem> ActiveRowLocator
        {
            set
            {
                // The locator is stored under its lock; if the grid already holds loaded rows it
                // is applied now, otherwise the next completed load applies it.
                lock (_objectLockedSetActiveRow)
                {
                    _activeRowLocator = value;
                }

                if (_gridPopulated)
                    SetActiveRow();
            }
        }

        /// <summary>
        /// Список строк доступа, которые должны быть отмечены флагами.
        /// </summary>
        [Browsable(false)]
        public ICollection<IComparable<IDataItem>> CheckedRowsLocator
        {
            set
            {
                // Stored under its lock and applied at once after a successful load;
                // SetCheckedRows only adds ticks, so rows ticked earlier stay ticked.
                lock (_objectLockedSetCheckedRows)
                {
                    _checkedRowsLocator = value;
                }

                if (_gridPopulated)
                    SetCheckedRows();
            }
        }

        /// <summary>
        /// Set while the window handle is destroyed; the completion handler then leaves the grid
        /// untouched.
        /// </summary>
        bool _handleDestroyed = false;
        protected override void OnHandleCreated(EventArgs e)
        {
            _handleDestroyed = false;

            base.OnHandleCreated(e);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            _handleDestroyed = true;

            base.OnHandleDestroyed(e);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Base paint first, then the overlay on top while loading.
            base.OnPaint(pe);

            // проверка происходит ли загрузка в данный момент
            if (_loading)
            {
                ImageAnimator.UpdateFrames(_loadingAnimatedImage);
                PaintLoadingMode(pe, _loadingAnimatedImage);
            }
        }

        protected override void OnInitializeLayout(InitializeLayoutEventArgs e)
        {
            // Adds a filter row under the headers that hides rows not matching the typed criteria.
            base.OnInitializeLayout(e);

            // разрешение фильтрации данных
            e.Layout.Override.AllowRowFiltering = DefaultableBoolean.True;
            // показывать фильтры под заголовками
            e.Layout.Override.RowFilterMode = RowFilterMode.AllRowsInBand;
            // могут совпадать любые значения
            e.Layout.Override.RowFilterAction = RowFilterAction.HideFilteredOutRows;
            // текстовый фильтр (иначе будут не все данные)
            e.Layout.Override.FilterUIType = FilterUIType.FilterRow;

            // The checkbox column is added only in multi mode and only once; the Exists check
            // stops a duplicate when the layout is initialized again.
            if (!_multiRowSelect)
                return;

            // проверки колонки, не создана ли колонка
            if (this.DisplayLayout.Bands[0].Columns == null)
                return;
            if (this.DisplayLayout.Bands[0].Columns.Exists(checkSelectedColumnName))
                return;

            var col = this.DisplayLayout.Bands[0].Columns.Add(checkSelectedColumnName);
            col.Style = ColumnStyle.CheckBox;
            col.Header.Caption = checkSelectedColumnCaption;
            // A bool type with a false default gives every row's cell a bool value, which
            // SelectedRows and OnClickCell cast without a null check.
            col.DataType = typeof(bool);
            col.DefaultCellValue = false;
        }

        protected override void OnInitializeRow(InitializeRowEventArgs e)
        {
            base.OnInitializeRow(e);

            // In multi mode each row initialization checks for the checkbox column and throws
            // InvalidOperationException if it is missing. Example: MultiRowSelect switched on
            // after the layout was initialized without it.
            if (!_multiRowSelect)
                return;

            if (!this.DisplayLayout.Bands[0].Columns.Exists(checkSelectedColumnName))
                throw new InvalidOperationException(
                    string.Format(
                        @"Отсутсвует колонка ""{0}"" (заголовок ""{1}"").",
                        checkSelectedColumnName,
                        checkSelectedColumnCaption
                        ));
        }

        // поведение при клике на ячейке
        protected override void OnClickCell(ClickCellEventArgs e)
        {
            // A single click toggles the tick; the filter row is excluded because its cell does
            // not hold a row's tick.
            if (e.Cell.Column.Key == checkSelectedColumnName &&
                !(e.Cell.Row is UltraGridFilterRow))
            {
                var value = (bool)e.Cell.Value;
                e.Cell.SetValue(!value, true);
            }

            base.OnClickCell(e);
        }

        // запуск анимации
        private void StartAnimateImage()
        {
            // Starts the animation with double buffering on, remembering whether the style was
            // already set.
            if (!_currentlyAnimating)
            {
                _setOptimizedDoubleBuffer = GetStyle(ControlStyles.OptimizedDoubleBuffer);
                if (!_setOptimizedDoubleBuffer)
                    SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

                ImageAnimator.Animate(_loadingAnimatedImage, new EventHandler(OnFrameChanged));

                _currentlyAnimating = true;
            }
        }

        // остановка анимации
        private void StopAnimateImage()
        {
            // A new delegate for the same method and target compares equal to the one passed to
            // Animate, so StopAnimate removes that registration.
            ImageAnimator.StopAnimate(_loadingAnimatedImage, new EventHandler(OnFrameChanged));

            if (!_setOptimizedDoubleBuffer)
                SetStyle(ControlStyles.OptimizedDoubleBuffer, false);

            _currentlyAnimating = false;
        }

        // обновление изображения
        private void OnFrameChanged(object o, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Загрузка данных.
        /// </summary>
        public void Populate()
        {
            // A call made during a load returns at once without restarting it.
            if (populateBackgroundWorker.IsBusy)
                return;

            // сохраняем состояние внешнего свойства "Enabled"
            _oldEnableState = Enabled;
            Enabled = false;

            // Empties the grid for the duration of the load. _gridPopulated is not reset here, so
            // a locator set during a load finds no rows and does nothing; the completion handler
            // applies it afterwards.
            DataSource = null;

            _loading = true;
            StartAnimateImage();

            populateBackgroundWorker.RunWorkerAsync();
        }

        // загрузка данных в фоновом потоке
        private void populateBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; an exception from LookUp reaches the completion handler
            // as e.Error.
            e.Result = new DataSource(_thesAccessProperties.LookUp());
        }

        // окончание загрузки данных
        private void populateBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // With no handle the grid is not touched, but a worker error is still rethrown.
            if (_handleDestroyed)
            {
                if (e.Error != null)
                    throw e.Error;
                return;
            }

            StopAnimateImage();
            _loading = false;

            if (e.Error != null)
            {
                // A failed load clears _gridPopulated, so the locator setters only store values
                // until a load succeeds.
                _gridPopulated = false;
                Enabled = _oldEnableState;
                throw e.Error;
            }

            SuspendLayout();
            try
            {
                if (e.Result != null)
                {
                    // Binding creates the columns, including the checkbox column added on layout
                    // initialization, so hiding, ordering and ticking must follow it.
                    DataSource = e.Result as DataSource;
                    HideNotVisibleColumns();
                    SetOrderedColumn();
                    SetCheckedRows();
                    SetActiveRow();
                }
                else
                    DataSource = null;
            }
            finally
            {
                ResumeLayout();
            }

            // Enabled is restored before AfterPopulate, and _gridPopulated is set after the
            // handlers return; on a first load, a locator set inside a handler is therefore only
            // stored.
            Enabled = _oldEnableState;
            FireAfterPopulateEvent();
            _gridPopulated = true;
        }

        // скрытие колонок, не указанных в настройках
        private void HideNotVisibleColumns()
        {
            // Hides every band-0 column whose key matches no PropertyName, ignoring case; with no
            // display fields, nothing is hidden.
            if (this.DisplayLayout.Bands[0].Columns == null)
                return;
            if (this.ThesAccess.DisplayFields == null || this.ThesAccess.DisplayFields.Count == 0)
                return;

            var visibleFields = this.ThesAccess.DisplayFields
                .Cast<ControlDisplayField>()
                .Select(f => f.PropertyName)
                .ToList();

            foreach (UltraGridColumn column in this.DisplayLayout.Bands[0].Columns)
            {
                var isVisible = visibleFields
                    .Where(name => string.Compare(name, column.Key, true) == 0)
                    .Count() > 0;
                if (!isVisible)
                    column.Hidden = true;
            }

            // колонка с флагами выбора всегда видна
            if (_multiRowSelect)
                this.DisplayLayout.Bands[0].Columns[checkSelectedColumnName].Hidden = false;
        }

        // упорядочивание колонок согласно настройкам
        private void SetOrderedColumn()
        {
            // With no display fields this returns before any positioning, so the checkbox column
            // keeps the position the grid gave it.
            if (this.DisplayLayout.Bands[0].Columns == null)
                return;
            if (this.ThesAccess.DisplayFields == null || this.ThesAccess.DisplayFields.Count == 0)
                return;

            var position = -1;
            // колонка с флагами выбора идет первой
            if (_multiRowSelect)
            {
                position++;
                this.DisplayLayout.Bands[0].Columns[checkSelectedColumnName].Header.VisiblePosition = position;
            }

            foreach (ControlDisplayField field in this.ThesAccess.DisplayFields)
            {
                foreach (UltraGridColumn column in this.DisplayLayout.Bands[0].Columns)
                {
                    if (string.Compare(column.Key, field.PropertyName, true) != 0)
                        continue;

                    position++;
                    column.Header.VisiblePosition = position;
                    if (field.ColumnCaption != null)
                        column.Header.Caption = field.ColumnCaption;
                    if (field.ColumnWidth > 0)
                        column.Width = field.ColumnWidth;
                }
            }
        }

        private void FireAfterPopulateEvent()
        {
            // Raises AfterPopulate only when a handler is attached.
            if (_afterPopulateEvent != null)
                _afterPopulateEvent(this, EventArgs.Empty);
        }

        // установка активной строки
        private void SetActiveRow()
        {
            // A null locator activates the first row; otherwise the first row whose item compares
            // equal becomes active, and with no match the active row is left unchanged. Example: a
            // locator matching rows 2 and 5 activates row 2.
            if (this.Rows.Count == 0)
                return;

            lock (_objectLockedSetActiveRow)
            {
                if (_activeRowLocator == null)
                    this.ActiveRow = this.Rows[0];
                else
                {
                    foreach (UltraGridRow row in this.Rows)
                    {
                        if (_activeRowLocator.CompareTo((IDataItem)row.ListObject) == 0)
                        {
                            this.ActiveRow = row;
                            break;
                        }
                    }
                }
            }
        }

        // установка флагов у отмеченных строк
        private void SetCheckedRows()
        {
            // Ticks a row when any locator matches its item, comparing every row with every
            // locator; it does nothing in single mode or when there are no locators.
            if (!MultiRowSelect)
                return;

            lock (_objectLockedSetCheckedRows)
            {
                if (_checkedRowsLocator == null || _checkedRowsLocator.Count == 0)
                    return;

                foreach (UltraGridRow row in this.Rows)
                {
                    foreach (var locator in _checkedRowsLocator)
                    {
                        if (locator.CompareTo((IDataItem)row.ListObject) == 0)
                            row.Cells[checkSelectedColumnName].SetValue(true, true);
                    }
                }
            }
        }

        private const string loadText = "Загрузка...";
        /// <summary>
        /// Centres the image just above the clip rectangle's midline and the text just below it.
        /// Example: a 200×100 clip with a 32×32 image draws the image at (84, 17) and the text at y
        /// 51. Subclasses can override it to draw their own overlay.
        /// </summary>
        protected virtual void PaintLoadingMode(PaintEventArgs e, Bitmap loadingImage)
        {
            int width = e.ClipRectangle.Width / 2;
            int height = e.ClipRectangle.Height / 2;

            SizeF loadTextSize = e.Graphics.MeasureString(loadText, this.Font);

            e.Graphics.DrawImage(loadingImage, width - loadingImage.Width / 2, height - loadingImage.Height - 1);
            e.Graphics.DrawString(loadText, this.Font, Brushes.Green, width - loadTextSize.Width / 2, height + 1);
        }
        #endregion // методы

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the worker and attaches its handlers; the constructor runs this before anything
        /// else.
        /// </summary>
        private void InitializeComponent()
        {
            this.populateBackgroundWorker = new BackgroundWorker();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // populateBackgroundWorker
            // 
            this.populateBackgroundWorker.DoWork += new DoWorkEventHandler(this.populateBackgroundWorker_DoWork);
            this.populateBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.populateBackgroundWorker_RunWorkerCompleted);
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
