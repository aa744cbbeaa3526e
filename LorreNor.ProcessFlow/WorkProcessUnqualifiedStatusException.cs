using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, которое выбрасывается когда операция не может продолжить свое выполнение в связи с некорректным состоянием рабочего процесса.
	/// </summary>
	[Serializable]
	public class WorkProcessUnqualifiedStatusException : UnqualifiedStatusException
	{
		#region Constructors

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public WorkProcessUnqualifiedStatusException()
		{
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		public WorkProcessUnqualifiedStatusException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Конструктор с сообщением и внутренним исключением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		public WorkProcessUnqualifiedStatusException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Конструктор для сериализации.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected WorkProcessUnqualifiedStatusException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion Constructors
	}
}
