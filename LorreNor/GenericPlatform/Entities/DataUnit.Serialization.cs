/*
 * Read-only shapes of serialized content: its current serialization index and optional properties.
 * The properties carry a version, a collection type and an array of entries, each with a name and
 * a type and value that may be null.
 */
using System;

using LorreNor.Dal;
using LorreNor.Shared;

#nullable enable

namespace LorreNor.GenericPlatform.Entities
{
    internal interface ISerializedContent
    {
        Int32 CurrentSerializationIndex { get; }
        ISerializedProperties? Properties { get; }
    }

    internal interface ISerializedProperties
    {
        Int32 Version { get; }
        Type PropertyCollectionType { get; }
        ISerializedProperty[] Properties { get; }
    }

    internal interface ISerializedProperty
    {
        String PropertyName { get; }
        Type? PropertyType { get; }
        Object? PropertyValue { get; }
    }
}
