/*
 * Defines an exception that carries a list of integer restriction codes and, optionally, the id,
 * name and type of the instance the restriction applied to. Each public constructor rejects a null
 * restriction sequence and copies it into a private list, so later changes to the caller's
 * collection are not seen. Message appends the instance details when any of them is set.
 * GetObjectData and the protected constructor carry all four fields across serialization, with the
 * id written as a string and the codes as an int array.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при невозможности выполнения действия по причине ограничений выполнения.
	/// </summary>
	[Serializable]
	public class ExecutionRestrictionException : Exception
	{
		#region Private members

		private readonly Guid instanceId;

		private readonly string instanceName;

		private readonly string instanceType;

		/// <summary>
		/// Copied once at construction and never handed out directly; Restrictions only exposes it
		/// wrapped in a read-only view.
		/// </summary>
		private readonly List<int> restrictions;

		#endregion

		#region Ctors

		public ExecutionRestrictionException(IEnumerable<int> restrictions)
		{
			if (restrictions == null) throw new ArgumentNullException("restrictions");
			this.restrictions = new List<int>(restrictions);
		}

		public ExecutionRestrictionException(IEnumerable<int> restrictions, Guid instanceId, string instanceName, string instanceType)
		{
			if (restrictions == null) throw new ArgumentNullException("restrictions");
			this.restrictions = new List<int>(restrictions);
			this.instanceType = instanceType;
			this.instanceName = instanceName;
			this.instanceId = instanceId;
		}

		public ExecutionRestrictionException(IEnumerable<int> restrictions, string message)
		    : base(message)
		{
			if (restrictions == null) throw new ArgumentNullException("restrictions");
			this.restrictions = new List<int>(restrictions);
		}

		public ExecutionRestrictionException(IEnumerable<int> restrictions, string message, Guid instanceId, string instanceName, string instanceType)
		    : base(message)
		{
			if (restrictions == null) throw new ArgumentNullException("restrictions");
			this.restrictions = new List<int>(restrictions);
			this.instanceType = instanceType;
			this.instanceName = instanceName;
			this.instanceId = instanceId;
		}

		public ExecutionRestrictionException(IEnumerable<int> restrictions, string message, Exception inner) : base(message, inner) 
		{
			if (restrictions == null) throw new ArgumentNullException("restrictions");
			this.restrictions = new List<int>(restrictions);
		}

		public ExecutionRestrictionException(IEnumerable<int> restrictions, string message, Exception inner, Guid instanceId, string instanceName, string instanceType)
			: base(message, inner)
		{
			if (restrictions == null) throw new ArgumentNullException("restrictions");
			this.restrictions = new List<int>(restrictions);
			this.instanceType = instanceType;
			this.instanceName = instanceName;
			this.instanceId = instanceId;
		}

		protected ExecutionRestrictionException(SerializationInfo info, StreamingContext context) 
			: base(info, context) 
		{
            instanceType = info.GetString("instanceType");
			instanceName = info.GetString("instanceName");
			// Rebuilds the list from the int array that GetObjectData stores under the same key.
			restrictions = new List<int>((int[])info.GetValue("restrictions", typeof(int[])));
			// The id travels as text. If the stored string does not parse, TryParse leaves
			// instanceId as Guid.Empty, which Message treats as unset.
			Guid.TryParse(info.GetString("instanceId"), out instanceId);
		}

        #endregion

        #region Public members

		
		#region Public properties

		public override string Message
		{
			get
			{
				var baseMessage = base.Message;

				// Any one of id, name or type being set adds the detail line. For example, with
				// only instanceType set the result is a leading space, the base text, a newline,
				// the type, an empty name and an all-zero Id.
				if ((instanceId != Guid.Empty || !string.IsNullOrEmpty(instanceName)) || !string.IsNullOrEmpty(instanceType))
				{
					return string.Format(" {0}{1} Экземпляр типа: [{2}] c именем: [{3}] Id: [{4}]", baseMessage, Environment.NewLine, instanceType, instanceName, instanceId);
				}
				return baseMessage;
			}
		}

		public string InstanceType
		{
			get { return instanceType; }
		}

		public string InstanceName
		{
			get { return instanceName; }
		}

		public Guid InstanceId
		{
			get { return instanceId; }
		}

		public IList<int> Restrictions
		{
			// Wraps the private list on each call, so callers can read the codes, but Add or
			// Remove through the returned IList throws NotSupportedException.
			get { return new ReadOnlyCollection<int>(restrictions); }
		}

		#endregion

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			// Base data is written first and the fields are added beside it. Key names here must
			// match those read in the protected constructor.
			base.GetObjectData(info, context);

			info.AddValue("instanceType", instanceType, typeof(string));
			info.AddValue("instanceName", instanceName, typeof(string));
			info.AddValue("instanceId", instanceId.ToString(), typeof(string));
			info.AddValue("restrictions", restrictions.ToArray(), typeof(int[]));

		}
        #endregion
    }
}
