using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace LorreNor.Utils
{
    /// <summary>
    /// Carries a value (e.g. an exception put into a monitoring item) so that it can always be serialized:
    /// the value itself when it serializes, otherwise its text.
    /// </summary>
    [Serializable]
    public sealed class SerializableWrapper<T> : ISerializable
    {
        private readonly T value;
        private readonly string text;

        public SerializableWrapper(T value)
        {
            this.value = value;
            this.text = value == null ? null : value.ToString();
        }

        private SerializableWrapper(SerializationInfo info, StreamingContext context)
        {
            this.text = info.GetString("text");
            if (info.GetBoolean("hasValue"))
                this.value = (T)info.GetValue("value", typeof(T));
        }

        /// <summary>
        /// The value; after deserialization default when it could not be serialized.
        /// </summary>
        public T Value => this.value;

        public override string ToString() => this.text ?? string.Empty;

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("text", this.text);
            bool hasValue = this.value != null && CanSerialize(this.value);
            info.AddValue("hasValue", hasValue);
            if (hasValue)
                info.AddValue("value", this.value, typeof(T));
        }

        private static bool CanSerialize(T value)
        {
            try
            {
                new BinaryFormatter().Serialize(Stream.Null, value);
                return true;
            }
            catch (SerializationException)
            {
                return false;
            }
        }
    }
}
