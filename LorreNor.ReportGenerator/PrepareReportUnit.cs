using System;
using LorreNor.Catalog;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Представляет объект, выполняющий операции подготовки отчетности.
    /// </summary>
    /// <inheritdoc/>
    public abstract class PrepareReportUnit
    {
        /// <summary>
        /// Хранит ссылку на объект-исполнитель.
        /// </summary>
        private PrepareReportUnitExecutor executor;
        
        /// <summary>
        /// Выполняет инициализацию объекта.
        /// </summary>
        /// <param name="publicToken">
        /// Публичный токен запроса.
        /// </param>
        /// <param name="reportCode">
        /// Код отчета.
        /// </param>
        public abstract void Initialize(RequestPublicToken publicToken, string reportCode);

        /// <summary>
        /// Возвращает адрес каталога печатной формы.
        /// </summary>
        public abstract CatalogAddress GetReportTemplateAddress();

        /// <summary>
        /// Возвращает зарегестрированное окружение работы.
        /// </summary>
        /// <returns>
        /// Окружение работы.
        /// </returns>
        public abstract IServiceProvider GetEnvironment();
        
        /// <summary>
        /// Заполняет двнные контекста подготовки отчета.
        /// </summary>
        /// <param name="reportUnitContext">
        /// Контекст подготовки отчета.
        /// </param>
        public abstract void FillReportContext(PrepareReportUnitContext reportUnitContext);

        /// <summary>
        /// Выполняет действия после формирования отчета.
        /// </summary>
        /// <param name="reportUnitContext">
        /// Контекст подготовки отчета.
        /// </param>
        public abstract void ReportPrepared(PrepareReportUnitContext reportUnitContext);

        /// <summary>
        /// Выполняет действия после подготовки отчета.
        /// </summary>
        /// <param name="reportUnitContext">
        /// Контекст подготовки отчета.
        /// </param>
        public abstract void ReportExecuted(PrepareReportUnitContext reportUnitContext);

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат EXCEL.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitExcelExportOptions CreateExcelExportOptions()
        {
            // Every factory method below delegates to the executor set by InitializeInternal;
            // calling one before that has run hits a null executor.
            return this.executor.CreateExcelExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат RTF.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitRtfExportOptions CreateRtfExportOptions()
        {
            return this.executor.CreateRtfExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат PDF.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitPdfExportOptions CreatePdfExportOptions()
        {
            return this.executor.CreatePdfExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат XPS.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitXpsExportOptions CreateXpsExportOptions()
        {
            return this.executor.CreateXpsExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат BMP.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitBmpExportOptions CreateBmpExportOptions()
        {
            return this.executor.CreateBmpExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат EMF.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitEmfExportOptions CreateEmfExportOptions()
        {
            return this.executor.CreateEmfExportOptions();

        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат GIF.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitGifExportOptions CreateGifExportOptions()
        {
            return this.executor.CreateGifExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат HTML.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitHtmlExportOptions CreateHtmlExportOptions()
        {
            return this.executor.CreateHtmlExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат JPEG.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitJpegExportOptions CreateJpegExportOptions()
        {
            return this.executor.CreateJpegExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат MHT.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitMhtExportOptions CreateMhtExportOptions()
        {
            return this.executor.CreateMhtExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат ODS.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitOdsExportOptions CreateOdsExportOptions()
        {
            return this.executor.CreateOdsExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат ODT.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitOdtExportOptions CreateOdtExportOptions()
        {
            return this.executor.CreateOdtExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат PCX.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitPcxExportOptions CreatePcxExportOptions()
        {
            return this.executor.CreatePcxExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат PNG.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitPngExportOptions CreatePngExportOptions()
        {
            return this.executor.CreatePngExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат PPT2007.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitPpt2007ExportOptions CreatePpt2007ExportOptions()
        {
            return this.executor.CreatePpt2007ExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат TXT.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitTxtExportOptions CreateTxtExportOptions()
        {
            return this.executor.CreateTxtExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат TIFF.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitTiffExportOptions CreateTiffExportOptions()
        {
            return this.executor.CreateTiffExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат WORD2007.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitWord2007ExportOptions CreateWord2007ExportOptions()
        {
            return this.executor.CreateWord2007ExportOptions();
        }

        /// <summary>
        /// Создает экземпляр опций экспорта печатной формы в формат EXCEL2007.
        /// </summary>
        /// <returns>
        /// Экземпляр опций экспорта печатной формы в указанный формат.
        /// </returns>
        public PrepareReportUnitExcel2007ExportOptions CreateExcel2007ExportOptions()
        {
            return this.executor.CreateExcel2007ExportOptions();
        }

        /// <summary>
        /// Создает опции для печати отчета.
        /// </summary>
        /// <returns>
        /// Опции печати отчета.
        /// </returns>
        public PrepareReportPrintOptions CreatePrintOptions()
        {
            // Print options come from the executor in the same way as the export options.
            return this.executor.CreateReportPrintOptions();
        }

        /// <summary>
        /// Применяет системные параметры готовки отчета.
        /// </summary>
        /// <param name="systemExecutor">
        /// Системный исполнитель.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>или</para>
        /// <para><paramref name="systemExecutor"/>  равен <see langword="null" />  (<see langword="Nothing" />  в Visual Basic)</para>
        /// </exception>
        internal void InitializeInternal(PrepareReportUnitExecutor systemExecutor)
        {
            // A null executor is rejected here so that the failure surfaces now, not later in the
            // first CreateXxxOptions call.
            if (systemExecutor == null)
                throw new ArgumentNullException("systemExecutor");

            // Calling this again replaces the executor, and later option factories use the new
            // one.
            this.executor = systemExecutor;
        }
    }
}
