/*
 * Edits query conditions in an UltraGrid, one row per NavigatorColumn built from a query template,
 * its condition templates and an optional presentation template. TrySetConditions turns the
 * templates into select plans, stores the template pack by grid name and the per-grid state by
 * grid instance, builds the list templates, hooks three grid events and shows the first plan;
 * Reset undoes all of this. The grid handlers change the column behind the edited row, mark it
 * user-modified and raise ConditionPropertyChanged for Visible, ShowInHeadline and ListName.
 * TryGetQueryExecutionContext validates the selected plan's columns and packs them into a
 * QueryExecutionContext.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using LorreNor.Shared;
using LorreNor.Templates;
using LorreNor.Templates.Navigator;
using LorreNor.Templates.Query;
using LorreNor.Templates.Types;
using LorreNor.Validation;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Редактор условий запроса в таблице UltraGrid: строка таблицы - колонка запроса (NavigatorColumn),
    /// построенная по шаблону условия из шаблонов запроса, условий и представления. В строке задаются
    /// оператор, значения, групповая функция, порядок сортировки, видимость колонки данных, вывод в
    /// заголовок и пользовательский список. Из заданных условий строится контекст выполнения запроса.
    /// Шаблоны хранятся по имени таблицы условий (templatesPack), колонки - по планам запроса.
    /// </summary>
    internal sealed class UltraGridConditionsEditorProvider : IConditionsEditorProvider
    {
        /// <summary>
        /// Шаблоны, по которым построены условия одной таблицы.
        /// </summary>
        internal sealed class TemplatesPack
        {
            public TemplatesPack(ITemplateContainerType queryTemplate, ITemplateContainerType[] conditionsTemplates, ITemplateContainerType presentationTemplate)
            {
                QueryTemplate = queryTemplate;
                // A null array becomes an empty one, so TryBuildPlans and
                // TryGetQueryExecutionContext can loop over it without a check.
                ConditionsTemplates = conditionsTemplates ?? new ITemplateContainerType[0];
                PresentationTemplate = presentationTemplate;
            }

            public ITemplateContainerType QueryTemplate { get; }

            public ITemplateContainerType[] ConditionsTemplates { get; }

            public ITemplateContainerType PresentationTemplate { get; }
        }

        /// <summary>
        /// Состояние таблицы условий: параметры загрузки шаблонов, планы и списки.
        /// </summary>
        private sealed class GridState
        {
            /// <summary>
            /// Kept for ResetConditions and for reference loading, which get no provider of their
            /// own.
            /// </summary>
            public IServiceProvider ServiceProvider;
            /// <summary>
            /// Sites used for references whose presentation entry names none.
            /// </summary>
            public string Sites;
            /// <summary>
            /// User lists passed in; when null, BuildLists builds no list entries.
            /// </summary>
            public NavigatorListInstance[] ListInstances;
            /// <summary>
            /// Values by condition pattern name, applied to matching columns after the plans are
            /// built.
            /// </summary>
            public IDataContext DefaultValues;
            public List<SelectPlanInfo> Plans = new List<SelectPlanInfo>();
            /// <summary>
            /// Plan shown in the grid; its columns are what TryGetQueryExecutionContext turns into
            /// conditions.
            /// </summary>
            public SelectPlanInfo SelectedPlan;
            public NavigatorListTemplateInfo[] ListTemplates = new NavigatorListTemplateInfo[0];
            public NavigatorListInfoCollection ListInfo = new NavigatorListInfoCollection();
            /// <summary>
            /// Editor shared by all reference rows of the grid, created on first use and disposed
            /// in Reset together with ReferenceList.
            /// </summary>
            public UltraTextEditor ReferenceEditor;
            public NavigatorDropDownListControl ReferenceList;
        }

        /// <summary>Колонки таблицы условий, которые видит пользователь, с заголовками.</summary>
        private static readonly string[][] ShownColumns =
            {
                new[] { "Description", "Колонка" },
                new[] { "WhereOperatorName", "Условие" },
                new[] { "ValueString", "Значение" },
                new[] { "Function", "Функция" },
                new[] { "SortOrder", "Сортировка" },
                new[] { "Visible", "Показывать" },
                new[] { "ShowInHeadline", "В заголовке" },
                new[] { "ListName", "Список" }
            };

        /// <summary>Шаблоны таблиц условий по имени таблицы.</summary>
        internal readonly Dictionary<string, TemplatesPack> templatesPack = new Dictionary<string, TemplatesPack>();

        /// <summary>
        /// States are keyed by grid instance, while templatesPack is keyed by grid Name; Reset
        /// removes the entry from both.
        /// </summary>
        private readonly Dictionary<UltraGrid, GridState> grids = new Dictionary<UltraGrid, GridState>();

        /// <summary>
        /// Возникает при изменении пользователем свойств "Visible", "ShowInHeadline" и "ListName" колонок;
        /// значения - по именам колонок.
        /// </summary>
        public event ConditionPropertyChangedEventHandler ConditionPropertyChanged;

        public IValidationResult CreateValidationResult(IServiceProvider serviceProvider)
        {
            // A fresh result built with true; errors are added to it later through scopes.
            return new ValidationResult(true);
        }

        public bool TrySetConditions(IServiceProvider serviceProvider, string defaultSites, Control control, ITemplateContainerType queryTemplate,
            ITemplateContainerType[] conditionsTemplates, ITemplateContainerType presentationTemplate, IValidationResult validationResult)
        {
            // Shorthand without user lists or default values.
            return TrySetConditions(serviceProvider, defaultSites, control, queryTemplate, conditionsTemplates, presentationTemplate, null, null, validationResult);
        }

        public bool TrySetConditions(IServiceProvider serviceProvider, string defaultSites, Control control, ITemplateContainerType queryTemplate,
            ITemplateContainerType[] conditionsTemplates, ITemplateContainerType presentationTemplate, NavigatorListInstance[] listInstances,
            IDataContext defaultValues, IValidationResult validationResult)
        {
            // The cast throws when the control is not an UltraGrid.
            var grid = (UltraGrid)control;
            // Detaches the handlers and drops any earlier state of this grid, so a repeated call
            // does not subscribe twice.
            Reset(grid);
            var state = new GridState { ServiceProvider = serviceProvider, Sites = defaultSites, ListInstances = listInstances, DefaultValues = defaultValues };
            var pack = new TemplatesPack(queryTemplate, conditionsTemplates, presentationTemplate);
            // On failure nothing is stored and the grid stays detached; the errors are in
            // validationResult.
            if (!TryBuildPlans(pack, state, validationResult))
                return false;

            // The pack and the state are stored only after the plans have been built.
            templatesPack[grid.Name] = pack;
            grids[grid] = state;
            // Lists come before ShowPlan because ConfigureColumns and InitializeRow read
            // ListTemplates and ListInfo.
            BuildLists(state);
            grid.CellListSelect += OnCellListSelect;
            grid.AfterCellUpdate += OnAfterCellUpdate;
            grid.CellChange += OnCellChange;
            // Plans[0] exists here: TryBuildPlans already read it as the selected plan.
            ShowPlan(grid, state, state.Plans[0]);
            return true;
        }

        public void ResetConditions(Control control)
        {
            var grid = control as UltraGrid;
            GridState state;
            if (grid == null || !grids.TryGetValue(grid, out state))
                return;
            // Колонки строятся по шаблонам заново, выбранный план остается.
            string planName = state.SelectedPlan.Name;
            var validationResult = CreateValidationResult(state.ServiceProvider);
            // Build errors go into a local result that no caller sees; on failure the method
            // returns and the grid keeps the rows it shows.
            if (!TryBuildPlans(templatesPack[grid.Name], state, validationResult))
                return;
            // Falls back to the first plan when the rebuilt templates have no plan with the old
            // name.
            ShowPlan(grid, state, state.Plans.FirstOrDefault(p => p.Name == planName) ?? state.Plans[0]);
        }

        public bool TryGetQueryExecutionContext(IServiceProvider serviceProvider, Control control, IValidationResult validationResult, out QueryExecutionContext queryExecutionContext)
        {
            return TryGetQueryExecutionContext(serviceProvider, control, null, validationResult, out queryExecutionContext);
        }

        public bool TryGetQueryExecutionContext(IServiceProvider serviceProvider, Control control, IDataContext parameters, IValidationResult validationResult, out QueryExecutionContext queryExecutionContext)
        {
            // queryExecutionContext stays null on every false return.
            queryExecutionContext = null;
            var grid = control as UltraGrid;
            GridState state;
            if (grid == null || !grids.TryGetValue(grid, out state))
            {
                using (IValidationScope scope = validationResult.Create(null, "Условия запроса", control))
                    scope.AddErrorMessage("Шаблоны условий запроса не загружены.");
                return false;
            }
            // Commits the row being edited, so text still in a cell reaches its column before
            // validation.
            grid.PerformAction(UltraGridAction.CommitRow);

            List<NavigatorColumn> columns = state.SelectedPlan.Columns.Values.ToList();
            using (IValidationScope scope = validationResult.Create(null, "Условия запроса", grid))
            {
                // Each column failing ValidateValues gets a child scope named by its description,
                // holding its messages; the scope's IsValid then decides whether to go on.
                foreach (var column in columns.Where(c => !c.ValidateValues()))
                {
                    IValidationScope columnScope = scope.CreateChild("Колонка [" + column.Description + "]", column);
                    foreach (string message in column.ValidationMessages)
                        columnScope.AddErrorMessage(message);
                }
                if (!scope.IsValid)
                    return false;
            }

            // Every column of the selected plan becomes a pattern, hidden ones and ones without an
            // operator included; a null operator or function gives a null id.
            var conditions = new QueryConditionTemplateType { Name = state.SelectedPlan.Name, Description = state.SelectedPlan.DisplayName };
            foreach (var column in columns)
            {
                var pattern = new QueryConditionTemplatePattern
                    {
                        Name = column.PatternName,
                        Column = column.Name,
                        WhereOperator = column.WhereOperator?.Id,
                        GroupFunction = column.Function?.Id,
                        SortOrder = column.SortOrder
                    };
                pattern.Value.AddRange(column.Values);
                conditions.Pattern.Add(pattern);
            }

            TemplatesPack pack = templatesPack[grid.Name];
            // The condition templates' addresses go along with the query template's; parameters is
            // null when the short overload was used.
            queryExecutionContext = new QueryExecutionContext(pack.QueryTemplate.Address, pack.ConditionsTemplates.Select(t => t.Address).ToArray(), parameters)
                {
                    Conditions = conditions
                };
            return true;
        }

        public void Reset(Control control)
        {
            var grid = control as UltraGrid;
            GridState state;
            // Does nothing for a grid that was never set up or was already reset.
            if (grid == null || !grids.TryGetValue(grid, out state))
                return;
            grid.CellListSelect -= OnCellListSelect;
            grid.AfterCellUpdate -= OnAfterCellUpdate;
            grid.CellChange -= OnCellChange;
            // The reference editor and list are created lazily, so either may still be null.
            state.ReferenceEditor?.Dispose();
            state.ReferenceList?.Dispose();
            grids.Remove(grid);
            templatesPack.Remove(grid.Name);
        }

        public NavigatorListTemplateInfo[] GetListTemplates(Control control)
        {
            GridState state;
            var grid = control as UltraGrid;
            // Unknown grids get an empty array rather than null; the same holds for the list info
            // and plans below.
            return grid != null && grids.TryGetValue(grid, out state) ? state.ListTemplates : new NavigatorListTemplateInfo[0];
        }

        public NavigatorListInfoCollection GetListInfo(Control control)
        {
            GridState state;
            var grid = control as UltraGrid;
            return grid != null && grids.TryGetValue(grid, out state) ? state.ListInfo : new NavigatorListInfoCollection();
        }

        public SelectPlanInfo[] GetPlans(Control control)
        {
            GridState state;
            var grid = control as UltraGrid;
            // ToArray returns a copy, so callers cannot add or remove the state's plans.
            return grid != null && grids.TryGetValue(grid, out state) ? state.Plans.ToArray() : new SelectPlanInfo[0];
        }

        public SelectPlanInfo GetSelectedPlan(Control control)
        {
            GridState state;
            var grid = control as UltraGrid;
            // Null for a grid that has not been set up.
            return grid != null && grids.TryGetValue(grid, out state) ? state.SelectedPlan : null;
        }

        public void TogglePlan(Control control, string planName)
        {
            GridState state;
            var grid = control as UltraGrid;
            if (grid == null || !grids.TryGetValue(grid, out state))
                return;
            SelectPlanInfo plan = state.Plans.FirstOrDefault(p => p.Name == planName);
            // Unknown plan names and the plan already shown are ignored, so the grid is not
            // rebound for nothing.
            if (plan != null && plan != state.SelectedPlan)
                ShowPlan(grid, state, plan);
        }

        public void UpdateView(Control control)
        {
            UpdateView(control, null);
        }

        /// <summary>Обновляет строки таблицы условий (все или одного шаблона условия).</summary>
        public void UpdateView(Control control, string patternName)
        {
            var grid = control as UltraGrid;
            // Rows are refreshed only for grids this provider has set up.
            if (grid == null || !grids.ContainsKey(grid))
                return;
            foreach (UltraGridRow row in grid.Rows)
            {
                // Each row's ListObject is the NavigatorColumn that ShowPlan bound.
                var column = (NavigatorColumn)row.ListObject;
                // A null patternName refreshes every row; otherwise only rows whose column came
                // from that pattern.
                if (patternName != null && column.PatternName != patternName)
                    continue;
                InitializeRow(grid, row, column);
                foreach (UltraGridCell cell in row.Cells)
                    cell.Refresh();
            }
        }

        /// <summary>
        /// Задает список операторов ячейки условия строки и доступность ячейки значений по оператору
        /// колонки, после чего показывает их.
        /// </summary>
        public void InitializeWhereCell(UltraGridRow row, NavigatorColumn column)
        {
            UltraGridCell whereCell = row.Cells["WhereOperatorName"];
            // Each row gets its own value list, since each column has its own operators.
            var operators = new ValueList();
            foreach (OperationInfo operation in column.Operators.Values)
                operators.ValueListItems.Add(operation, operation.Caption);
            whereCell.ValueList = operators;
            // With one operator or none there is nothing to choose, so the cell is read-only.
            whereCell.Activation = column.Operators.Count > 1 ? Activation.AllowEdit : Activation.NoEdit;

            UltraGridCell valueCell = row.Cells["ValueString"];
            // Values are editable only with an operator that takes arguments; MaxOccursArguments
            // -1 (unbounded) counts as taking them.
            bool takesValues = column.WhereOperator != null && column.WhereOperator.MaxOccursArguments != 0;
            valueCell.Activation = takesValues ? Activation.AllowEdit : Activation.NoEdit;
            whereCell.Refresh();
            valueCell.Refresh();
        }

        /// <summary>
        /// Строит колонки условий каждого плана. Шаблон условия, общий для планов (Shared), дает одну
        /// колонку на все планы, остальные - копию на каждый план.
        /// </summary>
        private static bool TryBuildPlans(TemplatesPack pack, GridState state, IValidationResult validationResult)
        {
            // Rebuilds from scratch; SelectedPlan stays null until the very end.
            state.Plans.Clear();
            state.SelectedPlan = null;
            // Each container gives its current template, or its first template of the matching
            // kind when the current one is of another type.
            QueryTemplateType query = CurrentOf(pack.QueryTemplate as QueryTemplateContainerType);
            PresentationTemplateType presentation = pack.PresentationTemplate == null ? null
                : pack.PresentationTemplate.CurrentTemplate as PresentationTemplateType ?? (pack.PresentationTemplate as PresentationTemplateContainerType)?.PresentationTemplate.FirstOrDefault();

            using (IValidationScope scope = validationResult.Create(null, "Шаблоны условий запроса", pack))
            {
                if (query == null)
                {
                    // Without a query template no column can be resolved, so this returns at once;
                    // all other problems below are collected and checked together.
                    scope.AddErrorMessage("Шаблон [" + pack.QueryTemplate?.Address + "] не является шаблоном запроса.");
                    return false;
                }
                foreach (ITemplateContainerType container in pack.ConditionsTemplates)
                {
                    var conditionsContainer = container as QueryConditionTemplateContainerType;
                    QueryConditionTemplateType conditions = conditionsContainer == null ? null
                        : conditionsContainer.CurrentTemplate as QueryConditionTemplateType ?? conditionsContainer.QueryConditionTemplate.FirstOrDefault();
                    if (conditions == null)
                    {
                        // A container that is not a condition template is skipped after the error;
                        // the rest still build, and the IsValid check below decides the result.
                        scope.AddErrorMessage("Шаблон [" + container?.Address + "] не является шаблоном условий.");
                        continue;
                    }

                    // Prototypes are kept per condition template and keyed by pattern name; a
                    // pattern whose column or data type cannot be resolved gets none and is left
                    // out of every plan.
                    var prototypes = new Dictionary<string, NavigatorColumn>();
                    foreach (QueryConditionTemplatePattern pattern in conditions.Pattern)
                    {
                        QueryTemplateColumnType queryColumn = query.Column.FirstOrDefault(c => c.Name == pattern.Column);
                        TemplateTypeInfo typeInfo;
                        if (queryColumn == null)
                            scope.AddErrorMessage("Условие [" + pattern.Name + "]: колонки [" + pattern.Column + "] нет в шаблоне запроса.");
                        else if (!TemplateTypeInfo.TryFromName(queryColumn.Type, out typeInfo))
                            scope.AddErrorMessage("Условие [" + pattern.Name + "]: неизвестный тип данных [" + queryColumn.Type + "].");
                        else
                            prototypes[pattern.Name] = CreateColumn(pattern, queryColumn, typeInfo, container.Address, presentation, state.Sites);
                    }

                    // A template with no plans acts as one plan named after the template, or
                    // "default", and GetPlanPatterns is then called with null instead of that
                    // made-up plan.
                    IEnumerable<QueryConditionTemplatePlanType> plans = conditions.Plan.Count > 0
                        ? conditions.Plan
                        : new[] { new QueryConditionTemplatePlanType { Name = conditions.Name ?? "default", DisplayName = conditions.Description } };
                    foreach (QueryConditionTemplatePlanType planType in plans)
                    {
                        var plan = new SelectPlanInfo(planType.Name, planType.ExtendMode) { DisplayName = planType.DisplayName, Description = planType.Description };
                        foreach (QueryConditionTemplatePattern pattern in conditions.GetPlanPatterns(conditions.Plan.Count > 0 ? planType : null))
                        {
                            NavigatorColumn prototype;
                            if (prototypes.TryGetValue(pattern.Name, out prototype))
                                plan.Columns[pattern.Name] = pattern.ShareMode == QueryConditionTemplatePatternShareMode.Shared ? prototype : Copy(prototype);
                        }
                        // Plans of all condition templates go into one list, in template order.
                        state.Plans.Add(plan);
                    }
                }
                if (state.Plans.Count == 0)
                    scope.AddErrorMessage("Не задан шаблон условий запроса.");
                if (!scope.IsValid)
                    return false;
            }

            // Значения по умолчанию задают значения условий по имени шаблона условия.
            if (state.DefaultValues != null)
            {
                // Items with a null value are skipped; each other value replaces the values of
                // every column, in every plan, whose pattern name equals the item name.
                foreach (IDataContextItem item in state.DefaultValues.Where(i => i.ItemValue != null))
                {
                    // Distinct keeps a shared column, which sits in several plans, from being set
                    // more than once.
                    foreach (NavigatorColumn column in state.Plans.SelectMany(p => p.Columns.Values).Where(c => c.PatternName == item.Name).Distinct())
                    {
                        column.Values.Clear();
                        column.AddValue(Convert.ToString(item.ItemValue));
                        column.RefreshValuesString();
                        // A single default value may need an operator that takes one when the
                        // current operator takes none.
                        SelectOperatorForValues(column);
                    }
                }
            }
            // The first plan is selected; TogglePlan and ResetConditions change it later through
            // ShowPlan.
            state.SelectedPlan = state.Plans[0];
            return true;
        }

        private static QueryTemplateType CurrentOf(QueryTemplateContainerType container)
        {
            // Null when the container is not a query template container.
            return container == null ? null : container.CurrentTemplate as QueryTemplateType ?? container.QueryTemplate.FirstOrDefault();
        }

        /// <summary>
        /// Колонка условия по шаблону: операторы, функции, начальные условия, часть представления
        /// (видимость, вывод в заголовок, формат, индикаторы) и ссылка на справочник.
        /// </summary>
        private static NavigatorColumn CreateColumn(QueryConditionTemplatePattern pattern, QueryTemplateColumnType queryColumn, TemplateTypeInfo typeInfo,
            string templateAddress, PresentationTemplateType presentation, string defaultSites)
        {
            // Description falls back from the pattern's description to the query column's caption
            // and then to its name.
            var column = new NavigatorColumn(queryColumn.Name, typeInfo)
                {
                    PatternName = pattern.Name,
                    TemplateAddress = string.IsNullOrEmpty(templateAddress) ? null : new Uri(templateAddress, UriKind.RelativeOrAbsolute),
                    UfName = pattern.UfName,
                    Description = pattern.Description ?? queryColumn.Caption ?? queryColumn.Name,
                    Hidden = pattern.Hidden,
                    ShareMode = pattern.ShareMode,
                    ListTemplateAddress = string.IsNullOrEmpty(pattern.ListTemplateAddress) ? null : new Uri(pattern.ListTemplateAddress, UriKind.RelativeOrAbsolute)
                };
            // Operators and functions are keyed by id; with a duplicate id the later entry wins.
            foreach (QueryConditionTemplateOperationType operation in pattern.Operator)
                column.Operators[operation.Id] = ToOperationInfo(operation);
            foreach (QueryConditionTemplateOperationType function in pattern.Function)
                column.Functions[function.Id] = ToOperationInfo(function);

            // A presentation header with the column's name gives the column its data grid
            // position, headline flag, appearances and format.
            int headerIndex = presentation == null ? -1 : presentation.Header.FindIndex(h => h.Name == column.Name);
            column.HasPresentationPart = headerIndex >= 0;
            // Без шаблона представления таблица данных показывает все колонки.
            column.Visible = presentation == null || headerIndex >= 0;
            // Position is -1 when the column has no header.
            column.Position = headerIndex;
            if (headerIndex >= 0)
            {
                HeaderType header = presentation.Header[headerIndex];
                column.ShowInHeadline = header.ShowInHeadline;
                column.Appearances.AddRange(header.Appearance);
                column.ValuePresentationFormat = header.Format;
            }
            // Only the first reference whose data column matches is used; without its own sites it
            // takes the default sites.
            ReferenceType reference = presentation?.Reference.FirstOrDefault(r => r.DataColumn == column.Name);
            if (reference != null)
            {
                column.PresentationReferenceName = reference.Name;
                column.ReferenceAddress = new Uri(reference.ReferenceAddress, UriKind.RelativeOrAbsolute);
                column.ReferenceColumn = reference.ReferenceColumn;
                column.ReferenceSites = string.IsNullOrEmpty(reference.Sites) ? defaultSites : reference.Sites;
            }

            column.ClearWhere();
            OperationInfo whereOperator;
            // An initial operator id that is not among the pattern's operators is ignored.
            if (!string.IsNullOrEmpty(pattern.WhereOperator) && column.Operators.TryGetValue(pattern.WhereOperator, out whereOperator))
                column.WhereOperator = whereOperator;
            column.AddValues(pattern.Value);
            column.RefreshValuesString();
            // An empty sort order becomes SortOrders.None.
            column.SortOrder = string.IsNullOrEmpty(pattern.SortOrder) ? SortOrders.None : pattern.SortOrder;
            OperationInfo groupFunction;
            if (!string.IsNullOrEmpty(pattern.GroupFunction) && column.Functions.TryGetValue(pattern.GroupFunction, out groupFunction))
                column.Function = groupFunction;
            // Columns start in DefaultState; the grid handlers switch them to UserModified.
            column.State = UserConditionState.DefaultState;
            return column;
        }

        /// <summary>Копия колонки для плана; свойства, которых конструктор копии не переносит, задаются здесь.</summary>
        private static NavigatorColumn Copy(NavigatorColumn prototype)
        {
            var column = new NavigatorColumn(prototype)
                {
                    Hidden = prototype.Hidden,
                    ShareMode = prototype.ShareMode,
                    PresentationReferenceName = prototype.PresentationReferenceName,
                    ReferenceAddress = prototype.ReferenceAddress,
                    ReferenceColumn = prototype.ReferenceColumn,
                    ReferenceSites = prototype.ReferenceSites
                };
            // Functions are added entry by entry to the copy's own dictionary, and the chosen
            // function is the same OperationInfo object as the prototype's.
            foreach (var item in prototype.Functions)
                column.Functions.Add(item.Key, item.Value);
            column.Function = prototype.Function;
            return column;
        }

        private static OperationInfo ToOperationInfo(QueryConditionTemplateOperationType operation)
        {
            // An empty pattern becomes ".*" in OperationInfo, so such an operation accepts any
            // argument text; the template's permission is carried over.
            return new OperationInfo(operation.Id, operation.Caption, operation.Image, operation.MinOccurs, operation.MaxOccurs, operation.Pattern)
                {
                    Permission = operation.Permission
                };
        }

        /// <summary>
        /// Для колонки со значениями, но без оператора, принимающего значения, выбирает первый оператор,
        /// принимающий столько значений.
        /// </summary>
        private static void SelectOperatorForValues(NavigatorColumn column)
        {
            int count = column.Values.Count;
            // Nothing changes with no values, or when the current operator already takes values,
            // even if it takes fewer than there are.
            if (count == 0 || column.WhereOperator != null && column.WhereOperator.MaxOccursArguments != 0)
                return;
            // Takes the first operator in Operators.Values whose range fits the count. For
            // example, with 3 values, an operator taking 1..1 fails because 1 < 3, and one taking
            // 1..-1 is chosen; when none fits, the operator is left as it was.
            OperationInfo operation = column.Operators.Values.FirstOrDefault(o => o.MinOccursArguments <= count && o.MaxOccursArguments != 0 && (o.MaxOccursArguments == -1 || o.MaxOccursArguments >= count));
            if (operation != null)
                column.WhereOperator = operation;
        }

        /// <summary>Шаблоны пользовательских списков колонок и списки пользователя по ним.</summary>
        private static void BuildLists(GridState state)
        {
            // Columns of all plans are scanned, so a list template used only in a plan that is not
            // shown still counts.
            var columns = state.Plans.SelectMany(p => p.Columns.Values).Where(c => c.ListTemplateAddress != null).ToList();
            // One list template per distinct list address; the first column with that address
            // names it, its UfName taking precedence over its Description.
            state.ListTemplates = columns.GroupBy(c => c.ListTemplateAddress)
                                         .Select(g => new NavigatorListTemplateInfo(g.Key, g.First().UfName ?? g.First().Description, g.First().Description))
                                         .ToArray();
            state.ListInfo = new NavigatorListInfoCollection();
            if (state.ListInstances == null)
                return;
            // Every user list is paired with every list template, so 2 templates and 3 lists give
            // 6 entries; InitializeRow offers each row only the entries of its own column's
            // template.
            foreach (NavigatorListTemplateInfo template in state.ListTemplates)
            {
                foreach (NavigatorListInstance instance in state.ListInstances)
                {
                    state.ListInfo.Add(new NavigatorListInfo(template, instance.Name, instance.Owner)
                        {
                            ListId = instance.ListId,
                            Count = instance.Count,
                            CreationDate = instance.CreationDate,
                            ChangeDate = instance.ChangeDate,
                            LastAccessTime = instance.LastAccessTime
                        });
                }
            }
        }

        private void ShowPlan(UltraGrid grid, GridState state, SelectPlanInfo plan)
        {
            state.SelectedPlan = plan;
            // Binds a new list of the plan's columns, so each row's ListObject is a
            // NavigatorColumn of this plan.
            grid.DataSource = plan.Columns.Values.ToList();
            ConfigureColumns(grid, state);
            foreach (UltraGridRow row in grid.Rows)
                InitializeRow(grid, row, (NavigatorColumn)row.ListObject);
            grid.Rows.Refresh(RefreshRow.RefreshDisplay);
            // Fits the operator column to the captions in the visible rows.
            grid.DisplayLayout.Bands[0].Columns["WhereOperatorName"].PerformAutoResize(PerformAutoSizeType.VisibleRows, true);
        }

        /// <summary>Показывает колонки редактора условий и задает их вид; прочие свойства колонок скрыты.</summary>
        private static void ConfigureColumns(UltraGrid grid, GridState state)
        {
            UltraGridLayout layout = grid.DisplayLayout;
            layout.Override.RowSelectors = DefaultableBoolean.False;
            layout.Override.AllowUpdate = DefaultableBoolean.True;
            layout.Override.CellClickAction = CellClickAction.Edit;
            layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            UltraGridBand band = layout.Bands[0];
            List<NavigatorColumn> columns = state.SelectedPlan.Columns.Values.ToList();
            foreach (UltraGridColumn column in band.Columns)
            {
                // The position in ShownColumns gives both the caption and the visible position;
                // grid columns not listed there, such as other column properties, are hidden.
                int index = Array.FindIndex(ShownColumns, c => c[0] == column.Key);
                column.Hidden = index < 0;
                if (index < 0)
                    continue;
                column.Header.Caption = ShownColumns[index][1];
                column.Header.VisiblePosition = index;
                // Only Description is read-only for the whole column; InitializeRow makes other
                // cells read-only per row.
                column.CellActivation = column.Key == "Description" ? Activation.NoEdit : Activation.AllowEdit;
            }
            band.Columns["Description"].Width = 180;
            band.Columns["ValueString"].Width = 200;
            band.Columns["Visible"].Style = ColumnStyle.CheckBox;
            band.Columns["ShowInHeadline"].Style = ColumnStyle.CheckBox;
            // Function is hidden when no column of the selected plan has functions, and ListName
            // when there are no list templates.
            band.Columns["Function"].Hidden = !columns.Any(c => c.Functions.Count > 0);
            band.Columns["ListName"].Hidden = state.ListTemplates.Length == 0;

            var sortOrders = new ValueList();
            foreach (SortOrderDescription sortOrder in new[] { SortOrderDescription.None, SortOrderDescription.Asc, SortOrderDescription.Desc })
                sortOrders.ValueListItems.Add(sortOrder.Name, sortOrder.Caption).Appearance = new Infragistics.Win.Appearance { Image = sortOrder.Image };
            band.Columns["SortOrder"].ValueList = sortOrders;
        }

        /// <summary>Списки и доступность ячеек строки по ее колонке условия.</summary>
        private void InitializeRow(UltraGrid grid, UltraGridRow row, NavigatorColumn column)
        {
            // Throws for a grid that has not been set up, since grids is indexed directly.
            GridState state = grids[grid];
            row.Hidden = column.Hidden;
            InitializeWhereCell(row, column);

            var functions = new ValueList();
            // A null entry captioned like NoneOperation comes first, standing for no function.
            functions.ValueListItems.Add(null, OperationInfo.NoneOperation.Caption);
            foreach (OperationInfo function in column.Functions.Values)
                functions.ValueListItems.Add(function, function.Caption);
            row.Cells["Function"].ValueList = functions;
            row.Cells["Function"].Activation = column.Functions.Count > 0 ? Activation.AllowEdit : Activation.NoEdit;

            var lists = new ValueList();
            // The empty-string entry stands for no list; OnCellListSelect turns it into a null
            // ConnectedList.
            lists.ValueListItems.Add(string.Empty, OperationInfo.NoneOperation.Caption);
            foreach (NavigatorListInfo list in state.ListInfo.Where(l => l.TemplateInfo.TemplateAddress == column.ListTemplateAddress))
                lists.ValueListItems.Add(list.Name, list.Name);
            row.Cells["ListName"].ValueList = lists;
            row.Cells["ListName"].Activation = column.ListTemplateAddress != null ? Activation.AllowEdit : Activation.NoEdit;

            // Output to the headline needs the column to have a header in the presentation
            // template.
            row.Cells["ShowInHeadline"].Activation = column.HasPresentationPart ? Activation.AllowEdit : Activation.NoEdit;

            // Значения колонки со ссылкой на справочник выбираются из него в выпадающем окне.
            row.Cells["ValueString"].EditorComponent = column.ReferenceAddress != null ? GetReferenceEditor(grid, state) : null;
        }

        /// <summary>
        /// Редактор ячеек значений колонок-ссылок: его кнопка открывает справочник (NavigatorDropDownListControl)
        /// по адресу ссылки, а выбранные в нем записи становятся значениями условия.
        /// </summary>
        private UltraTextEditor GetReferenceEditor(UltraGrid grid, GridState state)
        {
            // Created once per grid state and reused for every reference row.
            if (state.ReferenceEditor != null)
                return state.ReferenceEditor;
            var referenceList = new NavigatorDropDownListControl();
            var editor = new UltraTextEditor();
            referenceList.Tag = editor;
            editor.ButtonsRight.Add(new DropDownEditorButton("reference") { Control = referenceList });
            editor.BeforeEditorButtonDropDown += (s, e) =>
                {
                    // The drop-down loads the reference of the active row's column and is
                    // cancelled for rows that have none.
                    NavigatorColumn column = grid.ActiveRow?.ListObject as NavigatorColumn;
                    if (column == null || column.ReferenceAddress == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    referenceList.LoadReference(state.ServiceProvider, null, column.ReferenceAddress, column.ReferenceColumn, column.ReferenceSites);
                };
            editor.AfterEditorButtonCloseUp += (s, e) =>
                {
                    UltraGridRow row = grid.ActiveRow;
                    NavigatorColumn column = row?.ListObject as NavigatorColumn;
                    // Values are replaced only when the list reports an update, so closing it
                    // without a choice keeps the old values.
                    if (column == null || !referenceList.IsUpdated)
                        return;
                    column.Values.Clear();
                    column.AddValues(referenceList.GetSelectedValues());
                    column.RefreshValuesString();
                    // An operator taking just one value is dropped when several were picked, so
                    // SelectOperatorForValues can pick one that takes them; for example, 3 picks
                    // under an operator with maximum 1 clear it, then the first operator accepting
                    // 3 is set.
                    if (column.Values.Count > 1 && column.WhereOperator != null && column.WhereOperator.MaxOccursArguments == 1)
                        column.WhereOperator = null;
                    SelectOperatorForValues(column);
                    column.State = UserConditionState.UserModified;
                    // Rebuilds the operator list and value cell activation for the possibly
                    // changed operator.
                    InitializeWhereCell(row, column);
                };
            state.ReferenceEditor = editor;
            state.ReferenceList = referenceList;
            return editor;
        }

        /// <summary>Выбор оператора, функции, порядка сортировки или списка из списка ячейки.</summary>
        private void OnCellListSelect(object sender, CellEventArgs e)
        {
            var grid = (UltraGrid)sender;
            var column = e.Cell.Row.ListObject as NavigatorColumn;
            // The cell's own value list is checked first, then the column's, which is where
            // SortOrder keeps its list.
            ValueListItem item = (e.Cell.ValueList ?? e.Cell.Column.ValueList)?.SelectedItem;
            if (column == null || item == null)
                return;
            switch (e.Cell.Column.Key)
            {
                case "WhereOperatorName":
                    var operation = (OperationInfo)item.DataValue;
                    // Оператор без значений снимает введенные значения.
                    if (operation.MaxOccursArguments == 0)
                    {
                        column.Values.Clear();
                        column.RefreshValuesString();
                    }
                    column.WhereOperator = operation;
                    InitializeWhereCell(e.Cell.Row, column);
                    break;
                case "ListName":
                    var listName = (string)item.DataValue;
                    // An empty name disconnects the list; otherwise the first list with that name
                    // and the column's list template is connected, or null when none matches.
                    column.ConnectedList = string.IsNullOrEmpty(listName) ? null
                        : grids[grid].ListInfo.FirstOrDefault(l => l.Name == listName && l.TemplateInfo.TemplateAddress == column.ListTemplateAddress);
                    // Raised with column.ListName, read after ConnectedList has been set.
                    RaiseConditionPropertyChanged("ListName", column.Name, column.ListName);
                    break;
            }
            // Picks in other cells with lists, such as Function and SortOrder, also reach this
            // line and mark the column modified.
            column.State = UserConditionState.UserModified;
        }

        /// <summary>Значения, введенные строкой, флажки видимости и вывода в заголовок.</summary>
        private void OnAfterCellUpdate(object sender, CellEventArgs e)
        {
            var column = e.Cell.Row.ListObject as NavigatorColumn;
            if (column == null)
                return;
            switch (e.Cell.Column.Key)
            {
                case "ValueString":
                    column.Values.Clear();
                    // The column parses its own value text back into values.
                    column.AddValues(column.GetValuesFromString());
                    SelectOperatorForValues(column);
                    InitializeWhereCell(e.Cell.Row, column);
                    break;
                case "Visible":
                    RaiseConditionPropertyChanged("Visible", column.Name, column.Visible);
                    break;
                case "ShowInHeadline":
                    RaiseConditionPropertyChanged("ShowInHeadline", column.Name, column.ShowInHeadline);
                    break;
                // Other cells return without marking the column modified.
                default:
                    return;
            }
            column.State = UserConditionState.UserModified;
        }

        /// <summary>Флажок применяется сразу, а не при уходе из ячейки.</summary>
        private void OnCellChange(object sender, CellEventArgs e)
        {
            // Commits the row without leaving it, so the new checkbox value reaches the column
            // while the cell keeps focus.
            if (e.Cell.Column.Style == ColumnStyle.CheckBox)
                ((UltraGrid)sender).PerformAction(UltraGridAction.CommitRowAndStay);
        }

        private void RaiseConditionPropertyChanged(string propertyName, string columnName, object value)
        {
            // Each event carries one property and a one-entry dictionary from column name to new
            // value; with no subscriber nothing is raised.
            ConditionPropertyChanged?.Invoke(this, new ConditionPropertyChangedEventArgs(propertyName, new Dictionary<string, object> { { columnName, value } }));
        }
    }
}
