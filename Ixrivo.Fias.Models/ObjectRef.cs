/*
 * Converts an object reference, a long id plus a GUID, between the wire class and
 * ObjectRefImplementation; each direction copies both values into a new object.
 */
using Ixrivo.Fias.Contract.Spas;
using System;

namespace Ixrivo.Fias.Models
{
    public class ObjectRef
    {
        public long object_id { get; set; }

        public Guid object_guid { get; set; }
    }

    public static class ObjectRefExtension
    {
        public static IObjectRef GetInterface(this ObjectRef source)
        {
            // Called on a null reference, this passes null on, and the constructor throws
            // NullReferenceException when it reads object_id.
            return new ObjectRefImplementation(source);
        }

        public static ObjectRef GetImplementation(this IObjectRef source)
        {
            return new ObjectRef
            {
                object_id = source.ObjectId,
                object_guid = source.ObjectGuid
            };
        }
    }

    /// <summary>
    /// Exposed as IObjectRef. Its ICloneable implementation lets AddressItemImplementation copy a
    /// successor reference.
    /// </summary>
    internal class ObjectRefImplementation : IObjectRef, ICloneable
    {
        public long ObjectId { get; set; }

        public Guid ObjectGuid { get; set; }

        public ObjectRefImplementation(ObjectRef source)
        {
            ObjectId = source.object_id;
            ObjectGuid = source.object_guid;
        }

        public ObjectRefImplementation(IObjectRef source)
        {
            ObjectId = source.ObjectId;
            ObjectGuid = source.ObjectGuid;
        }

        public object Clone()
        {
            // Both values are value types, so the clone is fully independent of the original.
            return new ObjectRefImplementation(this);
        }
    }
}
