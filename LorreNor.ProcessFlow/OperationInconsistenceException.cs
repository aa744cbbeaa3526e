/*
 * Inconsistency exception for a process operation. Each constructor forwards to
 * InconsistenceException and adds the fixed tag "Operation" as the last argument whenever instance
 * details are given. Those details are a Guid or a long key together with a name and a variance
 * text.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение несогласованности в операциях процесса
	/// </summary>
	[Serializable]
	public class OperationInconsistenceException : InconsistenceException
	{
		public OperationInconsistenceException()
		{
		}

		/// <summary>
		/// The variance text goes to the base right after the name, followed by the tag.
		/// </summary>
		public OperationInconsistenceException(Guid instanceId, string instanceName, string variance)
			: base(instanceId, instanceName, variance, "Operation")
		{
		}

		/// <summary>
		/// Numeric-key form of the constructor above, for operations identified by a long key
		/// rather than a Guid.
		/// </summary>
		public OperationInconsistenceException(long instanceKey, string instanceName, string variance)
			: base(instanceKey, instanceName, variance, "Operation")
		{
		}

		public OperationInconsistenceException(string message) : base(message)
		{
		}

		public OperationInconsistenceException(string message, Guid instanceId, string instanceName, string variance)
			: base(message, instanceId, instanceName, variance, "Operation")
		{
		}

		public OperationInconsistenceException(string message, long instanceKey, string instanceName, string variance)
			: base(message, instanceKey, instanceName, variance, "Operation")
		{
		}

		public OperationInconsistenceException(string message, Exception inner) : base(message, inner)
		{
		}

		public OperationInconsistenceException(string message, Exception inner, Guid instanceId, string instanceName, string variance)
			: base(message, inner, instanceId, instanceName, variance, "Operation")
		{
		}

		public OperationInconsistenceException(string message, Exception inner, long instanceKey, string instanceName, string variance)
			: base(message, inner, instanceKey, instanceName, variance, "Operation")
		{
		}

		/// <summary>
		/// No own fields, so the base constructor restores all serialized state.
		/// </summary>
		protected OperationInconsistenceException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
