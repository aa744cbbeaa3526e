using System;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Представляет параметры экспорта документа в формат EMF.
    /// </summary>
    public class PrepareReportUnitEmfExportOptions: PrepareReportUnitExportOptions
    {
        /// <summary>
        /// Получает или задает коэффициент масштабирования экспортируемого документа.
        /// <para>Значение по умолчанию - 1.0d.</para>
        /// </summary>
        public Double Zoom = 1.0d;

        /// <summary>
        /// Получает или задает значение, указывающее, требуется ли обрезать верхние и нижние поля документа перед экспортом.
        /// <para>Значение по умолчанию - False.</para>
        /// </summary>
        public Boolean CutEdges = false;

        /// <summary>
        /// Получает или задает формат изображения.
        /// <para>Значение по умолчанию - ReportImageFormat.Color.</para>
        /// </summary>
        public ReportImageFormat ImageFormat = ReportImageFormat.Color;

        /// <summary>
        /// Получает или задает тип обработки изображения, если формат изображения - монохромный.
        /// <para>Значение по умолчанию - ReportMonochromeDitheringType.FloydSteinberg.</para>
        /// </summary>
        public ReportMonochromeDitheringType DitheringType = ReportMonochromeDitheringType.FloydSteinberg;

        /// <summary>
        /// Получает или задает разрешение экспортируемого изображения в dpi.
        /// <para>Значение по умолчанию - 100.</para>
        /// </summary>
        public Int32 Resolution = 100;

        /// <summary>
        /// Получает или задает страницы для экспорта. 
        /// Страницы, указываются через запятую, а диапазон дефисом. Например: «1,3,5-12».
        /// Если задано пустое значение, то все страницы экспортируются.
        /// <para>Значение по умолчанию - все страницы.</para>
        /// </summary>
        public String Pages = String.Empty;

        /// <summary>
        /// Инициализирует опцию экспорта в формат EMF текущего документа.
        /// </summary>
        /// <inheritdoc/>
        internal PrepareReportUnitEmfExportOptions(Boolean isAvailable, String fileName, RuntimeMethodHandle exportFactory)
            : base(isAvailable, fileName, exportFactory)
        {
        }
    }
}
