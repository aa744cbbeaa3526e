/*
 * Reapplies serialized property states onto properties already registered in the collection,
 * matched by name; the constructors just hand capacity and pending serialized state to the base
 * collection.
 */
using System;

namespace LorreNor.GenericPlatform.Entities
{
    class ContentPropertyCollection : PropertyCollection<PropertyMetadata>
    {
        public ContentPropertyCollection(int capacity) : base(capacity)
        {

        }

        public ContentPropertyCollection(int capacity, ISerializedProperties serializedProperties)
            : base(capacity, serializedProperties)
        {

        }

        public void MergeProperties(ISerializedProperties serializedProperties)
        {
            if (serializedProperties == null)
                throw new ArgumentNullException(nameof(serializedProperties));

            foreach (var p in serializedProperties.Properties)
            {
                Property property;
                // A name with no registered property stops the merge with an exception; entries
                // handled before it keep their new state.
                if (!this.TryGetProperty(p.PropertyName, out property))
                    throw new InvalidOperationException("Property not found");
                property.SetSerializedProperty(p);
            }
        }

    }
}
