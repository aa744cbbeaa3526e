/*
 * Sealed exception for a general failure of the process mechanism. It adds no state and only
 * forwards the message, the inner exception and serialization data to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение обозначающее генеричную ошибку механизма процессов
	/// </summary>
	[Serializable]
	public sealed class ProcessFlowGenericException : Exception
	{
		public ProcessFlowGenericException()
		{ }

		public ProcessFlowGenericException(string message)
			: base(message)
		{ }

		public ProcessFlowGenericException(string message, Exception inner)
			: base(message, inner)
		{ }

		protected ProcessFlowGenericException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
