using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreNor.DataExporters
{
    /// <summary>
    /// Comparison of a cell value with a category value (the same numbers as the grid's condition operators).
    /// </summary>
    public enum CategoryComparisonOperator
    {
        Equals = 0,
        NotEquals = 1,
        LessThan = 2,
        LessThanOrEqualTo = 3,
        GreaterThan = 4,
        GreaterThanOrEqualTo = 5
    }

    /// <summary>
    /// A category of a column's values: cells whose value compares to <see cref="Value"/> by
    /// <see cref="Operator"/> are exported as the category caption.
    /// </summary>
    public sealed class ColumnCategoryInfo
    {
        public ColumnCategoryInfo(CategoryComparisonOperator comparisonOperator, object value, string caption)
        {
            Operator = comparisonOperator;
            Value = value;
            Caption = caption;
        }

        public CategoryComparisonOperator Operator { get; }

        public object Value { get; }

        public string Caption { get; }

        /// <summary>Whether the cell value belongs to the category.</summary>
        public bool Matches(object cellValue)
        {
            if (cellValue == null || cellValue is DBNull || Value == null)
                return false;
            int result;
            try
            {
                object value = Convert.ChangeType(Value, cellValue.GetType(), System.Globalization.CultureInfo.InvariantCulture);
                result = Comparer<object>.Default.Compare(cellValue, value);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
            switch (Operator)
            {
                case CategoryComparisonOperator.Equals: return result == 0;
                case CategoryComparisonOperator.NotEquals: return result != 0;
                case CategoryComparisonOperator.LessThan: return result < 0;
                case CategoryComparisonOperator.LessThanOrEqualTo: return result <= 0;
                case CategoryComparisonOperator.GreaterThan: return result > 0;
                case CategoryComparisonOperator.GreaterThanOrEqualTo: return result >= 0;
                default: return false;
            }
        }
    }

    /// <summary>
    /// How one data column is exported: its place in the reader, type, header and width.
    /// </summary>
    public sealed class ColumnExporter
    {
        public ColumnExporter(string columnName, int columnIndex, Type columnType)
        {
            if (string.IsNullOrEmpty(columnName))
                throw new ArgumentNullException(nameof(columnName));
            if (columnIndex < 0)
                throw new ArgumentOutOfRangeException(nameof(columnIndex));
            ColumnName = columnName;
            ColumnIndex = columnIndex;
            ColumnType = columnType ?? throw new ArgumentNullException(nameof(columnType));
            Header = columnName;
        }

        public string ColumnName { get; }

        /// <summary>Ordinal of the column in the exported reader.</summary>
        public int ColumnIndex { get; }

        public Type ColumnType { get; }

        /// <summary>Template type name (int, string, date, datetime ...).</summary>
        public string DataTypeName { get; set; }

        /// <summary>Width in characters.</summary>
        public int ColumnWidth { get; set; }

        public string Header { get; set; }

        public int HeaderCol { get; set; }

        public int HeaderRow { get; set; }

        public int HeaderColSpan { get; set; }

        public int HeaderRowSpan { get; set; }

        public bool IsBound { get; set; }

        public bool IsReference { get; set; }

        public IList<ColumnCategoryInfo> Categories { get; } = new List<ColumnCategoryInfo>();

        /// <summary>
        /// The value as exported: the caption of the first category the value belongs to, or the value.
        /// </summary>
        public object GetExportValue(object value)
        {
            foreach (var category in Categories)
                if (category.Matches(value))
                    return category.Caption;
            return value;
        }
    }

    /// <summary>The exported columns, in export order.</summary>
    public sealed class ColumnExporterCollection : Collection<ColumnExporter>
    {
    }
}
