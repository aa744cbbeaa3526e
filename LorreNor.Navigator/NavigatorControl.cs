using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using LorreNor.Navigator.Properties;
using LorreNor.ReportGenerator;
using LorreNor.Shared;
using LorreNor.Templates.Navigator;
using LorreNor.Templates.Query;
using LorreNor.Templates.Types;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTabControl;
using LorreNor.Validation;
using LorreNor.DataExporters;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LanneTra.Security.Audit;
using Resources = LorreNor.Navigator.Properties.Resources;
using Timer = System.Windows.Forms.Timer;

namespace LorreNor.Navigator {
	/// <summary>
	/// Представляет собой элемент управления навигатора отчетов.
	/// </summary>
	public partial class NavigatorControl : UserControl {
		#region Константы
		internal const string InvalidListNameSymbols = @":|\\|/|\?|\*|\[|\]";
		internal const string InvalidFileNameSymbols = @":|\\|/|\?|\*|""|<|>|\|";
		#endregion

		#region Поля
		private static SecurityAuditActivity navigatorExportActivity = null;

		/// <summary>
		/// Double-checked lazy creation: the unlocked read skips the lock once the activity exists,
		/// and the second null check inside the lock keeps two threads that both saw null from
		/// declaring the activity twice. The activity is static, so one declaration serves every
		/// navigator instance.
		/// </summary>
		private static SecurityAuditActivity GetExportAuditActivity() {
			if (navigatorExportActivity != null) {
				return navigatorExportActivity;
			}
			lock (SyncObject) {
				if (navigatorExportActivity == null) {
					// The two string parameters declared here are the fields every export audit
					// record from this source carries; a caller that records an event must supply
					// values under the same parameter names.
					navigatorExportActivity = SecurityAuditActivity.Declare<NavigatorControl>("Export", "События экспорта данных из навигатора", builder => builder
						.SetSourceName("Navigator")
						.AddParameter(SecurityAuditParameterType.String, "dn", "Код прикладной подсистемы")
						.AddParameter(SecurityAuditParameterType.String, "dd", "Имя прикладной подсистемы"));
				}
				return navigatorExportActivity;
			}
		}

		private readonly Dictionary<string, string> primaryKeyValues;
		private readonly UltraGridPresentationProvider presentationProvider;
		private readonly UltraGridConditionsEditorProvider conditionProvider;
		private readonly UltraGridExcelExporter excelExporter;
		private readonly List<string> columnsInHeadline;
		private readonly List<string> exportedColumns;
		private readonly List<PresentationColumnInfo> columnPositions;
		private readonly System.Windows.Forms.Timer lastUpdateTimer;
		private readonly List<string> tempFiles;
		private NavigatorLayout controlLayout;
		private Infragistics.Win.UltraWinGrid.UltraGridCell activeCell;
		private PresentationTemplateContainerType presentationTemplateContainer;
		private NavigatorListInfoCollection listInfoCollection;
		private bool isDataLoaded;
		private readonly CultureInfo currentCulture = CultureInfo.CurrentCulture;
		private string lastUpdateConditionsText;
		private DateTime lastUpdateTime;
		private bool isExportEnabled;
		private Guid queryAuditEntry;
		#endregion

		#region Методы контроллера
		/// <summary>
		/// Возвращает данные из списка в соответствии с условиями запроса.
		/// </summary>
		public NavigatorListInfoCollection GetListInfo() {
			return conditionsController.GetListInfo(gridConditions);
		}
		#endregion

		/// <summary>
		/// Создает объект представляющий элемент навигатора.
		/// </summary>
		public NavigatorControl() {
			// Every control and controller field used below is created in InitializeComponent, so
			// it has to run first.
			this.InitializeComponent();
			btnRefresh.Visible = false;
			DataContextMenu = new ContextMenuStrip();

			ShowPopupMessage = true;
			#region параметры 
			PrimaryKeys = new List<string>();
			primaryKeyValues = new Dictionary<string, string>();
			exportedColumns = new List<string>();
			columnPositions = new List<PresentationColumnInfo>();
			tempFiles = new List<string>();
			excelExporter = new UltraGridExcelExporter();
			#endregion

			#region Контроллеры
			// The controllers are used here before any assignment in this constructor, so they
			// must already be created by InitializeComponent above; moving these lines before that
			// call would throw a NullReferenceException. The "as" casts give null, not an
			// exception, if a controller returns a provider of another type.
			conditionProvider = conditionsController.GetProvider(typeof(UltraGrid)) as UltraGridConditionsEditorProvider;
			presentationProvider = presentationController.GetProvider(typeof(UltraGrid)) as UltraGridPresentationProvider;
			#endregion

			//создание таймера обновления последних данных
			lastUpdateTimer = new Timer(components) {Interval = 30000, Enabled = false};
			//настройка событий
			SubscribeEvents();
			//создание выпадающих меню кнопок панели
			MakeSortMenuItems();
			MakeViewStyleMenuItems();
			MakeClearMenuItems();
			//скрытие полей статус-бара
			HideInfoLabels();
			DisablePanelButtons();
			listInfoPanel.Hide();
			conditionsPanel.Show();
			//выбор состояния UI по умолчанию
			gridData.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
			// Setting ControlLayout runs its setter, which collapses the split panels and picks a
			// view from the button check states. No view button is checked yet, so the setter
			// falls through to ShowResult.
			ControlLayout = NavigatorLayout.Simple;
			ShowInfoPanel(false);
			// The headline list is created after ControlLayout is set, so nothing the
			// ControlLayout setter runs may touch columnsInHeadline during construction.
			columnsInHeadline = new List<string>();
			SetHeadlineCollection();
			// The isExportEnabled field starts as false, so assigning true passes the equality
			// guard and makes the export button visible. Assigning false first would return early
			// and leave the button in its designer state.
			IsExportEnabled = true;
		}

