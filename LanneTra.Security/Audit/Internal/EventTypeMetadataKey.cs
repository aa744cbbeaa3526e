/*
 * Case-insensitive dictionary key of source type and event type, used for per-event-type metadata.
 */
using System;

namespace LanneTra.Security.Audit.Internal;

internal readonly struct EventTypeMetadataKey: IEquatable<EventTypeMetadataKey>
{
    private readonly string sourceType;
    private readonly string eventType;

    public EventTypeMetadataKey(string sourceType, string eventType)
    {
        this.sourceType = sourceType;
        this.eventType = eventType;
    }

    public bool Equals(EventTypeMetadataKey other)
    {
        return string.Equals(sourceType, other.sourceType, StringComparison.OrdinalIgnoreCase) &&
               string.Equals(eventType, other.eventType, StringComparison.OrdinalIgnoreCase);
    }

    public override bool Equals(object obj)
    {
        return obj is EventTypeMetadataKey other && Equals(other);
    }

    public override int GetHashCode()
    {
        unchecked {
            // Uses the same ordinal ignore-case comparer as Equals, so keys that differ only in
            // case hash alike; unchecked lets the multiplication by 397 wrap.
            return (StringComparer.OrdinalIgnoreCase.GetHashCode(sourceType) * 397) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(eventType);
        }
    }

    /// <summary>
    /// The receiver is unused; the method matches GetOrAdd's value factory, so key.Create can be
    /// passed directly.
    /// </summary>
    internal EventTypeMetadata Create(EventTypeMetadataKey arg)
    {
        return new EventTypeMetadata(arg.sourceType, arg.eventType);
    }
}
