/*
 * Keeps properties in a dictionary keyed by name and holds serialized state from an earlier
 * snapshot until matching properties are registered. A collection built from serialized data
 * stores each entry by name. Add then applies the matching entry to the incoming property before
 * registering it, so properties must be added after construction to receive their state.
 * CreateSerializedProperties reverses the trip, asking each registered property for its serialized
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.GenericPlatform.Entities
{
    abstract class PropertyCollection : IEnumerable<Property>
    {
        /// <summary>
        /// Snapshot of a collection: the runtime type of the collection, a fixed version of 1 and
        /// the serialized forms of its properties.
        /// </summary>
        [Serializable]
        internal class SerializedProperties:ISerializedProperties
        {
            private readonly int version;
            private readonly Type propertyCollectionType;
            private readonly ISerializedProperty[] properties;
            public SerializedProperties(object propertyCollection, Property[] allProps)
            {
                version = 1;
                propertyCollectionType = propertyCollection.GetType();
                var length = allProps.Length;
                var list = new List<ISerializedProperty>(length);
                for (var i = 0; i < length; i++)
                {
                    var p = allProps[i];
                    var serializedProperty = p.GetSerializedProperty();
                    // Properties that return null have no serialized form and are left out, so the
                    // array can be shorter than allProps.
                    if (serializedProperty != null)
                        list.Add(serializedProperty);
                }
                properties = list.ToArray();
            }

            public Type PropertyCollectionType => propertyCollectionType;

            public int Version => version;

            public ISerializedProperty[] Properties => properties;
        }
        protected abstract ICollection<string> GetPropertyNamesInternal();

        protected abstract bool TryGetPropertyInternal(string name, out Property property);

        public ICollection<string> Names => GetPropertyNamesInternal();

        public bool TryGetProperty(string name, out Property property)
        {
            return TryGetPropertyInternal(name, out property);
        }

        internal abstract ISerializedProperties CreateSerializedProperties();

        public abstract IEnumerator<Property> GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    class PropertyCollection<TMetadata>:PropertyCollection where TMetadata : PropertyMetadata
    {
        /// <summary>
        /// Serialized state read at construction, looked up by property name when properties are
        /// added; entries are not removed after being applied.
        /// </summary>
        private readonly Dictionary<string, ISerializedProperty> serializedProperties;
        private readonly Dictionary<string, Property> properties;

        public PropertyCollection():this(2)
        { }

        protected PropertyCollection(int capacity)
        {
            serializedProperties = new Dictionary<string, ISerializedProperty>();
            properties = new Dictionary<string, Property>(capacity);
        }

        internal PropertyCollection(int capacity, ISerializedProperties serializedProperties) : this(capacity)
        {
            if(serializedProperties==null)
                throw new ArgumentNullException(nameof(serializedProperties));

            foreach (var p in serializedProperties.Properties)
            {
                // Names use the default case-sensitive string comparison; a repeated name throws
                // ArgumentException.
                this.serializedProperties.Add(p.PropertyName, p);
            }
        }

        public override IEnumerator<Property> GetEnumerator()
        {
            // Order follows the dictionary and is not guaranteed to match the order of Add calls.
            return properties.Values.GetEnumerator();
        }

        protected override ICollection<string> GetPropertyNamesInternal()
        {
            // Returns the live key collection, which reflects properties added later.
            return properties.Keys;
        }

        protected override bool TryGetPropertyInternal(string name, out Property property)
        {
            return properties.TryGetValue(name, out property);
        }

        internal void Add(Property<TMetadata> property)
        {
            ISerializedProperty serializedProperty;
            // The serialized state is applied before the name is registered; if the name is
            // already taken, Add throws ArgumentException but the property has already received
            // the state.
            if (serializedProperties.TryGetValue(property.Name, out serializedProperty))
            {
                property.SetSerializedProperty(serializedProperty);            
            }
            properties.Add(property.Name, property);
        }

        internal override ISerializedProperties CreateSerializedProperties()
        {
            var allProps = properties.Values.ToArray();
            return new PropertyCollection.SerializedProperties(this, allProps);
        }

    }


}
