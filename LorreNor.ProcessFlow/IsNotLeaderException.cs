/*
 * Exception for a host that cannot serve the current process, built on InconsistenceException.
 * Every constructor here that takes instance details passes the fixed tag "Host" as the last base
 * argument.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение неработоспособности хоста, обслуживающего текущий процесс
	/// </summary>
	[Serializable]
	public class IsNotLeaderException : InconsistenceException
	{
		public IsNotLeaderException()
		{
		}

		/// <summary>
		/// The variance text goes to the base together with the "Host" tag. Only the Guid form
		/// exists here, with no long-key overload.
		/// </summary>
		public IsNotLeaderException(Guid instanceId, string instanceName, string variance)
			: base(instanceId, instanceName, variance, "Host")
		{
		}

		public IsNotLeaderException(string message) : base(message)
		{
		}

		public IsNotLeaderException(string message, Guid instanceId, string instanceName, string variance)
			: base(message, instanceId, instanceName, variance, "Host")
		{
		}

		public IsNotLeaderException(string message, Exception inner) : base(message, inner)
		{
		}

		public IsNotLeaderException(string message, Exception inner, Guid instanceId, string instanceName, string variance)
			: base(message, inner, instanceId, instanceName, variance, "Host")
		{
		}

		/// <summary>
		/// Adds no state of its own, so the base constructor restores everything that was
		/// serialized.
		/// </summary>
		protected IsNotLeaderException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
