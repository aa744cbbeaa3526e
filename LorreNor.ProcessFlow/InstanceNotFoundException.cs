/*
 * Base exception for an object that cannot be found, identified by type and name plus either a
 * Guid id or a long key. State lives in protected fields so subclasses such as
 * HostNotFoundException and InteractionEventTypeNotFoundException share it, with those subclasses
 * passing a fixed type string. Message picks Id, Key or neither for its detail line. GetObjectData
 * and the protected constructor round-trip all four fields.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при попытке обратиться к какому-либо объекту, но его не существует.
	/// </summary>
	[Serializable]
	public class InstanceNotFoundException : Exception
	{
		#region InternalMembers

		/// <summary>
		/// Protected and not readonly, so derived classes can read or change it after construction;
		/// Message and serialization use whatever value is current.
		/// </summary>
		protected long InstanceKeyInternal;

		/// <summary>
		/// Guid.Empty is the no-id marker that Message checks before falling back to the key.
		/// </summary>
		protected Guid InstanceIdInternal = Guid.Empty;

		protected string InstanceNameInternal;

		protected string InstanceTypeInternal;

		#endregion

		#region Ctors

        public InstanceNotFoundException()
		{
		}

        public InstanceNotFoundException(Guid instanceId, string instanceName, string instanceType)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceIdInternal = instanceId;
		}

		public InstanceNotFoundException(long instanceKey, string instanceName, string instanceType)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceKeyInternal = instanceKey;
		}

		public InstanceNotFoundException(string message)
		    : base(message)
		{
		}

        public InstanceNotFoundException(string message, Guid instanceId, string instanceName, string instanceType)
		    : base(message)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceIdInternal = instanceId;
		}

		public InstanceNotFoundException(string message, long instanceKey, string instanceName, string instanceType)
		    : base(message)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceKeyInternal = instanceKey;
		}

		public InstanceNotFoundException(string message, Exception inner) : base(message, inner) { }

        public InstanceNotFoundException(string message, Exception inner, Guid instanceId, string instanceName, string instanceType) : base(message, inner)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceIdInternal = instanceId;
		}

		public InstanceNotFoundException(string message, Exception inner, long instanceKey, string instanceName, string instanceType) : base(message, inner)
		{
			InstanceTypeInternal = instanceType;
			InstanceNameInternal = instanceName;
			InstanceKeyInternal = instanceKey;
		}

		protected InstanceNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			InstanceTypeInternal = info.GetString("instanceType");
		    InstanceNameInternal = info.GetString("instanceName");
		    InstanceKeyInternal = info.GetInt64("instanceKey");
		    // The id is stored as text. If parsing fails the field becomes Guid.Empty, and Message
		    // falls back to Key or to type and name only.
		    Guid.TryParse(info.GetString("instanceId"), out InstanceIdInternal);
        }

		#endregion

		#region PublicMethods

		#region Public Properties

		public override string Message
		{
			get
			{
				var baseMessage = base.Message;
				// Without a name or type, only the base message is returned, whatever id or key
				// hold.
				if (!string.IsNullOrEmpty(InstanceNameInternal) || !string.IsNullOrEmpty(InstanceTypeInternal))
				{
					string newMessage;
					// The checks run in order: a non-empty id wins, then a non-zero key, then type
					// and name alone. Example: key 0, an empty id, type "Host" and name "A" print
					// the type and name with neither Id nor Key.
					if (InstanceIdInternal != Guid.Empty)
					{
						newMessage = " " + baseMessage + Environment.NewLine + " Экземпляр типа: [" + InstanceTypeInternal + "] c именем: [" + InstanceNameInternal + "] Id: [" + InstanceIdInternal + "]";
					}
					else if (InstanceKeyInternal != 0)
					{
						newMessage = " " + baseMessage + Environment.NewLine + " Экземпляр типа: [" + InstanceTypeInternal + "] c именем: [" + InstanceNameInternal + "] Key: [" + InstanceKeyInternal + "]";
					}
					else
					{
					    // Same shape as the other branches but interpolated; the line still begins
					    // with a space before the base message.
					    newMessage = $" {baseMessage}{Environment.NewLine} Экземпляр типа: [{InstanceTypeInternal}] c именем: [{InstanceNameInternal}]";
					}
					return newMessage;
				}
				return baseMessage;
			}
		}

		public string InstanceType { get { return InstanceTypeInternal; } }

		public string InstanceName { get { return InstanceNameInternal; } }

		public Guid InstanceId { get { return InstanceIdInternal; } }

		public long InstanceKey { get { return InstanceKeyInternal; } }

		#endregion

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			base.GetObjectData(info, context);

			info.AddValue("instanceType", InstanceTypeInternal, typeof(string));
			info.AddValue("instanceName", InstanceNameInternal, typeof(string));
			info.AddValue("instanceKey", InstanceKeyInternal, typeof(long));
			// The id is written as a string, matching the GetString and Guid.TryParse read in the
			// protected constructor.
			info.AddValue("instanceId", InstanceIdInternal.ToString(), typeof(string));
		}

		#endregion
	}
}
