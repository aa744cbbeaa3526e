/*
 * Holds the settings a control uses to query reference data: named configuration, classifier name,
 * fetched fields, filters, sort orders and display fields, together with the classifier service.
 * LookUp checks that the service and both names are set, builds a Request from the fields, filters
 * and sorts, and passes it to the service with the configuration name. The copy constructor gives
 * the copy its own lists holding the same element references, and it shares the service. The
 * drop-down subclass adds display and data member names and a selected row, which it hands out as
 * a clone or as a typed wrapper.
 */
using System;
using System.Linq;
using System.Collections.Generic;


using LorreNor.ThesAccess.Library;
using LorreNor.ThesAccess.Library.ServiceModel;


namespace LorreNor.ThesAccess.Controls
{
    /// <summary>
    /// Обобщённые свойства управляющего элемента для доступа к справочной информации.
    /// </summary>
    [Serializable()]
    public class ThessAccessProperties : IControlBaseProperties
    {
        /// <summary>
        /// Разделитель имён полей в строке полей выборки.
        /// </summary>
        private const char fieldsSeparator = ';';

        /// <summary>
        /// Stays null after the parameterless constructor until Service is set, and LookUp refuses
        /// to run without it.
        /// </summary>
        private IClassifierService _service;
        private string _namedConfig = "";
        private string _classifierName = "";
        private List<string> _fetchFields = new List<string>();
        /// <summary>
        /// Sorts and Filters can be set to null through their setters, so every reader of these two
        /// fields checks for null.
        /// </summary>
        private List<ISortOrder> _sorts = new List<ISortOrder>();
        private List<IFilter> _filters = new List<IFilter>();
        /// <summary>
        /// Never left null by the DisplayFields setter, which replaces null or empty input with a
        /// new empty list.
        /// </summary>
        private List<ControlDisplayField> _displayFields = new List<ControlDisplayField>();

        /// <summary>
        /// Конструктор создаёт экземпляр класса, 
        /// инициализируя обобщённые свойства элемента управления.
        /// </summary>
        internal ThessAccessProperties()
        { }

        /// <summary>
        /// The source must already have a service, so an object built only with the parameterless
        /// constructor cannot be copied.
        /// </summary>
        internal ThessAccessProperties(ThessAccessProperties source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (source.Service == null)
                throw new ArgumentException("В управляющий элемент не передан сервис доступа к кэшированным данным справочной информации.");

            _namedConfig = source._namedConfig;
            _classifierName = source._classifierName;

            _fetchFields.Clear();
            foreach (string field in source._fetchFields)
                _fetchFields.Add(field);

            _displayFields.Clear();
            foreach (ControlDisplayField displField in source._displayFields)
                _displayFields.Add(displField);

            _filters.Clear();
            // A null filter or sort list in the source becomes an empty list in the copy, not
            // null.
            if (source._filters != null)
                foreach (IFilter filter in source._filters)
                    _filters.Add(filter);

            _sorts.Clear();
            if (source._sorts != null)
                foreach (ISortOrder sortJoin in source._sorts)
                    _sorts.Add(sortJoin);

            // The service instance is shared with the source, not duplicated.
            _service = source._service;
        }

        #region IControlBaseProperties Members

        /// <summary>
        /// Определяет имя конфигурации доступа к справочной информации. 
        /// Задаётся именем секции настроек в конфигурационном файле доступа или именем конфигурации.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string NamedConfig
        {
            get { return _namedConfig; }
            set { _namedConfig = value; }
        }

        /// <summary>
        /// Наименование классификатора
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ClassifierName
        {
            get { return _classifierName; }
            set { _classifierName = value; }
        }

        /// <summary>
        /// Возвращает или определяет список имён (строковых представлений) свойств, 
        /// извлекаемых из кэширующего провайдера. 
        /// Элементы коллекции не могут иметь значения NULL.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ICollection<string> FetchFields
        {
            get { return _fetchFields; }
            // The getter returns the live list, so callers' edits take effect directly. The setter
            // stores a copy, so later changes to the passed collection do not. Passing null makes
            // ToList throw.
            set { _fetchFields = value.ToList(); }
        }

        /// <summary>
        /// Задаёт или возвращает коллекцию критериев сортировки
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ICollection<ISortOrder> Sorts
        {
            get { return _sorts; }
            set
            {
                // Null is stored as is; LookUp and Clear then skip sorting.
                if (value == null)
                    _sorts = null;
                else
                    _sorts = value.ToList();
            }
        }

        /// <summary>
        /// Задаёт или возвращает коллекцию фильтров
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ICollection<IFilter> Filters
        {
            get { return _filters; }
            set
            {
                if (value == null)
                    _filters = null;
                else
                    _filters = value.ToList();
            }
        }

