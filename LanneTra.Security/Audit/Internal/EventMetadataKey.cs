/*
 * Dictionary key for per-event metadata that compares source type, event type, event name and
 * domain name without regard to case.
 */
using System;

namespace LanneTra.Security.Audit.Internal;

internal readonly struct EventMetadataKey: IEquatable<EventMetadataKey>
{
    private readonly string sourceType;
    private readonly string eventType;
    private readonly string eventName;
    private readonly string domainName;
    /// <summary>
    /// The domain description is carried only so Create can copy it. It takes no part in equality,
    /// so two reports that differ only in description share one entry, and the description from the
    /// first report is kept.
    /// </summary>
    private readonly string domainDescription;

    public EventMetadataKey(string sourceType, string eventType, string eventName, string domainName, string domainDescription)
    {
        this.sourceType = sourceType;
        this.eventType = eventType;
        this.eventName = eventName;
        this.domainName = domainName;
        this.domainDescription = domainDescription;
    }

    public bool Equals(EventMetadataKey other)
    {
        return string.Equals(sourceType, other.sourceType, StringComparison.OrdinalIgnoreCase) &&
               string.Equals(eventType, other.eventType, StringComparison.OrdinalIgnoreCase) &&
               string.Equals(eventName, other.eventName, StringComparison.OrdinalIgnoreCase) &&
               string.Equals(domainName, other.domainName, StringComparison.OrdinalIgnoreCase);
    }

    public override bool Equals(object obj)
    {
        return obj is EventMetadataKey other && Equals(other);
    }

    public override int GetHashCode()
    {
        unchecked {
            // Combines the same four fields as Equals with the same case-insensitive comparer, so
            // equal keys hash equally; unchecked lets the multiplication by 397 wrap on overflow.
            int hashCode = StringComparer.OrdinalIgnoreCase.GetHashCode(sourceType);
            hashCode = (hashCode * 397) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(eventType);
            hashCode = (hashCode * 397) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(eventName);
            hashCode = (hashCode * 397) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(domainName);
            return hashCode;
        }
    }

    /// <summary>
    /// The receiver is ignored and the value is built from the argument; the shape matches
    /// GetOrAdd's value factory, so callers pass key.Create directly.
    /// </summary>
    internal EventMetadata Create(EventMetadataKey arg)
    {
        return new EventMetadata(arg.sourceType, arg.eventType, arg.eventName, arg.domainName, arg.domainDescription);
    }
}
