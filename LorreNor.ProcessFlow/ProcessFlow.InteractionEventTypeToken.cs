using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает токен типа интерактивного события.
	/// </summary>
	[Serializable]
	public sealed class InteractionEventTypeToken
	{
		/// <summary>
		/// Идентификатор типа события.
		/// </summary>
		private readonly Guid eventTypeId;

		/// <summary>
		/// Ключ типа события.
		/// </summary>
		private readonly long eventTypeKey;

		/// <summary>
		/// Creates an new instance of <see cref="InteractionEventTypeToken"/>.
		/// </summary>
		/// <param name="eventTypeId">Идентификатор.</param>
		/// <param name="eventTypeKey">Внутренний ключ.</param>
		/// <param name="validUntil">Значение действительно до.</param>
		internal InteractionEventTypeToken(Guid eventTypeId, long eventTypeKey, DateTime validUntil)
		{
			// Only the id is public. The key and the expiry are internal, so code outside this
			// assembly can tell tokens apart only by EventTypeId.
			this.eventTypeId = eventTypeId;
			this.eventTypeKey = eventTypeKey;
			// ValidUntil is the one mutable member. It can be moved after construction while the
			// id and key stay fixed.
			this.ValidUntil = validUntil;
		}

		/// <summary>
		/// Gets идентификатор.
		/// </summary>
		public Guid EventTypeId
		{
			get { return this.eventTypeId; }
		}

		/// <summary>
		/// Gets внутренний ключ.
		/// </summary>
		internal long EventTypeKey
		{
			get { return this.eventTypeKey; }
		}

		/// <summary>
		/// Gets or sets значение действительно до.
		/// </summary>
		internal DateTime ValidUntil
		{
			get;
			set;
		}
	}
}
