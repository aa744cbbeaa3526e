/*
 * Describes how one column of a bulk copy source maps to a destination column, with each side
 * named either by column name or by zero-based ordinal but never both. Setting a name resets that
 * side's ordinal to -1, and setting an ordinal clears the name, so the last setter called wins.
 * The name getters report an empty string rather than null. For example, new
 * DalBulkCopyColumnMapping(2, "Amount") ends with SourceOrdinal 2, SourceColumn "",
 * DestinationColumn "Amount" and DestinationOrdinal -1.
 */
namespace LorreNor.Dal
{
    public sealed class DalBulkCopyColumnMapping
    {
        private string destinationColumnName;
        private int destinationColumnOrdinal;
        private string sourceColumnName;
        private int sourceColumnOrdinal;

        /// <summary>
        /// Leaves both sides unset: the names are null, so the getters return empty strings, and
        /// both ordinals are -1.
        /// </summary>
        public DalBulkCopyColumnMapping()
        {
            SourceColumn = null;
            DestinationColumn = null;
        }

        public DalBulkCopyColumnMapping(string sourceColumn, string destinationColumn)
        {
            SourceColumn = sourceColumn;
            DestinationColumn = destinationColumn;
        }

        public DalBulkCopyColumnMapping(int sourceColumnOrdinal, string destinationColumn)
        {
            SourceOrdinal = sourceColumnOrdinal;
            DestinationColumn = destinationColumn;
        }

        public DalBulkCopyColumnMapping(string sourceColumn, int destinationOrdinal)
        {
            SourceColumn = sourceColumn;
            DestinationOrdinal = destinationOrdinal;
        }

        public DalBulkCopyColumnMapping(int sourceColumnOrdinal, int destinationOrdinal)
        {
            SourceOrdinal = sourceColumnOrdinal;
            DestinationOrdinal = destinationOrdinal;
        }

        public string DestinationColumn
        {
            get
            {
                // A null name, left by an ordinal set or a null assignment, reads as empty, so
                // callers never see null here.
                if (destinationColumnName != null) return destinationColumnName;
                return string.Empty;
            }
            set
            {
                // -1 marks the ordinal as unused; it can only be stored through here, because the
                // DestinationOrdinal setter rejects negative values.
                destinationColumnOrdinal = -1;
                destinationColumnName = value;
            }
        }
        public int DestinationOrdinal
        {
            get
            {
                return destinationColumnOrdinal;
            }
            set
            {
                // Negative ordinals throw before any field changes, so a failed set leaves the
                // previous mapping intact.
                if (value < 0) throw new System.ArgumentOutOfRangeException("DestinationOrdinal");
                destinationColumnName = null;
                destinationColumnOrdinal = value;
            }
        }

        public string SourceColumn
        {
            get
            {
                if (sourceColumnName != null) return sourceColumnName;
                return string.Empty;
            }
            set
            {
                sourceColumnOrdinal = -1;
                sourceColumnName = value;
            }
        }

        public int SourceOrdinal
        {
            get
            {
                return sourceColumnOrdinal;
            }
            set
            {
                if (value < 0) throw new System.ArgumentOutOfRangeException("SourceOrdinal");
                sourceColumnName = null;
                sourceColumnOrdinal = value;
            }
        }
    }

}
