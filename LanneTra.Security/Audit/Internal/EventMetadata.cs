/*
 * Tracks one reported event that has no Data-mode configuration. It holds last-seen and last-sent
 * times in stopwatch seconds and a count of reports, and turns them into a metadata record for
 * sending.
 */
using System;
using System.Threading;

namespace LanneTra.Security.Audit.Internal;

internal sealed class EventMetadata
{
    private readonly string sourceType;
    private readonly string eventType;
    private readonly string eventName;
    private readonly string domainName;
    private readonly string domainDescription;

    /// <summary>
    /// Whole seconds of the service stopwatch. A LastSend of zero reads as never sent, which the
    /// background flush treats as due.
    /// </summary>
    public volatile int LastOccurrence;
    public volatile int LastSend;

    private long counter;

    public EventMetadata(string sourceType, string eventType, string eventName, string domainName, string domainDescription)
    {
        this.sourceType = sourceType;
        this.eventType = eventType;
        this.eventName = eventName;
        this.domainName = domainName;
        this.domainDescription = domainDescription;
    }

    /// <summary>
    /// Static and atomic because several threads can report the same event at once through one
    /// shared dictionary entry.
    /// </summary>
    public static void SetCounter(EventMetadata eventMetadata)
    {
        Interlocked.Increment(ref eventMetadata.counter);
    }

    public SecurityAuditMetadataRecord ToAuditMetadata()
    {
        string unixTimeMilliseconds = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
        return new SecurityAuditMetadataRecord(Guid.NewGuid().ToString("D"), sourceType, eventType, eventName, unixTimeMilliseconds, domainName, domainDescription, counter);
    }
}
