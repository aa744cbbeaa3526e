/*
 * Not-found exception for a job. Each constructor forwards to InstanceNotFoundException and adds
 * the fixed tag "Job" whenever an identifier and a name are supplied, either as a Guid or as a
 * long key.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение отсутствия задания
	/// </summary>
	[Serializable]
	public class JobNotFoundException : InstanceNotFoundException
	{
		public JobNotFoundException()
		{
		}

		/// <summary>
		/// Use this form when the job is identified by a Guid; the long overload below covers
		/// numeric keys.
		/// </summary>
		public JobNotFoundException(Guid instanceId, string instanceName) : base(instanceId, instanceName, "Job")
		{
		}

		public JobNotFoundException(long instanceKey, string instanceName) : base(instanceKey, instanceName, "Job")
		{
		}

		public JobNotFoundException(string message) : base(message)
		{
		}

		public JobNotFoundException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Job")
		{
		}

		public JobNotFoundException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Job")
		{
		}

		public JobNotFoundException(string message, Exception inner) : base(message, inner)
		{
		}

		public JobNotFoundException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Job")
		{
		}

		public JobNotFoundException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Job")
		{
		}

		/// <summary>
		/// No fields are added here, so the base constructor restores all serialized state.
		/// </summary>
		protected JobNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
