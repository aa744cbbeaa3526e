/*
 * Builds a fixed message-type label from a required group and an optional name joined by a hyphen.
 * An implicit conversion lets the label be passed wherever a string is expected.
 */
using System;

namespace LanneTra.Instrumentation
{
    /// <summary>
    /// Тип сообщения профилирования: группа и имя, склеенные через дефис.
    /// </summary>
    [Serializable]
    public sealed class ProfilingMessageType
    {
        private ProfilingMessageType(string group, string name)
        {
            Group = group;
            Name = name;
            // An empty or null name leaves just the group: group "Db" with a null name gives "Db",
            // and with name "Query" gives "Db-Query".
            MessageType = string.IsNullOrEmpty(name) ? group : group + "-" + name;
        }

        public string Group { get; }

        public string Name { get; }

        public string MessageType { get; }

        public static ProfilingMessageType Create(string group, string name)
        {
            if (string.IsNullOrEmpty(group))
                throw new ArgumentNullException(nameof(group));
            return new ProfilingMessageType(group, name);
        }

        public static implicit operator string(ProfilingMessageType messageType)
        {
            return messageType == null ? null : messageType.MessageType;
        }

        public override string ToString()
        {
            return MessageType;
        }
    }
}
