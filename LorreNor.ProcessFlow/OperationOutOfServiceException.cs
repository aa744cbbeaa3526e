/*
 * Out-of-service exception for a business-process operation, including one barred from running. It
 * forwards every constructor to OutOfServiceException and changes only the type label at the head
 * of Message. The base keeps the Guid or key, the optional info text and any inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение обозначающее выход операции из обслуживания, в том числе в связи с запретом на выполнение
	/// </summary>
	[Serializable]
	public class OperationOutOfServiceException : OutOfServiceException
	{
		public OperationOutOfServiceException()
		{
		}

		public OperationOutOfServiceException(Guid instanceId) : base(instanceId)
		{
		}

		/// <summary>
		/// Given only a key of 42 and no Guid, Message becomes the operation label, then " с Key:
		/// [42] не обслуживается. ", then the base message text.
		/// </summary>
		public OperationOutOfServiceException(long instanceKey) : base(instanceKey)
		{
		}

		public OperationOutOfServiceException(Guid instanceId, string instanceInfo) : base(instanceId, instanceInfo)
		{
		}

		public OperationOutOfServiceException(long instanceKey, string instanceInfo) : base(instanceKey, instanceInfo)
		{
		}

		public OperationOutOfServiceException(string message) : base(message)
		{
		}

		public OperationOutOfServiceException(string message, Guid instanceId) : base(message, instanceId)
		{
		}

		public OperationOutOfServiceException(string message, long instanceKey) : base(message, instanceKey)
		{
		}

		public OperationOutOfServiceException(string message, Guid instanceId, string instanceInfo) : base(message, instanceId, instanceInfo)
		{
		}

		public OperationOutOfServiceException(string message, long instanceKey, string instanceInfo) : base(message, instanceKey, instanceInfo)
		{
		}

		public OperationOutOfServiceException(string message, Exception inner) : base(message, inner)
		{
		}

		public OperationOutOfServiceException(string message, Exception inner, Guid instanceId) : base(message, inner, instanceId)
		{
		}

		public OperationOutOfServiceException(string message, Exception inner, long instanceKey) : base(message, inner, instanceKey)
		{
		}

		public OperationOutOfServiceException(string message, Exception inner, Guid instanceId, string instanceInfo)
			: base(message, inner, instanceId, instanceInfo)
		{
		}

		public OperationOutOfServiceException(string message, Exception inner, long instanceKey, string instanceInfo)
			: base(message, inner, instanceKey, instanceInfo)
		{
		}

		protected OperationOutOfServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// The base Message reads this virtual property, so this label replaces the default
		/// "Объект".
		/// </summary>
		public override string InstanceType
		{
			get { return "Операция бизнес процесса"; }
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
	}
}
