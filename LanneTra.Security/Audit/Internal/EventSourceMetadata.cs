/*
 * Per-source record of last occurrence and last send in stopwatch seconds, yielding a metadata
 * record that carries only the source type.
 */
namespace LanneTra.Security.Audit.Internal;

internal sealed class EventSourceMetadata
{
    private readonly string sourceType;

    public volatile int LastOccurrence;
    public volatile int LastSend;

    public EventSourceMetadata(string sourceType)
    {
        this.sourceType = sourceType;
    }

    public SecurityAuditMetadataRecord ToAuditMetadata()
    {
        return new SecurityAuditMetadataRecord(sourceType);
    }
}
