using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Представляет класс для работы с колонкой записей
    /// </summary>
    public sealed class UserCondition
    {
        private readonly UserConditionList columns;
        private readonly int index;
        private readonly string defaultOrderBy;
        private readonly string defaultOperator;
        private readonly string defaultFunction;
        private readonly List<string> defaultValues;
        private readonly UserConditionState defaultState;
        private readonly NavigatorListInfo defaultListInfo;

        /// <summary>
        /// Информация о колонке навигатора
        /// </summary>
        private NavigatorColumn navigatorColumn => columns.GetNavigatorColumn(index);

        /// <summary>
        /// Конструктор определен как internal согласно бизнес-процессу и не должен использоваться другими компонентами системы
        /// </summary>
        internal UserCondition(UserConditionList columns, int index)
        {
            // The column object is not kept; every member looks it up again through columns and
            // index, so it always reflects the current list entry.
            this.columns = columns ?? throw new ArgumentNullException(nameof(columns));
            this.index = index;

            // The operator and function id lists are taken once here and do not follow later
            // changes to the column's dictionaries.
            WhereOperators = new ReadOnlyCollection<string>(navigatorColumn.Operators.Values.Select(op => op.Id).ToList());
            GroupByFunctions = new ReadOnlyCollection<string>(navigatorColumn.Functions.Values.Select(f => f.Id).ToList());
            // This wraps the live Values list, so it shows later changes until SetValues replaces
            // the wrapper.
            Values = new ReadOnlyCollection<string>(navigatorColumn.Values);
            defaultOrderBy = navigatorColumn.SortOrder;
            if (navigatorColumn.WhereOperator != null) defaultOperator = navigatorColumn.WhereOperator.Id;
            if (navigatorColumn.Function != null) defaultFunction = navigatorColumn.Function.Id;
            // The defaults are a copy, taken now, so Reset can go back to the state the column had
            // when this object was made.
            defaultValues = navigatorColumn.Values.ToList();
            defaultState = navigatorColumn.State;
            defaultListInfo = navigatorColumn.ConnectedList;
        }

        /// <summary>
        /// Символьное имя типа данных колонки
        /// </summary>
        public Type DataType => navigatorColumn.TypeInfo.Type;

        /// <summary>
        /// Получает имя типа данных, обрабатываемое в рамках текущей колонки
        /// </summary>
        public string DataTypeName => navigatorColumn.TypeInfo.Name;

        /// <summary>
        /// Символьное имя колонки
        /// </summary>
        public string ColumnName => navigatorColumn.Name;

        /// <summary>
        /// Получает символьное имя шаблона, на основе которого создана колонка
        /// </summary>
        public string PatternName => navigatorColumn.PatternName;

        /// <summary>
        /// Подробное описание колонки
        /// </summary>
        public string Description => navigatorColumn.Description;

        /// <summary>
        /// Краткое описание колонки
        /// </summary>
        public string UfName => navigatorColumn.UfName;

        /// <summary>
        /// Коллекция операторов сравнения применимых к данному типу
        /// </summary>
        public ReadOnlyCollection<string> WhereOperators { get; }

        /// <summary>
        /// Возвращает имя оператора сравнения, использующегося для формирования условия
        /// выборки данных
        /// </summary>
        public string WhereOperator => navigatorColumn.WhereOperator != null ? navigatorColumn.WhereOperator.Id : string.Empty;

        /// <summary>
        /// Коллекция значений участвующих в формировании условия запроса
        /// </summary>
        public ReadOnlyCollection<string> Values { get; private set; }

        /// <summary>
        /// Коллекция функций применимых к данной колонке при группировке данных
        /// </summary>
        public ReadOnlyCollection<string> GroupByFunctions { get; }

        /// <summary>
        /// Возвращает имя групповой функции, использующейся для формирования условия
        /// выборки данных
        /// </summary>
        public string GroupByFunction => navigatorColumn.Function != null ? navigatorColumn.Function.Id : string.Empty;

        /// <summary>
        /// Текущее значение для порядка сортировки данной колонки
        /// </summary>
        public OrderByCode OrderBy
        {
            get
            {
                // Any text other than "asc", "desc" or "none", including the empty string set for
                // a disabled order, reads back as Disabled.
                switch (navigatorColumn.SortOrder)
                {
                    case "asc":
                        return OrderByCode.Ascending;
                    case "desc":
                        return OrderByCode.Descending;
                    case "none":
                        return OrderByCode.None;
                    default:
                        return OrderByCode.Disabled;
                }
            }
        }

        /// <summary>
        /// Возвращает значение, определяющее, что задавать условия по данной колонке возможно
        /// </summary>
        public bool AllowWhere => !navigatorColumn.IsWhereDenied;

        /// <summary>
        /// Возвращает значение, определяющее, что для данной колонки возможна группировка
        /// </summary>
        public bool AllowGroupBy => navigatorColumn.Functions.Count > 0;

        /// <summary>
        /// Возвращает значение, определяющее, скрыта ли данная колонка
        /// от пользователя
        /// </summary>
        public bool Hidden => navigatorColumn.Hidden;

        /// <summary>
        /// Возвращает значение, определяющее наличие списков, ассоциированных
        /// с данной колонкой
        /// </summary>
        public ConnectedListStates ConnectedListState
        {
            get
            {
                // Without a list template address no list can be attached at all; with one, the
                // state depends on whether a list is connected.
                if (navigatorColumn.ListTemplateAddress == null) return ConnectedListStates.Unavailable;
                return navigatorColumn.ConnectedList == null ? ConnectedListStates.NotConnected : ConnectedListStates.Connected;
            }
        }

        /// <summary>
        /// Определяет доступность для связывания списка с заданным именем
        /// с данной колонкой выборки
        /// </summary>
        /// <param name="listName">Имя потенциально подходящего списка</param>
        /// <returns>True - если привязка списка возможна</returns>
        public bool AllowBindingUserList(string listName)
        {
            if (navigatorColumn.ListTemplateAddress == null) return false;

            // A list fits only when both its template address and its name match; name matching is
            // case-sensitive.
            var connectedList =
                columns.UserListCollection.FirstOrDefault(
                    l => l.TemplateInfo.TemplateAddress == navigatorColumn.ListTemplateAddress && l.Name == listName);

            return connectedList != null;
        }

        /// <summary>
        /// Привязывает колонку к пользовательскому списку
        /// </summary>
        /// <param name="listName">Имя пользовательского списка</param>
        public void BindUserList(string listName)
        {
            // This throws where AllowBindingUserList would return false, so callers can check
            // first to avoid the exception.
            if (navigatorColumn.ListTemplateAddress == null) throw new InvalidOperationException("Отсутствует возможность подключения списков к данной колонке");
            
            var connectedList =
                columns.UserListCollection.FirstOrDefault(
                    l => l.TemplateInfo.TemplateAddress == navigatorColumn.ListTemplateAddress && l.Name == listName);
            if (connectedList == null) throw new InvalidOperationException("Невозможно подключить список с именем " + listName + " к данной колонке");

            navigatorColumn.ConnectedList = connectedList;
            // Binding and unbinding both mark the column as changed from code.
            navigatorColumn.State = UserConditionState.CodeModified;
        }

        /// <summary>
        /// Отменяет привязку к пользовательскому списку
        /// </summary>
        public void UnbindUserList()
        {
            // Unbinding works even if nothing is attached, and still marks the column as changed.
            navigatorColumn.ConnectedList = null;
            navigatorColumn.State = UserConditionState.CodeModified;
        }

        /// <summary>
        /// Состояние колонки относительно условий и свойств группировки и сортировки
        /// </summary>
        public UserConditionState State => navigatorColumn.State;

        /// <summary>
        /// Индекс колонки в запросе навигатора
        /// </summary>
        public int Index => index;

        /// <summary>
        /// Задает списка значений, участвующих в условии выборки
        /// </summary>
        /// <param name="values">Коллекция значений типа <see cref="String"/></param>
        public void SetValues(params string[] values)
        {
            if (!AllowWhere) throw new InvalidOperationException("Задание условий для колонки запрещено");
            // More values than the limit throw; at or under the limit, empty and duplicate values
            // are silently dropped by AddValues.
            if (values.Length > NavigatorColumn.ValuesCountLimit) throw new InvalidOperationException("Количество значений ограничено " + NavigatorColumn.ValuesCountLimit);

            // The old values are cleared first, so the new set replaces them instead of being
            // added to them.
            navigatorColumn.Values.Clear();
            navigatorColumn.AddValues(values);
            navigatorColumn.RefreshValuesString();
            // The wrapper is rebuilt to point at the same list after it has been filled again.
            Values = new ReadOnlyCollection<string>(navigatorColumn.Values);
            navigatorColumn.State = UserConditionState.CodeModified;
        }

        /// <summary>
        /// Применяет указанный оператор сравнения
        /// </summary>
        /// <param name="operatorName">Имя оператора</param>
        public void ApplyWhereOperator(string operatorName)
        {
            if (!AllowWhere) throw new InvalidOperationException("Задание условий для колонки запрещено");
            if (!navigatorColumn.Operators.ContainsKey(operatorName)) throw new InvalidOperationException("В списке доступных операторов отсутствует оператор с именем [" + operatorName + "]");
            // Values are not checked against the new operator here; that is left to
            // ValidateValues.
            navigatorColumn.WhereOperator = navigatorColumn.Operators[operatorName];
            navigatorColumn.State = UserConditionState.CodeModified;
        }

        /// <summary>
        /// Применяет указанную групповую функцию
        /// </summary>
        /// <param name="functionName">Имя функции</param>
        public void ApplyGroupByFunction(string functionName)
        {
            if (!AllowGroupBy) throw new InvalidOperationException("Задание групповых функций для колонки запрещено");
            if (!navigatorColumn.Functions.ContainsKey(functionName)) throw new InvalidOperationException("В списке доступных функций отсутствует функция с именем [" + functionName + "]");
            navigatorColumn.Function = navigatorColumn.Functions[functionName];
            navigatorColumn.State = UserConditionState.CodeModified;
        }

        /// <summary>
        /// Задает порядок сортировки для данной колонки 
        /// </summary>
        /// <param name="orderBy">Порядок сортировки для данной колонки</param>
        public void ApplyOrderBy(OrderByCode orderBy)
        {
            switch (orderBy)
            {
                case OrderByCode.Ascending:
                    navigatorColumn.SortOrder = "asc";
                    break;
                case OrderByCode.Descending:
                    navigatorColumn.SortOrder = "desc";
                    break;
                case OrderByCode.None:
                    navigatorColumn.SortOrder = "none";
                    break;
                default:
                    // Any other code, including Disabled, stores an empty string, which OrderBy
                    // reads back as Disabled.
                    navigatorColumn.SortOrder = string.Empty;
                    break;
            }
            navigatorColumn.State = UserConditionState.CodeModified;
        }

        /// <summary>
        /// Удаляет любое условие связанное со значением вновь установленного курсора
        /// </summary>
        /// <remarks>
        /// Данный метод позволяет сбросить условия, установленные в программном коде
        /// для элемента курсора
        /// </remarks>
        public void Reset()
        {
            // Reset goes through SetValues, so it throws if conditions are not allowed on this
            // column, even when there are no default values.
            SetValues(defaultValues.ToArray());
            // With no saved operator, the choice follows ClearWhere, except that here the operator
            // becomes null when neither a single operator nor "none" exists.
            if (!string.IsNullOrEmpty(defaultOperator)) 
                ApplyWhereOperator(defaultOperator);
            else 
                navigatorColumn.WhereOperator = navigatorColumn.Operators.Count == 1 ? navigatorColumn.Operators.Values.FirstOrDefault() : (navigatorColumn.Operators.ContainsKey(OperationInfo.NoneOperation.Id) ? navigatorColumn.Operators[OperationInfo.NoneOperation.Id] : null);
            if (!string.IsNullOrEmpty(defaultFunction)) 
                ApplyGroupByFunction(defaultFunction);
            else
                navigatorColumn.Function = null;
            // Sort order, list and state are set straight on the column, so no permission checks
            // apply to them.
            navigatorColumn.SortOrder = defaultOrderBy;
            navigatorColumn.ConnectedList = defaultListInfo;
            // The state is restored last because the calls above set it to CodeModified.
            navigatorColumn.State = defaultState;
        }

        /// <summary>
        /// Удаляет любое условие связанное со данной колонкой (в том числе для операторов сравнения,
        /// групповых функций, порядка сортировки и т.п.)
        /// </summary>
        public void ClearAll()
        {
            navigatorColumn.ClearAll();
        }
    }
}
