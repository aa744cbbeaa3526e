/*
 * Public entry points and toolbar helpers for the navigator control. The Initialize overloads call
 * ResetSettings and then fill Settings with template addresses, a communication context, sites or
 * a layout. The LoadTemplates, LoadAndExecute and RefreshData overloads store a service provider
 * and query parameters, then call their parameterless versions. Each parameterless version checks
 * that a controller is free, puts the grids into a busy state and starts an asynchronous
 * TemplateEngineCompositeOrder whose callbacks finish the work. Setup failures are reported
 * through the LoadError event and are not rethrown; only a missing Settings object throws. The
 * private helpers recompute toolbar button availability and build the sort and view-style
 * drop-down menus.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LorreNor.CorLib;
using LorreNor.CorLib.Uc;
using LorreNor.Shared;
using LorreNor.Templates;
using LorreNor.Templates.Query;
using LorreNor.Uc.Infrastructure;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Validation;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.Misc;

#endregion

namespace LorreNor.Navigator
{
    /// <summary>
    /// Navigator control.
    /// </summary>
    public partial class NavigatorControl : UserControl
    {
        #region Методы базового функционала

        /// <summary>
        /// Переключение в режим работы со списком условий фильтрации
        /// </summary>
        public void ShowUserListPanel()
        {
            // Switches the left side from the conditions editor to the list of saved condition
            // sets.
            conditionsPanel.Hide();
            listInfoPanel.Show();

            // The first split panel is always expanded here. The second is collapsed only in the
            // Simple layout, so in the Vertical and Horizontal layouts both panels stay visible.
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel2Collapsed = controlLayout == NavigatorLayout.Simple;

            // The filter, user-list and view buttons act as a mode group, and only the user-list
            // button is left checked.
            btnFilter.Checked = false;
            btnUserList.Checked = true;
            btnView.Checked = false;

            // Button availability must be recomputed after the panel switch, because btnListNew,
            // btnListSort and btnFilterSave in EnablePanelButtons depend on listInfoPanel.Visible,
            // which has just changed.
            EnablePanelButtons();

            listInfoPanel.Select();

            // The event is raised last, so subscribers see the list panel already shown, focused
            // and with its buttons updated.
            if (UserListPanelActivated != null)
                UserListPanelActivated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Сбросить условия
        /// </summary>
        public void ResetConditions()
        {
            // The list panel is unbound before the conditions in gridConditions are reset. Then
            // the set of columns shown in the headline is emptied and the presentation is rebuilt
            // through PopulatePresentation.
            listInfoPanel.UnbindAll(false);
            conditionsController.ResetConditions(gridConditions);
            columnsInHeadline.Clear();
            PopulatePresentation();
        }

        /// <summary>
        /// Загрузка шаблонов
        /// </summary>
        public void LoadTemplates()
        {
            // The only failure this method throws. Every later problem, including a busy
            // controller, is reported through LoadError.
            if (Settings == null)
                throw new InvalidOperationException("Не заданы настройки навигатора. Воспользуйтесь методом SetSettings");

            // These flags are cleared before the busy check, so they stay cleared even when the
            // method then returns early because a previous order is still running.
            Bounded = false;
            Settings.TemplatesLoaded = false;

            // templatesController runs one order at a time. A second request only shows a warning
            // and raises LoadError with BusyControllerException; the grids and buttons are left as
            // they are.
            if (templatesController.IsBusy)
            {
                PopulateMessage(Settings.ServiceProvider, "Навигатор",
                                "Невозможно загрузить шаблоны, т.к. в данный момент обрабатывается предыдущий запрос. Повторите попытку позже.",
                                MessageCategory.Warning);

                if (LoadError != null)
                    LoadError(this, new LoadErrorEventArgs(new BusyControllerException()));

                return;
            }

            try
            {
                // The AppStarting cursor on both grids marks background work while the order runs
                // asynchronously.
                gridData.Cursor = Cursors.AppStarting;
                gridConditions.Cursor = Cursors.AppStarting;

                // Controllers are reset, and the buttons and condition-plan strip are disabled or
                // hidden, so the user cannot act on state that is about to be replaced.
                ResetControllers();

                DisablePanelButtons();
                tsConditionPlans.Visible = false;

                // Puts the animated Loading image into the conditions grid caption.
                // ImageAnimator.Animate then calls OnAnimateConditionsGridImage on each frame
                // change; the cast requires the caption image to be an Image.
                PopulateGridCaption(gridConditions, "Подготовка условий. Пожалуйста подождите...", Properties.Resources.Loading, SystemColors.ControlText);
                ImageAnimator.Animate((Image)gridConditions.DisplayLayout.CaptionAppearance.Image, OnAnimateConditionsGridImage);

                // The template-loading requests from GetLoadTemplatesOrders are packed into one
                // composite order. Completion is delivered to OnLoadTemplatesOrderExecuted and
                // failure to OnLoadTemplatesOrderError, so this method returns before any template
                // is loaded.
                List<TemplateEngineOrderItem> requests = GetLoadTemplatesOrders();

                var order = new TemplateEngineCompositeOrder("LoadTemplates", requests.ToArray())
                    {
                        ExecutedAction = OnLoadTemplatesOrderExecuted,
                        ExecuteErrorAction = OnLoadTemplatesOrderError
                    };

                // The validation result comes from the same controller that runs the order. When
                // Settings.Sites is set, it is passed as a one-element array; otherwise the
                // overload without sites is used.
                IValidationResult validationResult = templatesController.CreateValidationResult(Settings.ServiceProvider);
                if (Settings.Sites != null)
                    templatesController.BeginExecuteOrder(Settings.ServiceProvider, validationResult, Settings.CommunicationContextName, order, new[] { Settings.Sites });
                else
                    templatesController.BeginExecuteOrder(Settings.ServiceProvider, validationResult, Settings.CommunicationContextName, order);
            }
            catch (Exception ex)
            {
                // Any exception thrown while preparing or starting the order is wrapped in
                // LoadTemplatesException and raised through LoadError, never rethrown to the
                // caller.
                if (LoadError != null)
                    LoadError(this, new LoadErrorEventArgs(new LoadTemplatesException(ex)));
            }
        }

        /// <summary>
        /// Загрузка шаблонов
        /// </summary>
        /// <param name="serviceProvider">Контейнер сервисов</param>
        /// <remarks>
        /// Работа метода асинхронная. Факт завершения загрузки шаблонов можно отловить, подписавшись на событие <see cref="Loaded"/>
        /// </remarks>
        public void LoadTemplates(IServiceProvider serviceProvider)
        {
            // This overload and the ones below need Settings to exist already, which is the case
            // after an Initialize call.
            if (Settings == null)
                throw new InvalidOperationException("Требуется инициализация");

            // The provider is stored in Settings, so later calls to the parameterless overloads
            // reuse it. EmptyDataContext.Value replaces any parameters given earlier with an empty
            // set.
            Settings.ServiceProvider = serviceProvider;
            Settings.QueryParameters = EmptyDataContext.Value;
            LoadTemplates();
        }

        /// <summary>
        /// Загрузка шаблонов
        /// </summary>
        /// <param name="serviceProvider">Контейнер сервисов</param>
        /// <param name="defaultValues">Значения параметров условий по умолчанию</param>
        /// <remarks>
        /// Работа метода асинхронная. Факт завершения загрузки шаблонов можно отловить, подписавшись на событие <see cref="Loaded"/>
        /// </remarks>
        public void LoadTemplates(IServiceProvider serviceProvider, IDataContext defaultValues)
        {
            if (Settings == null)
                throw new InvalidOperationException("Требуется инициализация");

            Settings.ServiceProvider = serviceProvider;

            // A new DataContext is created on each call and filled from defaultValues, so
            // parameter values from an earlier call are not carried over.
            Settings.QueryParameters = new DataContext("NavigatorParameters");
            Settings.QueryParameters.AddRange(defaultValues);

            LoadTemplates();
        }

        /// <summary>
        /// Загрузка шаблонов и обновление данных
        /// </summary>
        public void LoadAndExecute()
        {
            // Works like LoadTemplates, but also runs the query, so both grids end up filled by
            // one composite order.
            if (Settings == null)
                throw new InvalidOperationException("Не заданы настройки навигатора");

            try
            {
                // Here the flags and controllers are reset before the busy check, so they are
                // reset even when the call then returns because the controller is busy.
                Bounded = false;
                Settings.TemplatesLoaded = false;
                ResetControllers();

                // Records that this run uses the conditions as loaded, with no user-entered
                // filter. RefreshData instead builds this text from GetConditionsText.
                lastUpdateConditionsText = "Обновление проводилось с условиями фильтрации по умолчанию.";

                if (templatesController.IsBusy)
                {
                    PopulateMessage(Settings.ServiceProvider, "Навигатор",
                                    "Невозможно исполнить запрос, т.к. в данный момент обрабатывается предыдущий запрос. Повторите попытку позже.",
                                    MessageCategory.Warning);

                    if (LoadError != null)
                        LoadError(this, new LoadErrorEventArgs(new BusyControllerException()));

                    return;
                }

                // Both grids get the busy cursor and animated captions, because conditions and
                // data are both being loaded.
                gridData.Cursor = Cursors.AppStarting;
                gridConditions.Cursor = Cursors.AppStarting;

                PopulateGridCaption(gridConditions, "Подготовка условий. Пожалуйста подождите...", Properties.Resources.Loading, SystemColors.ControlText);
                ImageAnimator.Animate((Image)gridConditions.DisplayLayout.CaptionAppearance.Image, OnAnimateConditionsGridImage);

                PopulateGridCaption(gridData, "Обновление данных. Пожалуйста подождите...", Properties.Resources.Loading, SystemColors.ControlText);
                ImageAnimator.Animate((Image)gridData.DisplayLayout.CaptionAppearance.Image, OnAnimateDataGridImage);

                DisablePanelButtons();
                HideInfoLabels();
                tsConditionPlans.Visible = false;

                // The row-count label shows a progress text without an image until the order's
                // callback replaces it.
                lblRowsCount.Image = null;
                lblRowsCount.Text = "Обновление данных...";
                lblRowsCount.Visible = true;

                // The data-loaded flag is cleared before the order starts, so no code sees the old
                // result as current.
                isDataLoaded = false;

                // The condition template address becomes a one-element array of its
                // OriginalString, the text the Uri was created from, or an empty array when no
                // condition template is configured.
                string[] conditionAddress = Settings.ConditionTemplateAddress != null
                                                ? new[] { Settings.ConditionTemplateAddress.OriginalString }
                                                : new string[0];

                // QueryTemplateAddress is read without a null check. An exception here is caught
                // below and reported as LoadAndExecuteException.
                var queryContext = new QuerySimpleExecutionContext(Settings.QueryTemplateAddress.OriginalString, null, conditionAddress, Settings.QueryParameters, false);

                // The query execution item comes first, and the template-loading items from
                // GetLoadTemplatesOrders are appended after it.
                List<TemplateEngineOrderItem> requests = new List<TemplateEngineOrderItem>
                    {
                        new ExecuteQueryTemplateOrderItem(queryContext)
                    };

                requests.AddRange(GetLoadTemplatesOrders());

                var order = new TemplateEngineCompositeOrder("LoadAndExecute", requests.ToArray())
                    {
                        ExecutedAction = OnLoadAndExecuteOrderExecuted,
                        ExecuteErrorAction = OnLoadAndExecuteOrderError
                    };

                // Dispatch works as in LoadTemplates but on the same templatesController, with the
                // LoadAndExecute callbacks receiving the outcome.
                IValidationResult validationResult = templatesController.CreateValidationResult(Settings.ServiceProvider);
                if (Settings.Sites != null)
                    templatesController.BeginExecuteOrder(Settings.ServiceProvider, validationResult, Settings.CommunicationContextName, order, new[] { Settings.Sites });
                else
                    templatesController.BeginExecuteOrder(Settings.ServiceProvider, validationResult, Settings.CommunicationContextName, order);
            }
            catch (Exception ex)
            {
                // Setup failures are wrapped in LoadAndExecuteException and raised through
                // LoadError.
                if (LoadError != null)
                    LoadError(this, new LoadErrorEventArgs(new LoadAndExecuteException(ex)));
            }
        }

        /// <summary>
        /// Загрузка шаблонов и обновление данных.
        /// </summary>
        /// <param name="serviceProvider">Контейнер сервисов</param>
        /// <remarks>
        /// Работа метода асинхронная. Факт завершения обновления данных можно отловить, подписавшись на событие <see cref="DataLoaded"/>
        /// </remarks>
        public void LoadAndExecute(IServiceProvider serviceProvider)
        {
            if (Settings == null)
                throw new InvalidOperationException("Требуется инициализация");

            Settings.ServiceProvider = serviceProvider;
            // Clears any earlier parameters before the load, so the query runs with an empty
            // parameter set.
            Settings.QueryParameters = EmptyDataContext.Value;
            LoadAndExecute();
        }

        /// <summary>
        /// Загрузка шаблонов и обновление данных.
        /// </summary>
        /// <param name="serviceProvider">Контейнер сервисов</param>
        /// <param name="parameters">Значения параметров для навигатора</param>
        /// <remarks>
        /// Работа метода асинхронная. Факт завершения обновления данных можно отловить, подписавшись на событие <see cref="DataLoaded"/>
        /// </remarks>
        public void LoadAndExecute(IServiceProvider serviceProvider, IDataContext parameters)
        {
            if (Settings == null)
                throw new InvalidOperationException("Требуется инициализация");

            Settings.ServiceProvider = serviceProvider;
            // A fresh NavigatorParameters context is built from the given values, replacing any
            // from an earlier call.
            Settings.QueryParameters = new DataContext("NavigatorParameters");
            Settings.QueryParameters.AddRange(parameters);
            LoadAndExecute();
        }

        /// <summary>
        /// Обновить данные для вывода в навигатор в соответствии с заданными условиями отбора
        /// </summary>
        public void RefreshData()
        {
            // Runs on dataController, not templatesController, so a refresh is refused only while
            // an earlier data order is still running.
            if (Settings == null)
                throw new InvalidOperationException("Не заданы настройки навигатора");

            // When busy, the warning is shown both in the data grid caption, with an exclamation
            // image, and through the message service; then LoadError is raised with
            // BusyControllerException.
            if (dataController.IsBusy)
            {
                PopulateGridCaption(gridData, "Невозможно обновить данные, т.к. в данный момент обрабатывается предыдущий запрос. Повторите попытку позже.", Properties.Resources.imgExclamation, Color.DarkSlateGray);
                PopulateMessage(Settings.ServiceProvider, "Навигатор", "Невозможно обновить данные, т.к. в данный момент обрабатывается предыдущий запрос. Повторите попытку позже.", MessageCategory.Warning);

                if (LoadError != null)
                    LoadError(this, new LoadErrorEventArgs(new BusyControllerException()));

                return;
            }

            // Commits any edit still pending in the conditions grid, so a value the user is still
            // typing is included in the conditions read below.
            gridConditions.PerformAction(UltraGridAction.CommitRowAndStay);

            // Subscribers can cancel the refresh. A cancel is reported as
            // RefreshCanceledException. This call lies outside the try block, so an exception from
            // a handler reaches the caller.
            if (BeforeRefreshData != null)
            {
                var eventArgs = new BeforeRefreshDataEventArgs();
                BeforeRefreshData(this, eventArgs);
                if (eventArgs.Cancel)
                {
                    if (LoadError != null)
                        LoadError(this, new LoadErrorEventArgs(new RefreshCanceledException()));

                    return;
                }
            }

            try
            {
                // The validation result collects errors while the current conditions are turned
                // into a query execution context.
                IValidationResult validationResult = dataController.CreateValidationResult(Settings.ServiceProvider);
                QueryExecutionContext queryContext;

                // When the context cannot be built, the message uses the collected validation
                // messages between a header and a closing instruction. If there are none, a
                // generic text is used instead. The old data stays in the grid; only its caption
                // and the row-count label change.
                if (!TryGetCurrentExecutionContext(validationResult, out queryContext))
                {
                    string message = ConcatValidationMessages();
                    message = !string.IsNullOrEmpty(message) ?
                                  "Некоторые условия запроса введены с ошибками:" + message +
                                  "<br/><br/>Устраните ошибки и повторно выполните обновление данных."
                                  : "Произошла ошибка при подготовке условий запроса. Подробные сведения содержатся в системе профилирования.";

                    PopulateMessage(Settings.ServiceProvider, "Навигатор", message, MessageCategory.Warning);
                    PopulateGridCaption(gridData, "Невозможно обновить данные. Возможные причины: не заданы обязательные условия или заданные условия содержат ошибки. Проверьте все заданные условия и повторите попытку.", Properties.Resources.imgExclamation, Color.DarkSlateGray);

                    lblRowsCount.Text = "Невозможно выполнить обновление данных из-за ошибок в задании условий фильтрации.";
                    lblRowsCount.Image = Properties.Resources.imgExclamation;

                    if (LoadError != null)
                    {
                        // The LoadError message repeats the label text, then a newline, then the
                        // user-facing message.
                        message = "Невозможно выполнить обновление данных из-за ошибок в задании условий фильтрации." + Environment.NewLine + message;
                        LoadError(this, new LoadErrorEventArgs(new InvalidConditionsException(message)));
                    }

                    return;
                }

                // Restricted conditions stop the refresh with an error. Warning asks the user, and
                // any answer other than Yes cancels with RefreshCanceledException. Any other
                // permission value goes straight on.
                switch (GetConditionsPermission())
                {
                    case OperatorPermission.Restricted:
                    {
                        PopulateMessage(Settings.ServiceProvider, "Обновление данных",
                                        "Обновление данных невозможно, т.к. заданы условия которые запрещены текущей политикой безопасности.",
                                        MessageCategory.Error);

                        if (LoadError != null)
                            LoadError(this, new LoadErrorEventArgs(new RefreshCanceledException()));

                        return;
                    }
                    case OperatorPermission.Warning:
                    {
                        var message = new MessageInfoContext("Обновление данных",
                                                             "Заданы условия которые могут значительно увеличить время выполнения запроса либо привести к прерыванию запроса.\nПродолжить?")
                                          {
                                              DisplayMode = MessageDisplayMode.Plain,
                                              Category = MessageCategory.Question,
                                              Buttons = MessageBoxButtons.YesNo
                                          };

                        // The message service is resolved from Settings.ServiceProvider only when
                        // a question has to be asked.
                        var messageService = (IUcMessageService)Settings.ServiceProvider.GetService(typeof(IUcMessageService));
                        if (messageService.ShowQuestion(message) != DialogResult.Yes)
                        {
                            if (LoadError != null)
                                LoadError(this, new LoadErrorEventArgs(new RefreshCanceledException()));

                            return;
                        }
                        break;
                    }
                }

                // Every check has passed at this point. From here on the current result is
                // discarded, so a refused or cancelled refresh never clears the displayed data.
                Bounded = false;

                //Сбрасываем флаг загрузки данных
                isDataLoaded = false;

                //Сохраним порядок колонок
                SaveColumnPositions();
                SaveActiveRow();

                // The headline is reset before the grid is emptied and row selectors are hidden,
                // so no stale values stay visible during the load.
                ResetHeadline();

                gridData.DataSource = null;

                gridData.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;

                //Очистка значений в панели списка
                listInfoPanel.ClearValues();

                //Останавливаем таймер вывода информации об обновлении
                lastUpdateTimer.Enabled = false;

                // All status labels are hidden, then only the row-count label is shown again with
                // a progress text.
                HideInfoLabels();

                lblRowsCount.Image = null;
                lblRowsCount.Text = "Обновление данных. Пожалуйста подождите...";
                lblRowsCount.Visible = true;

                gridData.Cursor = Cursors.AppStarting;

                PopulateGridCaption(gridData, "Обновление данных. Пожалуйста подождите...",
                                    Properties.Resources.Loading, SystemColors.ControlText);

                //Проигрываем анимацию
                ImageAnimator.Animate((Image)gridData.DisplayLayout.CaptionAppearance.Image, OnAnimateDataGridImage);

                //Блокирвка кнопок на время выполнения запроса
                DisablePanelButtons();

                // The conditions text is captured at request time, so it describes the conditions
                // actually sent even if the user edits them during the load. An empty text becomes
                // the no-filter message.
                lastUpdateConditionsText = GetConditionsText();
                if (string.IsNullOrEmpty(lastUpdateConditionsText))
                    lastUpdateConditionsText = "Обновление проводилось без условий фильтрации.";

                var queryRequest = new ExecuteQueryTemplateOrderItem(queryContext);

                TemplateEngineOrderItem presentationRequest;
                // An explicit presentation address opens that template. Otherwise the default
                // presentation for the query template is requested, and this is the only item here
                // built with Required set to false.
                if (Settings.PresentationTemplateAddress != null)
                    presentationRequest = new OpenTemplateOrderItem(Settings.PresentationTemplateAddress);
                else
                    presentationRequest = new NavigatorGetDefaultPresentationTemplateOrderItem(Settings.QueryTemplateAddress) { Required = false };

                const string _requestCategory = "ExecuteQueryOrder";

                // The composite order holds the query first and the presentation request second.
                // The outcome arrives in OnExecuteQueryOrderExecuted or OnExecuteQueryOrderError.
                var order = new TemplateEngineCompositeOrder(_requestCategory, queryRequest, presentationRequest)
                                {
                                    ExecutedAction = OnExecuteQueryOrderExecuted,
                                    ExecuteErrorAction = OnExecuteQueryOrderError
                                };

                // The audit entry id is cleared to Guid.Empty before the new order starts, so it
                // no longer refers to the previous query.
                queryAuditEntry = Guid.Empty;

                if (Settings.Sites != null)
                    dataController.BeginExecuteOrder(Settings.ServiceProvider, validationResult, Settings.CommunicationContextName, order, new[] { Settings.Sites });
                else
                    dataController.BeginExecuteOrder(Settings.ServiceProvider, validationResult, Settings.CommunicationContextName, order);
            }
            catch (Exception ex)
            {
                // Setup failures are wrapped in LoadDataException and raised through LoadError.
                if (LoadError != null)
                    LoadError(this, new LoadErrorEventArgs(new LoadDataException(ex)));
            }
        }

        /// <summary>
        /// Обновить данные для вывода в навигатор в соответствии с заданными условиями отбора
        /// </summary>
        /// <param name="serviceProvider">Контейнер сервисов</param>
        /// <remarks>
        /// Работа метода асинхронная. Факт завершения обновления данных можно отловить, подписавшись на событие <see cref="DataLoaded"/>
        /// </remarks>
        public void RefreshData(IServiceProvider serviceProvider)
        {
            if (Settings == null)
                throw new InvalidOperationException("Требуется инициализация");

            Settings.ServiceProvider = serviceProvider;
            // Replaces the stored parameters with an empty set before refreshing.
            Settings.QueryParameters = EmptyDataContext.Value;
            RefreshData();
        }

        /// <summary>
        /// Обновить данные для вывода в навигатор в соответствии с заданными условиями отбора
        /// </summary>
        /// <param name="serviceProvider">Контейнер сервисов</param>
        /// <param name="parameters">Значения параметров для навигатора</param>
        /// <remarks>
        /// Работа метода асинхронная. Факт завершения обновления данных можно отловить, подписавшись на событие <see cref="DataLoaded"/>
        /// </remarks>
        public void RefreshData(IServiceProvider serviceProvider, IDataContext parameters)
        {
            if (Settings == null)
                throw new InvalidOperationException("Требуется инициализация");

            Settings.ServiceProvider = serviceProvider;
            // A new parameter context is built from the given values for this refresh, replacing
            // the earlier one.
            Settings.QueryParameters = new DataContext("NavigatorParameters");
            Settings.QueryParameters.AddRange(parameters);
            RefreshData();
        }

        /// <summary>
        /// Обновить панель условий отбора. Метод целесообразно использовать в случае если условия автоматически изменилились при переключении значения какогото параметра.
        /// Для того чтобы перевести пользователю обновления условий.
        /// </summary>
        public void RefreshConditions()
        {
            // The grid is repainted first, then the conditions controller updates its view, so
            // conditions changed by code become visible to the user.
            gridConditions.Refresh();
            conditionsController.UpdateView(gridConditions);
        }

        /// <summary>
        /// Копиия источника данных навигатора
        /// </summary>
        [Obsolete("Данный метод устарел и будет не доступен в следующих версиях. Используйте свойство DataSource", false)]
        public DataTable DataSourceCopy()
        {
            // DataTable.Copy copies both structure and rows, so changes to the result do not touch
            // the grid. Null is returned when the grid source is missing or is not a DataTable.
            var data = gridData.DataSource as DataTable;
            return data != null ? data.Copy() : null;
        }

        /// <summary>
        /// Выбранная строка данных
        /// </summary>
        [Obsolete("Данный метод устарел и будет не доступен в следующих версиях. Используйте свойство ActiveRow", false)]
        public Dictionary<string, object> GetCurrentRow()
        {
            // Converts the grid's active row through GetDataRow; the active row may be null when
            // nothing is active.
            return GetDataRow(gridData.ActiveRow);
        }

        /// <summary>
        /// Выбранные строки навигатора
        /// </summary>
        [Obsolete("Данный метод устарел и будет не доступен в следующих версиях. Используйте свойство SelectedRows", false)]
        public List<Dictionary<string, object>> GetSelectedRows()
        {
            // Only data rows are included, so group-by and other non-data rows are skipped. Each
            // dictionary maps a column Key to that cell's value, and the list is empty when
            // nothing is selected.
            var rows = new List<Dictionary<string, object>>();

            if (gridData.Selected.Rows != null)
            {
                foreach (UltraGridRow row in gridData.Selected.Rows)
                {
                    if (row.IsDataRow)
                    {
                        var data = new Dictionary<string, object>();

                        foreach (UltraGridCell cell in row.Cells)
                            data.Add(cell.Column.Key, cell.Value);

                        rows.Add(data);
                    }
                }
            }

            return rows;
        }

        #endregion

        #region Устранение рассинхронизации настроек

        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="pCommunicationContextName">Код контекста коммуникации</param>
        public void Initialize(string pCommunicationContextName)
        {
            // Every Initialize overload first calls ResetSettings. Fields an overload does not set
            // keep the values ResetSettings gives them, not those from an earlier Initialize call.
            ResetSettings();
            Settings.CommunicationContextName = pCommunicationContextName;
        }

        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="queryTemplateAddress">Адрес шаблона запроса данных</param>
        /// <param name="conditionsTemplateAddress">Адрес шаблона условия фильтрации</param>
        /// <param name="presentationTemplateAddress">Адрес шаблона представления данных</param>
        public void Initialize(Uri queryTemplateAddress, Uri conditionsTemplateAddress, Uri presentationTemplateAddress)
        {
            ResetSettings();
            Settings.QueryTemplateAddress = queryTemplateAddress;
            Settings.ConditionTemplateAddress = conditionsTemplateAddress;
            Settings.PresentationTemplateAddress = presentationTemplateAddress;
        }

        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="queryTemplateAddress">Адрес шаблона запроса данных</param>
        /// <param name="conditionsTemplateAddress">Адрес шаблона условия фильтрации</param>
        /// <param name="presentationTemplateAddress">Адрес шаблона представления данных</param>
        /// <param name="sites">Перечень площадок для загрузки шаблонов</param>
        public void Initialize(Uri queryTemplateAddress, Uri conditionsTemplateAddress, Uri presentationTemplateAddress, string sites)
        {
            ResetSettings();
            Settings.Sites = sites;
            Settings.QueryTemplateAddress = queryTemplateAddress;
            Settings.ConditionTemplateAddress = conditionsTemplateAddress;
            Settings.PresentationTemplateAddress = presentationTemplateAddress;
        }
        
        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="pCommunicationContextName">Код контекста коммуникации</param>
        /// <param name="queryTemplateAddress">Адрес шаблона запроса данных</param>
        /// <param name="conditionsTemplateAddress">Адрес шаблона условия фильтрации</param>
        /// <param name="presentationTemplateAddress">Адрес шаблона представления данных</param>
        public void Initialize(string pCommunicationContextName, Uri queryTemplateAddress, Uri conditionsTemplateAddress, Uri presentationTemplateAddress)
        {
            ResetSettings();
            Settings.CommunicationContextName = pCommunicationContextName;
            Settings.QueryTemplateAddress = queryTemplateAddress;
            Settings.ConditionTemplateAddress = conditionsTemplateAddress;
            Settings.PresentationTemplateAddress = presentationTemplateAddress;
        }

        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="queryTemplateAddress">Адрес шаблона запроса данных</param>
        /// <param name="presentationTemplateAddress">Адрес шаблона представления данных</param>
        /// <param name="conditionsTemplateAddresses">Адреса шаблонов условий фильтрации</param>
        public void Initialize(Uri queryTemplateAddress, Uri presentationTemplateAddress, params Uri[] conditionsTemplateAddresses)
        {
            ResetSettings();
            Settings.QueryTemplateAddress = queryTemplateAddress;
            // Only the first condition address is used and any others are ignored. With an empty
            // array, ConditionTemplateAddress stays as ResetSettings left it, which in turn
            // disables the filter button in EnablePanelButtons while it is null.
            if (conditionsTemplateAddresses.Length > 0)
                Settings.ConditionTemplateAddress = conditionsTemplateAddresses[0];

            Settings.PresentationTemplateAddress = presentationTemplateAddress;
        }

        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="queryTemplateAddress">Адрес шаблона запроса данных</param>
        /// <param name="presentationTemplateAddress">Адрес шаблона представления данных</param>
        /// <param name="sites">Перечень площадок для загрузки шаблонов</param>
        /// <param name="conditionsTemplateAddresses">Адреса шаблонов условий фильтрации</param>
        public void Initialize(Uri queryTemplateAddress, Uri presentationTemplateAddress, string sites, params Uri[] conditionsTemplateAddresses)
        {
            ResetSettings();
            Settings.Sites = sites;
            Settings.QueryTemplateAddress = queryTemplateAddress;
            if (conditionsTemplateAddresses.Length > 0)
                Settings.ConditionTemplateAddress = conditionsTemplateAddresses[0];

            Settings.PresentationTemplateAddress = presentationTemplateAddress;
        }

        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="queryTemplateAddress">Адрес шаблона запроса данных</param>
        /// <param name="conditionsTemplateAddress">Адрес шаблона условия фильтрации</param>
        /// <param name="presentationTemplateAddress">Адрес шаблона представления данных</param>
        /// <param name="layout">Идентификатор компановки</param>
        public void Initialize(Uri queryTemplateAddress, Uri conditionsTemplateAddress, Uri presentationTemplateAddress, NavigatorLayout layout)
        {
            ResetSettings();
            Settings.QueryTemplateAddress = queryTemplateAddress;
            Settings.ConditionTemplateAddress = conditionsTemplateAddress;
            Settings.PresentationTemplateAddress = presentationTemplateAddress;
            // The layout is written to the field directly, not through the ControlLayout property
            // that OnClickViewStyleMenu assigns.
            controlLayout = layout;
        }
        
        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="pCommunicationContextName">Код контекста коммуникации</param>
        /// <param name="queryTemplateAddress">Адрес шаблона запроса данных</param>
        /// <param name="presentationTemplateAddress">Адрес шаблона представления данных</param>
        /// <param name="conditionsTemplateAddresses">Адреса шаблонов условий фильтрации</param>
        public void Initialize(string pCommunicationContextName, Uri queryTemplateAddress, Uri presentationTemplateAddress, params Uri[] conditionsTemplateAddresses)
        {
            ResetSettings();
            Settings.CommunicationContextName = pCommunicationContextName;
            Settings.QueryTemplateAddress = queryTemplateAddress;
            if (conditionsTemplateAddresses.Length > 0)
                Settings.ConditionTemplateAddress = conditionsTemplateAddresses[0];

            Settings.PresentationTemplateAddress = presentationTemplateAddress;
        }

        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="pCommunicationContextName">Код контекста коммуникации</param>
        /// <param name="queryTemplateAddress">Адрес шаблона запроса данных</param>
        /// <param name="conditionsTemplateAddress">Адрес шаблона условия фильтрации</param>
        /// <param name="presentationTemplateAddress">Адрес шаблона представления данных</param>
        /// <param name="layout">Идентификатор компановки</param>
        public void Initialize(string pCommunicationContextName, Uri queryTemplateAddress, Uri conditionsTemplateAddress, Uri presentationTemplateAddress, NavigatorLayout layout)
        {
            ResetSettings();
            Settings.CommunicationContextName = pCommunicationContextName;
            Settings.QueryTemplateAddress = queryTemplateAddress;
            Settings.ConditionTemplateAddress = conditionsTemplateAddress;
            Settings.PresentationTemplateAddress = presentationTemplateAddress;
            controlLayout = layout;
        }

        /// <summary>
        /// Инициализация навигатора
        /// </summary>
        /// <param name="queryTemplateAddress">Адрес шаблона запроса данных</param>
        /// <param name="conditionsTemplateAddress">Адрес шаблона условия фильтрации</param>
        /// <param name="presentationTemplateAddress">Адрес шаблона представления данных</param>
        /// <param name="layout">Идентификатор компановки</param>
        /// <param name="sites">Перечень площадок для загрузки шаблонов</param>
        public void Initialize(Uri queryTemplateAddress, Uri conditionsTemplateAddress, Uri presentationTemplateAddress, NavigatorLayout layout, string sites)
        {
            ResetSettings();
            Settings.Sites = sites;
            Settings.QueryTemplateAddress = queryTemplateAddress;
            Settings.ConditionTemplateAddress = conditionsTemplateAddress;
            Settings.PresentationTemplateAddress = presentationTemplateAddress;
            controlLayout = layout;
        }

        #endregion

        #region Показать/скрыть окно навигатора

        /// <summary>
        /// Показать данные навигатора
        /// </summary>
        public void ShowData()
        {
            // Delegates to ShowResult; ShowConditions below likewise delegates to
            // ShowConditionsEditor.
            ShowResult();
        }

        /// <summary>
        /// Показать панель условий навигатора
        /// </summary>
        public void ShowConditions()
        {
            ShowConditionsEditor();
        }

        #endregion

        #region Печать и вывод в Excel

        /// <summary>
        /// Метод экспорта данных
        /// </summary>
        /// <param name="worksheetName">Имя листа Excel, в который экспортируются данные</param>
        [Obsolete("Метод устарел. Используйте метод ExportAll для экспорта всех колонок результата или метод Export() для вызова диалога экспорта", false)]
        public void Export(string worksheetName)
        {
            // Kept for compatibility and forwards to ExportAll with the same worksheet name.
            ExportAll(worksheetName);
        }

        /// <summary>
        /// Метод экспорта данных
        /// </summary>
        /// <param name="worksheetName">Имя листа Excel, в который экспортируются данные</param>
        /// <param name="allColumns"><b>true</b> - выгружаются все колонки, <b>false</b> - вывод диалога экспорта</param>
        [Obsolete("Метод устарел. Используйте метод ExportAll для экспорта всех колонок результата или метод Export() для вызова диалога экспорта", false)]
        public void Export(string worksheetName, bool allColumns)
        {
            // With allColumns false the worksheet name is ignored and the export dialog is shown
            // instead.
            if (allColumns)
                ExportAll(worksheetName);
            else
                ShowExportDialog();
        }

        #endregion

        #region Методы

        #region Работа с панелями

        /// <summary>
        /// Hides all five status labels. Callers that start a load show lblRowsCount again with a
        /// progress text.
        /// </summary>
        private void HideInfoLabels()
        {
            lblRowsCount.Visible = false;
            lblFilteredRowsCount.Visible = false;
            lblSelectedRowsCount.Visible = false;
            lblVisibleRowsCount.Visible = false;
            lblLastUpdate.Visible = false;
        }

        private void EnablePanelButtons()
        {
            // Each button is derived from Settings and the current view, and several depend on
            // others. For example, with a service provider but no condition template, the filter
            // button is off, so the user-list, new-list and sort buttons are off too. The
            // view-style button is then off as well.
            btnRefresh.Enabled = Settings != null && Settings.ServiceProvider != null;
            btnView.Enabled = Settings != null;
            btnFilter.Enabled = Settings != null && Settings.ConditionTemplateAddress != null && Settings.ServiceProvider != null;
            // The && short-circuits, so list templates are queried only when the filter button is
            // enabled.
            btnUserList.Enabled = btnFilter.Enabled && conditionsController.GetListTemplates(gridConditions).Length > 0;
            // Export is available only while the data grid has rows.
            btnExport.Enabled = gridData.Rows.Count > 0;
            btnCategoryInfo.Enabled = Settings != null && Settings.TemplatesLoaded;

            btnFilterClear.Enabled = HasConditions;
            // Saving needs existing conditions and a visible conditions grid or list panel, and
            // loading is tied to the same state.
            btnFilterSave.Enabled = btnFilterClear.Enabled && (gridConditions.Visible || listInfoPanel.Visible);
            btnFilterLoad.Enabled = btnFilterSave.Enabled;

            btnListNew.Enabled = btnUserList.Enabled && listInfoPanel.Visible;
            btnListSort.Enabled = btnListNew.Enabled;
            
            btnViewStyle.Enabled = btnFilter.Enabled || btnUserList.Enabled;
        }

        /// <summary>
        /// Turns off every button that EnablePanelButtons sets except btnViewStyle, which keeps the
        /// state it was last given.
        /// </summary>
        private void DisablePanelButtons()
        {
            btnRefresh.Enabled = false;
            btnFilter.Enabled = false;
            btnUserList.Enabled = false;
            btnView.Enabled = false;
            btnExport.Enabled = false;
            btnCategoryInfo.Enabled = false;

            btnFilterClear.Enabled = false;
            btnFilterSave.Enabled = false;
            btnFilterLoad.Enabled = false;

            btnListNew.Enabled = false;
            btnListSort.Enabled = false;
        }

        /// <summary>
        /// The menu is cleared first, so repeated calls rebuild it rather than add duplicates. Each
        /// item's Tag holds its ListInfoSortKeys value. Only the name-ascending item starts with
        /// the marker image.
        /// </summary>
        private void MakeSortMenuItems()
        {
            btnListSort.DropDownItems.Clear();

            btnListSort.DropDownItems.Add(new ToolStripMenuItem("По имени (по возрастанию)", Properties.Resources.imgOption_16, OnClickSortMenu)
                                            {
                                                Name = "name_asc",
                                                Tag = ListInfoSortKeys.Name
                                            });
            
            btnListSort.DropDownItems.Add(new ToolStripMenuItem("По имени (по убыванию)", null, OnClickSortMenu)
                                            {
                                                Name = "name_desc",
                                                Tag = ListInfoSortKeys.NameDescending
                                            });
            
            btnListSort.DropDownItems.Add(new ToolStripSeparator());
            
            btnListSort.DropDownItems.Add(new ToolStripMenuItem("По дате использования (по возрастанию)", null, OnClickSortMenu)
                                            {
                                                Name = "last_date_asc",
                                                Tag = ListInfoSortKeys.LastDate
                                            });

            btnListSort.DropDownItems.Add(new ToolStripMenuItem("По дате использования (по убыванию)", null, OnClickSortMenu)
                                            {
                                                Name = "last_date_desc",
                                                Tag = ListInfoSortKeys.LastDateDescending
                                            });

            btnListSort.DropDownItems.Add(new ToolStripSeparator());
            
            btnListSort.DropDownItems.Add(new ToolStripMenuItem("По дате изменения (по возрастанию)", null, OnClickSortMenu)
                                            {
                                                Name = "change_date_asc",
                                                Tag = ListInfoSortKeys.ChangeDate
                                            });
            
            btnListSort.DropDownItems.Add(new ToolStripMenuItem("По дате изменения (по убыванию)", null, OnClickSortMenu)
                                            {
                                                Name = "change_date_desc",
                                                Tag = ListInfoSortKeys.ChangeDateDescending
                                            });
        }

        private void OnClickSortMenu(object sender, EventArgs e)
        {
            // Only ToolStripMenuItem entries are wired to this handler. The Tag check returns
            // early for items without a sort key.
            var item = (ToolStripMenuItem)sender;
            
            if (item.Tag == null)
                return;

            var sortKey = (ListInfoSortKeys)item.Tag;

            // Choosing the current sort key does nothing, so the collection is not re-sorted.
            if (listInfoPanel.SortKey == sortKey)
                return;

            listInfoPanel.SortCollection(sortKey);
            
            // The marker image is cleared on every entry, separators included, and then set on the
            // clicked item. For example, when the current key is Name and "name_desc" is clicked,
            // the list is sorted by NameDescending and the marker moves to that item.
            foreach (ToolStripItem mnu in btnListSort.DropDownItems)
                mnu.Image = null;

            item.Image = Properties.Resources.imgOption_16;
        }

        /// <summary>
        /// Rebuilt from scratch on each call. Here each item has its own icon, not a marker, and
        /// its Tag holds the NavigatorLayout it selects.
        /// </summary>
        private void MakeViewStyleMenuItems()
        {
            btnViewStyle.DropDownItems.Clear();

            btnViewStyle.DropDownItems.Add(new ToolStripMenuItem("Простой вид", Properties.Resources.imgTable_16, OnClickViewStyleMenu)
                                            {
                                                Name = "std",
                                                Tag = NavigatorLayout.Simple
                                            });
            
            btnViewStyle.DropDownItems.Add(new ToolStripMenuItem("Расположить вертикально", Properties.Resources.imgTable_16_1, OnClickViewStyleMenu)
                                            {
                                                Name = "vert",
                                                Tag = NavigatorLayout.Vertical
                                            });
            
            btnViewStyle.DropDownItems.Add(new ToolStripMenuItem("Расположить горизонтально", Properties.Resources.imgTable_16_2, OnClickViewStyleMenu)
                                            {
                                                Name = "hor",
                                                Tag = NavigatorLayout.Horizontal
                                            });
        }

        private void OnClickViewStyleMenu(object sender, EventArgs e)
        {
            var item = (ToolStripMenuItem)sender;

            if (item.Tag == null)
                return;

            // Unlike the sort menu, there is no comparison with the current value: the layout
            // property is assigned on every click.
            ControlLayout = (NavigatorLayout)item.Tag;
        }
        #endregion

        #endregion
    }
}
