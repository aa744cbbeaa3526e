using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LorreNor.EventPubSub
{
    /// <summary>
    /// Class of the object that can be sent by event publisher or received by event subscriber.
    /// </summary>
    [Serializable]
    public sealed class EventMessage : IDictionary<string, object>, ISerializable, ICloneable
    {
        /// <summary>
        /// Two messages are equal when their EID attributes are equal; every compared message must
        /// carry a parsable EID, or reading it throws.
        /// </summary>
        public class EventMessageGuidEqualityComparer : IEqualityComparer<EventMessage>
        {
            public bool Equals(EventMessage x, EventMessage y)
            {
                return x.EID.Equals(y.EID);
            }

            public int GetHashCode(EventMessage obj)
            {
                return obj.EID.GetHashCode();
            }

        }

        /// <summary>
        /// Prohibited for user attributes names.
        /// </summary>
        public static readonly string[] ProhibitedAttributesNames = new string[] 
        { 
#pragma warning disable CR2101 // Each parameter should be aligned.
            "EID",
            "ServicesKeys",
            "Number",	

            "ServerName",
            "HostName",
            "PublisherTypeString",	
            "HostRole",
            "PublisherContractString",
            "PublisherID"
#pragma warning restore CR2101 // Each parameter should be aligned.
        };

        /// <summary>
        /// Names of attributes that are interpreted as objects of simple type: string, enum, Guid.
        /// </summary>
        public static readonly string[] OptionalAttributesNames = new string[] 
        { 
#pragma warning disable CR2101 // Each parameter should be aligned.
            "CorrelationKey",
            "ReplacementKey",
            "Scope",
            "RelevanceInterval"
#pragma warning restore CR2101 // Each parameter should be aligned.
        };

        /// <summary>
        /// Names of attributes that are interpreted as objects of simple types.
        /// </summary>
        public static readonly string[] RequiredAttributesNames = new string[]
        {
#pragma warning disable CR2101 // Each parameter should be aligned.
            "Name",
            "CreateTime"
#pragma warning restore CR2101 // Each parameter should be aligned.
        };

        /// <summary>
        /// Names of all attributes that are interpreted as objects of simple types.
        /// </summary>
        public static readonly string[] AllAttributesNames = ProhibitedAttributesNames.Union(OptionalAttributesNames).Union(RequiredAttributesNames).ToArray();


        /// <summary>
        /// Parsing splits on this character, but GuidArrayToString joins with ", ", so each parsed
        /// part is trimmed to drop the space.
        /// </summary>
        private const char GuidArrayStringSeparator = ',';

		// Note: attributes should be made serializable to be able to be transferred between remote applications
		#region Construction

		internal EventMessage(IDictionary<string, object> attributes)
		{
			if (attributes == null)
				throw new ArgumentNullException("attributes");

            // Copies the dictionary, so later changes to the caller's dictionary do not reach this
            // message.
            this.attributes = new Dictionary<string, object>(attributes);
		}

        internal EventMessage(SerializationInfo info, StreamingContext context)
        {
            attributes = new Dictionary<string, object>();

            SerializationInfoEnumerator enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SerializationEntry entry = enumerator.Current;
                // Only null values or values whose type code is not Object are accepted (primitives,
                // string, DateTime, enums); anything else aborts deserialization.
                if (entry.Value != null && Type.GetTypeCode(entry.ObjectType) == TypeCode.Object)
                    throw new ArgumentException(string.Format("The values of attributes are supposed to be simple objects! ('{0}' value is not)", entry.Name));
                attributes.Add(entry.Name, entry.Value);
            }
        }

		#endregion

        #region Interaction

        /// <summary>
        /// Event Message identification
        /// </summary>
        public Guid EID
        {
            get
            {
                // Stored as a string, so a missing, null or malformed value makes Guid.Parse
                // throw.
                return Guid.Parse(GetNullableAttributeValue<string>("EID"));
            }
            internal set
            {
                SetAttributeValue("EID", value.ToString());
            }
        }
        
        /// <summary>
        /// Key to correlate event messages.
        /// </summary>
        public Guid CorrelationKey
        {
            get
            {
                return Guid.Parse(GetNullableAttributeValue<string>("CorrelationKey"));
            }
            internal set
            {
                SetAttributeValue("CorrelationKey", value.ToString());
            }
        }

        /// <summary>
        /// Key defined by publisher allowing to filter messages while subscribing with help of that key.
        /// That key is guaranteed to be unique per subscriber per publisher (if rule of unique keys is not violated there will be delivered messages whose service key equals some of current service keys, otherwise none messages).
        /// Use IEventSubscriber.ServiceKeys for getting collection of values of that key.
        /// </summary>
        public Guid ReplacementKey
        {
            get
            {
                return Guid.Parse(GetNullableAttributeValue<string>("ReplacementKey"));
            }
            internal set
            {
                SetAttributeValue("ReplacementKey", value.ToString());
            }
        }

        /// <summary>
        /// Time event has been created.
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                // Stored as a boxed DateTime, not a string, so the getter demands the exact type.
                return GetNotNullableAttributeValue<DateTime>("CreateTime");
            }
            internal set
            {
                SetAttributeValue("CreateTime", value);
            }
        }

        /// <summary>
        /// Time span defines how long the event message is relevant to subscriber to get.
        /// </summary>
        public TimeSpan RelevanceInterval
        {
            get
            {
                // Stored via TimeSpan.ToString and read back with TimeSpan.Parse; for example
                // 01:30:00 round-trips to 90 minutes.
                return TimeSpan.Parse(GetNullableAttributeValue<string>("RelevanceInterval"));
            }
            internal set
            {
                SetAttributeValue("RelevanceInterval", value.ToString());
            }
        }

        /// <summary>
        /// Name of event.
        /// </summary>
        public string Name
        {
            get
            {
                return GetNullableAttributeValue<string>("Name");
            }
            internal set
            {
                SetAttributeValue("Name", value);
            }
        }

        /// <summary>
        /// Serial number.
        /// </summary>
        public Int64 Number
        {
            get
            {
                return GetNotNullableAttributeValue<Int64>("Number");
            }
            internal set
            {
                SetAttributeValue("Number", value);
            }
        }

        /// <summary>
        /// Scope of publisher event is fired in.
        /// </summary>
        public EventScope Scope
        {
            get
            {
                // Stored as the enum itself, so a value holding the underlying integer fails the
                // exact-type check.
                return GetNotNullableAttributeValue<EventScope>("Scope");
            }
            internal set
            {
                SetAttributeValue("Scope", value);
            }
        }

        /// <summary>
        /// Name of server message is produced on.
        /// </summary>
        public string ServerName
        {
            get
            {
                return GetNullableAttributeValue<string>("ServerName");
            }
            internal set
            {
                SetAttributeValue("ServerName", value);
            }
        }

        /// <summary>
        /// Type of host message is produced on.
        /// </summary>
        public string HostName
        {
            get
            {
                return GetNullableAttributeValue<string>("HostName");
            }
            internal set
            {
                SetAttributeValue("HostName", value);
            }
        }

        /// <summary>
        /// Role of host message is produced on.
        /// </summary>
        public string HostRole 
        {
            get
            {
                return GetNullableAttributeValue<string>("HostRole");
            }
            internal set
            {
                SetAttributeValue("HostRole", value);
            }
        }

        /// <summary>
        /// Stringified type of event publisher.
        /// </summary>
        public string PublisherTypeString
        {
            get
            {
                return GetNullableAttributeValue<string>("PublisherTypeString");
            }
            internal set
            {
                SetAttributeValue("PublisherTypeString", value);
            }
        }

        /// <summary>
        /// Stringified type of event publisher interface this event is fired with.
        /// </summary>
        public string PublisherContractString
        {
            get
            {
                return GetNullableAttributeValue<string>("PublisherContractString");
            }
            internal set
            {
                SetAttributeValue("PublisherContractString", value);
            }
        }

        /// <summary>
        /// Identification of the instance of publisher message is created in.
        /// </summary>
        public Guid PublisherID
        {
            get
            {
                return Guid.Parse(GetNullableAttributeValue<string>("PublisherID"));
            }
            internal set
            {
                SetAttributeValue("PublisherID", value.ToString());
            }
        }

        /// <summary>
        /// Service keys of the event subscriber that will receive this event message.
        /// </summary>
        public Guid[] ServicesKeys
        {
            get
            {
                // An empty stored string yields an empty array; a null value makes the parser
                // throw.
                return ParseGuidArrayFromString(GetNullableAttributeValue<string>("ServicesKeys"));
            }
            internal set
            {
                // Null arrays are rejected by GuidArrayToString with ArgumentNullException.
                SetAttributeValue("ServicesKeys", GuidArrayToString(value));
            }
        }

        #endregion

        private readonly Dictionary<string, object> attributes;

        #region IDictionary implementation
		
		/// <summary>
		/// The message is read-only through IDictionary; every mutating member throws
		/// NotSupportedException.
		/// </summary>
		public void Add(string key, object value)
		{
			throw new NotSupportedException();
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
			throw new NotSupportedException();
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
				return attributes[key];
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public void Add(KeyValuePair<string, object> item)
		{
			throw new NotSupportedException();
		}

		public void Clear()
		{
			throw new NotSupportedException();
		}

		public bool Contains(KeyValuePair<string, object> item)
		{
			return attributes.Contains(item);
		}

		public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
		{
			// Copies at most as many entries as the destination array's total length, without
			// subtracting arrayIndex, so a non-zero index can overrun the destination.
			Array.Copy(attributes.ToArray(), 0, array, arrayIndex, Math.Min(attributes.Count, array.Count()));
		}

		public int Count
		{
			get { return attributes.Count; }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public bool Remove(KeyValuePair<string, object> item)
		{
			throw new NotSupportedException();
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return attributes.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return attributes.GetEnumerator();
		}

		#endregion

        #region Helpers

        /// <summary>
        /// Behaves like the indexer setter: adds the key or overwrites its value.
        /// </summary>
        private void SetAttributeValue(string attributeName, object value)
        {
            if (attributes.ContainsKey(attributeName))
                attributes[attributeName] = value;
            else
                attributes.Add(attributeName, value);
        }

        /// <summary>
        /// A missing attribute throws, while a present null value returns null; the stored type
        /// must match TValue exactly, not a subtype.
        /// </summary>
        private TValue GetNullableAttributeValue<TValue>(string attributeName) where TValue: class
        {
            if (!attributes.ContainsKey(attributeName))
                throw new ArgumentOutOfRangeException("attributeName", string.Format("Attribute with name '{0}' does not exist in event!", attributeName));

            if (attributes[attributeName] == null)
                return default(TValue);
            else
            {
                if (attributes[attributeName].GetType() != typeof(TValue))
                    throw new ArgumentOutOfRangeException("attributeName", 
                        string.Format("Attribute with name '{0}' does not correspond to desired type '{1}'!", attributeName, typeof(TValue)));

                return (TValue)attributes[attributeName];
            }
        }

        /// <summary>
        /// A null or differently typed value throws, so boxed Int32 stored under "Number" would
        /// fail where Int64 is expected.
        /// </summary>
        private TValue GetNotNullableAttributeValue<TValue>(string attributeName) where TValue : struct
        {
            if (!attributes.ContainsKey(attributeName))
                throw new ArgumentOutOfRangeException("attributeName", string.Format("Attribute with name '{0}' does not exist in event!", attributeName));

            if (attributes[attributeName] == null || attributes[attributeName].GetType() != typeof(TValue))
                throw new ArgumentOutOfRangeException("attributeName", 
                    string.Format("Attribute with name '{0}' does not correspond to desired type '{1}'!", attributeName, typeof(TValue)));

            return (TValue)attributes[attributeName];
        }


        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each attribute is written as its own entry; the serialization constructor reads them
            // back and rejects non-simple types.
            info.SetType(typeof(EventMessage));

            foreach (var kvPair in attributes)
            {
                info.AddValue(kvPair.Key, kvPair.Value);
            }
        }

        /// <summary>
        /// Converts array of GUIDs to string.
        /// </summary>
        /// <param name="array">Array of GUIDs to convert.</param>
        /// <returns>String with guids that have been parsed from the array separated with GuidArrayStringSeparator.</returns>
        private static string GuidArrayToString(Guid[] array)
        {
            if (array == null)
                throw new ArgumentNullException("array");

            // An empty array becomes an empty string, which the parser maps back to an empty
            // array.
            if (array.Length == 0)
                return string.Empty;

            // Two keys produce "g1, g2"; the parser splits on the comma and trims each part.
            string result = array[0].ToString();
            for (int i = 1; i < array.Length; i++)
                result += ", " + array[i].ToString();

            return result;
        }

        /// <summary>
        /// Parses array of GUIDs from string.
        /// </summary>
        /// <param name="arrayString">String with guids array presentation.</param>
        /// <returns>Array of GUIDs parsed from the string where they are separated with GuidArrayStringSeparator.</returns>
        private static Guid[] ParseGuidArrayFromString(string arrayString)
        {
            if (arrayString == null)
                throw new ArgumentNullException("arrayString");

            arrayString = arrayString.Trim();
            // A blank or whitespace-only string counts as empty.
            if (arrayString.Equals(string.Empty))
                return new Guid[0];

            List<Guid> result = new List<Guid>();
            // Empty segments such as those from "g1,,g2" are skipped; any other part that is not a
            // GUID makes Guid.Parse throw.
            foreach (string part in arrayString.Split(new char[] { GuidArrayStringSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                result.Add(Guid.Parse(part.Trim()));
            }

            return result.ToArray();
        }

        public object Clone()
        {
            // Copies the attribute dictionary; the values themselves are shared between the clone
            // and the original.
            return new EventMessage(attributes);
        }

        #endregion




    }
}
