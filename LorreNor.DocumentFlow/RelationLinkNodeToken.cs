using System;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Represents identification token for document service document that is linked on tree link node.
    /// </summary>
    [Serializable]
    public sealed class RelationLinkNodeToken : RelationNodeToken, IEquatable<RelationLinkNodeToken>
    {
        /// <summary>
        /// Gets the key of the document token, that is linked with this link node.
        /// </summary>
        public long PointKey { get; private set; }

        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public bool Equals(RelationLinkNodeToken token)
        {
            if (token is null) return false;
            if (ReferenceEquals(this, token)) return true;
            // PointKey is compared on top of the record numbers and mode checked in the base.
            return base.Equals(token) && this.PointKey == token.PointKey;
        }

        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public override bool Equals(object token)
        {
            if (token is null) return false;
            if (ReferenceEquals(this, token)) return true;
            return token is RelationLinkNodeToken relationLinkNodeToken && Equals(relationLinkNodeToken);
        }

        /// <summary>
        /// Serves as hash function for current relation token object.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplication binds tighter than XOR, so this is (base * 397) ^ PointKey hash.
                return base.GetHashCode() * 397 ^ this.PointKey.GetHashCode();
            }
        }

        /// <summary>
        /// Indicates equality between left and right tokens.
        /// </summary>
        public static bool operator ==(RelationLinkNodeToken left, RelationLinkNodeToken right) => object.Equals(left, right);

        /// <summary>
        /// Indicates inequality between left and right tokens.
        /// </summary>
        public static bool operator !=(RelationLinkNodeToken left, RelationLinkNodeToken right) => !object.Equals(left, right);



        /// <summary>
        /// Initializes a new instance of the <see cref="RelationLinkNodeToken"/> class.
        /// </summary>
        public RelationLinkNodeToken(DocumentRecordNumber relationDocumentRecordNumber, DocumentRecordNumber recordNumber, RelationMode mode, long pointKey) : base(relationDocumentRecordNumber, recordNumber, mode)
        {
            this.PointKey = pointKey;
        }


    }
}
