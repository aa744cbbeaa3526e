/*
 * Sealed exception for a resource-governance failure in the process mechanism. It adds no state
 * and only forwards the message, the inner exception and serialization data to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение обозначающее ошибку управления ресурсами механизма процессов
	/// </summary>
	[Serializable]
	public sealed class ResourceGovernanceException : Exception
	{
		public ResourceGovernanceException()
		{ }

		public ResourceGovernanceException(string message)
			: base(message)
		{ }

		public ResourceGovernanceException(string message, Exception inner)
			: base(message, inner)
		{ }

		protected ResourceGovernanceException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
