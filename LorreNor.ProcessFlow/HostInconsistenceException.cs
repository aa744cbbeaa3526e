/*
 * Specialises InconsistenceException for hosts. Each constructor that takes instance details
 * passes the fixed type string "Host" to the base, so callers supply only id, name and variance.
 * Only the Guid id form is offered. The base class builds the message and handles serialization.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при конфликтной ситуации внутри состояния Host.
	/// </summary>
	[Serializable]
	public class HostInconsistenceException : InconsistenceException
	{
		#region Ctors

		public HostInconsistenceException() { }

		public HostInconsistenceException(Guid instanceId, string instanceName, string variance)
			: base(instanceId, instanceName, variance, "Host")
		{
		}

		public HostInconsistenceException(string message)
			: base(message)
		{
		}

		public HostInconsistenceException(string message, Guid instanceId, string instanceName, string variance)
			: base(message, instanceId, instanceName, variance, "Host")
		{
		}

		public HostInconsistenceException(string message, Exception inner)
            : base(message, inner)
		{
		}

		public HostInconsistenceException(string message, Exception inner, Guid instanceId, string instanceName, string variance)
            : base(message, inner, instanceId, instanceName, variance, "Host")
		{
		}

		/// <summary>
		/// Adds no fields, so restoring state is left entirely to the base constructor.
		/// </summary>
		protected HostInconsistenceException(SerializationInfo info, StreamingContext context) 
			: base(info, context) 
		{
		}

		#endregion
	}
}
