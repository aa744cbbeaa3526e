/*
 * Specialises InstanceNotFoundException for hosts by fixing the instance type to "Host" in each
 * detailed constructor, in both a Guid id and a long key form. Message text, properties and
 * serialization all come from the base class, which prints Id when the id is set, otherwise Key
 * when the key is non-zero.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при попытке обратиться к первичной нити, но не существует.
	/// </summary>
	[Serializable]
	public class HostNotFoundException : InstanceNotFoundException
	{
		#region Ctors

		public HostNotFoundException()
		{}

        public HostNotFoundException(Guid instanceId, string instanceName)
			: base(instanceId, instanceName, "Host")
		{
		}

        /// <summary>
        /// With the key form the id stays Guid.Empty, so the base Message prints Key instead of Id,
        /// unless the key is 0.
        /// </summary>
        public HostNotFoundException(long instanceKey, string instanceName)
			: base(instanceKey, instanceName, "Host")
		{
		}

		public HostNotFoundException(string message)
			: base(message)
		{}

        public HostNotFoundException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Host")
		{
		}

        public HostNotFoundException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Host")
		{
		}

		public HostNotFoundException(string message, Exception inner)
			: base(message, inner)
		{
		}

        public HostNotFoundException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Host")
		{
		}

        public HostNotFoundException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Host")
		{
		}

		protected HostNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		#endregion
	}

}
