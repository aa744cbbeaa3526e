using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает запись результата выполнения операции текущим шагом.
	/// </summary>
	[Serializable]
	public sealed class MessageEnqueueResultItem
	{
		/// <summary>
		/// Индекс записи.
		/// </summary>
		private readonly int index;

		/// <summary>
		/// Ключ сообщения.
		/// </summary>
		private readonly long envelopeKey;

		/// <summary>
		/// Ключ операции.
		/// </summary>
		private readonly long operationKey;

		/// <summary>
		/// Идентификатор операции.
		/// </summary>
		private readonly Guid operationPid;

		/// <summary>
		/// Создает экземпляр <see cref="MessageEnqueueResultItem"/>.
		/// </summary>
		/// <param name="index">Индекс.</param>
		/// <param name="envelopeKey">Идентификатор сообщения в очереди сообщений.</param>
		public MessageEnqueueResultItem(int index, long envelopeKey)
		{
			this.index = index;
			this.envelopeKey = envelopeKey;
			// A zero operation key and an empty Guid mark an item with no related operation.
			this.operationKey = 0;
			this.operationPid = Guid.Empty;
		}

		/// <summary>
		/// Создает экземпляр <see cref="MessageEnqueueResultItem"/>.
		/// </summary>
		/// <param name="index">Индекс.</param>
		/// <param name="envelopeKey">Идентификатор сообщения в очереди сообщений.</param>
		/// <param name="operationKey">Ключ операции.</param>
		/// <param name="operationPid">Идентификатор операции.</param>
		public MessageEnqueueResultItem(int index, long envelopeKey, long operationKey, Guid operationPid)
		{
			// The key and pid are stored as given. Whether they belong together is not checked
			// here.
			this.index = index;
			this.envelopeKey = envelopeKey;
			this.operationKey = operationKey;
			this.operationPid = operationPid;
		}

		/// <summary>
		/// Gets индекс записи.
		/// </summary>
		public int Index
		{
			get { return this.index; }
		}

		/// <summary>
		/// Gets ключ сообщения.
		/// </summary>
		public long EnvelopeKey
		{
			get { return this.envelopeKey; }
		}

		/// <summary>
		/// Gets ключ операции.
		/// </summary>
		internal long OperationKey
		{
			get { return this.operationKey; }
		}

		/// <summary>
		/// Gets идентификатор операции.
		/// </summary>
		internal Guid OperationPid
		{
			get { return this.operationPid; }
		}

		/// <summary>
		/// Gets идентификатор сообщения.
		/// </summary>
		public Guid EnvelopeId
		{
			get
			{
				// The 8 bytes of the key, in machine byte order, become the last 8 bytes of the
				// Guid, and the first three fields are zero. Key 1 on a little-endian machine
				// gives 00000000-0000-0000-0100-000000000000, and key 0 gives Guid.Empty.
				// MessageEnvelopeRoutingContext.EnvelopeId uses the same formula, so both give the
				// same Guid for one key.
				var guidBytes = BitConverter.GetBytes(this.EnvelopeKey);
				return new Guid(0, 0, 0, guidBytes);
			}
		}

		/// <summary>
		/// Возвращает признак существования операции породившей конверт.
		/// В случае если признак возвращает ложь то операция породившая сообщение не существует (уже завершена).
		/// Является плоской обертокой над <see cref="LorreNor.ProcessFlow.MessageEnvelope.TryGetRelatedOperationToken"/>.
		/// </summary>
		/// <param name="operationToken">Токен операции породившей конверт.</param>
		/// <returns>Признак существования.</returns>
		public bool TryGetRelatedOperationToken(out OperationToken operationToken)
		{
			operationToken = new OperationToken(this.OperationKey);
			// This is true only for a non-zero operation key. The token is built from the key
			// alone, so its OperationId is Guid.Empty.
			return operationToken.OperationKey != 0;
		}
	}
}
