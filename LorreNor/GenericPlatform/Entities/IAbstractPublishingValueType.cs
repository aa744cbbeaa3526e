/*
 * Read-only view of a published value: its type, its value, and optional metadata, display name
 * and description.
 */
using System;
using System.ComponentModel;

#nullable enable

namespace LorreNor.GenericPlatform.Entities
{
    internal interface IAbstractPublishingValueType
    {
        Type ValueType { get; }
        Object? ObjectValue { get; }
        TypeMetadata? Metadata { get; }
        String? DisplayName { get; }
        String? Description { get; }
    }
}
