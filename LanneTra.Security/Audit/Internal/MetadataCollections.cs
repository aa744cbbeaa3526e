/*
 * Holds the three concurrent maps of seen sources, event types and events, each matched without
 * regard to case.
 */
using System;
using System.Collections.Concurrent;

namespace LanneTra.Security.Audit.Internal;

internal sealed class MetadataCollections
{
    public readonly ConcurrentDictionary<string, EventSourceMetadata> Sources = new (StringComparer.OrdinalIgnoreCase);
    public readonly ConcurrentDictionary<EventTypeMetadataKey, EventTypeMetadata> EventsTypes = new ();
    public readonly ConcurrentDictionary<EventMetadataKey, EventMetadata> Events = new ();
}
