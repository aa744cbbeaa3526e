/*
 * Not-found exception for a process operation. Each constructor forwards to
 * InstanceNotFoundException and adds the fixed tag "Operation" whenever an identifier and a name
 * are supplied, as a Guid or as a long key.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение отсутствия операции
	/// </summary>
	[Serializable]
	public class OperationNotFoundException : InstanceNotFoundException
	{
		public OperationNotFoundException()
		{
		}

		/// <summary>
		/// Guid-identified form of the tagged constructor.
		/// </summary>
		public OperationNotFoundException(Guid instanceId, string instanceName)
			: base(instanceId, instanceName, "Operation")
		{
		}

		/// <summary>
		/// Use this form for operations known by a numeric key instead of a Guid.
		/// </summary>
		public OperationNotFoundException(long instanceKey, string instanceName)
			: base(instanceKey, instanceName, "Operation")
		{
		}

		public OperationNotFoundException(string message) : base(message)
		{
		}

		public OperationNotFoundException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Operation")
		{
		}

		public OperationNotFoundException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Operation")
		{
		}

		public OperationNotFoundException(string message, Exception inner) : base(message, inner)
		{
		}

		public OperationNotFoundException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Operation")
		{
		}

		public OperationNotFoundException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Operation")
		{
		}

		/// <summary>
		/// No own fields, so the base constructor restores everything that was serialized.
		/// </summary>
		protected OperationNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
