/*
 * Base exception for a conflict in an object's state, holding the instance type, the name, a
 * variance text and either a Guid id or a long key. Each detailed constructor sets type, name and
 * variance plus one of id or key, leaving the other at its default. Message adds a detail line
 * when a name or type is present, choosing Id or Key by whether the id is empty. GetObjectData and
 * the protected constructor round-trip all five fields, with the id as a string.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при конфликтной ситуации внутри состояния (или при попытке его установки) объекта.
	/// </summary>
	[Serializable]
	public class InconsistenceException : Exception
	{
		#region InternalMembers

		private readonly string instanceType;

		private readonly string instanceName;

		/// <summary>
		/// Free text describing the mismatch. It is printed as is and may be null, which
		/// string.Format shows as empty.
		/// </summary>
		private readonly string variance;

		/// <summary>
		/// Guid.Empty makes Message print instanceKey in place of an Id.
		/// </summary>
		private readonly Guid instanceId = Guid.Empty;

		private readonly long instanceKey;

		#endregion

		#region Ctors

		public InconsistenceException() { }
        
		public InconsistenceException(Guid instanceId, string instanceName, string variance, string instanceType)
		{
			this.instanceType = instanceType;
			this.instanceName = instanceName;
			this.variance = variance;
			this.instanceId = instanceId;
		}

		public InconsistenceException(long instanceKey, string instanceName, string variance, string instanceType)
		{
			this.instanceType = instanceType;
			this.instanceName = instanceName;
			this.variance = variance;
			this.instanceKey = instanceKey;
		}

		public InconsistenceException(string message)
		    : base(message)
		{
		}

        public InconsistenceException(string message, Guid instanceId, string instanceName, string variance, string instanceType)
		    : base(message)
		{
			this.instanceType = instanceType;
			this.instanceName = instanceName;
			this.variance = variance;
			this.instanceId = instanceId;
		}

        public InconsistenceException(string message, long instanceKey, string instanceName, string variance, string instanceType)
		    : base(message)
		{
			this.instanceType = instanceType;
			this.instanceName = instanceName;
			this.variance = variance;
			this.instanceKey = instanceKey;
		}

		public InconsistenceException(string message, Exception inner) : base(message, inner) { }

		public InconsistenceException(string message, Exception inner, Guid instanceId, string instanceName, string variance, string instanceType) : base(message, inner)
		{
			this.instanceType = instanceType;
			this.instanceName = instanceName;
			this.variance = variance;
			this.instanceId = instanceId;
		}

		public InconsistenceException(string message, Exception inner, long instanceKey, string instanceName, string variance, string instanceType) : base(message, inner)
		{
			this.instanceType = instanceType;
			this.instanceName = instanceName;
			this.variance = variance;
			this.instanceKey = instanceKey;
		}

		protected InconsistenceException(SerializationInfo info, StreamingContext context) 
			: base(info, context) 
		{
            instanceType = info.GetString("instanceType");
			instanceName = info.GetString("instanceName");
			variance = info.GetString("variance");
			// The id is stored as text, so it is parsed back; a failure leaves Guid.Empty and
			// Message then shows Key.
			Guid.TryParse(info.GetString("instanceId"), out instanceId);
			instanceKey = info.GetInt64("instanceKey");
		}

		#endregion

		#region PublicMethods

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			base.GetObjectData(info, context);

            info.AddValue("instanceType", instanceType, typeof(string));
            info.AddValue("instanceName", instanceName, typeof(string));
			info.AddValue("variance", variance, typeof(string));
			info.AddValue("instanceId", instanceId.ToString(), typeof(string));
			info.AddValue("instanceKey", instanceKey, typeof(long));
		}

		#region Public Properties

		public override string Message
		{
			get
			{
				var baseMessage = base.Message;

				// With neither name nor type set, only the base message is returned, even if
				// variance, id or key are set; variance alone never adds the detail line.
				if (!string.IsNullOrEmpty(instanceName) || !string.IsNullOrEmpty(instanceType))
				{
					// Example: built with key 42 and type "Host", the result is the base text, a
					// newline, then variance, type, name and Key: [42]; a non-empty id shows Id:
					// [...] instead. Unlike InstanceNotFoundException, a Key of 0 is still
					// printed.
					if (instanceId != Guid.Empty)
					{
						return string.Format(" {0}{1} Несоответвие: [{2}] типа: [{3}] c именем: [{4}] Id: [{5}]", baseMessage, Environment.NewLine, variance, instanceType, instanceName, instanceId);
					}
					return string.Format(" {0}{1} Несоответвие: [{2}] типа: [{3}] c именем: [{4}] Key: [{5}]", baseMessage, Environment.NewLine, variance, instanceType, instanceName, instanceKey);
				}
				return baseMessage;
			}
		}

		public string InstanceType { get { return instanceType; } }

		public string InstanceName { get { return instanceName; } }

		public Guid InstanceId { get { return instanceId; } }

		public long InstanceKey { get { return instanceKey; } }

		public string Variance { get { return variance; } }

		#endregion

		#endregion
	}
}
