/*
 * Base exception for a process object that cannot operate. It holds a type label, a name and
 * either a Guid or a long key, lets subclasses set them through protected fields, and writes them
 * into Message and into serialization data. Subclasses pass a fixed type label such as "Job" or
 * "Model" and reuse this class's Message and serialization unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение, обозначающее неработоспособность процесса
	/// </summary>
	[Serializable]
	public class NotOperableException : Exception
	{
		/// <summary>
		/// Guid.Empty means no Guid was given, and Message then falls back to the key.
		/// </summary>
		protected Guid InstanceIdInternal;
		protected string InstanceNameInternal;
		/// <summary>
		/// Zero means no key was given; each constructor here sets either this or the Guid, never
		/// both.
		/// </summary>
		protected long InstanceKeyInternal;
		protected string InstanceTypeInternal;

		public NotOperableException()
		{
		}

		public NotOperableException(Guid instanceId, string instanceName, string instanceType)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceIdInternal = instanceId;
		}

		public NotOperableException(long instanceKey, string instanceName, string instanceType)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceKeyInternal = instanceKey;
		}

		public NotOperableException(string message)
			: base(message)
		{
		}

		public NotOperableException(string message, Guid instanceId, string instanceName, string instanceType)
			: base(message)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceIdInternal = instanceId;
		}

		public NotOperableException(string message, long instanceKey, string instanceName, string instanceType)
			: base(message)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceKeyInternal = instanceKey;
		}

		public NotOperableException(string message, Exception inner) : base(message, inner)
		{
		}

		public NotOperableException(string message, Exception inner, Guid instanceId, string instanceName, string instanceType)
			: base(message, inner)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceIdInternal = instanceId;
		}

		public NotOperableException(string message, Exception inner, long instanceKey, string instanceName, string instanceType)
			: base(message, inner)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceKeyInternal = instanceKey;
		}

		protected NotOperableException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			InstanceTypeInternal = info.GetString("instanceType");
			InstanceNameInternal = info.GetString("instanceName");
			InstanceKeyInternal = info.GetInt64("instanceKey");
			// The Guid is stored as a string, so it is parsed back here; text that fails to parse
			// leaves Guid.Empty.
			Guid.TryParse(info.GetString("instanceId"), out InstanceIdInternal);
		}

		public override string Message
		{
			get
			{
				var message = base.Message;
				// With neither a name nor a type, the plain base message is returned; otherwise
				// the instance line is appended.
				if (!string.IsNullOrEmpty(InstanceNameInternal) || !string.IsNullOrEmpty(InstanceTypeInternal))
				{
					string variance;
					// The Guid wins over the key. For type "Job", name "N" and key 42 with no
					// Guid, the text is a space, the message, a line break, then " Экземпляр типа:
					// [Job] c именем: [N] Key: [42]".
					if (InstanceIdInternal != Guid.Empty)
						variance = " " + message + Environment.NewLine + " Экземпляр типа: [" + InstanceTypeInternal + "] c именем: [" +
											 InstanceNameInternal + "] Id: [" + InstanceIdInternal + "]";
					else if (InstanceKeyInternal != 0)
						variance = " " + message + Environment.NewLine + " Экземпляр типа: [" + InstanceTypeInternal + "] c именем: [" +
											 InstanceNameInternal + "] Key: [" + InstanceKeyInternal + "]";
					else
						variance = " " + message + Environment.NewLine + " Экземпляр типа: [" + InstanceTypeInternal + "] c именем: [" +
											 InstanceNameInternal + "]";

					return variance;
				}
				return message;
			}
		}


		public string InstanceType
		{
			get { return InstanceTypeInternal; }
		}

		public string InstanceName
		{
			get { return InstanceNameInternal; }
		}

		public Guid InstanceId
		{
			get { return InstanceIdInternal; }
		}

		public long InstanceKey
		{
			get { return InstanceKeyInternal; }
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);
			info.AddValue("instanceType", InstanceTypeInternal);
			info.AddValue("instanceName", InstanceNameInternal);
			info.AddValue("instanceKey", InstanceKeyInternal);
			// Written as a string with an explicit type so the serialization constructor can read
			// it with GetString and TryParse.
			info.AddValue("instanceId", InstanceIdInternal.ToString(), typeof(string));
		}
	}
}
