using System;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Represents identification token for relation service document that is used within relation document content.
    /// </summary>
    [Serializable]
    public sealed class RelationDocumentToken : RelationItemToken, IEquatable<RelationDocumentToken>
    {
        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public bool Equals(RelationDocumentToken token)
            => base.Equals(token);

        /// <summary>
        /// Indicates equality between current and another relation token object.
        /// </summary>
        public override bool Equals(object token)
        {
            // Accepts only RelationDocumentToken; comparing with a base-typed token that has the
            // same record numbers returns false.
            if (token is null) return false;
            if (ReferenceEquals(this, token)) return true;
            return token is RelationDocumentToken relationDocumentToken && Equals(relationDocumentToken);
        }

        /// <summary>
        /// Serves as hash function for current relation token object.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Indicates equality between left and right tokens.
        /// </summary>
        public static bool operator ==(RelationDocumentToken left, RelationDocumentToken right) => object.Equals(left, right);

        /// <summary>
        /// Indicates inequality between left and right tokens.
        /// </summary>
        public static bool operator !=(RelationDocumentToken left, RelationDocumentToken right) => !object.Equals(left, right);



        /// <summary>
        /// Initializes a new instance of the <see cref="RelationDocumentToken"/> class.
        /// </summary>
        public RelationDocumentToken(DocumentRecordNumber relationDocumentRecordNumber) : base(relationDocumentRecordNumber, relationDocumentRecordNumber)
        {
        }


    }
}