		#region Свойства

		/// <summary>
		/// Представляет собой контейнер конфигурационных параметров навигатора.
		/// </summary>
		public NavigatorSettings Settings { get; private set; }

		/// <summary>
		/// Представляет собой контекстное меню таблицы данных отчета.
		/// </summary>
		public ContextMenuStrip DataContextMenu { get; }

		/// <summary>
		/// Возвращает или задает значение, отвечающее за отображение панели элементов управления на элементе навигатора.
		/// </summary>
		[DefaultValue(true), Category("Панели")]
		[Description("Возвращает или задает значение, отвечающее за отображение панели элементов упарвления на элементе навигатора.")]
		public bool ControlPanelVisible {
			get { return tsControlPanel.Visible; }
			set { tsControlPanel.Visible = value; }
		}

		/// <summary>
		/// Возвращает или задает значение, указывающее на необходимость отображения строки состояния.
		/// </summary>
		[DefaultValue(true), Category("Панели")]
		[Description("Возвращает или задает значение, указывающее на необходимость отображения строки состояния.")]
		public bool StatusBarVisible {
			get { return statusStrip.Visible; }
			set { statusStrip.Visible = value; }
		}

		/// <summary>
		/// Возвращает или задает значение, указывающее на необходимость отображения панели с информацией о запросе.
		/// </summary>
		[DefaultValue(true), Category("Панели")]
		[Description("Возвращает или задает значение, указывающее на необходимость отображения панели с информацией о запросе.")]
		public bool InfoPanelVisible {
			get { return btnCategoryInfo.Checked; }
			set {
				if (btnCategoryInfo.Checked == value) {
					return;
				}
				ShowInfoPanel(value);
			}
		}

		/// <summary>
		/// Возвращает список заголовков колонок ключевых полей.
		/// </summary>
		public List<string> PrimaryKeys { get; private set; }

		/// <summary>
		/// Возвращает статус, указывающий занят ли элемент навигатора какой-либо работой.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsBusy {
			get { return templatesController.IsBusy; }
		}

		/// <summary>
		/// Возвращает значение, делается ли попытка связать данные и параметры.
		/// </summary>
		[DefaultValue(false), Category("Данные"), Description("Возвращает значение, делается ли попытка связать данные и параметры.")]
		public bool Bounded { get; private set; }

		/// <summary>
		/// Возвращает или задает значение, на конфигурацию представления данных.
		/// </summary>
		[Category("Макет"), DefaultValue(NavigatorLayout.Simple), Description("Возвращает или задает значение, определяющее конфигурацию представления данных.")]
		public NavigatorLayout ControlLayout {
			get { return controlLayout; }
			set {
				controlLayout = value;
				// A Horizontal layout shows conditions and data side by side, which is a vertical
				// splitter in WinForms terms; every other layout stacks them. In Simple mode the
				// conditions panel is collapsed.
				splitContainer.Orientation = controlLayout == NavigatorLayout.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
				splitContainer.Panel1Collapsed = controlLayout == NavigatorLayout.Simple;
				splitContainer.Panel2Collapsed = false;
				FitSplitPanels();
				// This re-applies whichever view was active under the new layout. If no view
				// button is checked, the data view is the default.
				if (btnView.Checked) {
					ShowResult();
				}
				else if (btnFilter.Checked) {
					ShowConditionsEditor();
				}
				else if (btnUserList.Checked) {
					ShowUserListPanel();
				}
				else {
					ShowResult();
				}
				// Each layout menu item must carry a NavigatorLayout in Tag; an item with any
				// other Tag makes this cast throw.
				foreach (var item in btnViewStyle.DropDownItems.OfType<ToolStripMenuItem>()) {
					item.Checked = (NavigatorLayout)item.Tag == controlLayout;
				}
				if (LayoutChanged != null) {
					LayoutChanged(this, new LayoutEventArgs(controlLayout));
				}
			}
		}

