/*
 * Not-found exception for a regulation. Each constructor forwards to InstanceNotFoundException and
 * adds the fixed tag "Regulation" whenever an identifier and a name are supplied, as a Guid or as
 * a long key.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение отсутствия регламента
	/// </summary>
	[Serializable]
	public class RegulationNotFoundException : InstanceNotFoundException
	{
		public RegulationNotFoundException()
		{
		}

		/// <summary>
		/// Guid-identified form of the tagged constructor.
		/// </summary>
		public RegulationNotFoundException(Guid instanceId, string instanceName)
			: base(instanceId, instanceName, "Regulation")
		{
		}

		/// <summary>
		/// Use this form for regulations known by a numeric key instead of a Guid.
		/// </summary>
		public RegulationNotFoundException(long instanceKey, string instanceName)
			: base(instanceKey, instanceName, "Regulation")
		{
		}

		public RegulationNotFoundException(string message) : base(message)
		{
		}

		public RegulationNotFoundException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Regulation")
		{
		}

		public RegulationNotFoundException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Regulation")
		{
		}

		public RegulationNotFoundException(string message, Exception inner) : base(message, inner)
		{
		}

		public RegulationNotFoundException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Regulation")
		{
		}

		public RegulationNotFoundException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Regulation")
		{
		}

		/// <summary>
		/// No own fields, so the base constructor restores everything that was serialized.
		/// </summary>
		protected RegulationNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
