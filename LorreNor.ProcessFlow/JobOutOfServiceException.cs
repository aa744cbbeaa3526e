/*
 * Out-of-service exception for an automatic job. It forwards every constructor to
 * OutOfServiceException and changes only the type label that the base puts at the head of Message.
 * The base stores the identifier, the optional info text and the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение обозначающее выход задания из обслуживания
	/// </summary>
	[Serializable]
	public class JobOutOfServiceException : OutOfServiceException
	{
		public JobOutOfServiceException()
		{
		}

		/// <summary>
		/// Given only a Guid, Message reads as the job label, the Id in brackets, the fixed
		/// out-of-service phrase and then the default base message.
		/// </summary>
		public JobOutOfServiceException(Guid instanceId) : base(instanceId)
		{
		}

		public JobOutOfServiceException(long instanceKey) : base(instanceKey)
		{
		}

		public JobOutOfServiceException(Guid instanceId, string instanceInfo) : base(instanceId, instanceInfo)
		{
		}

		public JobOutOfServiceException(long instanceKey, string instanceInfo) : base(instanceKey, instanceInfo)
		{
		}

		public JobOutOfServiceException(string message) : base(message)
		{
		}

		public JobOutOfServiceException(string message, Guid instanceId) : base(message, instanceId)
		{
		}

		public JobOutOfServiceException(string message, long instanceKey) : base(message, instanceKey)
		{
		}

		public JobOutOfServiceException(string message, Guid instanceId, string instanceInfo) : base(message, instanceId, instanceInfo)
		{
		}

		public JobOutOfServiceException(string message, long instanceKey, string instanceInfo) : base(message, instanceKey, instanceInfo)
		{
		}

		public JobOutOfServiceException(string message, Exception inner) : base(message, inner)
		{
		}

		public JobOutOfServiceException(string message, Exception inner, Guid instanceId) : base(message, inner, instanceId)
		{
		}

		public JobOutOfServiceException(string message, Exception inner, long instanceKey) : base(message, inner, instanceKey)
		{
		}

		public JobOutOfServiceException(string message, Exception inner, Guid instanceId, string instanceInfo)
			: base(message, inner, instanceId, instanceInfo)
		{
		}

		public JobOutOfServiceException(string message, Exception inner, long instanceKey, string instanceInfo)
			: base(message, inner, instanceKey, instanceInfo)
		{
		}

		protected JobOutOfServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// The base Message reads this virtual property, so this label replaces the base default
		/// "Объект" at the start of the text.
		/// </summary>
		public override string InstanceType
		{
			get { return "Автоматическое задание"; }
		}

		/// <summary>
		/// This class adds no fields, so the override only checks info and defers to the base,
		/// which writes the key, the id and the info text.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);
		}
	}
}