        /// <summary>
        /// Задаёт или возвращает коллекцию отображаемых полей
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ICollection<ControlDisplayField> DisplayFields
        {
            get { return _displayFields; }
            set
            {
                // For example, assigning an empty array gives a fresh list, so a later Add by a
                // caller through the getter cannot reach the array.
                if ((value == null) || (value.Count == 0))
                    _displayFields = new List<ControlDisplayField>();
                else
                    _displayFields = value.ToList();
            }
        }
        #endregion

        /// <summary>
        /// Выполняет сброс свойств доступа к справочной информации
        /// </summary>
        public void Clear()
        {
            // The service is left as it is, and a list that was set to null stays null.
            _namedConfig = string.Empty;
            _classifierName = string.Empty;
            if (_fetchFields != null)
                _fetchFields.Clear();
            if (_sorts != null)
                _sorts.Clear();
            if (_filters != null)
                _filters.Clear();
            if (_displayFields != null)
                _displayFields.Clear();
        }

        /// <summary>
        /// Возвращает/устанавливает сервис,
        /// обеспечивающий доступ к справочной информации
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IClassifierService Service
        {
            get
            {
                return _service;
            }
            set
            {
                // Once set, the service can be replaced but not removed.
                if (value == null)
                    throw new ArgumentNullException("Service");

                _service = value;
            }
        }

        /// <summary>
        /// Выполняет инициализацию данных на основе текущих свойств 
        /// и извлекает данные
        /// </summary>
        public IFetch<IDataItem> LookUp()
        {
            // The checks run in this order, so a missing service is reported before a missing
            // configuration or classifier name.
            if (_service == null)
                throw new InvalidOperationException("В управляющий элемент не передан сервис доступа к кэшированным данным справочной информации.");

            if (string.IsNullOrEmpty(_namedConfig))
                throw new InvalidOperationException("Не указано наименование применяемой конфигурации.");

            if (string.IsNullOrEmpty(_classifierName))
                throw new InvalidOperationException("Не указано наименование классификатора.");

            Request request = new Request(_classifierName);
            if (_fetchFields != null)
                request.AddFetchField(_fetchFields);

            if (_filters != null)
            {
                // Each filter is converted before being added, so any IFilter implementation can
                // be sent.
                foreach (IFilter filter in _filters)
                    request.AddFilter(LorreNor.ThesAccess.Utils.ConvertToSerializableFilter(filter));
            }

            if (Sorts != null)
            {
                // Only the property name and direction are carried over into a new SortOrder.
                foreach (ISortOrder sortOrd in Sorts)
                    request.AddSort(new SortOrder(sortOrd.PropertyName, sortOrd.Direction));
            }
            return Service.LookUp(request, NamedConfig);
        }

    }//end of class ThessAccessProperties

    /// <summary>
    /// Extends the query settings with what a drop-down control needs: the member names and the
    /// currently chosen row.
    /// </summary>
    public class ThessAccessPropertiesDropDown : ThessAccessProperties
    {
        private string _displayMember;
        private string _dataMember;
        private IDataItem _selectedRow;

        /// <summary>
        /// Конструктор создаёт экземпляр класса, 
        /// инициализируя обобщённые свойства элемента управления.
        /// </summary>
        internal ThessAccessPropertiesDropDown()
        { }

        /// <summary>
        /// Display and data member names are copied; the selected row is not, so the copy starts
        /// with no selection.
        /// </summary>
        internal ThessAccessPropertiesDropDown(ThessAccessPropertiesDropDown source)
            : base(source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            _displayMember = source._displayMember;
            _dataMember = source._dataMember;
        }

        [System.ComponentModel.Browsable(false)]
        public string DisplayMember
        {
            get { return _displayMember; }
            set { _displayMember = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public IDataItem SelectedRow
        {
            get
            {
                if (_selectedRow == null)
                    return null;

                // Each read returns a new clone, so changes made to the result do not reach the
                // stored row. The setter keeps the reference it is given.
                return (IDataItem)(_selectedRow).Clone();
            }
            set { _selectedRow = value; }
        }
        /// <summary>
        /// Возвращает выбранную строку, приведённую к заданному типу
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public T GetSelectedRow<T, TM>() where TM : T, IAccessorInitializer, new()
        {
            // With no selection the result is default(T), which is null for reference types.
            if (_selectedRow == null)
                return default(T);

            TM result = new TM();
            // TM is initialised from the stored row itself rather than a clone, unlike the
            // SelectedRow getter.
            result.Init(_selectedRow);

            return result;
        }
    }//end of class ThessAccessPropertiesDropDown
}//end of namespace LorreNor.ThesAccess.Controls
