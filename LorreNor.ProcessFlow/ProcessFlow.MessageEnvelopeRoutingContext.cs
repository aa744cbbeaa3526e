using System;
using LorreNor.GenericPlatform;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Содержит характеристгики маршрутизации сообщения.
	/// </summary>
	[Serializable]
	internal sealed class MessageEnvelopeRoutingContext : ICloneable
	{
		#region Поля, соответствующие полям таблицы Envelope

		/// <summary>
		/// Идентификатор сообщения.
		/// </summary>
		public long EnvelopeKey;

		/// <summary>
		/// Идентификатор сообщения.
		/// </summary>
		public Guid MessageId;

		/// <summary>
		/// Внутренний идентификатор тела сообщения.
		/// </summary>
		public long MessageKey;

		/// <summary>
		/// Идентификатор запроса.
		/// </summary>
		public Guid CorrelationKey;

		/// <summary>
		/// Идентификатор запроса.
		/// </summary>
		public Guid CorrelationId;

		/// <summary>
		/// Внутренний идентификатор рецепта.
		/// </summary>
		public long WorkProcessKey;

		/// <summary>
		/// Внутренний идентификатор операции.
		/// </summary>
		public long OperationKey;

		/// <summary>
		/// Внутренний идентификатор родительской операции.
		/// </summary>
		public long ParentOperationKey;

		/// <summary>
		/// Внутренний идентификатор рецепта родительской операции.
		/// </summary>
		public long ParentWorkProcessKey;

		/// <summary>
		/// Тип данных сообщения.
		/// </summary>
		public string MessageType;

		/// <summary>
		/// Признак доставки сообщения.
		/// </summary>
		public MessageStatus Status;

		/// <summary>
		/// Дата и время, когда сообщение было отправлено.
		/// </summary>
		public DateTime EnqueueTime;

		/// <summary>
		/// Имя порта - получателя сообщения.
		/// </summary>
		public string AtPortName;

		/// <summary>
		/// Имя перехода.
		/// </summary>
		public string ConnectorAddress;

		/// <summary>
		/// Имя порта - отправителя сообщения.
		/// </summary>
		public string DeparturePortName;

		/// <summary>
		/// Идентификатор перехода.
		/// </summary>
		public Guid ConnectorId;

		/// <summary>
		/// Идентификатор порта - получателя сообщения.
		/// </summary>
		public Guid AtPortId;

		/// <summary>
		/// Приоритет сообщений.
		/// </summary>
		public int Priority;

		/// <summary>
		/// Контекст структуры - предназначен для идентификации пакетов,
		/// а также контроля их завершения.
		/// </summary>
		public StructureContext StructureContext;
		#endregion

		/// <summary>
		/// Идентификатор конверта.
		/// </summary>
		public Guid EnvelopeId
		{
			get
			{
				// The Guid is derived again on every read, so setting EnvelopeKey changes
				// EnvelopeId at once. Key 0 gives Guid.Empty.
				var guidBytes = BitConverter.GetBytes(this.EnvelopeKey);
				return new Guid(0, 0, 0, guidBytes);
			}
		}

		#region Члены ICloneable

		/// <summary>
		/// Create shallow copy of RoutingContext.
		/// </summary>
		/// <returns>Копия отдельного контекста маршрутизации.</returns>
		public object Clone()
		{
			// This is a shallow copy. Value fields are duplicated, strings are shared but
			// immutable, and the StructureContext reference is copied as is.
			return this.MemberwiseClone();
		}

		#endregion
	}
}
