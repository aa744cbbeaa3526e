using System;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Represents identification token for document service document that is used within relation document content as connector between nodes.
    /// </summary>
    [Serializable]
    public class RelationNodeToken : RelationItemToken, IEquatable<RelationNodeToken>
    {
        /// <summary>
        /// Gets the value indicating whether link node can be updated.
        /// </summary>
        public RelationMode Mode { get; private set; }

        #region base


        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public bool Equals(RelationNodeToken token)
        {
            if (token is null) return false;
            if (ReferenceEquals(this, token)) return true;
            // Tokens with the same record numbers but different modes are not equal.
            return base.Equals(token) && this.Mode == token.Mode;
        }

        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public override bool Equals(object token)
        {
            if (token is null) return false;
            if (ReferenceEquals(this, token)) return true;
            // An exact type check keeps a plain node token from equaling a derived link or
            // link-node token.
            if (token.GetType() != GetType()) return false;
            return Equals((RelationNodeToken)token);
        }

        /// <summary>
        /// Serves as hash function for current relation token object.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // The mode's integer value is XORed into the base hash, so items that differ only
                // in mode still hash apart.
                return (base.GetHashCode() * 397) ^ (int)this.Mode;
            }
        }

        /// <summary>
        /// Indicates equality between left and right tokens.
        /// </summary>
        public static bool operator ==(RelationNodeToken left, RelationNodeToken right) => object.Equals(left, right);

        /// <summary>
        /// Indicates inequality between left and right tokens.
        /// </summary>
        public static bool operator !=(RelationNodeToken left, RelationNodeToken right) => !object.Equals(left, right);

        #endregion base

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationNodeToken"/> class.
        /// </summary>
        public RelationNodeToken(DocumentRecordNumber relationDocumentRecordNumber, DocumentRecordNumber recordNumber, RelationMode mode) : base(relationDocumentRecordNumber, recordNumber)
        {
            this.Mode = mode;
        }
    }
}
