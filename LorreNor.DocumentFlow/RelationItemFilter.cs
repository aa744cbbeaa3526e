using System;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Represents relation item filter.
    /// </summary>
    [Serializable]
    public sealed class RelationItemFilter
    {
        /// <summary>
        /// Empty filter.
        /// </summary>
        public static readonly RelationItemFilter Empty = new RelationItemFilter();

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationItemFilter"/> class.
        /// </summary>
        public RelationItemFilter()
        {
            // Every criterion starts as an empty array rather than null, so callers can read
            // Length without null checks.
            this.RelationKinds = Array.Empty<DocumentKind>();
            this.RelationTokens = Array.Empty<DocumentRecordNumber>();
            this.LinkKinds = Array.Empty<DocumentKind>();
            this.LinkTokens = Array.Empty<DocumentRecordNumber>();
            this.NodeKinds = Array.Empty<DocumentKind>();
            this.NodeTokens = Array.Empty<DocumentRecordNumber>();
        }

        /// <summary>
        /// Kinds of relation documents to look at.
        /// </summary>
        public DocumentKind[] RelationKinds { get; set; }

        /// <summary>
        /// Tokens of relation documents to look at.
        /// </summary>
        public DocumentRecordNumber[] RelationTokens { get; set; }

        /// <summary>
        /// Kinds of linked documents to look at.
        /// </summary>
        public DocumentKind[] LinkKinds { get; set; }

        /// <summary>
        /// Tokens of linked documents to look at.
        /// </summary>
        public DocumentRecordNumber[] LinkTokens { get; set; }

        /// <summary>
        /// Kinds of node documents to look at.
        /// </summary>
        public DocumentKind[] NodeKinds { get; set; }

        /// <summary>
        /// Tokens of node documents to look at.
        /// </summary>
        public DocumentRecordNumber[] NodeTokens { get; set; }
    }
}
