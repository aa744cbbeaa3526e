using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace LorreNor.Navigator
{
    /// <summary>
    /// <para title="ru">
    /// Предоставляет графический компонент, осуществляющий представление 
    /// данных из заданного в параметре Template шаблона.
    /// </para>
    /// <para title="en">
    /// Provides a component that presents data from a template.
    /// </para>
    /// </summary>
    public partial class NavigatorControl : UserControl
    {
        /// <summary>
        /// This is static, so a single lock object is shared by every NavigatorControl instance. A
        /// lock taken on it in one control blocks the same section in all other controls.
        /// </summary>
        private static readonly object SyncObject = new object();

        /// <summary>
        /// Перечисление, определяющее местоположение видимости всплывающей подсказки.
        /// </summary>
        private enum TooltipLocations
        {
            /// <summary>
            /// The values are numbered from zero in declaration order, so reordering them changes
            /// their numeric values. There is no BottomRight member.
            /// </summary>
            TopLeft,
            BottomLeft,
            TopRight
        }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для события <see cref="NavigatorControl.LayoutChanged">LayoutChanged</see>.
    /// </para>
    /// <para title="en">
    /// Provides data for the <see cref="NavigatorControl.LayoutChanged">LayoutChanged</see> event.
    /// </para>
    /// </summary>
    public sealed class LayoutEventArgs : EventArgs
    {
        /// <summary>
        /// The layout is stored as given, without a null check.
        /// </summary>
        public LayoutEventArgs(NavigatorLayout layout)
        {
            Layout = layout;
        }

        public NavigatorLayout Layout { get; }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для событий, которые содержат информацию о строке данных.
    /// </para>
    /// <para title="en">
    /// Provides data for events that contain information about the data row.
    /// </para>
    /// </summary>
    public sealed class DataRowEventArgs : EventArgs
    {
        /// <summary>
        /// The row is stored as given, without a null check.
        /// </summary>
        public DataRowEventArgs(DataRowView row)
        {
            Row = row;
        }

        public DataRowView Row { get; }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для события <see cref="NavigatorControl.LoadError">LoadError</see>.
    /// </para>
    /// <para title="en">
    /// Provides data for the <see cref="NavigatorControl.LoadError">LoadError</see> event.
    /// </para>
    /// </summary>
    public sealed class LoadErrorEventArgs : EventArgs
    {
        /// <summary>
        /// The exception is stored as given, without a null check.
        /// </summary>
        public LoadErrorEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для события <see cref="NavigatorControl.DataLoading">DataLoading</see>.
    /// </para>
    /// <para title="en">
    /// Provides data for the <see cref="NavigatorControl.DataLoading">DataLoading</see> event.
    /// </para>
    /// </summary>
    public sealed class DataLoadingEventArgs : EventArgs
    {
        /// <summary>
        /// The table is stored by reference rather than copied, so handlers get the same DataTable
        /// instance the caller passed in.
        /// </summary>
        public DataLoadingEventArgs(DataTable source)
        {
            Source = source;
        }

        public DataTable Source { get; }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для события <see cref="NavigatorControl.DataRowDoubleClick">DataRowDoubleClick</see>.
    /// </para>
    /// <para title="en">
    /// Provides data for the <see cref="NavigatorControl.DataRowDoubleClick">DataRowDoubleClick</see> event.
    /// </para>
    /// </summary>
    public sealed class DataRowDoubleClickEventArgs : EventArgs
    {
        /// <summary>
        /// Neither argument is checked, so the row and the column name may be null.
        /// </summary>
        public DataRowDoubleClickEventArgs(DataRowView row, string columnName)
        {
            Row = row;
            ColumnName = columnName;
        }

        public DataRowView Row { get; }

        public string ColumnName { get; }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для события <see cref="NavigatorControl.BeforeRefreshData">BeforeRefreshData</see>.
    /// </para>
    /// <para title="en">
    /// Provides data for the <see cref="NavigatorControl.BeforeRefreshData">BeforeRefreshData</see> event.
    /// </para>
    /// </summary>
    public sealed class BeforeRefreshDataEventArgs : EventArgs
    {
        public BeforeRefreshDataEventArgs()
        {
            Cancel = false;
        }

        /// <summary>
        /// This starts as false on every new instance, so it stays false unless a handler sets it.
        /// </summary>
        public bool Cancel { get; set; }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для события <see cref="NavigatorControl.PlanChanged">PlanChanged</see>.
    /// </para>
    /// <para title="en">
    /// Provides data for the <see cref="NavigatorControl.PlanChanged">PlanChanged</see> event.
    /// </para>
    /// </summary>
    public sealed class PlanChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The plan name is not checked and may be null or empty.
        /// </summary>
        public PlanChangedEventArgs(string planName)
        {
            PlanName = planName;
        }

        public string PlanName { get; }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для отменяемых событий.
    /// </para>
    /// <para title="en">
    /// Provides data for cancelable events.
    /// </para>
    /// </summary>
    public class CancelableEventArgs : EventArgs
    {
        /// <summary>
        /// Base class for events that can be cancelled. Cancel starts as false, and a handler sets
        /// it to true to request cancellation. BeforeRefreshDataEventArgs has the same Cancel
        /// property but does not derive from this class.
        /// </summary>
        public CancelableEventArgs()
        {
            Cancel = false;
        }

        public bool Cancel { get; set; }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для отменяемого события <see cref="NavigatorControl.BeforeDataExport">BeforeDataExport</see>.
    /// </para>
    /// <para title="en">
    /// Provides data for the cancelable <see cref="NavigatorControl.BeforeDataExport">BeforeDataExport</see> event.
    /// </para>
    /// </summary>
    public sealed class BeforeDataExportEventArgs : CancelableEventArgs
    {
        /// <summary>
        /// None of the arguments are checked. The caller's list is stored by reference rather than
        /// copied, so changes made through Columns are seen by everyone holding that list.
        /// </summary>
        public BeforeDataExportEventArgs(List<string> columns, string formatName, string worksheetName)
        {
            Columns = columns;
            FormatName = formatName;
            WorksheetName = worksheetName;
        }

        public List<string> Columns { get; }

        public string FormatName { get; }

        public string WorksheetName { get; }
    }


    /// <summary>
    /// <para title="ru">
    /// Предоставляет данные для события <see cref="NavigatorControl.DataExport">DataExport</see>.
    /// </para>
    /// <para title="en">
    /// Provides data for the <see cref="NavigatorControl.DataExport">DataExport</see> event.
    /// </para>
    /// </summary>
    public sealed class DataExportEventArgs : EventArgs
    {
        public DataExportEventArgs(string formatName, string worksheetName)
        {
            // An empty format name is rejected the same way as null, and both raise
            // ArgumentNullException. The worksheet name is not checked and may be null or empty.
            if (string.IsNullOrEmpty(formatName))
                throw new ArgumentNullException("formatName");

            FormatName = formatName;
            WorksheetName = worksheetName;
        }

        public string FormatName { get; }

        public string WorksheetName { get; }
    }
}
