/*
 * Not-operable exception for a process operation. Its constructors forward to NotOperableException
 * with the fixed instance type "Operation", so that label and the given name appear in the base's
 * extended Message.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение, обозначающее неработоспособность операции
	/// </summary>
	[Serializable]
	public class OperationNotOperableException : NotOperableException
	{
		public OperationNotOperableException()
		{
		}

		/// <summary>
		/// Message shows the Guid as the Id unless it is Guid.Empty, in which case only the type
		/// and the name remain.
		/// </summary>
		public OperationNotOperableException(Guid instanceId, string instanceName)
			: base(instanceId, instanceName, "Operation")
		{
		}

		/// <summary>
		/// The base treats a key of 0 as absent, so such a key leaves Message without a Key part.
		/// </summary>
		public OperationNotOperableException(long instanceKey, string instanceName)
			: base(instanceKey, instanceName, "Operation")
		{
		}

		public OperationNotOperableException(string message) : base(message)
		{
		}

		public OperationNotOperableException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Operation")
		{
		}

		public OperationNotOperableException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Operation")
		{
		}

		public OperationNotOperableException(string message, Exception inner) : base(message, inner)
		{
		}

		public OperationNotOperableException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Operation")
		{
		}

		public OperationNotOperableException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Operation")
		{
		}

		/// <summary>
		/// Adds no fields; the base reads the type, name, key and id back.
		/// </summary>
		protected OperationNotOperableException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
