/*
 * Wraps a read-only map from tracked attribute name to its settings; Empty is one shared instance
 * that tracks nothing.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Security.Audit.Internal;

[Serializable]
internal sealed class SecurityAuditEventSettings
{
    /// <summary>
    /// The map is kept by reference, so changes made through another reference to it stay visible
    /// here.
    /// </summary>
    internal SecurityAuditEventSettings(IReadOnlyDictionary<string, SecurityAuditAttributeSettingsInternal> trackattributes)
    {
        TrackAttributes = trackattributes;
    }

    public IReadOnlyDictionary<string, SecurityAuditAttributeSettingsInternal> TrackAttributes { get; }

    public static readonly SecurityAuditEventSettings Empty = new SecurityAuditEventSettings(new Dictionary<string, SecurityAuditAttributeSettingsInternal>());
}
