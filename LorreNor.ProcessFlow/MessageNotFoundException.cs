/*
 * Not-found exception for a message. Each constructor forwards to InstanceNotFoundException and
 * adds the fixed tag "Message" whenever an identifier and a name are given, as a Guid or as a long
 * key.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение отсутствия сообщения
	/// </summary>
	[Serializable]
	public class MessageNotFoundException : InstanceNotFoundException
	{
		public MessageNotFoundException()
		{
		}

		/// <summary>
		/// Guid-identified form. The long overload below covers numeric keys, and each pair has
		/// variants that also take message text and an inner exception.
		/// </summary>
		public MessageNotFoundException(Guid instanceId, string instanceName) : base(instanceId, instanceName, "Message")
		{
		}

		public MessageNotFoundException(long instanceKey, string instanceName) : base(instanceKey, instanceName, "Message")
		{
		}

		public MessageNotFoundException(string message) : base(message)
		{
		}

		public MessageNotFoundException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Message")
		{
		}

		public MessageNotFoundException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Message")
		{
		}

		public MessageNotFoundException(string message, Exception inner) : base(message, inner)
		{
		}

		public MessageNotFoundException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Message")
		{
		}

		public MessageNotFoundException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Message")
		{
		}

		/// <summary>
		/// No own fields, so the base constructor restores everything that was serialized.
		/// </summary>
		protected MessageNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
