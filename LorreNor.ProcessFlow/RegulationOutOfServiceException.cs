/*
 * Out-of-service exception for a regulation, including one barred from running. It forwards every
 * constructor to OutOfServiceException and changes only the type label at the head of Message. The
 * base keeps the Guid or key, the optional info text and any inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение обозначающее выход регламента из обслуживания, в том числе в связи с запретом на выполнение
	/// </summary>
	[Serializable]
	public class RegulationOutOfServiceException : OutOfServiceException
	{
		public RegulationOutOfServiceException()
		{
		}

		public RegulationOutOfServiceException(Guid instanceId) : base(instanceId)
		{
		}

		/// <summary>
		/// Given only a key of 42, Message becomes "Регламент с Key: [42] не обслуживается. "
		/// followed by the base message text.
		/// </summary>
		public RegulationOutOfServiceException(long instanceKey) : base(instanceKey)
		{
		}

		public RegulationOutOfServiceException(Guid instanceId, string instanceInfo) : base(instanceId, instanceInfo)
		{
		}

		public RegulationOutOfServiceException(long instanceKey, string instanceInfo) : base(instanceKey, instanceInfo)
		{
		}

		public RegulationOutOfServiceException(string message) : base(message)
		{
		}

		public RegulationOutOfServiceException(string message, Guid instanceId) : base(message, instanceId)
		{
		}

		public RegulationOutOfServiceException(string message, long instanceKey) : base(message, instanceKey)
		{
		}

		public RegulationOutOfServiceException(string message, Guid instanceId, string instanceInfo)
			: base(message, instanceId, instanceInfo)
		{
		}

		public RegulationOutOfServiceException(string message, long instanceKey, string instanceInfo)
			: base(message, instanceKey, instanceInfo)
		{
		}

		public RegulationOutOfServiceException(string message, Exception inner) : base(message, inner)
		{
		}

		public RegulationOutOfServiceException(string message, Exception inner, Guid instanceId)
			: base(message, inner, instanceId)
		{
		}

		public RegulationOutOfServiceException(string message, Exception inner, long instanceKey)
			: base(message, inner, instanceKey)
		{
		}

		public RegulationOutOfServiceException(string message, Exception inner, Guid instanceId, string instanceInfo)
			: base(message, inner, instanceId, instanceInfo)
		{
		}

		public RegulationOutOfServiceException(string message, Exception inner, long instanceKey, string instanceInfo)
			: base(message, inner, instanceKey, instanceInfo)
		{
		}

		protected RegulationOutOfServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// There are no own fields to add, so the null check and the base call leave serialization
		/// the same as in the base.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);
		}

		/// <summary>
		/// The base Message reads this virtual property, so this label replaces the default
		/// "Объект".
		/// </summary>
		public override string InstanceType
		{
			get { return "Регламент"; }
		}
	}
}
