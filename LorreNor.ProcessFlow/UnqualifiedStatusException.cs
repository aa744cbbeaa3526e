using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, которое выбрасывается когда операция не может продолжить свое выполнение в связи с некорректным состоянием.
	/// </summary>
	[Serializable]
	public class UnqualifiedStatusException : Exception
	{
		#region Constructors

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public UnqualifiedStatusException()
		{
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		public UnqualifiedStatusException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Конструктор с сообщением и внутренним исключением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		public UnqualifiedStatusException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Конструктор для сериализации.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected UnqualifiedStatusException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Идентификатор объекта, для которого возникло исключение.
		/// </summary>
		public virtual Guid ObjectId
		{
			get
			{
				// This class stores no object id, so here it is always Guid.Empty, meaning no
				// object is known. Derived types can override it to report one.
				return Guid.Empty;
			}
		}

		#endregion Properties
	}
}
