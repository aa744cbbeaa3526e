/*
 * Specialises OutOfServiceException for the processing host. Every constructor is forwarded
 * unchanged to the base, in the base's combinations of id, long key, info string, message and
 * inner exception. Its only behaviour of its own is the InstanceType override, which always
 * returns a fixed Russian label.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при невозможности выполнения операции над первичной нитью по причине, что первичная нить вышла из строя или находится в неработоспособном состоянии.
	/// </summary>
	[Serializable]
	public class HostOutOfServiceException : OutOfServiceException
	{
		#region Ctors

		public HostOutOfServiceException() { }

		public HostOutOfServiceException(Guid instanceId) : base(instanceId) { }

		public HostOutOfServiceException(long instanceKey) : base(instanceKey) { }

		public HostOutOfServiceException(Guid instanceId, string instanceInfo) : base(instanceId, instanceInfo) { }

		public HostOutOfServiceException(long instanceKey, string instanceInfo) : base(instanceKey, instanceInfo) { }

		public HostOutOfServiceException(string message) : base(message) { }

		public HostOutOfServiceException(string message, Guid instanceId) : base(message, instanceId) { }

		public HostOutOfServiceException(string message, long instanceKey) : base(message, instanceKey) { }

		public HostOutOfServiceException(string message, Guid instanceId, string instanceInfo) : base(message, instanceId, instanceInfo) { }

		public HostOutOfServiceException(string message, long instanceKey, string instanceInfo) : base(message, instanceKey, instanceInfo) { }

		public HostOutOfServiceException(string message, Exception inner) : base(message, inner) { }

        public HostOutOfServiceException(string message, Exception inner, Guid instanceId) : base(message, inner, instanceId) { }

        public HostOutOfServiceException(string message, Exception inner, long instanceKey) : base(message, inner, instanceKey) { }

        public HostOutOfServiceException(string message, Exception inner, Guid instanceId, string instanceInfo) : base(message, inner, instanceId, instanceInfo) { }

		public HostOutOfServiceException(string message, Exception inner, long instanceKey, string instanceInfo) : base(message, inner, instanceKey, instanceInfo) { }

		/// <summary>
		/// Restoring state is left entirely to the base class.
		/// </summary>
		protected HostOutOfServiceException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		#endregion

		#region PublicMethods

		#region Public Properties

		/// <summary>
		/// A fixed label is returned however the exception was built; nothing passed to a
		/// constructor feeds it.
		/// </summary>
		public override string InstanceType { get { return "Хост обработки данных"; } }

		#endregion

		/// <summary>
		/// Adds no fields of its own. The override only rejects a null info before handing off to
		/// the base, so the serialized data is the base class's data.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			base.GetObjectData(info, context);
		}

		#endregion
	}

}
