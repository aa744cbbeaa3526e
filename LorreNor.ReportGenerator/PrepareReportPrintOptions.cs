using Drawing = System.Drawing;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Представляет опции настроек печати.
    /// </summary>
    public class PrepareReportPrintOptions: PrepareReportUnitExportOptions
    {
        /// <summary>
        /// Получает или задает признак отображения диалога выбора принтера (значение по умолчанию - False).
        /// </summary>
        public bool ShowPrintDialog = false;

        /// <summary>
        /// Получает или задает настройки принтера. 
        /// Если не задан, то выбирается принтер из настроек виндоус.
        /// </summary>
        public Drawing.Printing.PrinterSettings PrinterSettings;

        /// <summary>
        /// The constructor is internal, so print options can only be obtained through the executor.
        /// </summary>
        internal PrepareReportPrintOptions (bool isAvailable, string fileName, System.RuntimeMethodHandle exportFactory) : base (isAvailable, fileName, exportFactory)
        {}
    }
}
