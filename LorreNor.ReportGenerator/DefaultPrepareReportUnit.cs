using System;
using System.Data;
using System.Linq;
using LorreNor.Catalog;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Предоставляет логику реализации базовой готовки отчета.
    /// </summary>
    internal sealed class DefaultPrepareReportUnit: PrepareReportUnit
    {
        /// <summary>
        /// Хранит дескриптор зарегистрированного окружения работы.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Хранит параметры готовки отчета.
        /// </summary>
        private readonly PrepareReportParameters reportParameters;

        /// <summary>
        /// Создает новый экземпляр класса <see cref="DefaultPrepareReportUnit"/>.
        /// </summary>
        /// <param name="serviceProvider">
        /// Зарегистрированные службы.
        /// </param>
        /// <param name="reportParameters">
        /// Параметры готовки отчета.
        /// </param>
        public DefaultPrepareReportUnit(IServiceProvider serviceProvider, PrepareReportParameters reportParameters)
        {
            // The service provider is kept as given and handed back unchanged by GetEnvironment.
            this.serviceProvider = serviceProvider;
            // The parameters are cloned so that changes the caller makes after construction do not
            // reach this unit, and changes here do not leak back.
            this.reportParameters = reportParameters.Clone();
        }

        /// <summary>
        /// Заполняет двнные контекста подготовки отчета.
        /// </summary>
        /// <param name="reportUnitContext">
        /// Контекст подготовки отчета.
        /// </param>
        public override void FillReportContext(PrepareReportUnitContext reportUnitContext)
        {
            // Only tables the template already declares are filled; source tables with no matching
            // name are ignored.
            foreach (var dataSource in reportUnitContext.DataSources)
            {
                // Names are matched case-insensitively, and the first match wins if the parameters
                // hold two tables whose names differ only in case.
                var sourceTable = reportParameters.ReportTables.FirstOrDefault(dataTable => String.Equals(dataTable.TableName, dataSource.TableName, StringComparison.InvariantCultureIgnoreCase));
                // A template table with no matching source is left as it was, including any rows
                // it already had.
                if (sourceTable != null)
                    this.FillTable (dataSource, sourceTable);
            }

            // The keys are copied to an array first because assigning into the dictionary while
            // enumerating its live key collection would invalidate the enumerator.
            foreach (string variableName in reportUnitContext.Variables.Keys.ToArray())
            {
                string value;
                // Only variables the template declares are set; a variable missing from the
                // parameters keeps its current value.
                if (this.reportParameters.TryGetReportVariable (variableName, out value))
                    reportUnitContext.Variables[variableName] = value;
            }
        }

        /// <summary>
        /// Выполняет заполнение целевой таблицы данными исходной таблицы.
        /// </summary>
        /// <param name="destinationTable">
        /// Целевая таблица.
        /// </param>
        /// <param name="sourceTable">
        /// Исходная таблица.
        /// </param>
        private void FillTable(DataTable destinationTable, DataTable sourceTable)
        {
            // Existing rows are cleared first, so the destination holds only the source rows and
            // repeated calls do not accumulate duplicates.
            destinationTable.Rows.Clear ();
            foreach (DataRow dataRow in sourceTable.Rows)
                destinationTable.ImportRow (dataRow);
        }

        /// <summary>
        /// Возвращает зарегестрированное окружение работы.
        /// </summary>
        /// <returns>
        /// Окружение работы.
        /// </returns>
        public override IServiceProvider GetEnvironment()
        {
            return this.serviceProvider;
        }

        /// <summary>
        /// Возвращает адрес каталога печатной формы.
        /// </summary>
        public override CatalogAddress GetReportTemplateAddress()
        {
            // A blank default address counts as missing, so whitespace-only addresses fail here
            // rather than later at template lookup.
            var result = this.reportParameters.GetDefaultReportAddress();
            if (String.IsNullOrWhiteSpace ((string)result))
                throw new InvalidOperationException ("Не задан адрес шаблона печатной формы по умолчанию");
            return result;
        }

        /// <summary>
        /// Выполняет инициализацию объекта.
        /// </summary>
        /// <param name="publicToken">
        /// Публичный токен запроса.
        /// </param>
        /// <param name="reportCode">
        /// Код отчета.
        /// </param>
        public override void Initialize(RequestPublicToken publicToken, string reportCode)
        {
        }

        /// <summary>
        /// Выполняет действия после подготовки отчета.
        /// </summary>
        /// <param name="reportUnitContext">
        /// Контекст подготовки отчета.
        /// </param>
        public override void ReportExecuted(PrepareReportUnitContext reportUnitContext)
        {
        }

        /// <summary>
        /// Выполняет действия после формирования отчета.
        /// </summary>
        /// <param name="reportUnitContext">
        /// Контекст подготовки отчета.
        /// </param>
        public override void ReportPrepared(PrepareReportUnitContext reportUnitContext)
        {
        }
    }
}