		/// <summary>
		/// Возвращает или задает значение, определяющее нужно ли отображать всплывающие сообщения на месте вызова.
		/// </summary>
		/// <value>true — показывать всплывающие сообщения, false — не показывать.</value>
		[DefaultValue(true), Category("Поведение"), Description("Возвращает или задает значение, определяющее нужно ли отображать всплывающие сообщения на месте вызова.")]
		public bool ShowPopupMessage { get; set; }
		/// <summary>
		/// Получает и задает значение, которое указывает, отображается ли кнопка  Excel."/>.
		/// </summary>
		[DefaultValue(true), Category("Действия"), Description("Получает и задает значение, которое указывает, отображается ли кнопка  Excel.")]
		public bool IsExportEnabled {
			get { return isExportEnabled; }
			set {
				if (isExportEnabled == value) {
					return;
				}
				isExportEnabled = value;
				btnExport.Visible = isExportEnabled;
			}
		}

		/// <summary>
		/// Возвращает или задает режим выбора элемента управления данных навигатора.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(RowSelectionMode.Multi), Description("Возвращает или задает режим выбора элемента управления данных навигатора.")]
		public RowSelectionMode RowSelection {
			get { return presentationProvider.RowSelection; }
			set {
				presentationProvider.RowSelection = value;
				var og = gridData.DisplayLayout.Override;
				// Multi selection turns on extended row selection and row selectors; any other
				// mode allows one row and hides the selectors.
				og.SelectTypeRow = presentationProvider.RowSelection == RowSelectionMode.Multi ? SelectType.Extended : SelectType.Single;
				og.RowSelectors = presentationProvider.RowSelection == RowSelectionMode.Multi ? DefaultableBoolean.True : DefaultableBoolean.False;
				// Switching to Single clears the existing selection so that more than one row can
				// never stay selected. SelectionChanged is then raised even when nothing was
				// selected.
				if (presentationProvider.RowSelection == RowSelectionMode.Single) {
					gridData.Selected.Rows.Clear();
				}
				OnSelectionChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Методы
		/// <summary>
		/// Возвращает список пользовательских условий запроса.
		/// </summary>
		public UserConditionList UserConditions {
			// A new list is built on every read, so changes made to the returned object do not
			// flow back into the control.
			get { return new UserConditionList(navigatorColumns, this.listInfoCollection); }
		}

		/// <summary>
		/// Возвращает или задает значение, указывающее наличие данных.
		/// </summary>
		public bool HasSource {
			get { return this.gridData.DataSource != null; }
		}

		/// <summary>
		/// Возвращает количество записей.
		/// </summary>
		public int RowsCount {
			get { return this.gridData.Rows.Count; }
		}

		/// <summary>
		/// Возвращает количество выделенных записей.
		/// </summary>
		public int SelectedRowsCount {
			// In Single mode this reports 0 even when a row is highlighted. The single current row
			// is exposed through ActiveRow instead.
			get { return this.presentationProvider.ControlCollection.ContainsKey(this.gridData) && this.presentationProvider.RowSelection != RowSelectionMode.Single ? this.presentationProvider.ControlCollection[this.gridData].SelectedRows.Count : 0; }
		}

		/// <summary>
		/// Возвращает количество отфильтрованных записей.
		/// </summary>
		public int FilteredRowsCount {
			get { return this.gridData.Rows.FilteredInRowCount; }
		}

		/// <summary>
		/// Возвращает флаг действия фильтра данных"/>.
		/// </summary>
		public bool ResultFiltered {
			// True only while a filter hides at least one row. For example, 100 rows of which 40
			// pass the filter gives true; a filter that hides nothing gives false.
			get { return this.gridData.Rows.FilteredInRowCount < this.gridData.Rows.Count; }
		}

		/// <summary>
		/// Возвращает выделенные записи.
		/// </summary>
		public DataRowView[] SelectedRows {
			// Rows whose ListObject is not a DataRowView come out as null entries in the array
			// rather than being skipped.
			get { return this.presentationProvider.ControlCollection.ContainsKey(this.gridData) && this.presentationProvider.RowSelection != RowSelectionMode.Single ? this.presentationProvider.ControlCollection[this.gridData].SelectedRows.Select(r => r.ListObject as DataRowView).ToArray() : new DataRowView[0]; }
		}

		/// <summary>
		/// Возвращает или задает активную запись в таблице результата"/>.
		/// </summary>
		public DataRowView ActiveRow {
			// Returns null for group-by rows and other non-data rows as well as when there is no
			// active row.
			get { return this.gridData.ActiveRow != null && this.gridData.ActiveRow.IsDataRow ? this.gridData.ActiveRow.ListObject as DataRowView : null; }
		}

		/// <summary>
		/// Возвращает отфильтрованные записи.
		/// </summary>
		public DataRowView[] FilteredRows {
			// Group-by rows are left out, so only data rows that pass the filter are returned.
			get { return this.gridData.Rows.GetFilteredInNonGroupByRows().Select(r => r.ListObject as DataRowView).ToArray(); }
		}

		/// <summary>
		/// Возвращает или задает объект, представляющий источник данных для таблицы"/>.
		/// </summary>
		public object DataSource {
			get { return this.gridData.DataSource; }
		}
		#endregion

		/// <summary>
		/// Возвращает шаблон запроса в файловой системе.
		/// </summary>
		[Obsolete("Данное свойство устарело.", false)]
		public Uri QueryTemplateAddress {
			get { return Settings?.QueryTemplateAddress; }
			set {
				// Each obsolete setter calls ResetSettings before assigning, so that Settings is
				// not null on the next line.
				ResetSettings();
				Settings.QueryTemplateAddress = value;
			}
		}

		/// <summary>
		/// Шаблон не поддерживается.
		/// </summary>
		[Obsolete("Данное свойство устарело.", false)]
		public Uri ConditionsTemplateAddress {
			get { return Settings?.ConditionTemplateAddress; }
		}

		/// <summary>
		/// Устаревшее свойство. Используйте ConditionTemplateAddress.
		/// </summary>
		[Obsolete("Данное свойство устарело.", false)]
		public Uri[] ConditionTemplateAddresses {
			get { return Settings == null ? null : new[] {Settings.ConditionTemplateAddress}; }
			set {
				ResetSettings();
				// An empty or null array clears the address; otherwise only the first element is
				// kept and the rest are ignored.
				Settings.ConditionTemplateAddress = value == null || value.Length == 0 ? null : Settings.ConditionTemplateAddress = value[0];
			}
		}

		/// <summary>
		/// Возвращает шаблон представления в файловой системе.
		/// </summary>
		[Obsolete("Данное свойство устарело.", false)]
		public Uri PresentationTemplateAddress {
			get { return Settings?.PresentationTemplateAddress; }
			set {
				ResetSettings();
				Settings.PresentationTemplateAddress = value;
			}

		}

		/// <summary>
		/// Признак наличия непустых колонок с условиями.
		/// </summary>
		private bool HasConditions {
			// Hidden columns never count. A visible column counts if it has operators, functions
			// or a list template.
			get { return this.navigatorColumns.Exists(c => !c.Hidden && (c.Operators.Count > 0 || c.Functions.Count > 0 || c.ListTemplateAddress != null)); }
		}

		/// <summary>
		/// Признак наличия непустых колонок с заданными условиями.
		/// </summary>
		private bool CanSaveConditions {
			// A visible column with a real condition, any sort order other than "none", a function
			// or a connected list makes the conditions worth saving. The last three count even on
			// hidden columns.
			get { return this.navigatorColumns.Exists(c => (!c.Hidden && c.WhereOperator != null && c.WhereOperator.Id != OperationInfo.NoneOperation.Id) || (!string.IsNullOrEmpty(c.SortOrder) && c.SortOrder != "none") || c.Function != null || c.ConnectedList != null); }
		}

		/// <summary>
		/// Возвращает таблицу колонок с условиями.
		/// </summary>
		private List<NavigatorColumn> navigatorColumns => (this.gridConditions.DataSource as List<NavigatorColumn>) ?? new List<NavigatorColumn>();

		/// <summary>
		/// Обновляет данные таблицы |.
		/// </summary>
		public void RefreshDataView() {
			this.presentationProvider.RefreshView(this.gridData);
		}

		/// <summary>
		/// Показывает контекстное меню таблицы данных отчета в указанном расположении.
		/// </summary>
		public void ShowDataContextMenu(Point point) {
			// The menu appears only when it has at least one item, so an empty menu never pops up.
			if (this.DataContextMenu != null && this.DataContextMenu.Items.Count > 0) {
				this.DataContextMenu.Show(this.gridData, point);
			}
		}

		/// <summary>
		/// Показывает контекстное меню таблицы данных отчета в указанном расположении.
		/// </summary>
		public void ShowDataContextMenu(int x, int y) {
			if (this.DataContextMenu != null && this.DataContextMenu.Items.Count > 0) {
				this.DataContextMenu.Show(this.gridData, x, y);
			}
		}

		/// <summary>
		/// Копирует устанавливает в буфер обмена текст ячейки, находящейся в таблице в фокусе.
		/// </summary>
		public bool CopyToClipboard() {
			if (this.activeCell?.Value == null) {
				return false;
			}
			try {
				// DateTime columns copy the formatted cell text so the clipboard matches what the
				// grid shows; other types copy the raw value.
				var text = this.activeCell.Column.DataType == typeof (DateTime) ? this.activeCell.Text : this.activeCell.Value.ToString();
				if (text.Length == 0) {
					return false;
				}
				// Clipboard.SetText can throw when another process holds the clipboard; the catch
				// turns that into a false result.
				Clipboard.SetText(text);
				return true;
			}
			catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// Копирует устанавливает в буфер обмена текст ячейки, находящейся в таблице в фокусе и относящейся к указанному столбцу.
		/// </summary>
		public bool CopyToClipboard(string columnName) {
			// Group-by rows and unknown column names return false before any cell is touched.
			if (this.gridData.ActiveRow == null || !this.gridData.ActiveRow.IsDataRow || !this.gridData.ActiveRow.Band.Columns.Exists(columnName)) {
				return false;
			}
			try {
				var cell = this.gridData.ActiveRow.Cells[columnName];
				// A null value or a DateTime column falls back to the displayed text.
				var text = cell.Value != null && !(cell.Column.DataType == typeof (DateTime)) ? cell.Value.ToString() : cell.Text;
				if (text.Length == 0) {
					return false;
				}
				Clipboard.SetText(text);
				return true;
			}
			catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// Выполняет экспорт данных отчета.
		/// </summary>
		public void ExportAll(string worksheetName) {
			if (string.IsNullOrEmpty(worksheetName)) {
				throw new ArgumentNullException(nameof(worksheetName));
			}
			var format = string.Empty;
			// This lookup throws when Settings has not been set, so SetSettings must be called
			// before exporting.
			if (!SupportedDataExportFormats.TryGetDefaultExportFormat(Settings.ServiceProvider, out format)) {
				throw new InvalidOperationException("Не задан формат по умолчанию для экспорта данных");
			}
			ExportAll(worksheetName, format);
		}

		/// <summary>
		/// Выполняет экспорт данных отчета в указанный формат.
		/// </summary>
		public void ExportAll(string worksheetName, string formatName) {
			if (string.IsNullOrEmpty(worksheetName)) {
				throw new ArgumentNullException(nameof(worksheetName));
			}
			if (string.IsNullOrEmpty(formatName)) {
				throw new ArgumentNullException(nameof(formatName));
			}
			var format = string.Empty;
			// The default format is only checked for here and not used; a missing default format
			// still throws even though formatName was given.
			if (!SupportedDataExportFormats.TryGetDefaultExportFormat(Settings.ServiceProvider, out format)) {
				throw new InvalidOperationException("Не задан формат по умолчанию для экспорта данных");
			}
			// Without a grid registration or a default presentation template there is no column
			// header to export, so the call does nothing.
			if (!this.presentationProvider.ControlCollection.ContainsKey(this.gridData) || !this.presentationProvider.ControlCollection[this.gridData].HasDefaultTemplate) {
				return;
			}
			this.exportedColumns.Clear();
			// Columns are taken from the default template header, so ExportAll always exports
			// every template column in template order.
			this.exportedColumns.AddRange(this.presentationProvider.ControlCollection[this.gridData].DefaultTemplate.Header.Select(h => h.Name));
			ExportInternal(worksheetName, formatName, DataExportRange.All);
		}

		/// <summary>
		/// Открывает диалоговое окно экспорта данных.
		/// </summary>
		public void ShowExportDialog() {
			var format = string.Empty;
			if (!SupportedDataExportFormats.TryGetDefaultExportFormat(Settings.ServiceProvider, out format)) {
				throw new InvalidOperationException("Не задан формат по умолчанию для экспорта данных");
			}
			if (!this.presentationProvider.ControlCollection.ContainsKey(this.gridData) || !this.presentationProvider.ControlCollection[this.gridData].HasDefaultTemplate) {
				return;
			}
			// A handler can cancel the dialog before it is built. Because this check runs before
			// exportedColumns is cleared, a cancelled call leaves the previous export's columns in
			// place.
			if (this.BeforeExportDialogOpen != null) {
				var args = new CancelableEventArgs();
				this.BeforeExportDialogOpen(this, args);
				if (args.Cancel) {
					return;
				}
			}
			this.exportedColumns.Clear();
			var dialog = new DataExportDialog(this.presentationProvider.ControlCollection[this.gridData].DefaultTemplate.Header, this.gridData) {
				WorksheetName = GetFileNameFromTemplate(),
				Format = format
			};
			// The array order is all, selected, filtered, and the dialog is given indices into it.
			// Selected rows take precedence; otherwise the filtered range is chosen when a filter
			// hides rows. For example, {100, 0, 40} selects index 2, and {100, 0, 100} selects
			// index 0.
			var rangeCount = new[] {this.gridData.Rows.Count, SelectedRowsCount, FilteredRowsCount};
			var rangeIndex = 0;
			if (rangeCount[1] > 0) {
				rangeIndex = 1;
			}
			else if (rangeCount[2] != rangeCount[0]) {
				rangeIndex = 2;
			}
			dialog.UpdateExportRangeList(rangeCount, rangeIndex);
			if (dialog.ShowDialog(this) != DialogResult.OK) {
				return;
			}
			this.exportedColumns.AddRange(dialog.ExportedColumns);
			ExportInternal(dialog.WorksheetName, dialog.Format, dialog.DataRange);
		}

		/// <summary>
		/// Подготавливает действие формирования отчета.
		/// </summary>
		/// <param name="prepareReportAction">Подготовленное действие.</param>
		/// <returns>Статус подготовки.</returns>
		public CreatePrActionResult CreatePrepareReportAction(out IPrepareReportAction prepareReportAction) {
			// Passes the configured presentation template address, or null when none is set.
			var strPresentationTemplateAddress = Settings.PresentationTemplateAddress?.ToString();
			return this.CreatePrepareReportAction(strPresentationTemplateAddress, out prepareReportAction);
		}


		public CreatePrActionResult CreatePrepareReportAction(string presentationTemplateAddress, out IPrepareReportAction prepareReportAction) {
			var formatName = string.Empty;
			// This overload has no format of its own, so it uses the service's default format and
			// throws if there is none.
			if (!SupportedDataExportFormats.TryGetDefaultExportFormat(Settings.ServiceProvider, out formatName)) {
				throw new InvalidOperationException("Не задан формат по умолчанию для экспорта данных.");
			}
			return this.CreatePrepareReportAction(formatName, presentationTemplateAddress, out prepareReportAction);
		}

		/// <summary>
		/// Подготавливает действие формирования отчета.
		/// </summary>
		/// <param name="formatName">Имя формата для выгрузки данных.</param>
		/// <param name="useDefaultPresentation">Признак использования текущего шаблона представления.</param>
		/// <param name="prepareReportAction">Подготовленное действие.</param>
		/// <returns>Статус подготовки.</returns>
		public CreatePrActionResult CreatePrepareReportAction(string formatName, bool useDefaultPresentation, out IPrepareReportAction prepareReportAction) {
			if (string.IsNullOrEmpty(formatName)) {
				throw new ArgumentException("Value cannot be null or empty.", nameof(formatName));
			}
			// When useDefaultPresentation is false a null address is passed, so the report is
			// built without the current presentation template.
			var strPresentationTemplateAddress = useDefaultPresentation ? Settings.PresentationTemplateAddress?.ToString() : null;
			return this.CreatePrepareReportAction(formatName, strPresentationTemplateAddress, out prepareReportAction);
		}

		/// <summary>
		/// Подготавливает действие формирования отчета.
		/// </summary>
		/// <param name="formatName">Имя формата для выгрузки данных.</param>
		/// <param name="presentationTemplateAddress">Адрес шаблона представления в файловой системе.</param>
		/// <param name="prepareReportAction">Подготовленное действие.</param>
		/// <returns>Статус подготовки.</returns>
		public CreatePrActionResult CreatePrepareReportAction(string formatName, string presentationTemplateAddress, out IPrepareReportAction prepareReportAction) {
			if (string.IsNullOrEmpty(formatName)) {
				throw new ArgumentException("Value cannot be null or empty.", nameof(formatName));
			}
			// The out parameter is set to null first, so every failure result returns a null
			// action.
			prepareReportAction = null;
			// The indexer is keyed by the conditions grid's Name, so renaming that grid breaks
			// this lookup.
			var queryTemplateContainer = this.conditionProvider.templatesPack[this.gridConditions.Name].QueryTemplate as QueryTemplateContainerType;
			// Only query templates that carry a report code can produce a report.
			if (queryTemplateContainer == null || string.IsNullOrEmpty(queryTemplateContainer.reportCode)) {
				PopulateMessage(Settings.ServiceProvider, "Подготовка отчета", "Данный запрос не поддерживает формирование отчета.", MessageCategory.RETRY);
				return CreatePrActionResult.TemplateNotSupported;
			}
			// The conditions cannot be read while the controller is still processing, so the call
			// returns a status instead of waiting.
			if (this.dataController.IsBusy) {
				PopulateMessage(Settings.ServiceProvider, "Подготовка отчета", "Не удается получить условия запроса, т.к. навигатор занят обработкой. Повторите попытку позже.", MessageCategory.RETRY);
				return CreatePrActionResult.ControllerIsBusy;
			}
			var validationResult = this.dataController.CreateValidationResult(Settings.ServiceProvider);
			QueryExecutionContext executionContext;
			if (!TryGetCurrentExecutionContext(validationResult, out executionContext)) {
				PopulateMessage(Settings.ServiceProvider, "Подготовка отчета", "Не удалось получить условия запроса.", MessageCategory.RETRY);
				return CreatePrActionResult.ExecutionContextError;
			}
			// Any exception from building the request becomes an error status and a user message;
			// it is not rethrown.
			try {
				prepareReportAction = LorreNor.Templates.Navigator.ReportGenerator.ExcelReportRequestWithQuery.CreatePrAction(queryTemplateContainer.reportCode, executionContext, formatName, presentationTemplateAddress);

				return CreatePrActionResult.Successed;
			}
			catch (Exception) {
				PopulateMessage(Settings.ServiceProvider, "Подготовка отчета", "При подготовке отчета произошла ошибка.", MessageCategory.RETRY);
				return CreatePrActionResult.CreatePrActionError;
			}
		}

		#region Задание параметров
		/// <summary>
		/// Задает параметры соединения с Potential"/> и адреса файлов с шаблонами.
		/// </summary>
		/// <param name="communicationContextName">Имя контекста коммуникаций.</param>
		/// <param name="serviceProvider">Объект-поставщик услуг контекста коммуникаций.</param>
		/// <param name="queryTemplateAddress">Адрес шаблона запроса в файловой системе.</param>
		/// <param name="presentationTemplateAddress">Адрес шаблона представления в файловой системе.</param>
		/// <param name="conditionTemplateAddress">Адрес шаблона условий в файловой системе.</param>
		public void SetSettings(string communicationContextName, IServiceProvider serviceProvider, Uri queryTemplateAddress, Uri presentationTemplateAddress = null, Uri conditionTemplateAddress = null) {
			// Replacing the settings clears the keys, exported columns and controllers so that
			// nothing from the previous template remains. The grid is then switched to the "not
			// loaded" state until the next refresh.
			Settings = new NavigatorSettings(communicationContextName, serviceProvider, null, queryTemplateAddress, presentationTemplateAddress, conditionTemplateAddress);
			PrimaryKeys = new List<string>();
			this.primaryKeyValues.Clear();
			this.exportedColumns.Clear();
			HideInfoLabels();
			ResetControllers();
			ShowResult();
			PopulateGridCaption(gridData, "Данные не загружены. Нажмите кнопку 'Обновить' для загрузки данных", Resources.imgRefresh_16_1, SystemColors.ControlText);
			lblRowsCount.Image = null;
			lblRowsCount.Text = "Данные не загружены.";
			lblRowsCount.Visible = true;
		}

		/// <summary>
		/// Задает параметры соединения с Potential"/> и адреса файлов с шаблонами.
		/// </summary>
		/// <param name="communicationContextName">Имя контекста коммуникаций.</param>
		/// <param name="serviceProvider">Объект-поставщик услуг контекста коммуникаций.</param>
		/// <param name="sites">Имя созвездия базы данных.</param>
		/// <param name="queryTemplateAddress">Адрес шаблона запроса в файловой системе.</param>
		/// <param name="presentationTemplateAddress">Адрес шаблона представления в файловой системе.</param>
		/// <param name="conditionTemplateAddress">Адрес шаблона условий в файловой системе.</param>
		public void SetSettings(string communicationContextName, IServiceProvider serviceProvider, string sites, Uri queryTemplateAddress, Uri presentationTemplateAddress = null, Uri conditionTemplateAddress = null) {
			Settings = new NavigatorSettings(communicationContextName, serviceProvider, sites, queryTemplateAddress, presentationTemplateAddress, conditionTemplateAddress);
			PrimaryKeys = new List<string>();
			this.primaryKeyValues.Clear();
			this.exportedColumns.Clear();
			HideInfoLabels();
			ResetControllers();
			ShowResult();
			PopulateGridCaption(gridData, "Данные не загружены. Нажмите кнопку 'Обновить' для загрузки данных", Resources.imgRefresh_16_1, SystemColors.ControlText);
			lblRowsCount.Image = null;
			lblRowsCount.Text = "Данные не загружены.";
			lblRowsCount.Visible = true;
		}
		#endregion

		#region События
		/// <summary>
		/// Возникает при смене отображения элемента навигатора.
		/// </summary>
		public event LayoutChangedEventHandler LayoutChanged;

		/// <summary>
		/// Возникает при загрузке и обработке шаблонов данных.
		/// </summary>
		public event LoadEventHandler TemplatesLoaded;

		/// <summary>
		/// Возникает при обновлении данных.
		/// </summary>
		public event BeforeRefreshDataEventHandler BeforeRefreshData;

		/// <summary>
		/// Возникает при загрузки данных.
		/// </summary>
		public event DataLoadingEventHandler DataLoading;

		/// <summary>
		/// Возникает при загрузке данных.
		/// </summary>
		public event LoadEventHandler DataLoaded;

		/// <summary>
		/// Возникает при ошибке выполнения операции.
		/// </summary>
		public event LoadErrorEventHandler LoadError;

		/// <summary>
		/// Возникает перед сменой текущей строки таблицы данных.
		/// </summary>
		public event BeforeDataRowChangedEventHandler BeforeDataRowChanged;

		/// <summary>
		/// Возникает после смены текущей строки таблицы данных.
		/// </summary>
		public event AfterDataRowChangedEventHandler AfterDataRowChanged;

		/// <summary>
		/// Возникает при двойном щелчке на строке таблицы данных.
		/// </summary>
		public event DoubleClickDataRowEventHandler DoubleClickDataRow;

		/// <summary>
		/// Возникает после отпускания кнопки мыши в области таблицы данных.
		/// </summary>
		public event MouseEventHandler DataRegionMouseUp;

		/// <summary>
		/// Возникает после нажатия кнопки мыши в области таблицы данных.
		/// </summary>
		public event MouseEventHandler DataRegionMouseDown;

		/// <summary>
		/// Возникает после отпускания клавиши во время действия элемента управления.
		/// </summary>
		public event KeyEventHandler DataRegionKeyUp;

		/// <summary>
		/// Возникает после нажатия клавиши.
		/// </summary>
		public event KeyEventHandler DataRegionKeyDown;

		/// <summary>
		/// Возникает при изменении состава выделенных строк таблицы данных.
		/// </summary>
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Возникает при изменении состава отфильтрованных строк таблицы данных.
		/// </summary>
		public event EventHandler RowFilterChanged;

		/// <summary>
		/// Возникает при открытии ссылки.
		/// </summary>
		public event HiperlinkClickEventHandler HiperlinkClicked;

		/// <summary>
		/// Возникает при смене активной области с условий запроса на данные.
		/// </summary>
		public event EventHandler ResultActivated;

		/// <summary>
		/// Возникает при смене активной области с данных на условия запроса.
		/// </summary>
		public event EventHandler ConditionsEditorActivated;

		/// <summary>
		/// Возникает при открытии списков.
		/// </summary>
		public event EventHandler UserListPanelActivated;

		/// <summary>
		/// Возникает перед открытием диалогового окна экспорта данных.
		/// </summary>
		public event BeforeExportDialogOpenEventHandler BeforeExportDialogOpen;

		/// <summary>
		/// Возникает перед загрузкой данных в диалоговом окне экспорта данных.
		/// </summary>
		public event BeforeDataExportEventHandler BeforeDataExport;

		/// <summary>
		/// Возникает по завершении загрузки данных в диалоговом окне экспорта данных.
		/// </summary>
		public event DataExportEventHandler DataExported;

		/// <summary>
		/// Возникает при выборе плана из списка.
		/// </summary>
		public event PlanChangedEventHandler PlanChanged;

		#endregion
		#region Методы
		/// <summary>
		/// Удаляет таблицу данных.
		/// </summary>
		public void ClearData() {
			// Clearing the source makes HasSource false.
			this.gridData.DataSource = null;
		}

		/// <summary>
		/// Возвращает контекст выполнения запроса для текущих условий запроса.
		/// </summary>
		public bool TryGetQueryExecutionContext(IServiceProvider serviceProvider, out QueryExecutionContext executionContext) {
			var validationResult = conditionsController.CreateValidationResult(serviceProvider);
			return conditionsController.TryGetQueryExecutionContext(serviceProvider, gridConditions, validationResult, out executionContext);
		}

		/// <summary>
		/// Возвращает контекст выполнения запроса для текущих условий запроса.
		/// </summary>
		public bool TryGetQueryExecutionContext(IServiceProvider serviceProvider, IDataContext parameters, out QueryExecutionContext executionContext) {
			var validationResult = conditionsController.CreateValidationResult(serviceProvider);
			return conditionsController.TryGetQueryExecutionContext(serviceProvider, gridConditions, parameters, validationResult, out executionContext);
		}

		/// <summary>
		/// Отображает таблицу данных.
		/// </summary>
		public void ShowResult() {
			splitContainer.Panel1Collapsed = controlLayout == NavigatorLayout.Simple;
			splitContainer.Panel2Collapsed = false;
			btnFilter.Checked = false;
			btnUserList.Checked = false;
			btnView.Checked = true;
			EnablePanelButtons();
			gridData.Select();
			if (ResultActivated != null) {
				ResultActivated(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Отображает таблицу условий запроса.
		/// </summary>
		public void ShowConditionsEditor() {
			listInfoPanel.Hide();
			conditionsPanel.Show();
			splitContainer.Panel1Collapsed = false;
			// In Simple mode the conditions take the whole area and the data panel is collapsed;
			// in the split layouts both panels stay visible.
			splitContainer.Panel2Collapsed = controlLayout == NavigatorLayout.Simple;
			btnFilter.Checked = true;
			btnUserList.Checked = false;
			btnView.Checked = false;
			EnablePanelButtons();
			gridConditions.Select();
			// The first row's "Description" cell is activated only when nothing is active yet, so
			// focus returns to the condition the user was editing. The grid must have a column
			// with that key.
			if (this.gridConditions.Rows.Count > 0) {
				if (this.gridConditions.ActiveCell == null) {
					this.gridConditions.Rows[0].Cells["Description"].Activate();
				}
				if (this.gridConditions.ActiveCell != null) {
					this.gridConditions.ActiveCell.Selected = true;
				}
			}
			if (ConditionsEditorActivated != null) {
				ConditionsEditorActivated(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
