/*
 * Serializable pair of source and audit attribute names, stored lower-cased with the invariant
 * culture; a null argument makes the constructor throw.
 */
using System;

namespace LanneTra.Security.Audit.Internal;

[Serializable]
public sealed class SecurityAuditAttributeSettingsInternal
{
    public SecurityAuditAttributeSettingsInternal(string sourceAttribute, string auditAttribute)
    {
        SourceAttribute = sourceAttribute.ToLowerInvariant();
        AuditAttribute = auditAttribute.ToLowerInvariant();
    }

    public string SourceAttribute { get; }
    public string AuditAttribute { get; }
}
