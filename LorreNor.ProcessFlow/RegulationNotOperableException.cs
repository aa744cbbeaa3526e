/*
 * Not-operable exception for a regulation. Its constructors forward to NotOperableException with
 * the fixed instance type "Regulation", so that label and the given name appear in the base's
 * extended Message.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение, обозначающее неработоспособность регламента
	/// </summary>
	[Serializable]
	public class RegulationNotOperableException : NotOperableException
	{
		public RegulationNotOperableException()
		{
		}

		/// <summary>
		/// Message shows the Guid as the Id unless it is Guid.Empty, in which case only the type
		/// and the name remain.
		/// </summary>
		public RegulationNotOperableException(Guid instanceId, string instanceName)
			: base(instanceId, instanceName, "Regulation")
		{
		}

		/// <summary>
		/// The base treats a key of 0 as absent, so such a key leaves Message without a Key part.
		/// </summary>
		public RegulationNotOperableException(long instanceKey, string instanceName)
			: base(instanceKey, instanceName, "Regulation")
		{
		}

		public RegulationNotOperableException(string message) : base(message)
		{
		}

		public RegulationNotOperableException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "Regulation")
		{
		}

		public RegulationNotOperableException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "Regulation")
		{
		}

		public RegulationNotOperableException(string message, Exception inner) : base(message, inner)
		{
		}

		public RegulationNotOperableException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "Regulation")
		{
		}

		public RegulationNotOperableException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "Regulation")
		{
		}

		/// <summary>
		/// Adds no fields; the base reads the type, name, key and id back.
		/// </summary>
		protected RegulationNotOperableException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
