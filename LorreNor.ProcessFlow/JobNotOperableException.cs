/*
 * Not-operable exception for a job. Its constructors forward to NotOperableException with the
 * fixed instance type "Job", so that label and the given name appear in the base's extended
 * Message.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение, обозначающее неработоспособность задания
	/// </summary>
	[Serializable]
	public class JobNotOperableException : NotOperableException
	{
		public JobNotOperableException()
		{
		}

		/// <summary>
		/// Message shows the Guid as the Id unless it is Guid.Empty, in which case only the type
		/// and the name appear.
		/// </summary>
		public JobNotOperableException(Guid instanceId, string instanceName) : base(instanceId, instanceName, "Job")
		{
		}

		/// <summary>
		/// The base treats a key of 0 as absent, so such a key leaves Message without a Key part.
		/// </summary>
		public JobNotOperableException(long instanceKey, string instanceName) : base(instanceKey, instanceName, "Job")
		{
		}

		public JobNotOperableException(string message) : base(message)
		{
		}

		public JobNotOperableException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Job")
		{
		}

		public JobNotOperableException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Job")
		{
		}

		public JobNotOperableException(string message, Exception inner) : base(message, inner)
		{
		}

		public JobNotOperableException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Job")
		{
		}

		public JobNotOperableException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Job")
		{
		}

		protected JobNotOperableException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
