using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Represents relation item select option.
    /// </summary>
    [Serializable]
    public sealed class RelationItemSelectOption : ISerializable
    {
        /// <summary>
        /// Defines select relation documents, link documents and node documents.
        /// </summary>
        public static readonly RelationItemSelectOption All = new RelationItemSelectOption(true, true, true);

        /// <summary>
        /// Defines select relation documents and link documents.
        /// </summary>
        public static readonly RelationItemSelectOption RelationsAndLinks = new RelationItemSelectOption(true, true, false);

        /// <summary>
        /// Defines select relation documents and node documents.
        /// </summary>
        public static readonly RelationItemSelectOption RelationsAndNodes = new RelationItemSelectOption(true, false, true);

        /// <summary>
        /// Defines select relation documents.
        /// </summary>
        public static readonly RelationItemSelectOption Relations = new RelationItemSelectOption(true, false, false);

        /// <summary>
        /// Defines select link documents and node documents.
        /// </summary>
        public static readonly RelationItemSelectOption LinksAndNodes = new RelationItemSelectOption(false, true, true);

        /// <summary>
        /// Defines select link documents.
        /// </summary>
        public static readonly RelationItemSelectOption Links = new RelationItemSelectOption(false, true, false);

        /// <summary>
        /// Defines select node documents.
        /// </summary>
        public static readonly RelationItemSelectOption Nodes = new RelationItemSelectOption(false, false, true);

        /// <summary>
        /// Defines select none.
        /// </summary>
        public static readonly RelationItemSelectOption None = new RelationItemSelectOption(false, false, false);

        /// <summary>
        /// Private, so the eight static combinations are the only instances outside
        /// deserialization, but their setters are public and changing a shared one such as All
        /// affects every caller.
        /// </summary>
        private RelationItemSelectOption(bool selectRelation, bool selectLink, bool selectNode)
        {
            this.SelectRelation = selectRelation;
            this.SelectLink = selectLink;
            this.SelectNode = selectNode;
        }

        /// <summary>
        /// The keys must match those written in GetObjectData.
        /// </summary>
        private RelationItemSelectOption(SerializationInfo info, StreamingContext context)
        {
            this.SelectRelation = info.GetBoolean("SelectRelation");
            this.SelectLink = info.GetBoolean("SelectLink");
            this.SelectNode = info.GetBoolean("SelectNode");
        }

        /// <summary>
        /// Gets or sets the value indicating whether relation token should be searched and returned.
        /// </summary>
        public bool SelectRelation { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether link token should be searched and returned.
        /// </summary>
        public bool SelectLink { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether node token should be searched and returned.
        /// </summary>
        public bool SelectNode { get; set; }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("SelectRelation", this.SelectRelation);
            info.AddValue("SelectLink", this.SelectLink);
            info.AddValue("SelectNode", this.SelectNode);
        }
    }
}
