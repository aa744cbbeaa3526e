/*
 * Per source-and-event-type record of last occurrence and last send in stopwatch seconds, yielding
 * a metadata record with just those two names.
 */
namespace LanneTra.Security.Audit.Internal;

internal sealed class EventTypeMetadata
{
    private readonly string sourceType;
    private readonly string eventType;

    public volatile int LastOccurrence;
    public volatile int LastSend;

    public EventTypeMetadata(string sourceType, string eventType)
    {
        this.sourceType = sourceType;
        this.eventType = eventType;
    }

    public SecurityAuditMetadataRecord ToAuditMetadata()
    {
        return new SecurityAuditMetadataRecord(sourceType, eventType);
    }
}
