/*
 * Internal content contracts: access to a content property collection, and producing serialization
 * info for a given context. The writer emits content as nested structures: arrays, objects
 * carrying an Int64 id, a type name and a Version, attributes, property blocks, and references by
 * id. Begin and End methods come in pairs for arrays, objects and property blocks.
 */
using System;

using LorreNor.Shared;

namespace LorreNor.GenericPlatform.Entities
{
    internal interface IContentInternal
    {
        ContentPropertyCollection Properties { get; }
    }

    internal interface IContentSerializable
    {
        ContentSerializationInfo GetSerializationInfo(ContentSerializationContext context);
    }

    internal interface IContetSerializationWriter
    {
        /// <summary>
        /// Writes only an Int64 id, as a reference to an object identified by that id.
        /// </summary>
        void WriteRef(ContentSerializationContext context, Int64 id);
        void WriteBeginArray(ContentSerializationContext context);
        void WriteEndArray(ContentSerializationContext context);
        void WriteBeginObject(ContentSerializationContext context, Int64 id, String typeName, Version version);
        /// <summary>
        /// Paired with the object-valued overload below, so attribute values may be strings or
        /// arbitrary objects.
        /// </summary>
        void WriteAttribute(ContentSerializationContext context, String name, String value);
        void WriteBeginProperties(ContentSerializationContext context);
        void WriteAttribute(ContentSerializationContext context, String name, object value);
        void WriteEndProperties(ContentSerializationContext context);
        void WriteEndObject(ContentSerializationContext context);
    }
}
