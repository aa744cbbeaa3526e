using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Document access policy.
    /// </summary>
    [Serializable]
    public abstract class DocumentPolicy
    {
        internal abstract string ConvertToString();

        internal DocumentPolicy()
        {
            //emptiness
        }

        /// <summary>
        /// Input must be "type|json" with a non-empty type before the first '|'; if the bar is
        /// missing or comes first, the method throws ArgumentException.
        /// </summary>
        internal static DocumentPolicy Parse(string policy)
        {
            int i = policy.IndexOf('|');
            if (i <= 0) throw new ArgumentException(null, nameof(policy));
            // Only the first '|' is split on, so bars inside the JSON part are kept as they are.
            string type = policy.Substring(0, i), s = policy.Substring(i + 1);
            switch (type)
            {
                case "destroy": return JsonConvert.DeserializeObject<DocumentDestroyPolicy>(s);
                case "status": return JsonConvert.DeserializeObject<DocumentStatusPolicy>(s);
                // - policy for document token receiver(during document reading, updating)
                case "noread": return JsonConvert.DeserializeObject<RestrictedReadDocumentPolicy>(s);
                case "noupdate": return JsonConvert.DeserializeObject<RestrictedUpdateDocumentPolicy>(s);
                // - policy for document token provider
                case "ref": return JsonConvert.DeserializeObject<DocumentReferencePolicy>(s);
                // Any type prefix besides the five listed is rejected, so adding a new policy
                // class also needs a case here.
                default: throw new ArgumentException(null, nameof(policy));
            }
        }
    }

    /// <summary>
    /// Provide methods to work with document access policies.
    /// </summary>
    public static class DocumentTokenPolicyExtensions
    {
        /// <summary>
        /// Trying to get document policy from document token.
        /// </summary>
        /// <typeparam name="TPolicy"></typeparam>
        /// <param name="documentToken"></param>
        /// <param name="policy"></param>
        /// <returns></returns>
        public static bool TryGetPolicy<TPolicy>(this DocumentToken documentToken, out TPolicy policy) where TPolicy : class
        {
            // Returns the first matching policy in list order; if a token holds several of one
            // type, the rest are not seen here.
            foreach (DocumentPolicy documentPolicy in documentToken.Policies)
            {
                if (documentPolicy is TPolicy typedPolicy)
                {
                    policy = typedPolicy;
                    return true;
                }
            }

            // On failure the out value is null even though the parameter type is non-nullable;
            // check the return value before using it.
            policy = null!;
            return false;
        }

        /// <summary>
        /// Evalutes whether document token contains policy.
        /// </summary>
        /// <typeparam name="TPolicy"></typeparam>
        /// <param name="documentToken"></param>
        /// <returns></returns>
        public static bool HasPolicy<TPolicy>(this DocumentToken documentToken) where TPolicy : class
        {
            foreach (DocumentPolicy documentPolicy in documentToken.Policies)
            {
                if (documentPolicy is TPolicy) return true;
            }

            return false;
        }

        /// <summary>
        /// Lazy iterator; the policy list is read only while the caller enumerates the result.
        /// </summary>
        public static IEnumerable<TPolicy> GetPolicies<TPolicy>(this DocumentToken documentToken) where TPolicy : class
        {
            foreach (DocumentPolicy documentPolicy in documentToken.Policies)
            {
                if (documentPolicy is TPolicy typedPolicy)
                {
                    yield return typedPolicy;
                }
            }
        }
    }

    /// <summary>
    /// Represents policy for document token receiver(during document reading, updating).
    /// Definition: if document token has this policy and it will be serialized in connected service, then after deserialization only required document operations will be avaliable for user.
    /// E.g. when 'B' service is able to read and update 'A' service documents and will receive token of 'A' service, that token cannot be broken. Any document operation will be able after receiving this token.
    /// E.g. when 'B' service is able to read 'A' service documents only, but will receive read-only token of 'A', document update operation will not be able to execute.
    /// Additional definition: if user creates document and gets document token or receives token of many documents via search query/index then document manager does not restrict it, because user is able to do that on current server.
    /// </summary>
    [Serializable]
    public sealed class RestrictedReadDocumentPolicy : DocumentPolicy, ISerializable
    {
        public RestrictedReadDocumentPolicy()
        {
            //emptiness
        }

        internal RestrictedReadDocumentPolicy(SerializationInfo info, StreamingContext context)
        {
            //emptiness
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //emptiness
        }

        /// <summary>
        /// The prefix must match the "noread" case in Parse.
        /// </summary>
        internal override string ConvertToString() => "noread|" + JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Represents policy for document token receiver(during document reading, updating).
    /// Definition: if document token has this policy and it will be serialized in connected service, then after deserialization only required document operations will be avaliable for user.
    /// E.g. when 'B' service is able to read and update 'A' service documents and will receive token of 'A' service, that token cannot be broken. Any document operation will be able after receiving this token.
    /// E.g. when 'B' service is able to read 'A' service documents only, but will receive read-only token of 'A', document update operation will not be able to execute.
    /// Additional definition: if user creates document and gets document token or receives token of many documents via search query/index then document manager does not restrict it, because user is able to do that on current server.
    /// </summary>
    [Serializable]
    public sealed class RestrictedUpdateDocumentPolicy : DocumentPolicy, ISerializable
    {
        public RestrictedUpdateDocumentPolicy()
        {
            //emptiness
        }

        internal RestrictedUpdateDocumentPolicy(SerializationInfo info, StreamingContext context)
        {
            //emptiness
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //emptiness
        }

        /// <summary>
        /// The prefix must match the "noupdate" case in Parse.
        /// </summary>
        internal override string ConvertToString() => "noupdate|" + JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Represents policy for document token provider.
    /// </summary>
    [Serializable]
    public sealed class DocumentDestroyPolicy : DocumentPolicy, ISerializable
    {
        public bool CanDestroy { get; }

        public DocumentDestroyPolicy(bool canDestroy = false)
        {
            this.CanDestroy = canDestroy;
        }

        internal DocumentDestroyPolicy(SerializationInfo info, StreamingContext context)
        {
            // The key "cd" must match the one written in GetObjectData.
            this.CanDestroy = info.GetBoolean("cd");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("cd", this.CanDestroy);
        }

        /// <summary>
        /// The prefix must match the "destroy" case in Parse.
        /// </summary>
        internal override string ConvertToString() => "destroy|" + JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Represents policy for document token provider.
    /// </summary>
    [Serializable]
    public sealed class DocumentStatusPolicy : DocumentPolicy, ISerializable
    {
        public string Name { get; }
        public string DisplayName { get; }
        public string Description { get; }

        public DocumentStatusPolicy(string name, string displayName, string description)
        {
            // All three values must be non-empty and not whitespace; the serialization constructor
            // skips these checks.
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            if (string.IsNullOrWhiteSpace(displayName)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(displayName));
            if (string.IsNullOrWhiteSpace(description)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(description));
            this.Name = name;
            this.DisplayName = displayName;
            this.Description = description;
        }

        internal DocumentStatusPolicy(SerializationInfo info, StreamingContext context)
        {
            this.Name = info.GetString("n")!;
            this.DisplayName = info.GetString("dn")!;
            this.Description = info.GetString("d")!;
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("n", this.Name);
            info.AddValue("dn", this.DisplayName);
            info.AddValue("d", this.Description);
        }

        /// <summary>
        /// The prefix must match the "status" case in Parse.
        /// </summary>
        internal override string ConvertToString() => "status|" + JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Represents policy for document token provider.
    /// After serialization of document token it should be possible to reach referenced documents.
    /// It is recommended to use such serialization policy when referenced document tokens are used.
    /// </summary>
    [Serializable]
    public sealed class DocumentReferencePolicy : DocumentPolicy, ISerializable
    {
        public DocumentRecordNumber[] ReferencedDocuments { get; }

        public DocumentReferencePolicy(DocumentRecordNumber[]? referencedDocuments)
        {
            // A null input becomes an empty array, so ReferencedDocuments is never null after this
            // constructor.
            this.ReferencedDocuments = referencedDocuments ?? Array.Empty<DocumentRecordNumber>();
        }

        internal DocumentReferencePolicy(SerializationInfo info, StreamingContext context)
        {
            this.ReferencedDocuments = (DocumentRecordNumber[])info.GetValue("rn", typeof(DocumentRecordNumber[]))!;
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("rn", this.ReferencedDocuments, typeof(DocumentRecordNumber[]));
        }

        /// <summary>
        /// The prefix must match the "ref" case in Parse.
        /// </summary>
        internal override string ConvertToString() => "ref|" + JsonConvert.SerializeObject(this);
    }
}
