using System;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Представляет параметры экспорта документа в формат Excel.
    /// </summary>
    public class PrepareReportUnitExcelExportOptions: PrepareReportUnitExportOptions
    {
        /// <summary>
        /// Получает или задает качество картинок в документе. 
        /// <para>Значение по умолчанию - 1.0f</para>
        /// </summary>
        public Single Quality = 1.0f;

        /// <summary>
        /// Получает или задает разрешение картинок в документе см. в dpi.
        /// <para>Значение по умолчанию - 100</para>
        /// </summary>
        public Int32 Resolution = 100;

        /// <summary>
        /// Получает или задает значение, указывающее, требуется ли экспортировать верхние и нижние колонтитулы
        /// только на первую страницу.
        /// <para>Значение по умолчанию - False.</para>
        /// </summary>
        public Boolean UseOnePageHeaderAndFooter = false;

        /// <summary>
        /// Получает или задает значение, указывающее, требуется ли экспортировать
        /// только текст без элементов оформления. 
        /// <para>При установке этой опции все колонтитулы и фоновые изображения не будут экспортированы.</para>
        /// <para>Значение по умолчанию - False.</para>
        /// </summary>
        public Boolean ExportDataOnly = false;

        /// <summary>
        /// Получает или задает значение, указывающее, требуется ли вставлять разрывы страниц.
        /// <para>Значение по умолчанию - False.</para>
        /// </summary>
        public Boolean ExportPageBreaks = false;

        /// <summary>
        /// Получает или задает значение, указывающее, требуется ли 
        /// переносить форматирование объектов в документ Excel.
        /// <para>Значение по умолчанию - True.</para>
        /// </summary>
        public Boolean ExportObjectFormatting = true;

        /// <summary>
        /// Получает или задает значение, указывающее, требуется ли каждую страницу
        /// экспортировать на отдельный лист.
        /// <para>Значение по умолчанию - False.</para>
        /// </summary>
        public Boolean ExportEachPageToSheet = false;

        /// <summary>
        /// Получает или задает страницы для экспорта. 
        /// Страницы, указываются через запятую, а диапазон дефисом. Например: «1,3,5-12».
        /// Если задано пустое значение, то все страницы экспортируются.
        /// <para>Значение по умолчанию - все страницы.</para>
        /// </summary>
        public String Pages = String.Empty;

        /// <summary>
        /// Инициализирует опцию экспорта в формат Excel текущего документа.
        /// </summary>
        /// <inheritdoc/>
        internal PrepareReportUnitExcelExportOptions(Boolean isAvailable, String fileName, RuntimeMethodHandle exportFactory)
            : base(isAvailable, fileName, exportFactory)
        {
        }
    }
}
