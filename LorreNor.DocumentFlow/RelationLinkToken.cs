using System;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Represents identification token for document service document that is used within relation document content as connector between nodes.
    /// </summary>
    [Serializable]
    public sealed class RelationLinkToken : RelationNodeToken, IEquatable<RelationLinkToken>
    {
        /// <summary>
        /// Gets the left node of the link.
        /// </summary>
        public RelationLinkNodeToken LeftNode { get; private set; }

        /// <summary>
        /// Gets the right node of the link.
        /// </summary>
        public RelationLinkNodeToken RightNode { get; private set; }

        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public bool Equals(RelationLinkToken token)
        {
            if (token is null) return false;
            if (ReferenceEquals(this, token)) return true;
            // Nodes are compared by position: a link whose left and right nodes are swapped is not
            // equal to this one.
            return base.Equals(token) && object.Equals(this.LeftNode, token.LeftNode) && object.Equals(this.RightNode, token.RightNode);
        }

        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public override bool Equals(object token)
        {
            if (token is null) return false;
            if (ReferenceEquals(this, token)) return true;
            return token is RelationLinkToken relationLinkToken && Equals(relationLinkToken);
        }

        /// <summary>
        /// Serves as hash function for current relation token object.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                // Folding the left node in before the right one keeps links with swapped nodes
                // apart, which matches Equals.
                hashCode = (hashCode * 397) ^ (this.LeftNode is null ? 0 : this.LeftNode.GetHashCode());
                hashCode = (hashCode * 397) ^ (this.RightNode is null ? 0 : this.RightNode.GetHashCode());
                return hashCode;
            }
        }

        /// <summary>
        /// Indicates equality between left and right tokens.
        /// </summary>
        public static bool operator ==(RelationLinkToken left, RelationLinkToken right) => object.Equals(left, right);

        /// <summary>
        /// Indicates inequality between left and right tokens.
        /// </summary>
        public static bool operator !=(RelationLinkToken left, RelationLinkToken right) => !object.Equals(left, right);



        /// <summary>
        /// Initializes a new instance of the <see cref="RelationLinkToken"/> class.
        /// </summary>
        public RelationLinkToken(DocumentRecordNumber relationDocumentRecordNumber, DocumentRecordNumber recordNumber, RelationMode mode, RelationLinkNodeToken leftNode, RelationLinkNodeToken rightNode) : base(relationDocumentRecordNumber, recordNumber, mode)
        {
            this.LeftNode = leftNode;
            this.RightNode = rightNode;
        }
    }
}
