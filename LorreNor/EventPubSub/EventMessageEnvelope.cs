/*
 * A string-keyed dictionary of message attributes that implements IDictionary by delegating to an
 * inner Dictionary, and is serializable through ISerializable. GetObjectData writes each entry as
 * a serialization value named by its key. The serialization constructor reads every entry back
 * into a dictionary, so the envelope round-trips as a flat set of key/value pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LorreNor.EventPubSub
{
    /// <summary>
    /// Представляет собой словарь элементов сообщений
    /// </summary>
    [Serializable]
    public sealed class EventMessageEnvelope : IDictionary<string, object>, ISerializable
    {
        /// <summary>
        /// Keys follow Dictionary rules: a null key throws, Add throws on a duplicate key, and the
        /// indexer setter overwrites an existing value.
        /// </summary>
        readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        public EventMessageEnvelope()
        {
        }

        internal EventMessageEnvelope(SerializationInfo info, StreamingContext context)
        {
            attributes = new Dictionary<string, object>();
            
            // Adds each serialized entry under its stored name. The names were unique dictionary
            // keys when written, so Add meets no duplicates.
            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;
                attributes.Add(entry.Name, entry.Value);
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            // Records this type as the one to rebuild, so deserialization uses the constructor
            // above.
            info.SetType(typeof(EventMessageEnvelope));
            foreach (var item in attributes)
            {
                info.AddValue(item.Key, item.Value);
            }
        }

        public void Add(string key, object value)
        {
            attributes.Add(key, value);
        }

        public bool ContainsKey(string key)
        {   
            return attributes.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get { return attributes.Keys; }
        }

        public bool Remove(string key)
        {
            return attributes.Remove(key);
        }

        public bool TryGetValue(string key, out object value)
        {
            return attributes.TryGetValue(key, out value);
        }

        public ICollection<object> Values
        {
            get { return attributes.Values; }
        }

        public object this[string key]
        {
            get
            {
                // Reading a missing key throws KeyNotFoundException, so TryGetValue is the way to
                // probe for a key.
                return attributes[key];
            }
            set
            {
                attributes[key] = value;
            }
        }

        public void Add(KeyValuePair<string, object> item)
        {
            attributes.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            attributes.Clear();
        }

        public bool Contains(KeyValuePair<string, object> item)
        {   
            // Matches only when the key exists and the stored value is the same object, because ==
            // on object compares references.
            return attributes.ContainsKey(item.Key) && attributes[item.Key] == item.Value;
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            Array.Copy(attributes.ToArray(), 0, array, arrayIndex, Math.Min(attributes.Count, array.Count()));
        }

        public int Count
        {
            get { return attributes.Count; }
        }

        public bool IsReadOnly
        {
            // Always reports writable; every mutating member here passes through to the inner
            // dictionary.
            get { return false; }
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            return attributes.Remove(item.Key);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return attributes.GetEnumerator();
        }
    }
}
