using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение, когда задание не может выполняться из-за своего статуса
	/// </summary>
	[Serializable]
	public class JobUnqualifiedStatusException : UnqualifiedStatusException
	{
		/// <summary>
		/// Unlike its siblings it carries no instance details, only a message and an inner
		/// exception.
		/// </summary>
		public JobUnqualifiedStatusException()
		{
		}

		public JobUnqualifiedStatusException(string message) : base(message)
		{
		}

		public JobUnqualifiedStatusException(string message, Exception inner) : base(message, inner)
		{
		}

		protected JobUnqualifiedStatusException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
