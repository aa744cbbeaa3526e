/*
 * Versioned, serializable settings for one audit event, named by source type, event type and name.
 * The service writes data for the event only when Mode is Data, and then hands on
 * AuditEventSettings, which lists the attributes to track.
 */
using System;

namespace LanneTra.Security.Audit.Internal;

[Serializable]
internal class EventConfig: ConfigBase
{
    public EventConfig(
        long version,
        string sourceType,
        string eventType,
        string name,
        SecurityAuditEventMode mode,
        SecurityAuditEventSettings auditEventSettings
    ): base(version) {
        SourceType = sourceType;
        EventType = eventType;
        Name = name;
        Mode = mode;
        AuditEventSettings = auditEventSettings;
    }

    public string Name { get; }

    public string SourceType { get; }
    public string EventType { get; }

    public SecurityAuditEventMode Mode { get; }

    public SecurityAuditEventSettings AuditEventSettings { get; }
}
