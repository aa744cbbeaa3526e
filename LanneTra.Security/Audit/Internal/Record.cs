/*
 * Immutable, JSON-serializable description of one audit event: its id and names, an optional time,
 * declared parameter options, per-entry static parameter value sets and dynamic parameters.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Text.Json.Serialization;
using SecurityAuditParameterOptions = LanneTra.Security.Audit.SecurityAuditActivity.SecurityAuditParameterOptions;

namespace LanneTra.Security.Audit.Internal;

internal readonly struct Record
{
    /// <summary>
    /// JsonConstructor makes System.Text.Json deserialize through this constructor, binding each
    /// parameter to the property of the same name, which a readonly struct with get-only properties
    /// needs.
    /// </summary>
    [JsonConstructor]
    public Record([NotNull] string id,
        [NotNull] string sourceName,
        [NotNull] string eventType,
        [NotNull] string eventName,
        DateTimeOffset? eventTime,
        KeyValuePair<string, SecurityAuditParameterOptions>[]declareParameters,
        KeyValuePair<string, HashSet<string>>[] localStaticParameters,
        [ItemNotNull] [NotNull] IEnumerable<DynamicParameter> dynamicParameters
    ) {
        Id = id;
        SourceName = sourceName;
        EventType = eventType;
        EventName = eventName;
        EventTime = eventTime;
        DeclareParameters = declareParameters;
        LocalStaticParameters = localStaticParameters;
        DynamicParameters = dynamicParameters;
    }

    [JsonInclude]
    [NotNull] public string Id { get; }

    [JsonInclude]
    [NotNull] public string SourceName { get; }

    [JsonInclude]
    [NotNull] public string EventType { get; }

    [JsonInclude]
    [NotNull] public string EventName { get; }

    /// <summary>
    /// Nullable, so a record may carry no event time at all.
    /// </summary>
    [JsonInclude]
    public DateTimeOffset? EventTime { get; }

    [JsonInclude]
    public KeyValuePair<string, SecurityAuditParameterOptions>[]DeclareParameters { get; }

    [JsonInclude]
    public KeyValuePair<string, HashSet<string>>[] LocalStaticParameters { get; }

    /// <summary>
    /// Stored as the given sequence reference; a lazy sequence is enumerated again each time it is
    /// read or serialized.
    /// </summary>
    [JsonInclude]
    public IEnumerable<DynamicParameter> DynamicParameters { get; }
}
