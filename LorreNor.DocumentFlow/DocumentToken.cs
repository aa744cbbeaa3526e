#nullable enable

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Represents document identification token.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("DRN: {DocumentRecordNumber.recordNumber}; ID: {DocumentRecordNumber.DocumentKey}")]
    public sealed class DocumentToken : DocumentRecordNumber, IEquatable<DocumentToken>
    {
        /// <summary>
        /// Gets undefined document token.
        /// </summary>
		public static readonly DocumentToken Undefined = new DocumentToken();



        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentToken"/> class.
        /// </summary>
        internal DocumentToken(DocumentRecordNumber documentRecordNumber, DocumentKind documentKind, GlobalRecordId recordId, long documentManagerKey = 0)
            : base(documentRecordNumber)
        {
            // The caller's record number is copied through the base constructor; kind, record id
            // and manager key are set here and never change afterwards.
            this.documentKind = documentKind;
            this.recordId = recordId;
            this.documentManagerKey = documentManagerKey;
            // Each token gets its own empty, mutable policy list, so policies added to one token
            // are never shared with another.
            this.policies = new List<DocumentPolicy>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentToken"/> class.
        /// </summary>
        private DocumentToken()
            : base(DocumentRecordNumber.Undefined)
        {
            this.documentKind = DocumentKind.Undefined;
            this.recordId = default(GlobalRecordId);
            this.documentManagerKey = 0;
            this.policies = new List<DocumentPolicy>();
        }



        /// <summary>
        /// Gets document manager instance to handle this document token.
        /// </summary>
        public DocumentRecordNumber DocumentRecordNumber => this;

        /// <summary>
        /// Gets the document kind.
        /// </summary>
        public DocumentKind DocumentKind => this.documentKind;

        /// <summary>
        /// Gets the document record identifier.
        /// </summary>
        public GlobalRecordId RecordId => this.recordId;

        internal long DocumentManagerKey => this.documentManagerKey;

        internal IList<DocumentPolicy> Policies => this.policies;
        

        
        /// <summary>
        /// Returns hash code for this instance.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Returns a boolean value indicating whether this instance is equal to a specified object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is DocumentToken documentToken && Equals(documentToken);
        }


        /// <summary>
        /// One shared comparer instance is enough because it holds no state and only forwards to
        /// Equals and GetHashCode.
        /// </summary>
        private static readonly IEqualityComparer<DocumentToken> DocumentTokenComparerInstance = new DocumentTokenEqualityComparer();
        /// <summary>
        /// Gets equality comparer.
        /// </summary>
        public static IEqualityComparer<DocumentToken> Comparer => DocumentTokenComparerInstance;

        /// <summary>
        /// Returns a boolean value indicating whether left and right document tokens are equal.
        /// </summary>
        public static bool operator ==(DocumentToken? left, DocumentToken? right) => object.Equals(left, right);

        /// <summary>
        /// Returns a boolean value indicating whether left and right document tokens are not equal.
        /// </summary>
        public static bool operator !=(DocumentToken? left, DocumentToken? right) => !object.Equals(left, right);

        


        private readonly DocumentKind documentKind;
        private readonly GlobalRecordId recordId;
        private readonly long documentManagerKey;
        /// <summary>
        /// Policies are not written by the default field serialization; GetObjectDataInternal
        /// stores them as strings under "p" and the serialization constructor parses them back.
        /// </summary>
        [NonSerialized] private IList<DocumentPolicy> policies;

        /// <summary>
        /// Reads the keys written by GetObjectDataInternal, so the key names in both methods must
        /// stay identical.
        /// </summary>
        private DocumentToken(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.documentKind = (DocumentKind)info.GetValue("kind", typeof(DocumentKind))!;
            this.recordId = (GlobalRecordId)info.GetValue("rid", typeof(GlobalRecordId))!;
            this.documentManagerKey = info.GetInt64("m");
            // Each stored string has the form "type|json"; a string with an unknown type prefix
            // makes Parse throw and the whole token fails to deserialize.
            string[] storedPolicies = (string[])info.GetValue("p", typeof(string[]))!;
            var parsedPolicies = new DocumentPolicy[storedPolicies.Length];
            for (int i = 0; i < storedPolicies.Length; i++)
            {
                parsedPolicies[i] = DocumentPolicy.Parse(storedPolicies[i]);
            }

            // After deserialization the list is a mutable list, so adding to Policies works the
            // same as on a newly constructed token.
            this.policies = new List<DocumentPolicy>(parsedPolicies);
        }
        
        

        internal override void GetObjectDataInternal(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectDataInternal(info, context);
            info.AddValue("kind", this.documentKind);
            info.AddValue("rid", this.recordId);
            info.AddValue("m", this.documentManagerKey);
            // Each policy writes its own type prefix, which is what lets Parse pick the concrete
            // class on the way back.
            info.AddValue("p", this.policies.Select(x => x.ConvertToString()).ToArray(), typeof(string[]));
        }



        /// <summary>
        /// Succeeds only for a token that has a key, is not undefined, and has a real kind and a
        /// non-empty record id; otherwise the out value is null.
        /// </summary>
        internal static bool TryCast(DocumentRecordNumber documentRecordNumber, out DocumentToken? resultDocumentToken)
        {
            if (documentRecordNumber is not DocumentToken documentToken ||
                !documentToken.HasKey ||
                documentToken.IsUndefined ||
                documentToken.DocumentKind == default(ProviderKind) ||
                documentToken.DocumentKind == DocumentKind.Undefined ||
                documentToken.RecordId == GlobalRecordId.Empty)
            {
                resultDocumentToken = null;
                return false;
            }

            resultDocumentToken = documentToken;
            return true;
        }

        /// <summary>
        /// Same checks as the overload above, but also accepts null input and returns false for it.
        /// </summary>
        internal static bool TryCast(DocumentToken? documentToken, out DocumentToken? resultDocumentToken)
        {
            if (documentToken is null ||
                !documentToken.HasKey ||
                documentToken.IsUndefined ||
                documentToken.DocumentKind == default(ProviderKind) ||
                documentToken.DocumentKind == DocumentKind.Undefined ||
                documentToken.RecordId == GlobalRecordId.Empty)
            {
                resultDocumentToken = null;
                return false;
            }

            resultDocumentToken = documentToken;
            return true;
        }

        /// <summary>
        /// Evalutes whether this document token and specified equal.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(DocumentToken? other)
        {
            // Equality rests on the base record number alone, so two tokens that differ only in
            // kind, record id, manager key or policies compare equal; GetHashCode follows the same
            // rule.
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return base.Equals(other);
        }

        [Serializable]
        private sealed class DocumentTokenEqualityComparer : IEqualityComparer<DocumentToken>
        {
            public bool Equals(DocumentToken? x, DocumentToken? y)
            {
                // Two nulls count as equal here, while a null compared with a non-null token does
                // not.
                if (ReferenceEquals(x, y)) return true;
                if (x is null) return false;
                if (y is null) return false;
                return x.Equals(y);
            }

            public int GetHashCode(DocumentToken obj) => obj.GetHashCode();
        }
    }
}
