/*
 * Defines two report group key strings and an icon type enum whose zero value, Widgets, is its
 * default.
 */
using System.Diagnostics.CodeAnalysis;

namespace LorreNor.ReportGenerator
{
    public static class KnownReportGroupKeys
    {
        public const string Widgets = "Widgets";
        public const string Olap = "Olap";
    }

    public enum IconType
    {
        Widgets = 0,

        Regular = 1,

        Analytic = 2

    }
}
