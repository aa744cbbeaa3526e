using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, которое выбрасывается при попытке обратиться к <see cref="WorkProcessBase"/> с <see cref="Guid"/> идентификатором или
	/// <see cref="long"/> числовым ключом, но экземпляр рабочего процесса не найден в источнике данных.
	/// </summary>
	[Serializable]
	public class WorkProcessNotFoundException : InstanceNotFoundException
	{
		#region Constructors

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public WorkProcessNotFoundException()
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="instanceId">Идентификатор экземпляра рабочего процесса.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="WorkProcessBase"/>.</param>
		public WorkProcessNotFoundException(Guid instanceId, string instanceName) :
			base(instanceId, instanceName, "WorkProcess")
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="instanceKey">Ключ экземпляра рабочего процесса.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="WorkProcessBase"/>.</param>
		public WorkProcessNotFoundException(long instanceKey, string instanceName) :
			base(instanceKey, instanceName, "WorkProcess")
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		public WorkProcessNotFoundException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="instanceId">Идентификатор экземпляра рабочего процесса.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="WorkProcessBase"/>.</param>
		public WorkProcessNotFoundException(string message, Guid instanceId, string instanceName)
			: base(message, instanceId, instanceName, "WorkProcess")
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="instanceKey">Ключ экземпляра рабочего процесса.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="WorkProcessBase"/>.</param>
		public WorkProcessNotFoundException(string message, long instanceKey, string instanceName)
			: base(message, instanceKey, instanceName, "WorkProcess")
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		public WorkProcessNotFoundException(string message, Exception inner)
			: base(message, inner)
		{
		}
		
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="instanceId">Идентификатор экземпляра рабочего процесса.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="WorkProcessBase"/>.</param>
		public WorkProcessNotFoundException(string message, Exception inner, Guid instanceId, string instanceName)
			: base(message, inner, instanceId, instanceName, "WorkProcess")
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="instanceKey">Ключ экземпляра рабочего процесса.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="WorkProcessBase"/>.</param>
		public WorkProcessNotFoundException(string message, Exception inner, long instanceKey, string instanceName)
			: base(message, inner, instanceKey, instanceName, "WorkProcess")
		{
		}

		/// <summary>
		/// Конструктор для сериализации.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected WorkProcessNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion Constructors
	}
}
