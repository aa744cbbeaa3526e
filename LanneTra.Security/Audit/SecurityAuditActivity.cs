using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace LanneTra.Security.Audit
{
    /// <summary>
    /// Represents a security audit activity.
    /// The <c>SecurityAuditActivity</c> class encapsulates information about a security audit event, 
    /// including the source of the activity, the type of event, a description, and optional parameters. 
    /// It provides methods to declare and register security audit activities, as well as internal usage for managing activity metadata.
    /// </summary>
    public sealed class SecurityAuditActivity
    {
        /// <summary>
        /// Cache key. All three parts compare ignoring case, so "Login" and "LOGIN" share one
        /// cached activity.
        /// </summary>
        private readonly struct MetadataKey : IEquatable<MetadataKey>
        {
            private readonly string sourceName;

            private readonly string eventType;

            private readonly string fullName;


            public MetadataKey(string sourceName, string eventType, string fullName)
            {
                this.sourceName = sourceName;
                this.eventType = eventType;
                this.fullName = fullName;
            }

            public bool Equals(MetadataKey other)
            {
                return string.Equals(this.sourceName, other.sourceName, StringComparison.OrdinalIgnoreCase) && string.Equals(this.eventType, other.eventType, StringComparison.OrdinalIgnoreCase) && string.Equals(this.fullName, other.fullName, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object obj)
            {
                return obj is MetadataKey key && Equals(key);
            }

            public override int GetHashCode()
            {
                // StringComparer.OrdinalIgnoreCase.GetHashCode throws on null, so none of the
                // three parts may be null. Every part is multiplied by the same factor, so swapped
                // values hash alike and only Equals tells them apart.
                return (StringComparer.OrdinalIgnoreCase.GetHashCode(sourceName) * 397) ^ (StringComparer.OrdinalIgnoreCase.GetHashCode(eventType) * 397) ^ (StringComparer.OrdinalIgnoreCase.GetHashCode(fullName) * 397);
            }
        }

        /// <summary>
        /// Process-wide and never pruned. It holds one activity per source, event type and TSource.
        /// </summary>
        private static readonly ConcurrentDictionary<MetadataKey, SecurityAuditActivity> cacheItems = new ConcurrentDictionary<MetadataKey, SecurityAuditActivity>();

        internal readonly struct SecurityAuditParameter
        {
            internal SecurityAuditParameter(SecurityAuditParameterType type, string name, string description)
            {
                this.Type = type;
                this.Name = name;
                this.Description = description;
            }

            public string Name { get; }

            public string Description { get; }

            public SecurityAuditParameterType Type { get; }
        }

        internal readonly struct SecurityAuditParameterOptions
        {
            [JsonConstructor]
            public SecurityAuditParameterOptions(string value, bool token, bool needWrite)
            {
                this.Value = value;
                this.Token = token;
                this.NeedWrite = needWrite;
            }

            [JsonInclude]
            public string Value { get; }

            [JsonInclude]
            public bool Token { get; }

            [JsonInclude]
            public bool NeedWrite { get; }
        }

        internal SecurityAuditActivity(string sourceName, string eventType, string description, KeyValuePair<string, SecurityAuditParameter>[] parameters)
        {
            SourceName = sourceName;
            EventType = eventType;
            Description = description;
            this.Parameters = parameters;
        }

        public static SecurityAuditActivity Declare<TSource>(string eventType, string description, Action<SecurityAuditParameterBuilder> builderAction = null)
        {
            // Also keeps a null eventType out of the key, whose hashing would throw.
            if (eventType == null)
            {
                throw new ArgumentNullException("eventType");
            }

            // Fallback source name, used when the builder sets none or sets an empty one.
            string sourceName = "SecurityAudit";
            SecurityAuditParameterBuilder securityAuditParameterBuilder = new SecurityAuditParameterBuilder();
            if (builderAction != null)
            {
                // Must run before the key is built, because it may set the source name.
                builderAction(securityAuditParameterBuilder);
            }

            if (securityAuditParameterBuilder.SystemParameters.TryGetValue(SecurityAuditFormatParameterName.SourceName.Name, out var value) && !string.IsNullOrEmpty(value))
            {
                sourceName = value;
            }

            // Description and parameters are not part of the key. A later Declare with the same
            // key returns the first activity and ignores its own description and parameters.
            MetadataKey key = new MetadataKey(sourceName, eventType, TypeOf<TSource>.FullName);
            if (!cacheItems.TryGetValue(key, out var activity))
            {
                // Copied so later changes to the builder do not reach the activity.
                KeyValuePair<string, SecurityAuditParameter>[] parameters = securityAuditParameterBuilder.Parameters.ToArray();
                // TryAdd leaves an entry already added by another thread in place.
                cacheItems.TryAdd(key, activity = new SecurityAuditActivity(sourceName, eventType, description, parameters));
            }

            // Runs on every call, cache hit or not.
            SecurityAuditService.Instance.EventBuilder.RegisterActivity<TSource>(activity);
            return activity;
        }

        public string SourceName { get; }

        public string EventType { get; }

        public string Description { get; }

        internal KeyValuePair<string, SecurityAuditParameter>[] Parameters { get; }

        internal static SecurityAuditActivity Empty = new SecurityAuditActivity("", "", "", System.Array.Empty<KeyValuePair<string, SecurityAuditParameter>>());
    }

    /// <summary>
    /// Represents an attribute for security auditing, encapsulating the type, name, and display name of the audit security attribute.
    /// The <c>SecurityAuditAttribute</c> struct provides a mechanism to define security audit parameters with specific names and display names,
    /// enabling the categorization and identification of audit events across different types.
    /// It includes:
    /// - A <c>SecurityAuditAttribute</c> constructor that initializes the type, name, and display name of the attribute.
    /// - Fields that store the name, display name, and type of the audit attribute.
    /// This struct facilitates the secure logging and monitoring of actions within the system by tagging events with meaningful identifiers.
    /// </summary>
    public readonly struct SecurityAuditAttribute
    {
        public readonly string Name;

        public readonly string DisplayName;

        public readonly SecurityAuditParameterType Type;

        /// <summary>
        /// <c>SecurityAuditAttribute</c> struct, representing an attribute for security auditing.
        /// </summary>
        public SecurityAuditAttribute(SecurityAuditParameterType type, string name, string displayName = null)
        {
            this.Type = type;
            this.Name = name;
            this.DisplayName = displayName;
        }
    }

    /// <summary>
    /// Equality and hashing use only SourceAttribute, ignoring case. Settings that differ only in
    /// AuditAttribute or NeedWrite count as equal, so hash-based collections keep just one of them.
    /// </summary>
    internal readonly struct SecurityAuditAttributeSettings : ISecurityAuditAttributeSettings
    {
        /// <summary>
        /// Represents the settings for security audit attributes.
        /// The <c>SecurityAuditAttributeSettings</c> struct encapsulates the configuration details for security audit attributes, 
        /// including the source attribute name, the audit attribute name, and whether the audit data should be written. 
        /// It also provides methods to compare two settings instances, ensuring proper identification and comparison of audit configurations.
        /// This struct is designed for use in security audit systems to ensure that attribute settings are properly defined and validated.
        /// </summary>
        /// <remarks>
        /// This struct is part of a serialization system and is decorated with attributes to support JSON serialization and deserialization.
        /// </remarks> 
        [JsonConstructor]
        public SecurityAuditAttributeSettings(string sourceAttribute, string auditAttribute, bool needWrite)
        {
            // Null is rejected here, including when System.Text.Json builds the struct through
            // this constructor.
            this.SourceAttribute = sourceAttribute ?? throw new ArgumentNullException(nameof(sourceAttribute));
            this.AuditAttribute = auditAttribute ?? throw new ArgumentNullException(nameof(auditAttribute));
            this.NeedWrite = needWrite;
        }

        [JsonInclude]
        public string SourceAttribute { get; }


        [JsonInclude]
        public string AuditAttribute { get; }


        [JsonInclude]
        public bool NeedWrite { get; }

        /// <summary>
        /// Uses the same field and comparison as Equals, so equal settings hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(SourceAttribute);
        }

        public bool Equals(SecurityAuditAttributeSettings other)
        {
            return string.Equals(SourceAttribute, other.SourceAttribute, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is SecurityAuditAttributeSettings other && Equals(other);
        }
    }
}
