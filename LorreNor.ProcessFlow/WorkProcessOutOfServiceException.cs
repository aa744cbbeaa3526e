using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, которое выбрасывается при попытке обращения к <see cref="WorkProcessBase"/> с <see cref="Guid"/> идентификатором или
	/// <see cref="long"/> числовым ключом, когда он в периоде полного отсутствия сервисов (нет ни <see cref="IProcessFlowService"/>, ни
	/// <see cref="IProcessFlowStorageAccessComponent"/>).
	/// </summary>
	[Serializable]
	public class WorkProcessOutOfServiceException : OutOfServiceException
	{
		#region Constructors

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public WorkProcessOutOfServiceException()
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="instanceId">Идентификатор экземпляра рабочего процесса.</param>
		public WorkProcessOutOfServiceException(Guid instanceId) :
			base(instanceId)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="instanceKey">Ключ экземпляра рабочего процесса.</param>
		public WorkProcessOutOfServiceException(long instanceKey) :
			base(instanceKey)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="instanceId">Идентификатор экземпляра рабочего процесса.</param>
		/// <param name="instanceInfo">Информация об экземпляре рабочего процесса.</param>
		public WorkProcessOutOfServiceException(Guid instanceId, string instanceInfo) :
			base(instanceId, instanceInfo)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="instanceKey">Ключ экземпляра рабочего процесса.</param>
		/// <param name="instanceInfo">Информация об экземпляре рабочего процесса.</param>
		public WorkProcessOutOfServiceException(long instanceKey, string instanceInfo)
			: base(instanceKey, instanceInfo)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		public WorkProcessOutOfServiceException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="instanceId">Идентификатор экземпляра рабочего процесса.</param>
		public WorkProcessOutOfServiceException(string message, Guid instanceId)
			: base(message, instanceId)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="instanceKey">Ключ экземпляра рабочего процесса.</param>
		public WorkProcessOutOfServiceException(string message, long instanceKey)
			: base(message, instanceKey)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="instanceId">Идентификатор экземпляра рабочего процесса.</param>
		/// <param name="instanceInfo">Информация об экземпляре рабочего процесса.</param>
		public WorkProcessOutOfServiceException(string message, Guid instanceId, string instanceInfo)
			: base(message, instanceId, instanceInfo)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="instanceKey">Ключ экземпляра рабочего процесса.</param>
		/// <param name="instanceInfo">Информация об экземпляре рабочего процесса.</param>
		public WorkProcessOutOfServiceException(string message, long instanceKey, string instanceInfo)
			: base(message, instanceKey, instanceInfo)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		public WorkProcessOutOfServiceException(string message, Exception inner)
			: base(message, inner)
		{
		}
		
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="instanceId">Идентификатор экземпляра рабочего процесса.</param>
		public WorkProcessOutOfServiceException(string message, Exception inner, Guid instanceId)
			: base(message, inner, instanceId)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="instanceKey">Ключ экземпляра рабочего процесса.</param>
		public WorkProcessOutOfServiceException(string message, Exception inner, long instanceKey)
			: base(message, inner, instanceKey)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="instanceId">Идентификатор экземпляра рабочего процесса.</param>
		/// <param name="instanceInfo">Информация об экземпляре рабочего процесса.</param>
		public WorkProcessOutOfServiceException(string message, Exception inner, Guid instanceId, string instanceInfo)
			: base(message, inner, instanceId, instanceInfo)
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="instanceKey">Ключ экземпляра рабочего процесса.</param>
		/// <param name="instanceInfo">Информация об экземпляре рабочего процесса.</param>
		public WorkProcessOutOfServiceException(string message, Exception inner, long instanceKey, string instanceInfo)
			: base(message, inner, instanceKey, instanceInfo)
		{
		}

		/// <summary>
		/// Конструктор для сериализации.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected WorkProcessOutOfServiceException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Тип пострадавшего экземпляра.
		/// </summary>
		public override string InstanceType
		{
			// Overrides the inherited label, so anything reading InstanceType from this exception
			// gets the business-process instance label.
			get
			{
				return "Экземпляр бизнес процесса";
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Sets the <see cref="SerializationInfo"/> with information about the exception. 
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// This class holds no state of its own. Id, key and info are all kept by
			// OutOfServiceException, so this override only checks for null before delegating, and
			// the serialization constructor only forwards to the base.
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			// The base call must stay: without it the inherited data and the exception's own
			// message are not written to the stream.
			base.GetObjectData(info, context);
		}

		#endregion Methods
	}
}
