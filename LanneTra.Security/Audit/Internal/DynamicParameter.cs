/*
 * Pairs one attribute's audit settings with the string values reported for it; both are fixed at
 * construction, and the values sequence is kept as the same reference.
 */
using System.Collections.Generic;

namespace LanneTra.Security.Audit.Internal;

internal sealed class DynamicParameter
{
    public DynamicParameter(
        SecurityAuditAttributeSettings securityAuditAttributeSettings,
        IEnumerable<string> values
    ) {
        SecurityAuditAttributeSettings = securityAuditAttributeSettings;
        Values = values;
    }

    public SecurityAuditAttributeSettings SecurityAuditAttributeSettings { get; }
    public IEnumerable<string> Values { get; }
}
