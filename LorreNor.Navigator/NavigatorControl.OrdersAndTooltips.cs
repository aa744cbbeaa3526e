/*
 * Runs the navigator's template and data load cycle, along with several smaller UI behaviours.
 * GetLoadTemplatesOrders builds an ordered list of template orders. The completion handlers
 * receive composite orders and read their items by position. They pass the template items to
 * ApplyLoadedTemplates, which sets up conditions, user lists, plans and the headline columns, then
 * send query results to ShowData and failures to ShowDataError and the LoadError event. Saved
 * conditions from JSON or XML files are mapped onto matching columns by ApplyStoredConditions, and
 * the rest places formatted tooltips and refreshes the time since the last update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;
using LorreNor.Templates;
using LorreNor.Templates.Query;
using LorreNor.Templates.Types;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Validation;

namespace LorreNor.Navigator
{
    public partial class NavigatorControl : UserControl
    {
        #region Заказы шаблонов и данных

        /// <summary>
        /// Заказы загрузки шаблонов: шаблон запроса, шаблон представления (заданный или по умолчанию
        /// для запроса, необязательный) и шаблон условий, если он задан.
        /// </summary>
        private List<TemplateEngineOrderItem> GetLoadTemplatesOrders()
        {
            // The position of each order matters: ApplyLoadedTemplates reads the query template at
            // index 0, the presentation at index 1 and condition templates from index 2 on, so the
            // list always has two items and a third only when a condition template address is set.
            var requests = new List<TemplateEngineOrderItem> { new OpenTemplateOrderItem(Settings.QueryTemplateAddress) };
            // With no explicit presentation address, the default presentation for the query is
            // requested instead, and that order is marked as not required.
            if (Settings.PresentationTemplateAddress != null)
                requests.Add(new OpenTemplateOrderItem(Settings.PresentationTemplateAddress));
            else
                requests.Add(new NavigatorGetDefaultPresentationTemplateOrderItem(Settings.QueryTemplateAddress) { Required = false });
            if (Settings.ConditionTemplateAddress != null)
                requests.Add(new OpenTemplateOrderItem(Settings.ConditionTemplateAddress));
            return requests;
        }

        /// <summary>
        /// Completion handler for a templates-only load. No data comes with this order, so the
        /// whole item list goes to ApplyLoadedTemplates unchanged.
        /// </summary>
        private void OnLoadTemplatesOrderExecuted(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult)
        {
            gridData.Cursor = Cursors.Default;
            // When applying fails, ApplyLoadedTemplates has already shown the error caption,
            // enabled the buttons and raised LoadError, so only an early return is left here.
            if (!ApplyLoadedTemplates(order.Orders, serviceProvider, validationResult))
                return;
            EnablePanelButtons();
            if (TemplatesLoaded != null)
                TemplatesLoaded(this, EventArgs.Empty);
        }

        /// <summary>
        /// The cursors of both grids are reset because the failed load leaves no later step that
        /// would reset them.
        /// </summary>
        private void OnLoadTemplatesOrderError(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult, Exception exception)
        {
            gridData.Cursor = Cursors.Default;
            gridConditions.Cursor = Cursors.Default;
            // The failure text is shown in the conditions grid caption, and the exception is
            // wrapped in LoadTemplatesException before LoadError is raised.
            PopulateGridCaption(gridConditions, "Не удалось загрузить шаблоны: " + exception.Message, Properties.Resources.imgExclamation, Color.DarkSlateGray);
            EnablePanelButtons();
            if (LoadError != null)
                LoadError(this, new LoadErrorEventArgs(new LoadTemplatesException(exception)));
        }

        /// <summary>
        /// Первый элемент заказа - данные с условиями по умолчанию, за ним - шаблоны в порядке
        /// GetLoadTemplatesOrders.
        /// </summary>
        private void OnLoadAndExecuteOrderExecuted(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult)
        {
            // Skipping the data item shifts the template items so that index 0 is the query
            // template again, matching the layout ApplyLoadedTemplates expects.
            if (!ApplyLoadedTemplates(order.Orders.Skip(1).ToList(), serviceProvider, validationResult))
            {
                // On a template failure the data item is ignored, so the data grid gets only its
                // cursor reset and its caption hidden.
                gridData.Cursor = Cursors.Default;
                HideGridCaption(gridData);
                return;
            }
            // Data is shown only after the templates are applied, so PopulateData uses the
            // presentation container that ApplyLoadedTemplates has just set.
            ShowData((ExecuteQueryTemplateOrderItem)order.Orders[0]);
            if (TemplatesLoaded != null)
                TemplatesLoaded(this, EventArgs.Empty);
        }

        /// <summary>
        /// ShowDataError resets the cursors and enables the buttons here; the same exception is
        /// reported both as a template failure in the conditions caption and as a data failure.
        /// </summary>
        private void OnLoadAndExecuteOrderError(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult, Exception exception)
        {
            PopulateGridCaption(gridConditions, "Не удалось загрузить шаблоны: " + exception.Message, Properties.Resources.imgExclamation, Color.DarkSlateGray);
            ShowDataError(exception);
            if (LoadError != null)
                LoadError(this, new LoadErrorEventArgs(new LoadAndExecuteException(exception)));
        }

        /// <summary>
        /// Первый элемент заказа - данные, второй - шаблон представления; без нового шаблона
        /// представления остается прежний.
        /// </summary>
        private void OnExecuteQueryOrderExecuted(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult)
        {
            // A null result keeps the presentation loaded earlier, so a missing presentation item
            // does not clear the current column layout.
            PresentationTemplateContainerType presentation = GetPresentationTemplateFromOrder(order.Orders[1], serviceProvider);
            if (presentation != null)
                presentationTemplateContainer = presentation;
            ShowData((ExecuteQueryTemplateOrderItem)order.Orders[0]);
        }

        /// <summary>
        /// A query run after the templates are loaded reports its failure as LoadDataException,
        /// unlike the two load orders above.
        /// </summary>
        private void OnExecuteQueryOrderError(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult, Exception exception)
        {
            ShowDataError(exception);
            if (LoadError != null)
                LoadError(this, new LoadErrorEventArgs(new LoadDataException(exception)));
        }

        /// <summary>
        /// Применяет загруженные шаблоны (запрос, представление, условия - в порядке GetLoadTemplatesOrders):
        /// условия, списки пользователя, планы, строку заголовка. Ошибки шаблонов условий показываются
        /// в заголовке таблицы условий и передаются в LoadError.
        /// </summary>
        private bool ApplyLoadedTemplates(IList<TemplateEngineOrderItem> templateOrders, IServiceProvider serviceProvider, IValidationResult validationResult)
        {
            gridConditions.Cursor = Cursors.Default;
            // The casts at fixed indexes assume the order layout built by GetLoadTemplatesOrders.
            ITemplateContainerType queryTemplate = ((OpenTemplateOrderItem)templateOrders[0]).TemplateContainer;
            presentationTemplateContainer = GetPresentationTemplateFromOrder(templateOrders[1], serviceProvider);
            // Condition templates whose order did not succeed are dropped here without any report
            // of their own.
            ITemplateContainerType[] conditionsTemplates = templateOrders.Skip(2).OfType<OpenTemplateOrderItem>().Where(o => o.Success).Select(o => o.TemplateContainer).ToArray();

            // The && short-circuits, so with no usable condition template the controller is not
            // called and setup goes on with lists, plans and the headline.
            if (conditionsTemplates.Length > 0 && !conditionsController.TrySetConditions(serviceProvider, Settings.Sites, gridConditions, queryTemplate, conditionsTemplates,
                                                                                        presentationTemplateContainer, null, Settings.QueryParameters, validationResult))
            {
                // The message comes from the validation result that TrySetConditions filled, and
                // it is shown in the caption and also wrapped in an InvalidOperationException for
                // LoadError.
                string message = validationResult.GetResultMessage();
                PopulateGridCaption(gridConditions, "Шаблоны условий содержат ошибки: " + message, Properties.Resources.imgExclamation, Color.DarkSlateGray);
                EnablePanelButtons();
                if (LoadError != null)
                    LoadError(this, new LoadErrorEventArgs(new LoadTemplatesException(new InvalidOperationException(message))));
                return false;
            }

            // The list info is stored in listInfoCollection because ApplyStoredConditions later
            // looks up connected lists in it by name and template address.
            listInfoCollection = conditionsController.GetListInfo(gridConditions);
            NavigatorListTemplateInfo[] listTemplates = conditionsController.GetListTemplates(gridConditions);
            // The user list panel is set up only when the conditions define list templates.
            if (listTemplates != null && listTemplates.Length > 0)
            {
                // Sites take precedence over a communication context name, and the parameterless
                // Initialize is used only when both are empty.
                if (!string.IsNullOrEmpty(Settings.Sites))
                    listInfoPanel.InitializeWithSites(serviceProvider, Settings.Sites);
                else if (!string.IsNullOrEmpty(Settings.CommunicationContextName))
                    listInfoPanel.Initialize(serviceProvider, Settings.CommunicationContextName);
                else
                    listInfoPanel.Initialize(serviceProvider);
                listInfoPanel.PopulateListInfo(listTemplates, listInfoCollection);
                // Only columns with a list template address can be bound to a user list.
                listInfoPanel.BindingColumns.AddRange(navigatorColumns.Where(c => c.ListTemplateAddress != null)
                                                                      .Select(c => new ListBindableColumn(c.Name, c.Description, c.ListTemplateAddress)));
            }
            // PopulatePlans must run after TrySetConditions, because it asks the controller for
            // the plans of the conditions just set.
            PopulatePlans();

            // Заголовок строки: колонки, которые шаблон представления выводит в заголовок.
            columnsInHeadline.Clear();
            // The headline column list is rebuilt from scratch, so headline choices from earlier
            // loads or stored conditions are replaced by the presentation header flags.
            PresentationTemplateType presentation = GetPresentationTemplate();
            if (presentation != null)
                columnsInHeadline.AddRange(presentation.Header.Where(h => h.ShowInHeadline).Select(h => h.Name));

            // The flag is set only after every step above has finished without an early return.
            Settings.TemplatesLoaded = true;
            HideGridCaption(gridConditions);
            FitSplitPanels();
            if (InfoPanelVisible)
                PopulateCategoryInfoPanel();
            return true;
        }

        /// <summary>Показывает строки результата запроса в таблице данных и запускает отсчет времени обновления.</summary>
        private void ShowData(ExecuteQueryTemplateOrderItem query)
        {
            // The grid is bound before PopulateData so that the presentation is applied to rows
            // that are already bound.
            gridData.DataSource = query.Result;
            // When no presentation container has been loaded, an empty container is used so that
            // PopulateData always receives a non-null argument.
            PopulateData(query, presentationTemplateContainer ?? new PresentationTemplateContainerType());
            // The timestamp is recorded before the timer is enabled, so the first tick measures
            // from this refresh.
            lastUpdateTime = DateTime.Now;
            lastUpdateTimer.Enabled = true;
            if (InfoPanelVisible)
            {
                PopulateCategoryInfoPanel();
                SelectCurrentCategoryInfo();
            }
        }

        /// <summary>
        /// Resets the cursors, shows the failure in the data caption and row label, and posts an
        /// error message through the host's service provider.
        /// </summary>
        private void ShowDataError(Exception exception)
        {
            gridData.Cursor = Cursors.Default;
            gridConditions.Cursor = Cursors.Default;
            PopulateGridCaption(gridData, "Не удалось получить данные: " + exception.Message, Properties.Resources.imgExclamation, Color.DarkSlateGray);
            lblRowsCount.Text = "Ошибка при обновлении данных.";
            lblRowsCount.Image = Properties.Resources.imgExclamation;
            lblRowsCount.Visible = true;
            EnablePanelButtons();
            PopulateMessage(Settings.ServiceProvider, "Навигатор", "Произошла ошибка при обновлении данных: " + exception.Message, MessageCategory.Error);
        }

        /// <summary>
        /// Контекст выполнения запроса с условиями таблицы условий. Пока условия не загружены (или
        /// шаблона условий нет), запрос выполняется с условиями по умолчанию шаблона условий.
        /// </summary>
        private bool TryGetCurrentExecutionContext(IValidationResult validationResult, out QueryExecutionContext executionContext)
        {
            // A missing provider, or a templates pack without an entry keyed by the conditions
            // grid name, means the condition grid has not been set up yet.
            if (conditionProvider == null || !conditionProvider.templatesPack.ContainsKey(gridConditions.Name))
            {
                // With no condition template address the context gets an empty address array; this
                // branch always returns true and leaves validationResult untouched.
                string[] conditionAddress = Settings.ConditionTemplateAddress != null ? new[] { Settings.ConditionTemplateAddress.OriginalString } : new string[0];
                executionContext = new QuerySimpleExecutionContext(Settings.QueryTemplateAddress.OriginalString, Settings.Sites, conditionAddress, Settings.QueryParameters, false);
                return true;
            }
            // When query parameters are set, the controller overload that merges them into the
            // grid's conditions is chosen; otherwise the grid's conditions alone are used.
            return Settings.QueryParameters != null
                ? conditionsController.TryGetQueryExecutionContext(Settings.ServiceProvider, gridConditions, Settings.QueryParameters, validationResult, out executionContext)
                : conditionsController.TryGetQueryExecutionContext(Settings.ServiceProvider, gridConditions, validationResult, out executionContext);
        }

        /// <summary>Самый строгий признак доступа среди операторов заданных условий.</summary>
        private OperatorPermission GetConditionsPermission()
        {
            // Starts from Enabled and keeps the larger Permission value by enum order. With no
            // active condition the result is Enabled.
            var permission = OperatorPermission.Enabled;
            // Columns whose operator is NoneOperation carry no condition and are skipped, which
            // matches the filter used in GetConditionsText.
            foreach (var column in navigatorColumns.Where(c => c.WhereOperator != null && c.WhereOperator.Id != OperationInfo.NoneOperation.Id))
            {
                if (column.WhereOperator.Permission > permission)
                    permission = column.WhereOperator.Permission;
            }
            return permission;
        }

        /// <summary>Заданные условия в виде форматированного текста, по строке на условие; пустая строка без условий.</summary>
        private string GetConditionsText()
        {
            // Example: description "Дата", operator caption "Равно" and values a and b give
            // "[<b>Дата</b>] <i>равно</i> 'a', 'b'". The caption is lowercased with the current
            // culture, hidden columns are left out, and the value part is omitted when there are
            // no values.
            return string.Join("<br/>", navigatorColumns
                .Where(c => !c.Hidden && c.WhereOperator != null && c.WhereOperator.Id != OperationInfo.NoneOperation.Id)
                .Select(c => "[<b>" + c.Description + "</b>] <i>" + c.WhereOperator.Caption.ToLower() + "</i>"
                             + (c.Values.Count > 0 ? " '" + string.Join("', '", c.Values) + "'" : string.Empty)));
        }

        #endregion

        #region Планы запроса

        /// <summary>Кнопки планов запроса над таблицей условий; панель видна, когда планов больше одного.</summary>
        private void PopulatePlans()
        {
            // The strip is cleared first, so repeated calls rebuild the buttons instead of adding
            // duplicates.
            tsConditionPlans.Items.Clear();
            SelectPlanInfo[] plans = conditionsController.GetPlans(gridConditions);
            SelectPlanInfo selected = conditionsController.GetSelectedPlan(gridConditions);
            foreach (SelectPlanInfo plan in plans)
            {
                // The button Name holds the plan Name, because OnPlanButtonClick passes
                // button.Name back to TogglePlan. The display name falls back to the plan name
                // when it is null.
                var button = new ToolStripButton(plan.DisplayName ?? plan.Name) { Name = plan.Name, ToolTipText = plan.Description, Checked = plan == selected };
                button.Click += OnPlanButtonClick;
                tsConditionPlans.Items.Add(button);
            }
            // With a single plan the button still exists, but the strip is hidden because there is
            // nothing to choose between.
            tsConditionPlans.Visible = plans.Length > 1;
        }

        private void OnPlanButtonClick(object sender, EventArgs e)
        {
            var button = (ToolStripButton)sender;
            // Clicking the plan that is already checked does nothing, so the plan is not toggled,
            // the presentation is not rebuilt and PlanChanged is not raised.
            if (button.Checked)
                return;
            // The controller switches the plan first, so that PopulatePresentation and PlanChanged
            // both see the new plan.
            conditionsController.TogglePlan(gridConditions, button.Name);
            foreach (var item in tsConditionPlans.Items.OfType<ToolStripButton>())
                item.Checked = item == button;
            PopulatePresentation();
            EnablePanelButtons();
            if (PlanChanged != null)
                PlanChanged(this, new PlanChangedEventArgs(button.Name));
        }

        #endregion

        #region Загрузка условий

        /// <summary>Условия, сохраненные в JSON (так их сохраняет кнопка сохранения условий).</summary>
        private bool LoadConditionsFromJson(string fileName)
        {
            // Any failure while opening, reading or deserializing returns false; a null
            // deserialization result is rejected later by ApplyStoredConditions.
            StoredConditionCollection storedConditions;
            try
            {
                using (var reader = new StreamReader(fileName, System.Text.Encoding.UTF8))
                    storedConditions = (StoredConditionCollection)new Shared.Json.JsonSerializer().Deserialize(reader, typeof(StoredConditionCollection));
            }
            catch (Exception)
            {
                return false;
            }
            return ApplyStoredConditions(storedConditions);
        }

        /// <summary>
        /// Условия, сохраненные в XML: те же StoredConditionCollection и StoredCondition, по элементу на
        /// свойство (значения - элементами внутри Values).
        /// </summary>
        private bool LoadConditionsFromXml(string fileName)
        {
            var storedConditions = new StoredConditionCollection();
            try
            {
                XElement root = XDocument.Load(fileName).Root;
                // A root element with another name counts as an unrecognized file, just like a
                // parse error.
                if (root == null || root.Name.LocalName != "StoredConditionCollection")
                    return false;
                // An explicit string cast on an XElement yields null when the element is absent,
                // so missing properties become null instead of throwing.
                storedConditions.QueryTemplateAddress = (string)root.Element("QueryTemplateAddress");
                foreach (XElement element in root.Elements("Conditions").Elements("StoredCondition"))
                {
                    storedConditions.Conditions.Add(new StoredCondition
                        {
                            PatternName = (string)element.Element("PatternName"),
                            ColumnName = (string)element.Element("ColumnName"),
                            Operator = (string)element.Element("Operator"),
                            Values = element.Elements("Values").Elements().Select(v => v.Value).ToArray(),
                            SortOrder = (string)element.Element("SortOrder"),
                            Function = (string)element.Element("Function"),
                            ListName = (string)element.Element("ListName"),
                            Visible = (bool?)element.Element("Visible") ?? true,
                            ShowInHeadline = (bool?)element.Element("ShowInHeadline") ?? false
                        });
                }
            }
            catch (Exception)
            {
                return false;
            }
            return ApplyStoredConditions(storedConditions);
        }

        /// <summary>
        /// Переносит сохраненные условия в колонки с тем же шаблоном условия и именем; скрытые колонки
        /// и колонки, которых нет в файле, не меняются.
        /// </summary>
        private bool ApplyStoredConditions(StoredConditionCollection storedConditions)
        {
            // With no columns there is nothing to map onto, so the file is reported as not
            // applied.
            if (storedConditions == null || navigatorColumns.Count == 0)
                return false;
            try
            {
                foreach (StoredCondition condition in storedConditions.Conditions)
                {
                    // A condition without a pattern name matches any pattern. If several visible
                    // columns share the name, only the first is updated.
                    NavigatorColumn column = navigatorColumns.FirstOrDefault(c => !c.Hidden && c.Name == condition.ColumnName
                                                                                  && (condition.PatternName == null || c.PatternName == condition.PatternName));
                    if (column == null)
                        continue;
                    column.Values.Clear();
                    column.AddValues(condition.Values ?? new string[0]);
                    column.RefreshValuesString();
                    OperationInfo operation;
                    // An operator name the column does not know leaves its current WhereOperator
                    // in place, while an unknown function name clears Function to null.
                    if (condition.Operator != null && column.Operators.TryGetValue(condition.Operator, out operation))
                        column.WhereOperator = operation;
                    column.Function = condition.Function != null && column.Functions.TryGetValue(condition.Function, out operation) ? operation : null;
                    column.SortOrder = string.IsNullOrEmpty(condition.SortOrder) ? SortOrders.None : condition.SortOrder;
                    // A list is connected only if its name and its template address both match,
                    // and only once list info has been loaded by ApplyLoadedTemplates.
                    column.ConnectedList = string.IsNullOrEmpty(condition.ListName) || listInfoCollection == null ? null
                        : listInfoCollection.FirstOrDefault(l => l.Name == condition.ListName && l.TemplateInfo.TemplateAddress == column.ListTemplateAddress);
                    if (column.ConnectedList != null)
                        listInfoPanel.BindColumnInternal(column.Name, column.ConnectedList, false);
                    else
                        listInfoPanel.UnbindColumnInternal(column.Name, false);
                    column.Visible = condition.Visible;
                    // The headline flag is kept only for columns that have a presentation part.
                    column.ShowInHeadline = condition.ShowInHeadline && column.HasPresentationPart;
                    column.State = UserConditionState.UserModified;
                    // Removing the name before adding it prevents duplicates in columnsInHeadline
                    // and moves a re-enabled column to the end.
                    columnsInHeadline.Remove(column.Name);
                    if (column.ShowInHeadline)
                        columnsInHeadline.Add(column.Name);
                }
            }
            catch (Exception)
            {
                // An exception partway through leaves the columns already handled changed, and
                // returns before the presentation and conditions are refreshed.
                return false;
            }
            PopulatePresentation();
            RefreshConditions();
            return true;
        }

        #endregion

        #region Панель индикаторов, подсказки, время обновления

        private void ShowInfoPanel(bool visible)
        {
            // The button check state, panel and splitter change together. When hiding, the panel
            // contents are left as they are and not repopulated.
            btnCategoryInfo.Checked = visible;
            categoryInfoPanel.Visible = visible;
            splitterCategoryInfo.Visible = visible;
            if (!visible)
                return;
            PopulateCategoryInfoPanel();
            SelectCurrentCategoryInfo();
        }

        /// <summary>Показывает форматированную подсказку у области rect элемента управления.</summary>
        private void ShowToolTip(Control control, Rectangle rect, string caption, string text, object image, ToolTipDisplayStyle displayStyle, TooltipLocations location)
        {
            // An empty text shows nothing, which also hides tooltips for items whose ToolTipText
            // is empty.
            if (control == null || string.IsNullOrEmpty(text))
                return;
            // The tooltip is registered on the control passed in; for toolbar items this is the
            // owning strip, since items themselves are not controls.
            UltraToolTipInfo info = toolTipManager.GetUltraToolTip(control);
            info.ToolTipTitle = caption;
            info.ToolTipTextFormatted = text;
            info.Enabled = DefaultableBoolean.True;
            toolTipManager.DisplayStyle = displayStyle;
            Point point;
            switch (location)
            {
                case TooltipLocations.TopLeft:
                    // The top positions move up by twice the rect height. Example: Top 100 and
                    // Height 20 give y = 60, leaving room above the area for the tooltip.
                    point = new Point(rect.Left, rect.Top - 2 * rect.Height);
                    break;
                case TooltipLocations.TopRight:
                    point = new Point(rect.Right, rect.Top - 2 * rect.Height);
                    break;
                default:
                    point = new Point(rect.Left, rect.Bottom);
                    break;
            }
            toolTipManager.ShowToolTip(control, point);
        }

        /// <summary>Подсказка кнопки панели управления (под ней) или поля строки состояния (над ним).</summary>
        private void ShowItemToolTip(ToolStripItem item, string caption, string text)
        {
            // Item bounds are relative to the owning strip, which is the control the tooltip is
            // shown on. The status strip is at the bottom, so its tooltips open above the field.
            ShowToolTip(item.Owner, item.Bounds, caption, text, item.Image, ToolTipDisplayStyle.Office2007,
                        item.Owner == statusStrip ? TooltipLocations.TopLeft : TooltipLocations.BottomLeft);
        }

        private void btnRefresh_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnRefresh, "Обновить", "Обновить данные в соответствии с заданными условиями.<br/>При первом обновлении загружаются шаблоны.");
        }

        private void btnFilter_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnFilter, "Условия", "Показать редактор условий запроса.");
        }

        private void btnFilterClear_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnFilterClear, "Сбросить", "Очистить заданные условия запроса.<br/>В меню кнопки - вернуть условия по умолчанию.");
        }

        private void btnFilterSave_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnFilterSave, "Сохранить условия", "Сохранить заданные условия запроса в файл.");
        }

        private void btnFilterLoad_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnFilterLoad, "Загрузить условия", "Загрузить сохраненные ранее условия запроса.");
        }

        private void btnUserList_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnUserList, "Списки", "Показать панель управления пользовательскими списками.");
        }

        private void btnListNew_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnListNew, "Создать список", "Создать новый пользовательский список.");
        }

        private void btnListSort_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnListSort, "Упорядочить", "Упорядочить пользовательские списки.");
        }

        private void btnView_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnView, "Просмотр", btnView.ToolTipText);
        }

        private void btnViewStyle_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnViewStyle, "Вид", "Изменить расположение условий и данных.");
        }

        private void btnExport_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnExport, "Экспорт", "Выгрузить данные в файл.");
        }

        private void btnCategoryInfo_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(btnCategoryInfo, "Индикаторы", btnCategoryInfo.ToolTipText);
        }

        private void lblRowsCount_MouseHover(object sender, EventArgs e)
        {
            // Bounded adds a note that the query template limits the number of rows shown.
            ShowItemToolTip(lblRowsCount, "Записи", lblRowsCount.Text + (Bounded ? "<br/>Показаны не все записи: их число ограничено шаблоном запроса." : string.Empty));
        }

        private void lblFilteredRowsCount_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(lblFilteredRowsCount, "Фильтр", "Отфильтровано записей: " + FilteredRowsCount + " из " + RowsCount + ".<br/>Щелкните, чтобы снять фильтр.");
        }

        private void lblSelectedRowsCount_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(lblSelectedRowsCount, "Выбранные записи", "Выбрано записей: " + SelectedRowsCount + ".<br/>Щелкните, чтобы выбрать действие с записями.");
        }

        private void lblVisibleRowsCount_MouseHover(object sender, EventArgs e)
        {
            ShowItemToolTip(lblVisibleRowsCount, "Скрытые записи", "Показано записей: " + lblVisibleRowsCount.Text + " из " + RowsCount + ".<br/>Щелкните, чтобы показать скрытые записи.");
        }

        private void lblLastUpdate_MouseHover(object sender, EventArgs e)
        {
            // The text uses the general date and time format of the current culture, followed by
            // lastUpdateConditionsText.
            ShowItemToolTip(lblLastUpdate, "Последнее обновление", "Данные обновлены " + lastUpdateTime.ToString("G") + ".<br/>" + lastUpdateConditionsText);
        }

        private void toolStripItem_MouseLeave(object sender, EventArgs e)
        {
            // The owner is used because the tooltip was registered on the owning strip in
            // ShowItemToolTip; a sender that is not a ToolStripItem gives null, and then only the
            // shown tooltip is hidden.
            HideToolTip((sender as ToolStripItem)?.Owner);
        }

        private void control_MouseLeave(object sender, EventArgs e)
        {
            HideToolTip(sender as Control);
        }

        /// <summary>Скрывает подсказку; до следующего наведения она не показывается сама.</summary>
        private void HideToolTip(Control control)
        {
            toolTipManager.HideToolTip();
            if (control != null)
                toolTipManager.GetUltraToolTip(control).Enabled = DefaultableBoolean.False;
        }

        private void lastUpdateTimer_Tick(object sender, EventArgs e)
        {
            // The cast truncates the minutes. Example: 90 seconds gives 1.5 minutes, which becomes
            // 1, while 59 seconds gives 0 and the "less than a minute" text.
            int minutes = (int)(DateTime.Now - lastUpdateTime).TotalMinutes;
            lblLastUpdate.Text = minutes < 1 ? "Последнее обновление менее минуты назад" : "Последнее обновление " + minutes + " мин. назад";
        }

        #endregion
    }
}
