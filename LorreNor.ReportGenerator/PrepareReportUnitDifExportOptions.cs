using System;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Представляет параметры экспорта документа в формат DIF.
    /// </summary>
    public class PrepareReportUnitDifExportOptions: PrepareReportUnitExportOptions
    {
        /// <summary>
        /// Получает или задает страницы для экспорта. 
        /// Страницы, указываются через запятую, а диапазон дефисом. Например: «1,3,5-12».
        /// Если задано пустое значение, то все страницы экспортируются.
        /// <para>Значение по умолчанию - все страницы.</para>
        /// </summary>
        public String Pages = String.Empty;

        /// <summary>
        /// Инициализирует опцию экспорта в формат DIF текущего документа.
        /// </summary>
        /// <inheritdoc/>
        internal PrepareReportUnitDifExportOptions(Boolean isAvailable, String fileName, RuntimeMethodHandle exportFactory)
            : base(isAvailable, fileName, exportFactory)
        {
        }
    }
}
