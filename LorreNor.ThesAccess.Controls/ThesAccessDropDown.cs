/*
 * Provides a combo box that fills itself from a reference-data lookup on a background thread and
 * records which loaded item matches the chosen row. Populate disables the control, clears its
 * data, starts an animated loading image painted over the control, and launches the worker. The
 * worker calls LookUp on the settings object and wraps the result. The completion handler, back on
 * the UI thread, binds that result, hides and orders columns from the configured display fields,
 * raises AfterPopulate and restores Enabled. OnValueChanged then maps the active row index onto
 * the stored items to set SelectedRow. Outside design mode the public DataSource, DisplayMember,
 * DataMember and DataFilter members throw, so data reaches the control through the ThesAccess
 * settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace LorreNor.ThesAccess.Controls
{
    /// <summary>
    /// Выпадающий список, содержащий данные из классификатора кэшированной справочной информации.
    /// </summary>
    [Description(
        "Выпадающий список, содержащий данные из классификатора кэшированной справочной информации."
        )]
    [Designer(typeof(Designtime.DropDown.ThesAccessDropDownDesigner))]
    public class ThesAccessDropDown : UltraCombo
    {
        /// <summary>
        /// Settings object that supplies LookUp, the display member and the display fields, and
        /// receives the selected item; it is created once in the constructor and exposed read-only
        /// through ThesAccess.
        /// </summary>
        private ThessAccessPropertiesDropDown _thesAccessProperties;

        /// <summary>
        /// Value of Enabled captured by Populate before it disables the control; the completion
        /// handler restores it whether the load succeeds or fails.
        /// </summary>
        private bool _oldEnableState;
        /// <summary>
        /// True from Populate until the completion handler runs; OnPaint draws the loading overlay
        /// only while it is set.
        /// </summary>
        private bool _loading = false;
        /// <summary>
        /// Holds a clone, so animating it does not touch the shared resource bitmap or a bitmap
        /// passed in by a caller.
        /// </summary>
        protected Bitmap _loadingAnimatedImage;
        /// <summary>
        /// Guards StartAnimateImage so that repeated calls do not register the frame handler with
        /// ImageAnimator more than once.
        /// </summary>
        private bool _currentlyAnimating = false;
        /// <summary>
        /// Records whether OptimizedDoubleBuffer was already on before the animation started, so
        /// that StopAnimateImage turns the style off only when StartAnimateImage turned it on.
        /// </summary>
        private bool _setOptimizedDoubleBuffer;

        /// <summary>
        /// Set while the window handle is destroyed; the completion handler then skips all UI
        /// updates.
        /// </summary>
        private bool _handleDestroyed = false;

        /// <summary>
        /// Items bound to the control, in the same order as its rows, so a row index is also an
        /// index into this sequence; null before the first load and during a load.
        /// </summary>
        private IFetch<IDataItem> _data;

        /// <summary>
        /// Items produced by the background load; handed over to _data on the UI thread once the load
        /// completes.
        /// </summary>
        private IFetch<IDataItem> _loadedData;

        /// <summary>
        /// Runs the lookup off the UI thread; its two handlers are attached in InitializeComponent.
        /// </summary>
        private BackgroundWorker backgroundWorkerPopulate;
        private IContainer components = null;

        public delegate void AfterPopulateEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Backing delegate for AfterPopulate; FireAfterPopulateEvent invokes it after a successful
        /// load.
        /// </summary>
        private event AfterPopulateEventHandler _afterPopulateEvent;

        public ThesAccessDropDown()
            : base()
        {
            InitializeComponent();

            // установка параметров, необходимых для работы
            this.DropDownStyle = UltraComboStyle.DropDown;
            // One appearance object gives every row a window-coloured background with a silver
            // border.
            var appearance = new Infragistics.Win.Appearance();
            appearance.BackColor = SystemColors.Window;
            appearance.BorderColor = Color.Silver;
            this.DisplayLayout.Override.RowAppearance = appearance;
            this.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Solid;
            this.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Solid;

            // Created before any Populate call, because Populate and the worker read DisplayMember
            // and LookUp from it.
            _thesAccessProperties = new ThessAccessPropertiesDropDown();

            // загрузка изображения
            _loadingAnimatedImage = (Bitmap)LorreNor.ThesAccess.Controls.Properties.Resources.loading5.Clone();
            // отображение виде списка (__нет в документации__)
            this.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            // автоматическое растягивание столбоов
            this.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            // фильтрация
            this.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
        }

        /// <summary>
        /// Clears the flag so a control whose handle is recreated accepts load results again.
        /// </summary>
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

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first, so the loading overlay is drawn over the normal content.
            base.OnPaint(e);

            // проверка происходит ли загрузка в данный момент
            if (_loading)
            {
                // Moves the bitmap to the frame that ImageAnimator last signalled before it is
                // drawn.
                ImageAnimator.UpdateFrames(_loadingAnimatedImage);
                PaintLoadingMode(e, _loadingAnimatedImage);
            }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            // With no loaded data the selection is cleared; with data but no active row,
            // SelectedRow keeps its previous value.
            if (_data == null)
                _thesAccessProperties.SelectedRow = null;
            else
            {
                // заполняем выбранную строку доступа
                if (this.ActiveRow != null)
                {
                    // Maps the row position to the item at the same position. Example: index 2
                    // skips items 0 and 1 and takes the third item; an index greater than the item
                    // count throws ArgumentOutOfRangeException.
                    var rowIndex = this.ActiveRow.Index;
                    var enumarableData = _data.Items.AsEnumerable();
                    if (rowIndex > enumarableData.Count())
                        throw new ArgumentOutOfRangeException();
                    _thesAccessProperties.SelectedRow = enumarableData
                        .Skip(rowIndex)
                        .Take(1)
                        .SingleOrDefault();
                }
            }

            base.OnValueChanged(e);
        }

        /// <summary>
        /// Draws a square image inset 3 pixels into the clip rectangle, with a side equal to the
        /// clip height minus 6, and then the loading text 3 pixels to its right. Example: a clip
        /// rectangle at the origin with height 22 gives a 16×16 image at (3,3) and text at x 19, y
        /// 3.
        /// </summary>
        private void PaintLoadingMode(PaintEventArgs e, Bitmap loadingImage)
        {
            // верхни левый угол картинки
            var rectangleLoadingImage = new Rectangle(
                e.ClipRectangle.X + 3,
                e.ClipRectangle.Y + 3,
                e.ClipRectangle.Height - 6,
                e.ClipRectangle.Height - 6);
            e.Graphics.DrawImage(loadingImage, rectangleLoadingImage);

            e.Graphics.DrawString(
                "Загрузка...",
                Font,
                Brushes.Green,
                rectangleLoadingImage.Width + 3,
                3);
        }

        private void FireAfterPopulateEvent()
        {
            // Raises AfterPopulate only when at least one handler is attached.
            if (_afterPopulateEvent != null)
                _afterPopulateEvent(this, EventArgs.Empty);
        }

        private List<string> GetUserDefinedColumns()
        {
            var result = new List<string>();
            // определены ли пользователем колонки
            if (this.DisplayLayout.BandsSerializer.Count > 0)
            {
                var charts = this.DisplayLayout.BandsSerializer[0];
                foreach (UltraGridColumn column in charts.Columns)
                    result.Add(column.Key);
            }

            return result;
        }

        private void StartAnimateImage()
        {
            if (!_currentlyAnimating)
            {
                // Double buffering is switched on while the animation invalidates the control on
                // each frame; the prior setting is kept so it can be restored.
                _setOptimizedDoubleBuffer = GetStyle(ControlStyles.OptimizedDoubleBuffer);
                if (!_setOptimizedDoubleBuffer)
                    SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

                // ImageAnimator calls OnFrameChanged on each frame change; that handler only
                // invalidates, and OnPaint then draws the current frame.
                ImageAnimator.Animate(_loadingAnimatedImage, OnFrameChanged);

                _currentlyAnimating = true;
            }
        }

        private void StopAnimateImage()
        {
            // Unregisters the same handler method that StartAnimateImage attached, which stops the
            // invalidations.
            ImageAnimator.StopAnimate(_loadingAnimatedImage, OnFrameChanged);

            if (!_setOptimizedDoubleBuffer)
                SetStyle(ControlStyles.OptimizedDoubleBuffer, false);

            _currentlyAnimating = false;
        }

        private void OnFrameChanged(object o, EventArgs e)
        {
            Invalidate();
        }

        public void Populate()
        {
            // A call made during a load returns at once without restarting; the running load's
            // result is the one shown.
            if (backgroundWorkerPopulate.IsBusy)
                return;

            // сохранение состояния внешнего свойства "Enabled"
            _oldEnableState = Enabled;
            // The control stays disabled until the completion handler restores the saved state, so
            // the user cannot pick from stale rows.
            Enabled = false;

            // The base property is used because this class's own DataSource throws; clearing it
            // together with _data and Text removes the previous rows before the new load.
            base.DataSource = null;
            _data = null;
            Text = null;

            _loading = true;
            StartAnimateImage();

            // The display member is copied from the settings into the base property on every
            // Populate, because the public DisplayMember cannot be set.
            base.DisplayMember = _thesAccessProperties.DisplayMember;
            backgroundWorkerPopulate.RunWorkerAsync();
        }

        // загрузка данных в фоновом потоке
        private void backgroundWorkerPopulate_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. The items loaded here become _data on the UI thread, which
            // OnValueChanged later maps row indexes onto.
            _loadedData = _thesAccessProperties.LookUp();
            // The wrapped items travel to the UI thread through e.Result; an exception from LookUp
            // reaches the completion handler as e.Error instead.
            e.Result = new DataSource(_loadedData);
        }

        // окончание загрузки данных
        private void backgroundWorkerPopulate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When the handle is gone the control is not touched, but a worker error is still
            // rethrown.
            if (_handleDestroyed)
            {
                if (e.Error != null)
                    throw e.Error;
                return;
            }

            // The overlay and animation are stopped before the error check, so a failed load does
            // not leave them running.
            _loading = false;
            StopAnimateImage();

            if (e.Error != null)
            {
                Enabled = _oldEnableState;
                // After a failure _data stays null and the control stays empty; the original
                // Enabled state is restored before the exception is rethrown.
                throw e.Error;
            }

            SuspendLayout();
            try
            {
                // _data is set together with the binding so that row indexes in OnValueChanged
                // refer to the newly loaded items.
                _data = _loadedData;
                if (e.Result != null)
                {
                    base.DataSource = e.Result as DataSource;
                    // Hiding and ordering act on the columns that the binding has just created, so
                    // they must run after DataSource is set.
                    HideNotVisibleColumns();
                    SetOrderedColumn();
                }
                else
                    base.DataSource = null;
            }
            finally
            {
                ResumeLayout();
            }

            // AfterPopulate handlers run while the control is still disabled; the saved Enabled
            // state is restored after they return.
            FireAfterPopulateEvent();
            Enabled = _oldEnableState;
        }

        // скрытие колонок, не указанных в настройках
        private void HideNotVisibleColumns()
        {
            // Hides every band-0 column whose key matches no configured PropertyName, ignoring
            // case; with no display fields, all columns stay visible. Example: fields Name and
            // Code with columns NAME, Code and Id hide only Id.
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
        }

        // упорядочивание колонок согласно настройкам
        private void SetOrderedColumn()
        {
            // Assigns visible positions 0, 1, 2 and so on in DisplayFields order, and applies the
            // caption and any positive width given for each field. A field with no matching column
            // uses no position. Example: fields Code then Name put Code at 0 and Name at 1;
            // columns matching no field keep their positions.
            if (this.DisplayLayout.Bands[0].Columns == null)
                return;
            if (this.ThesAccess.DisplayFields == null || this.ThesAccess.DisplayFields.Count == 0)
                return;

            var position = -1;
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

        #region Свойства

        /// <summary>
        /// Outside design mode both accessors throw, so data can reach the control only through
        /// ThesAccess; in design mode the getter returns null, so the designer can read it without
        /// an exception.
        /// </summary>
        public object DataSource
        {
            get
            {
                if (DesignMode)
                    return null;

                throw new NotSupportedException(
                    "Свойство \"DataSource\" не поддерживается. Воспользуйтесь свойством \"Настройки для работы с кэшированной справочной информации\"."
                    );
            }

            set
            {
                throw new NotSupportedException(
                    "Свойство \"DataSource\" не поддерживается. Воспользуйтесь свойством \"Настройки для работы с кэшированной справочной информации\"."
                    );
            }
        }

        /// <summary>
        /// Blocked in the same way; Populate assigns base.DisplayMember from
        /// ThesAccess.DisplayMember instead.
        /// </summary>
        public string DisplayMember
        {
            get
            {
                if (DesignMode)
                    return null;

                throw new NotSupportedException(
                    "Свойство \"DisplayMember\" не поддерживается. Воспользуйтесь свойством \"Настройки для работы с кэшированной справочной информации\"."
                    );
            }

            set
            {
                throw new NotSupportedException(
                    "Свойство \"DisplayMember\" не поддерживается. Воспользуйтесь свойством \"Настройки для работы с кэшированной справочной информации\"."
                    );
            }
        }

        public string DataMember
        {
            get
            {
                if (DesignMode)
                    return null;

                throw new NotSupportedException(
                    "Свойство \"DataMember\" не поддерживается. Воспользуйтесь свойством \"Настройки для работы с кэшированной справочной информации\"."
                    );
            }

            set
            {
                throw new NotSupportedException(
                    "Свойство \"DataMember\" не поддерживается. Воспользуйтесь свойством \"Настройки для работы с кэшированной справочной информации\"."
                    );
            }
        }

        public IEditorDataFilter DataFilter
        {
            get
            {
                if (DesignMode)
                    return null;

                throw new NotSupportedException(
                    "Свойство \"DataFilter\" не поддерживается. Воспользуйтесь свойством \"Настройки для работы с кэшированной справочной информации.\"."
                    );
            }

            set
            {
                throw new NotSupportedException(
                    "Свойство \"DataFilter\" не поддерживается. Воспользуйтесь свойством \"Настройки для работы с кэшированной справочной информации.\"."
                    );
            }
        }

        /// <summary>
        /// Настройки для работы с кэшированной справочной информации.
        /// </summary>
        [Browsable(false)]
        public ThessAccessPropertiesDropDown ThesAccess
        {
            get
            {
                return _thesAccessProperties;
            }
        }

        /// <summary>
        /// Анимированное изображение, которое должно быть выведено на экран во время загрузки данных о доступе из справочника.
        /// </summary>
        public Bitmap LoadingAnimatedImage
        {
            // There is no getter; the setter rejects null and stores a clone, which Populate
            // animates from the next call on.
            set
            {
                if (value == null)
                    throw new ArgumentNullException("LoadingAnimatedImage");

                _loadingAnimatedImage = (Bitmap)value.Clone();
            }
        }

        #endregion // свойства

        #region Событие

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
        #endregion // Событие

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
        /// Creates the worker and attaches its handlers; the constructor calls this first, so the
        /// worker exists before Populate can run.
        /// </summary>
        private void InitializeComponent()
        {
            this.backgroundWorkerPopulate = new BackgroundWorker();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // backgroundWorkerPopulate
            // 
            this.backgroundWorkerPopulate.DoWork += new DoWorkEventHandler(this.backgroundWorkerPopulate_DoWork);
            this.backgroundWorkerPopulate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorkerPopulate_RunWorkerCompleted);
            // 
            // ThesAccessDropDown
            // 
            this.CheckedListSettings.CheckStateMember = "";
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

}
