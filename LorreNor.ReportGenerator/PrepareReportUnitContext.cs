using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LorreNor.Catalog;
using LorreNor.GenericPlatform;
using LorreNor.GenericPlatform.Automation;
using System.Runtime.CompilerServices;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Представляет объект, хранящий данные используемые для выполнения готовки отчетности на протяжении сеанса данного объекта.
    /// </summary>
    public class PrepareReportUnitContext
    {
        #region Поля

        /// <summary>
        /// Ссылка на печатную формы.
        /// </summary>
        private readonly CatalogAddress reportTemplateAddress;

        /// <summary>
        /// Хранит ссылку на зарегестрированное окружение работы.
        /// </summary>
        private readonly IServiceProvider environment;

        /// <summary>
        /// Хранит переменные контекста.
        /// </summary>
        private readonly Dictionary<String, String> variables;

        /// <summary>
        /// Содержит информацию о исходных таблицах данных печатной формы.
        /// </summary>
        private readonly DataTable[] dataTables;

        /// <summary>
        /// Хранит объект настроек экспорта необработанных данных.
        /// </summary>
        private readonly PrepareReportUnitExportOptions exportRawReportDocument;

        /// <summary>
        /// Хранит таблицы подготовленного отчета.
        /// </summary>
        private readonly IList<DataTable> prepareReportTables;

        /// <summary>
        /// Хранит параметры подготовки отчета.
        /// </summary>
        private readonly INamedParameters prepareReportParameters;

        /// <summary>
        /// Хранит параметры настроек экспорта отчета.
        /// </summary>
        private readonly List<PrepareReportUnitExportOptions> exports;

        /// <summary>
        /// Содержит переменные задаваемые методами подготовки отчета.
        /// </summary>
        private readonly INamedParameters reportVariables;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Инициализирует новый экземпляр класса подготовки отчета.
        /// </summary>
        /// <param name="environment">
        /// Окружение работы контекста.
        /// </param>
        /// <param name="reportTemplateAddress">
        /// Ссылка на печатную формы .
        /// </param>
        /// <param name="dataTables">
        /// Ибор метаданных таблиц печатной формы.
        /// </param>
        /// <param name="variables">
        /// Ибор переменных печатной формы.
        /// </param>
        /// <param name="exportRawReportDocument">
        /// Настройки записи необработанных данных.
        /// </param>
        /// <param name="prepareReportTables">
        /// Метаданные таблиц подготовленной печатной формы.
        /// </param>
        /// <param name="prepareReportParameters">
        /// Параметры подготовки отчета.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="environment"/> не задано (пустая ссылка).</para>
        /// <para>-или-</para>
        /// <para><paramref name="reportTemplateAddress"/> не задано (пустая ссылка).</para>
        /// <para>-или-</para>
        /// <para><paramref name="dataTables"/> не задано (пустая ссылка).</para>
        /// <para>-или-</para>
        /// <para><paramref name="variables"/> не задано (пустая ссылка).</para>
        /// <para>-или-</para>
        /// <para><paramref name="exportRawReportDocument"/> не задано (пустая ссылка).</para>
        /// <para>-или-</para>
        /// <para><paramref name="prepareReportParameters"/> не задано (пустая ссылка).</para>
        /// <para>-или-</para>
        /// <para><paramref name="prepareReportTables"/> не задано (пустая ссылка).</para>
        /// </exception>
        internal PrepareReportUnitContext(IServiceProvider environment, CatalogAddress reportTemplateAddress, DataTable [] dataTables, Dictionary<String, String> variables, PrepareReportUnitExportOptions exportRawReportDocument, IList<DataTable> prepareReportTables, INamedParameters prepareReportParameters)
        {
            if (environment == null)
                throw new ArgumentNullException("environment");
            if (reportTemplateAddress == null)
                throw new ArgumentNullException("reportTemplateAddress");
            if (dataTables == null)
                throw new ArgumentNullException("dataTables");
            if (variables == null)
                throw new ArgumentNullException("variables");
            if (exportRawReportDocument == null)
                throw new ArgumentNullException("exportRawReportDocument");
            if (prepareReportTables == null)
                throw new ArgumentNullException("prepareReportTables");
            if (prepareReportParameters == null)
                throw new ArgumentNullException("prepareReportParameters");

            this.environment = environment;
            this.reportTemplateAddress = reportTemplateAddress;
            this.dataTables = dataTables;
            this.variables = variables;
            this.exportRawReportDocument = exportRawReportDocument;
            this.prepareReportTables = prepareReportTables;
            this.prepareReportParameters = prepareReportParameters;

            // The raw-document export is always the first entry in the export list, and later
            // AddExports calls append after it.
            this.exports = new List<PrepareReportUnitExportOptions> {exportRawReportDocument};
            // Variables set by preparation methods live in their own collection, separate from the
            // template's string variables.
            this.reportVariables = new NamedParametersAdapter(new NamedParameters());
        }
        #endregion

        #region Методы
        /// <summary>
        /// Добавляет параметры экспорта отчета.
        /// </summary>
        /// <param name="options">
        /// Параметры экспорта отчета в указанный формат.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="options"/> не задано (пустая ссылка).</para>
        /// </exception>
        public void AddExports(params PrepareReportUnitExportOptions[] options)
        {
            if (options == null)
                throw new ArgumentNullException("options");

            // A null element inside options is not rejected here; HasExportsErrors and AllExported
            // would then fail when they dereference it.
            this.exports.AddRange(options);
        }

        /// <summary>
        /// Возвращает параметры экспорта для всех доступных форматов экспорта.
        /// </summary>
        /// <returns>
        /// Массив параметров экспорта для всех форматов экспорта отчета.
        /// </returns>
        public PrepareReportUnitExportOptions[] GetExports()
        {
            // A copy is returned, so callers cannot add or remove exports through the array.
            return this.exports.ToArray();
        }
        #endregion
        #region Свойства

        /// <summary>
        /// Возвращает ссылку на печатную форму.
        /// </summary>
        public CatalogAddress ReportTemplateAddress
        {
            get {return this.reportTemplateAddress;}
        }

        /// <summary>
        /// Возвращает ссылку на зарегестрированное окружение работы.
        /// </summary>
        public IServiceProvider Environment
        {
            get { return this.environment; }
        }

        /// <summary>
        /// Возвращает метаданные таблиц печатной формы.
        /// </summary>
        public DataTable[] DataSources
        {
            get { return this.dataTables; }
        }

        /// <summary>
        /// Возвращает переменные печатной формы.
        /// </summary>
        public Dictionary<String, String> Variables
        {
            // The template's own dictionary is returned, not a copy, so writes through it change
            // the template variables in place.
            get {return  this.variables;}
        }

        /// <summary>
        /// Возвращает настройки записи необработанных данных.
        /// </summary>
        public PrepareReportUnitExportOptions ExportRawReportDocument
        {
            get {return  this.exportRawReportDocument;}
        }

        /// <summary>
        /// Получает признак, что одна или несколько задач экспорта, завершились ошибкой.
        /// </summary>
        public bool HasExportsErrors
        {
            // Errors count only for exports that are both available and enabled.
            get { return this.exports.Any(eo => eo.IsAvailable && eo.Enabled && eo.ExportException != null); }
        }

        /// <summary>
        /// Получает признак, что все выбранные задачи экспорта отчета выполнены (экспортированы).
        /// </summary>
        public bool AllExported
        {
            // Only exports that are both available and enabled count here, including the raw one.
            get { return this.exports.All(x => !(x.IsAvailable && x.Enabled) || x.Exported); }
        }

        /// <summary>
        /// Возвращает таблицы подготовленного отчета
        /// </summary>
        public IList<DataTable> PrepareReportTables
        {
            get { return this.prepareReportTables; }
        }
        #endregion

        #region Свойства
        /// <summary>
        /// Возвращает параметры подготовки отчета.
        /// </summary>
        internal INamedParameters PrepareReportParameters
        {
            get {return this.prepareReportParameters;}
        }
        /// <summary>
        /// Возвращает переменные, задаваемые методами подготовки отчета.
        /// </summary>
        internal INamedParameters ReportVariables
        {
            get { return this.reportVariables; }
        }
        #endregion
        #region Методы

        /// <summary>
        /// Возвращает параметр подготовки отчета.
        /// </summary>
        /// <typeparam name="TType">
        /// Тип параметра.
        /// </typeparam>
        /// <param name="name">
        /// Имя.
        /// </param>
        /// <param name="value">
        /// Значение переменной.
        /// </param>
        public virtual Boolean TryGetPrepareReportParameter<TType>(String name, out TType value)
        {
            return this.prepareReportParameters.TryGetParameter(name, out value);
        }

        /// <summary>
        /// Задает переменную.
        /// </summary>
        /// <typeparam name="TType">
        /// Тип переменной.
        /// <para>Допустимые типы можно проверить при помощи <see cref="ReportVariableParameterType.Validate"/></para>
        /// </typeparam>
        /// <param name="name">
        /// Имя.
        /// </param>
        /// <param name="value">
        /// Значение переменной.
        /// </param>
        public virtual void SetReportVariable<TType>(String name, TType value)
        {
            this.reportVariables.SetParameter (name, value);
        }

        /// <summary>
        /// Задает переменную.
        /// </summary>
        /// <param name="name">
        /// Имя.
        /// </param>
        /// <param name="value">
        /// Значение переменной.
        /// </param>
        /// <param name="type">
        /// Тип переменной.
        /// <para>Допустимые типы можно проверить при помощи <see cref="ReportVariableParameterType.Validate"/></para>
        /// </param>
        public virtual void SetReportVariable(String name, Object value, Type type)
        {
            this.reportVariables.SetParameter(name, value, type);
        }

        /// <summary>
        /// Возвращает значение переменной.
        /// </summary>
        /// <typeparam name="TType">
        /// Тип переменной.
        /// <para>Допустимые типы можно проверить при помощи <see cref="ReportVariableParameterType.Validate"/></para>
        /// </typeparam>
        /// <param name="name">
        /// Имя.
        /// </param>
        /// <param name="value">
        /// Значение переменной.
        /// </param>
        public virtual Boolean TryGetReportVariable<TType>(String name, out TType value)
        {
            return this.reportVariables.TryGetParameter(name, out value);
        }

        /// <summary>
        /// Возвращает значение переменной.
        /// </summary>
        /// <param name="name">
        /// Имя.
        /// </param>
        /// <typeparam name="TType">
        /// Тип переменной.
        /// <para>Допустимые типы можно проверить при помощи <see cref="ReportVariableParameterType.Validate"/></para>
        /// </typeparam>
        public virtual TType GetReportVariable<TType>(String name)
        {
            return this.reportVariables.GetParameter<TType>(name);
        }
        #endregion
    }
}
