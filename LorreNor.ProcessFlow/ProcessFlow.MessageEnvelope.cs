using System;
using System.Diagnostics.CodeAnalysis;
using LorreNor.GenericPlatform;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Сообщение.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class MessageEnvelope : ICloneable
	{
		/// <summary>
		/// Характеристики маршрутизации сообщения.
		/// </summary>
		internal MessageEnvelopeRoutingContext Context;

		/// <summary>
		/// Данные.
		/// </summary>
		private Message message;

		/// <summary>
		/// Creates an new instance of <see cref="MessageEnvelope"/>.
		/// </summary>
		public MessageEnvelope()
		{
			// Both the body and the routing context are created here, so a new envelope never
			// starts with either null. Message can only be replaced from inside the assembly.
			message = new Message();
			Context = new MessageEnvelopeRoutingContext();
		}

		/// <summary>
		/// Gets идентификатор конверта.
		/// </summary>
		public long EnvelopeKey
		{
			// Every public identity and routing value is read through Context. Clone gives the
			// copy its own Context, so these values stop being shared after a copy.
			get { return this.Context.EnvelopeKey; }
		}

		/// <summary>
		/// Gets идентификатор конверта.
		/// </summary>
		public Guid EnvelopeId
		{
			get { return this.Context.EnvelopeId; }
		}

		/// <summary>
		/// Gets идентификатор конверта запроса.
		/// </summary>
		public Guid CorrelationKey
		{
			get { return this.Context.CorrelationKey; }
		}

		/// <summary>
		/// Gets идентификатор конверта запроса.
		/// </summary>
		public Guid CorrelationId
		{
			get { return this.Context.CorrelationId; }
		}

		/// <summary>
		/// Gets состояние конверта.
		/// </summary>
		public MessageStatus Status
		{
			get { return this.Context.Status; }
		}

		/// <summary>
		/// Gets тип сообщения.
		/// </summary>
		public string MessageType
		{
			get { return this.Context.MessageType; }
		}

		/// <summary>
		/// Gets имя порта-отправителя.
		/// </summary>
		public string DeparturePortName
		{
			get { return this.Context.DeparturePortName; }
		}

		/// <summary>
		/// Gets имя перехода.
		/// </summary>
		public string ConnectorAddress
		{
			get { return this.Context.ConnectorAddress; }
		}

		/// <summary>
		/// Gets имя порта-получателя.
		/// </summary>
		public string AtPortName
		{
			get { return this.Context.AtPortName; }
		}

		/// <summary>
		/// Gets or sets идентификатор сообщения.
		/// </summary>
		public Guid MessageId
		{
			get { return this.Context.MessageId; }
			// The setters write into Context. On a clone they change only the clone's routing
			// context.
			set { this.Context.MessageId = value; }
		}

		/// <summary>
		/// Gets or sets идентификатор сообщения.
		/// </summary>
		public long MessageKey
		{
			get { return this.Context.MessageKey; }
			set { this.Context.MessageKey = value; }
		}

		/// <summary>
		/// Gets or sets контекст структуры.
		/// </summary>
		public StructureContext StructureContext
		{
			get { return this.Context.StructureContext; }
			set { this.Context.StructureContext = value; }
		}

		/// <summary>
		/// Gets or sets приоритет сообщения.
		/// </summary>
		public int Priority
		{
			get { return this.Context.Priority; }
			set { this.Context.Priority = value; }
		}

		/// <summary>
		/// Gets or sets данные сообщения.
		/// </summary>
		public Message Message
		{
			get
			{
				// Clone does not copy the body. A copy and its source hold the same Message
				// instance, so edits to the body show in both.
				return this.message;
			}

			internal set
			{
				this.message = value;
			}
		}

		/// <summary>
		/// Gets время размещения конверта в очередь.
		/// </summary>
		public DateTime EnqueueTime
		{
			get { return this.Context.EnqueueTime; }
		}

		/// <summary>
		/// Gets идентификатор перехода.
		/// </summary>
		internal Guid ConnectorId
		{
			get { return this.Context.ConnectorId; }
		}

		/// <summary>
		/// Gets идентификатор порта-получателя.
		/// </summary>
		internal Guid AtPortId
		{
			get { return this.Context.AtPortId; }
		}

		/// <summary>
		/// Gets ключ рецепта.
		/// </summary>
		internal long WorkProcessKey
		{
			get { return this.Context.WorkProcessKey; }
		}

		/// <summary>
		/// Gets ключ операции.
		/// </summary>
		internal long OperationKey
		{
			get { return this.Context.OperationKey; }
		}

		/// <summary>
		/// Gets ключ родительской операции, породившей тело сообщения.
		/// </summary>
		internal long ParentOperationKey
		{
			get { return this.Context.ParentOperationKey; }
		}

		/// <summary>
		/// Gets ключ рецепта родителя, породившего тело сообщения.
		/// </summary>
		internal long ParentWorkProcessKey
		{
			get { return this.Context.ParentWorkProcessKey; }
		}

		/// <summary>
		/// Возвращает признак существования операции породившей конверт.
		/// В случае если признак возвращает ложь то операция породившая сообщение не существует (уже завершена).
		/// </summary>
		/// <param name="operationToken">Токен операции породившей конверт.</param>
		/// <returns>Признак существования.</returns>
		public bool TryGetRelatedOperationToken(out OperationToken operationToken)
		{	
			// A zero key means no operation is linked. The caller gets default(OperationToken) and
			// false instead of an exception.
			if (this.Context.OperationKey == 0)
			{
				operationToken = default(OperationToken);
				return false;
			}

			// The token is built from the key only, so HasPublicId is false on it.
			operationToken = new OperationToken(this.Context.OperationKey);
			return true;
		}

		/// <summary>
		/// Creates copy of envelope with its own routing context.
		/// </summary>
		/// <returns>Копия сообщения.</returns>
		internal MessageEnvelope Clone()
		{
			// MemberwiseClone copies field values, including the Context reference. Context is
			// then replaced with its own copy so that routing changes on the copy leave the source
			// untouched.
			MessageEnvelope copy = (MessageEnvelope)this.MemberwiseClone();
			copy.Context = (MessageEnvelopeRoutingContext)this.Context.Clone();
			return copy;
		}

		/// <summary>
		/// Устанавливает новый ключ конверта.
		/// </summary>
		/// <param name="newEnvelopeKey">Новый ключ конверта.</param>
		internal void SetEnvelopeKey(long newEnvelopeKey)
		{
			// A key of the wrong identifier type is refused before anything changes, so
			// EnvelopeKey and the derived EnvelopeId keep their old values on failure.
			if (!IdentifierHelpers.IsValid(IdentifierType.Message, newEnvelopeKey))
				throw new InvalidKeyTypeException("Идентификатор не является идентификатором операции", 
					newEnvelopeKey, (byte)IdentifierType.Message);

			this.Context.EnvelopeKey = newEnvelopeKey;
		}

		#region Члены ICloneable

		/// <summary>
		/// Creates copy of envelope with its own routing context.
		/// </summary>
		/// <returns>Копия сообщения.</returns>
		object ICloneable.Clone()
		{
			// This has the same body as the internal Clone. Keep the two in step so both clone
			// paths copy alike.
			MessageEnvelope copy = (MessageEnvelope)this.MemberwiseClone();
			copy.Context = (MessageEnvelopeRoutingContext)this.Context.Clone();
			return copy;
		}

		#endregion
	}
}
