using System;

namespace LorreNor.DataExporters
{
    /// <summary>
    /// The formats the navigator exports data to, by their names in the export dialog.
    /// </summary>
    public static class SupportedDataExportFormats
    {
        /// <summary>Excel workbook (.xlsx).</summary>
        public const string Excel = "Excel";

        /// <summary>OpenDocument spreadsheet (.ods).</summary>
        public const string ODF = "ODF";

        /// <summary>All formats, in the order the dialog offers them.</summary>
        public static readonly string[] All = { Excel, ODF };

        /// <summary>
        /// The format the navigator exports to when none is chosen: the first of <see cref="All"/>;
        /// the host's services do not change it.
        /// </summary>
        public static bool TryGetDefaultExportFormat(IServiceProvider serviceProvider, out string format)
        {
            format = All.Length > 0 ? All[0] : null;
            return format != null;
        }

        /// <summary>Position of the format (any letter case) in <see cref="All"/>.</summary>
        public static bool TryGetIndex(string format, out int index)
        {
            index = Array.FindIndex(All, f => string.Equals(f, format, StringComparison.OrdinalIgnoreCase));
            return index >= 0;
        }
    }
}
