/*
 * Status exception for an operation that cannot run because of its status. It adds no state and
 * only forwards the message, the inner exception and serialization data to
 * UnqualifiedStatusException.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение, когда операция не может выполняться из-за своего статуса
	/// </summary>
	[Serializable]
	public class OperationUnqualifiedStatusException : UnqualifiedStatusException
	{
		public OperationUnqualifiedStatusException()
		{
		}

		public OperationUnqualifiedStatusException(string message) : base(message)
		{
		}

		public OperationUnqualifiedStatusException(string message, Exception inner) : base(message, inner)
		{
		}

		protected OperationUnqualifiedStatusException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
