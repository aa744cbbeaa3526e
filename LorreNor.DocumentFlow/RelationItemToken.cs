using System;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Base represents identification token for relation service documents that are used within relation document content.
    /// </summary>
    [Serializable]
    public abstract class RelationItemToken : IEquatable<RelationItemToken>
    {
        /// <summary>
        /// Defines the relation document token that contains this item token.
        /// </summary>
        public DocumentRecordNumber RelationDocumentRecordNumber { get; private set; }

        /// <summary>
        /// Defines the record token of this item token.
        /// </summary>
        public DocumentRecordNumber RecordNumber { get; private set; }

        #region base


        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public bool Equals(RelationItemToken token)
        {
            // Two items are equal when both record numbers are equal; a null on both sides counts
            // as equal through object.Equals.
            if (token is null) return false;
            if (ReferenceEquals(this, token)) return true;
            return object.Equals(this.RelationDocumentRecordNumber, token.RelationDocumentRecordNumber) && object.Equals(this.RecordNumber, token.RecordNumber);
        }

        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public override bool Equals(object token)
        {
            if (token is null) return false;
            if (ReferenceEquals(this, token)) return true;
            // The exact runtime type must match, so a base item never equals a derived item with
            // the same numbers.
            if (token.GetType() != GetType()) return false;
            return Equals((RelationItemToken)token);
        }

        /// <summary>
        /// Serves as hash function for current relation token object.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Each null part hashes as 0; multiplying by 397 before XOR keeps swapped values
                // from colliding, so (a, b) and (b, a) usually hash apart.
                return ((RelationDocumentRecordNumber is null ? 0 : RelationDocumentRecordNumber.GetHashCode()) * 397) ^ (RecordNumber is null ? 0 : RecordNumber.GetHashCode());
            }
        }

        /// <summary>
        /// Indicates equality between left and right tokens.
        /// </summary>
        public static bool operator ==(RelationItemToken left, RelationItemToken right) => object.Equals(left, right);

        /// <summary>
        /// Indicates inequality between left and right tokens.
        /// </summary>
        public static bool operator !=(RelationItemToken left, RelationItemToken right) => !object.Equals(left, right);
        #endregion base

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationItemToken"/> class.
        /// </summary>
        protected RelationItemToken(DocumentRecordNumber relationDocumentRecordNumber, DocumentRecordNumber recordNumber)
        {
            // Both values are stored without checks; either one may be null and Equals and
            // GetHashCode allow for that.
            this.RelationDocumentRecordNumber = relationDocumentRecordNumber;
            this.RecordNumber = recordNumber;
        }
    }
}
