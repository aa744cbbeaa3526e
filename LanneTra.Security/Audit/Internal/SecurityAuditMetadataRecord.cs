/*
 * Flat metadata record for a seen source, event type or event, together with the controller that
 * writes such records to the log as "AM" records. The shorter constructors fill in a fresh GUID id
 * and the current Unix time in milliseconds, leave the absent names empty and set the counter to
 * zero. The writer then omits empty names and a counter that is not positive, so the same type
 * serves all three levels.
 */
using System;
using System.Text.Json.Serialization;
using LanneTra.LogFormatter;

namespace LanneTra.Security.Audit.Internal;

internal sealed class SecurityAuditMetadataRecord
{
    /// <summary>
    /// One shared static controller; the service registers it with its log controller under index
    /// 2.
    /// </summary>
    public static readonly IProfilingEventController EventController = new LocalEventController();

    /// <summary>
    /// Source-level form: the event type is empty, so the writer leaves it out.
    /// </summary>
    public SecurityAuditMetadataRecord(string sourceType)
        : this(sourceType, string.Empty)
    {
    }

    /// <summary>
    /// Event-type-level form: fresh id and current time, empty event name and domain fields, and
    /// counter 0, all of which the writer omits.
    /// </summary>
    public SecurityAuditMetadataRecord(string sourceType, string eventType)
        : this(
            Guid.NewGuid().ToString("D"), sourceType, eventType, string.Empty, DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString(),
            string.Empty, string.Empty, 0)
    {
    }

    /// <summary>
    /// Full form, used for per-event metadata with its counter and for JSON deserialization.
    /// </summary>
    [JsonConstructor]
    public SecurityAuditMetadataRecord(string id, string sourceType, string eventType, string eventName, string eventTime,
        string domainName, string domainDescription, long counter)
    {
        Id = id;
        SourceType = sourceType;
        EventType = eventType;
        EventName = eventName;
        EventTime = eventTime;
        DomainName = domainName;
        DomainDescription = domainDescription;
        Counter = counter;
    }


    public string Id { get; }
    public string SourceType { get; }
    public string EventTime { get; }
    public string EventName { get; }
    public string EventType { get; }
    public string DomainName { get; }
    public string DomainDescription { get; }
    public long Counter { get; }

    private sealed class LocalEventController : ProfilingEventController<SecurityAuditMetadataRecord>
    {
        protected override bool WriteInternal(
            IProfilingLogController logController,
            IProfilingWriter writer,
            long time,
            long queueIndex,
            SecurityAuditMetadataRecord queueItem,
            ref long messageIndex
        ) {
            // Any exception in formatting is swallowed and reported only through a false return.
            var success = false;

            try {
                // The new index is written back to messageIndex only after EndRecord succeeds, so
                // a failure partway through leaves the caller's index unchanged.
                long index = messageIndex + 1;

                // The record id is the next message index as text: messageIndex 41 gives "42".
                writer.StartRecord("AM", ProfilingRecordIdMode.Static, index.ToString());

                writer.AddAttribute(SecurityAuditFormatParameterName.Id.Name, queueItem.Id);
                writer.AddAttribute(SecurityAuditFormatParameterName.EventTime.Name, queueItem.EventTime);
                writer.AddAttribute(SecurityAuditFormatParameterName.SourceName.Name, queueItem.SourceType);
                if (!string.IsNullOrEmpty(queueItem.EventType))
                    writer.AddAttribute(SecurityAuditFormatParameterName.EventType.Name, queueItem.EventType);
                if (!string.IsNullOrEmpty(queueItem.EventName))
                    writer.AddAttribute(SecurityAuditFormatParameterName.EventName.Name, queueItem.EventName);
                if (queueItem.Counter > 0)
                    writer.AddAttribute(SecurityAuditFormatParameterName.Counter.Name, queueItem.Counter.ToString());
                // Domain name and description use the literal attribute names "dn" and "dd", the
                // same keys CreateEntry reads from the parameters.
                if (!string.IsNullOrEmpty(queueItem.DomainName)) writer.AddAttribute("dn", queueItem.DomainName);
                if (!string.IsNullOrEmpty(queueItem.DomainDescription))
                    writer.AddAttribute("dd", queueItem.DomainDescription);

                writer.EndRecord();

                messageIndex = index;
                success = true;
            } catch (Exception) {
                // ignored
            }

            return success;
        }
    }
}
