/*
 * Base exception for a process object taken out of service, including when it is barred from
 * running. It stores a Guid or a long key and an optional info text. It builds Message from a
 * virtual type label, so subclasses only override InstanceType to rename the object. All three
 * values go into serialization data and are read back, the Guid as a string.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение обозначающее выход из обслуживания объекта, используемого в процессе,
	/// в том числе в связи с запретом на выполнение
	/// </summary>
	[Serializable]
	public class OutOfServiceException : Exception
	{
		/// <summary>
		/// Guid.Empty means absent, and Message then tries the key.
		/// </summary>
		private readonly Guid instanceId;
		/// <summary>
		/// Kept and serialized, but not included in Message.
		/// </summary>
		private readonly string instanceInfo;
		/// <summary>
		/// Zero means absent; each constructor here sets either this or the Guid, never both.
		/// </summary>
		private readonly long instanceKey;

		public OutOfServiceException()
		{
		}

		public OutOfServiceException(Guid instanceId)
		{
			this.instanceId = instanceId;
		}

		public OutOfServiceException(long instanceKey)
		{
			this.instanceKey = instanceKey;
		}

		public OutOfServiceException(Guid instanceId, string instanceInfo)
		{
			this.instanceId = instanceId;
			this.instanceInfo = instanceInfo;
		}

		public OutOfServiceException(long instanceKey, string instanceInfo)
		{
			this.instanceKey = instanceKey;
			this.instanceInfo = instanceInfo;
		}

		public OutOfServiceException(string message) : base(message)
		{
		}

		public OutOfServiceException(string message, Guid instanceId)
			: base(message)
		{
			this.instanceId = instanceId;
		}

		public OutOfServiceException(string message, long instanceKey)
			: base(message)
		{
			this.instanceKey = instanceKey;
		}

		public OutOfServiceException(string message, Guid instanceId, string instanceInfo)
			: base(message)
		{
			this.instanceId = instanceId;
			this.instanceInfo = instanceInfo;
		}

		public OutOfServiceException(string message, long instanceKey, string instanceInfo)
			: base(message)
		{
			this.instanceKey = instanceKey;
			this.instanceInfo = instanceInfo;
		}

		public OutOfServiceException(string message, Exception inner) : base(message, inner)
		{
		}

		public OutOfServiceException(string message, Exception inner, Guid instanceId)
			: base(message, inner)
		{
			this.instanceId = instanceId;
		}

		public OutOfServiceException(string message, Exception inner, long instanceKey)
			: base(message, inner)
		{
			this.instanceKey = instanceKey;
		}

		public OutOfServiceException(string message, Exception inner, Guid instanceId, string instanceInfo)
			: base(message, inner)
		{
			this.instanceId = instanceId;
			this.instanceInfo = instanceInfo;
		}

		public OutOfServiceException(string message, Exception inner, long instanceKey, string instanceInfo)
			: base(message, inner)
		{
			this.instanceKey = instanceKey;
			this.instanceInfo = instanceInfo;
		}

		protected OutOfServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			instanceKey = info.GetInt64("instanceKey");
			instanceInfo = info.GetString("instanceInfo");
			// GetObjectData stores the Guid as text; a string that fails to parse leaves
			// Guid.Empty.
			Guid.TryParse(info.GetString("instanceId"), out instanceId);
		}

		public override string Message
		{
			get
			{
				string variance;
				// The Guid wins over the key, and the text is always rebuilt. With the default
				// label and key 7 it reads "Объект с Key: [7] не обслуживается. " followed by the
				// base message.
				if (instanceId != Guid.Empty)
					variance = InstanceType + " с Id: [" + instanceId + "] не обслуживается. " + base.Message;
				else if (instanceKey != 0)
					variance = InstanceType + " с Key: [" + instanceKey + "] не обслуживается. " + base.Message;
				else
					variance = InstanceType + " не обслуживается. " + base.Message;

				return variance;
			}
		}

		/// <summary>
		/// Virtual so subclasses can change the label that starts Message; the default is "Объект".
		/// </summary>
		public virtual string InstanceType
		{
			get { return "Объект"; }
		}

		public Guid InstanceId
		{
			get { return instanceId; }
		}

		public long InstanceKey
		{
			get { return instanceKey; }
		}

		public string InstanceInfo
		{
			get { return instanceInfo; }
		}

		/// <summary>
		/// Returns the same Guid as InstanceId, but is virtual, so subclasses may override it.
		/// </summary>
		public virtual Guid ObjectId
		{
			get { return instanceId; }
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);
			info.AddValue("instanceKey", instanceKey);
			// The Guid goes in as a string with an explicit type so the serialization constructor
			// can read it with GetString.
			info.AddValue("instanceId", instanceId.ToString(), typeof(string));
			info.AddValue("instanceInfo", instanceInfo);
		}
	}
}
