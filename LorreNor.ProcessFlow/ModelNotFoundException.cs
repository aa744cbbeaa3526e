/*
 * Not-found exception for a model. Each constructor forwards to InstanceNotFoundException and adds
 * the fixed tag "Model" whenever an identifier and a name are supplied, as a Guid or as a long
 * key.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение отсутствия модели
	/// </summary>
	[Serializable]
	public class ModelNotFoundException : InstanceNotFoundException
	{
		public ModelNotFoundException()
		{
		}

		/// <summary>
		/// Guid-identified form; the long overload below covers models known by a numeric key.
		/// </summary>
		public ModelNotFoundException(Guid instanceId, string instanceName) : base(instanceId, instanceName, "Model")
		{
		}

		public ModelNotFoundException(long instanceKey, string instanceName) : base(instanceKey, instanceName, "Model")
		{
		}

		public ModelNotFoundException(string message) : base(message)
		{
		}

		public ModelNotFoundException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Model")
		{
		}

		public ModelNotFoundException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Model")
		{
		}

		public ModelNotFoundException(string message, Exception inner) : base(message, inner)
		{
		}

		public ModelNotFoundException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Model")
		{
		}

		public ModelNotFoundException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Model")
		{
		}

		/// <summary>
		/// No own fields, so the base constructor restores all serialized state.
		/// </summary>
		protected ModelNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
