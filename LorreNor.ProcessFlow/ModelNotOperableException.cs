/*
 * Not-operable exception for a model. Its constructors forward to NotOperableException with the
 * fixed instance type "Model", so that label and the given name appear in the base's extended
 * Message.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение, обозначающее неработоспособность модели
	/// </summary>
	[Serializable]
	public class ModelNotOperableException : NotOperableException
	{
		public ModelNotOperableException()
		{
		}

		/// <summary>
		/// Message shows the Guid as the Id unless it is Guid.Empty, in which case only the type
		/// and the name remain.
		/// </summary>
		public ModelNotOperableException(Guid instanceId, string instanceName) : base(instanceId, instanceName, "Model")
		{
		}

		/// <summary>
		/// The base treats a key of 0 as absent, so such a key leaves Message without a Key part.
		/// </summary>
		public ModelNotOperableException(long instanceKey, string instanceName) : base(instanceKey, instanceName, "Model")
		{
		}

		public ModelNotOperableException(string message) : base(message)
		{
		}

		public ModelNotOperableException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Model")
		{
		}

		public ModelNotOperableException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Model")
		{
		}

		public ModelNotOperableException(string message, Exception inner) : base(message, inner)
		{
		}

		public ModelNotOperableException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Model")
		{
		}

		public ModelNotOperableException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Model")
		{
		}

		/// <summary>
		/// Adds no fields; the base reads the type, name, key and id back.
		/// </summary>
		protected ModelNotOperableException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
