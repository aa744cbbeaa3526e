using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LorreNor.Navigator.Properties;
using LorreNor.Templates;

using DataType = System.Decimal;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Класс инкапсулирует поведенческие особенности колонки в части
    /// задания условий отбора данных по данной колонке
    /// </summary>
    internal sealed class NavigatorColumn
    {
        /// <summary>
        /// Ограничивает возможное количество введенных пользователем значений
        /// для одного условия
        /// </summary>
        internal const int ValuesCountLimit = 1000;

        /// <summary>
        /// Разделитель значений для одного условия
        /// при сохранении значений в виде строки
        /// </summary>
        private const string ConditionValueSeparator = "/";

        /// <summary>
        /// Формат представления значения, извлекаемого из БД
        /// </summary>
        private string valuePresentationFormat;

        /// <summary>
        /// Групповая функция
        /// </summary>
        private OperationInfo function;

        /// <summary>
        /// Порядок сортировки
        /// </summary>
        private string sortOrder;

        /// <summary>
        /// Инициализирует новый экземпляр класса NavigatorColumn
        /// </summary>
        /// <param name="name">Символьное имя колонки</param>
        /// <param name="typeInfo">Информация о типе данных</param>
        public NavigatorColumn(string name, ITemplateTypeInfo typeInfo)
        {
            // An empty name is rejected too, yet it is still reported as ArgumentNullException.
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
            Name = name;

            // TypeInfo must be assigned before GetTypeDescription runs below, because IsNumeric
            // and the type checks read it.
            TypeInfo = typeInfo ?? throw new ArgumentNullException("typeInfo");
            Operators = new Dictionary<string, OperationInfo>();
            Functions = new Dictionary<string, OperationInfo>();
            Values = new List<string>();
            Appearances = new List<Templates.Types.HeaderAppearanceType>();
            // The type description is built once, here; later changes to TypeInfo cannot happen
            // because it is get-only, but ValuePresentationFormat can still replace it.
            TypeDescription = GetTypeDescription();
            ValidationMessages = new List<string>();
            // Position -1 marks a column that has not been placed in the data table yet.
            Position = -1;
            // Going through the SortOrder setter, not the field, also sets SortOrderImage for the
            // "none" order.
            SortOrder = "none";
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса NavigatorColumn, как копию существующего объекта типа
        /// </summary>
        /// <param name="column">Экземпляр, полученный из шаблона запроса</param>
        public NavigatorColumn(NavigatorColumn column)
            : this(column.Name, column.TypeInfo)
        {
            // This check runs only after the chained constructor has already read column.Name, so
            // a null column fails there first with a NullReferenceException.
            if (column == null) throw new ArgumentNullException("column");

            PatternName = column.PatternName;
            TemplateAddress = column.TemplateAddress;
            // WhereOperator is copied by reference, so the copy shares the same OperationInfo
            // objects as the source.
            WhereOperator = column.WhereOperator;
            // Assigning through the Function setter also reloads FunctionImage for the copy.
            Function = column.Function;
            SortOrder = column.SortOrder;
            UfName = column.UfName;
            Description = column.Description;
            Visible = column.Visible;
            Position = column.Position;
            HasPresentationPart = column.HasPresentationPart;
            ShowInHeadline = column.ShowInHeadline;
            // ValueString is copied as is, and Values are added separately, so the two may
            // disagree if the source had not called RefreshValuesString.
            ValueString = column.ValueString;
            // AddValues keeps the limit of ValuesCountLimit and drops empty and duplicate entries,
            // so the copy can hold fewer values than the source.
            AddValues(column.Values);
            ListTemplateAddress = column.ListTemplateAddress;
            // Appearances must be filled before ValuePresentationFormat is set, because the setter
            // checks Appearances.Count to decide on the indicator caption.
            Appearances.AddRange(column.Appearances);
            // Set after Appearances on purpose; see the note above.
            ValuePresentationFormat = column.ValuePresentationFormat;
            ValidationMessages = new List<string>();

            // Operators are copied entry by entry so the copy gets its own dictionary; Functions
            // are not copied and stay empty.
            foreach (var op in column.Operators) Operators.Add(op.Key, op.Value);
        }

        /// <summary>
        /// Адрес шаблона, который предоставил данную колонку
        /// </summary>
        public Uri TemplateAddress { get; set; }

        /// <summary>
        /// Получает информацию о типе данных значения
        /// </summary>
        public ITemplateTypeInfo TypeInfo { get; }

        /// <summary>
        /// Получает или задает символьное имя шаблона, на основе которого сформирована запись
        /// о текущей колонке
        /// </summary>
        public string PatternName { get; set; }

        /// <summary>
        /// Получает символьное имя колонки
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Получает или задает краткое описание колонки
        /// </summary>
        public string UfName { get; set; }

        /// <summary>
        /// Получает или задает подробное описание колонки
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Получает значение, представляющее описание колонки
        /// для задания условий
        /// </summary>
        public string ConditionsDescription => !string.IsNullOrEmpty(UfName) ? UfName : Description;

        /// <summary>
        /// Получает ассоциированные с типом данных операторы
        /// </summary>
        public Dictionary<string, OperationInfo> Operators { get; internal set; }

        /// <summary>
        /// Получает ассоциированные с типом данных групповые функции
        /// </summary>
        public Dictionary<string, OperationInfo> Functions { get; }

        /// <summary>
        /// Получает или задает оператор, который должен использоваться
        /// при отборе данных по данной колонке
        /// </summary>
        public OperationInfo WhereOperator { get; set; }

        /// <summary>
        /// Получает имя, текущего условия, соответствующего данной колонке
        /// </summary>
        public string WhereOperatorName
            => WhereOperator != null ? WhereOperator.Caption : OperationInfo.NoneOperation.Caption;

        /// <summary>
        /// Получает или  ввдет список введенных пользователем значений,
        /// предназначенных для отбора данных
        /// </summary>
        public List<string> Values { get; internal set; }

        /// <summary>
        /// Получает значение, определяющее необходимость задания условий отбора
        /// данных по данной колонке
        /// </summary>
        public bool IsWhereRequired => Operators.Count != 0 && !Operators.ContainsKey(OperationInfo.NoneOperation.Id);

        /// <summary>
        /// Получает значение, определяющее запрет на задание условий отбора
        /// данных по данной колонке
        /// </summary>
        public bool IsWhereDenied => Operators.Count == 0 || Operators.Count == 1 && Operators.ContainsKey(OperationInfo.NoneOperation.Id);

        /// <summary>
        /// Получает или задает формат представления значения, извлекаемого из БД
        /// </summary>
        public string ValuePresentationFormat
        {
            get
            {
                return valuePresentationFormat;
            }

            set
            {
                valuePresentationFormat = value;
                // A single space as format, on a column with appearances, marks an indicator
                // column: its caption gets " (индикатор)" added and its icon changes. Setting the
                // same value twice adds the suffix twice, for example "число (индикатор)
                // (индикатор)".
                if (valuePresentationFormat == " " && Appearances.Count > 0)
                    TypeDescription = new NavigatorColumnTypeDescription(TypeDescription.Description + " (индикатор)", Resources.imgDataType_cat);
            }
        }

        /// <summary>
        /// Получает или задает групповую функцию
        /// </summary>
        public OperationInfo Function
        {
            get { return function; }

            set
            {
                function = value;
                // The image is looked up by the function's SmallImageKey in the resources; with no
                // function or no key the image is cleared to null.
                FunctionImage = Function != null && !string.IsNullOrEmpty(Function.SmallImageKey) ? (Bitmap)Resources.ResourceManager.GetObject(Function.SmallImageKey) : null;
            }
        }

        /// <summary>
        /// Получает изображение групповой функции, ассоциированное с колонкой
        /// </summary>
        public Bitmap FunctionImage { get; private set; }

        /// <summary>
        /// Получает или задает порядок сортировки строк по данной колонке
        /// </summary>
        public string SortOrder
        {
            get { return sortOrder; }
            set
            {
                sortOrder = value;
                // SortOrderImage is kept in step with every change of order, including the empty
                // string that ApplyOrderBy sets for a disabled order.
                var sortOrderDescription = SortOrderDescription.GetByName(SortOrder);
                SortOrderImage = sortOrderDescription.Image;
            }
        }

        /// <summary>
        /// Получает изображение порядка сортировки ассоциированное с колонкой
        /// </summary>
        public Bitmap SortOrderImage { get; private set;}

        /// <summary>
        /// Получает или задает адрес шаблона списков для списков,
        /// возможных в качестве справочника для данной колонки
        /// </summary>
        public Uri ListTemplateAddress { get; set; }

        /// <summary>
        /// Получает или задает экземпляр класса NavigatorListInfo,
        /// представляющий пользовательский список и привязанный
        /// к текущей колонке
        /// </summary>
        public NavigatorListInfo ConnectedList { get; set; }

        /// <summary>
        /// Получает имя пользовательского списка, подключенного к данной колонке
        /// </summary>
        public string ListName => ConnectedList == null ? string.Empty : ConnectedList.Name;

        /// <summary>
        /// Получает или задает значение, определяющее, скрыта ли данная колонка
        /// от пользователя
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Возвращает значение, определяющее, отображается ли колонка в таблице данных
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Возвращает значение, определяющее, требуется ли отображать значения данной колонки
        /// в заголовочной part-е первой колонки
        /// </summary>
        public bool ShowInHeadline { get; set; }

        /// <summary>
        /// Возвращает или задает позицию колонки в таблице данных
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Возвращает значение, определяющее наличие дополнительных значений, соответствующих
        /// значениям колонке, используемых для представления
        /// </summary>
        public bool HasPresentationPart { get; set; }

        /// <summary>
        /// Возвращает коллекцию объектов описания внешнего вида колонки
        /// </summary>
        public List<Templates.Types.HeaderAppearanceType> Appearances { get; }

        /// <summary>
        /// Возвращает или задает значения, введенные пользователем, для данной колонки,
        /// представленные в виде одной строки
        /// </summary>
        public string ValueString { get; set; }

        /// <summary>
        /// Предоставляет дополнительную информацию пользовательскому интерфейсу
        /// по идентифицикации колонки, являющейся ссылкой на представление
        /// </summary>
        public string PresentationReferenceName { get; set; }

        /// <summary>
        /// Возвращает или задает адрес шаблона запроса, который может быть использован
        /// для выборки дополнительных данных, ассоциируемых со значениями
        /// </summary>
        public Uri ReferenceAddress { get; set; }

        /// <summary>
        /// Возвращает или задает имя колонки в запросе по которой связывает с
        /// его колонка
        /// </summary>
        public string ReferenceColumn { get; set; }

        /// <summary>
        /// Возвращает или задает список площадок из которых выбираются данные
        /// для формирования справочника
        /// </summary>
        public string ReferenceSites { get; set; }

        /// <summary>
        /// Получает или задает информацию об отображаемости типа данных пользователю
        /// </summary>
        public NavigatorColumnTypeDescription TypeDescription { get; private set;}

        /// <summary>
        /// Получает или задает состояние колонки относительно условий и свойств группировки
        /// и сортировки
        /// </summary>
        public UserConditionState State { get; set; }

        /// <summary>
        /// Получает или задает значение, определяющее степень готовности
        /// условий отбора данных
        /// </summary>
        public Templates.Types.QueryConditionTemplatePatternShareMode ShareMode { get; internal set; }

        /// <summary>
        /// Получает список ошибочных значений, выявленных в ходе валидации подготовленных
        /// пользователем условий отбора
        /// </summary>
        internal List<string> ValidationMessages { get; }

        /// <summary>
        /// Возвращает значение определяющее, относится ли колонка к числовому типу данных
        /// </summary>
        private bool IsNumeric
        {
            get
            {
                // Decimal is not a primitive type in .NET, so it needs its own check to count as
                // numeric.
                if (TypeInfo.Type == typeof (DataType)) return true;

                // Bool and char are primitive value types but are not numbers, so they are
                // excluded by hand.
                return TypeInfo.Type.IsValueType && TypeInfo.Type.IsPrimitive
                       && TypeInfo.Type != typeof(bool)
                       && TypeInfo.Type != typeof(char);
            }
        }

        /// <summary>
        /// Обновляет строковое представление значений, используемых пользователем
        /// для отбора данных в запросе
        /// </summary>
        public void RefreshValuesString()
        {
            // Values are joined with "/", so a value that itself holds "/" splits into two when
            // read back by GetValuesFromString.
            ValueString = string.Join(ConditionValueSeparator, Values);
        }

        /// <summary>
        /// Возвращает значения из строкового представления
        /// </summary>
        /// <returns>Массив значений</returns>
        public string[] GetValuesFromString()
        {
            // Null or empty text gives an empty array, not an array with one empty string.
            if (string.IsNullOrEmpty(ValueString)) return Array.Empty<string>();
            // A string column whose operators all take at most one argument keeps the whole text
            // as one value, so a "/" inside it is not treated as a separator.
            if (TypeInfo.Type == typeof(string) && Operators.Values.All(v => v.MaxOccursArguments == 0 || v.MaxOccursArguments == 1))
                return new[] { ValueString };

            // This method writes the trimmed and stripped text back into ValueString, so reading
            // the values also changes the stored string.
            ValueString = ValueString.Trim();

            // удаляем первый и последний разделитель 
            if (ValueString.StartsWith(ConditionValueSeparator)) ValueString = ValueString.Substring(1);
            // Only one separator is removed at each end; "//a//" becomes "/a/" and splits into "",
            // "a", "".
            if (ValueString.EndsWith(ConditionValueSeparator)) ValueString = ValueString.Substring(0, ValueString.Length - 1);
            // Split keeps empty entries, so "a//b" gives three values with an empty one in the
            // middle.
            return ValueString.Split(ConditionValueSeparator.ToCharArray());
        }

        /// <summary>
        /// Добавляет коллекцию значений для отбора данных,
        /// введенных пользователем к списку значений приемлемых для формирования запроса, сохраняя
        /// их уникальность и учитывая ограничение на их количество
        /// </summary>
        /// <param name="values">Коллекция значений для отбора данных</param>
        /// <returns>Количество фактически добавленных значений</returns>
        public int AddValues(IEnumerable<string> values)
        {
            var addedCount = 0;
            // A list that is already full adds nothing and returns 0 without reading the input.
            if (Values.Count >= ValuesCountLimit) return addedCount;

            foreach (var value in values)
            {
                if (AddValue(value)) addedCount++;
                // Stopping here means the rest of the input is never read once the limit is
                // reached.
                if (Values.Count >= ValuesCountLimit) break;
            }

            return addedCount;
        }

        /// <summary>
        /// Добавляет значение, введенное пользователем к списку значений приемлемых
        /// для формирования запроса, сохраняя уникальность и учитывая ограничение на их количество
        /// </summary>
        /// <param name="value">Значение для отбора данных</param>
        /// <returns>True, если удалось добавить значение</returns>
        public bool AddValue(string value)
        {
            // Empty and null values, values over the limit and duplicates are all refused; the
            // comparison is case-sensitive, so "A" and "a" are both kept.
            if (string.IsNullOrEmpty(value) || Values.Count >= ValuesCountLimit || Values.Contains(value)) return false;
            Values.Add(value);
            return true;
        }

        /// <summary>
        /// Удаляет значения введенные пользователем для формирования условия запроса
        /// и переключается в режим отбора всех данных
        /// </summary>
        public void ClearWhere()
        {
            Values.Clear();
            // The string form is refreshed right away so it does not keep the values just cleared.
            RefreshValuesString();

            // если оператор только один, то в любом случае включаем условие
            if (Operators.Count == 0)
            {
                // With no operators at all, no condition can be set, so the operator is cleared.
                WhereOperator = null;
            }
            else if (Operators.Count == 1)
            {
                // A single operator is always switched on, even if it needs values that were just
                // cleared.
                WhereOperator = Operators.Values.FirstOrDefault();
            }
            else
            {
                OperationInfo op;
                // With several operators, the "none" operator is chosen if present; if it is
                // absent, the current operator is left unchanged.
                if (Operators.TryGetValue(OperationInfo.NoneOperation.Id, out op))
                {
                    WhereOperator = op;
                }
            }
        }

        /// <summary>
        /// Удаляет любые условия по данной колонке
        /// </summary>
        public void ClearAll()
        {
            // This also resets the operator by the same rules as ClearWhere.
            ClearWhere(); // указанным вызовом удаляем все значения и условия

            Function = null; // удаляем ассоциированне с колонкой функции
            // Going through the setter keeps SortOrderImage in step.
            SortOrder = "none";
            ConnectedList = null;
            ShowInHeadline = false;
        }

        /// <summary>
        /// Выполняет проверку корректности подготовленных условий
        /// </summary>
        /// <returns>True, если колонка корректна</returns>
        public bool ValidateValues()
        {
            // Messages from an earlier run are dropped, so the list only shows the result of this
            // call.
            ValidationMessages.Clear();

            // No operator, or the "none" operator, passes unless a condition is required for this
            // column.
            if (WhereOperator == null || WhereOperator.Id == OperationInfo.NoneOperation.Id)
            {
                if (IsWhereRequired)
                {
                    ValidationMessages.Add("требуется обязательное задание условий");
                    return false;
                }
            }
            else if (WhereOperator.MinOccursArguments == 0 && WhereOperator.MaxOccursArguments == 0)
            {
                // An operator that takes no arguments drops any entered values, so validation also
                // changes Values; ValueString is not refreshed here.
                Values.Clear();
            }
            else if (Values.Count == 0)
            {
                // An operator that needs values but has none passes only when the column does not
                // require a condition.
                if (!IsWhereRequired) return true;
                ValidationMessages.Add("требуется обязательное задание условий");
                return false;
            }
            else
            {
                var valid = true;

                // проверка на соответствие типовой русурсу
                foreach (var wrongValue in Values.Where(value => !WhereOperator.PatternExpression.IsMatch(value)))
                {
                    ValidationMessages.Add("введенное значение [" + wrongValue + "] не удовлетворяет требованию [" + WhereOperator.PatternInfo + "].");
                    valid = false;
                }

                // A maximum of -1 means no upper bound; using Values.Count makes the upper check
                // always pass. For example, with min 1 and max -1, three values pass.
                var maxValuesCount = WhereOperator.MaxOccursArguments == -1 ? Values.Count : WhereOperator.MaxOccursArguments;
                if (Values.Count < WhereOperator.MinOccursArguments || Values.Count > maxValuesCount)
                {
                    ValidationMessages.Add("количество введенных значений не подходит для данного условия");
                    valid = false;
                }

                // Empty values are removed only after the pattern and count checks, so an empty
                // value can still fail those checks above.
                Values.RemoveAll(value => value.Length == 0);

                object typedValue = null;
                foreach (var value in Values)
                {
                    // Only whether the text converts to the column type is used; the converted
                    // value itself is thrown away.
                    if (TypeInfo.TryConvertStringToValue(value, ref typedValue))
                        continue;

                    ValidationMessages.Add("введенное значение [" + value + "] не подходит для типа данных [" + TypeDescription.Description + "]");
                    valid = false;
                }

                // All three checks run before returning, so one call can report several problems
                // at once.
                return valid;
            }

            return true;
        }

        /// <summary>
        /// Получает объект, представляющий описание типа данных, для дальнейшего отображения
        /// в пользовательском интерфейсе
        /// </summary>
        /// <returns>Представляет описание типа для пользовательского интерфейса</returns>
        private NavigatorColumnTypeDescription GetTypeDescription()
        {
            Bitmap image;
            string name;
            if (IsNumeric)
            {
                image = Resources.imgDataType_num;
                name = "число";
            }
            else if (TypeInfo.Type == typeof(string))
            {
                image = Resources.imgDataType_string;
                name = "символьный";
            }
            else if (TypeInfo.Type == typeof(DateTime))
            {
                // A DateTime column gets the date caption and icon only when the type name is
                // exactly "date"; any other name shows date and time.
                image = TypeInfo.Name == "date" ? Resources.imgDataType_date : Resources.imgDataType_datetime;
                name = TypeInfo.Name == "date" ? "дата" : "дата/время";
            }
            else if (TypeInfo.Type == typeof(bool))
            {
                image = Resources.imgDataType_bool;
                name = "логический";
            }
            else if (TypeInfo.Type == typeof(Guid))
            {
                image = Resources.imgDataType_guid;
                name = "глобальный идентификатор";
            }
            else
            {
                // Any other type gets the caption "(неизвестно)" and no icon, so callers must
                // allow a null image.
                return new NavigatorColumnTypeDescription("(неизвестно)", null);
            }

            return new NavigatorColumnTypeDescription(name, image);
        }
    }
}
