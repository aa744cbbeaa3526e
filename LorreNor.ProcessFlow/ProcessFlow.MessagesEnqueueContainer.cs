using System;
using System.Collections.Generic;
using LorreNor.Catalog;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Объект для передаче сообщений из шага в шаг.
	/// </summary>
	[Serializable]
	public sealed class MessagesEnqueueContainer
	{
		/// <summary>
		/// Обёртка конвертов.
		/// </summary>
		private readonly MessageEnvelope[] envelopes;

		/// <summary>
		/// Результат размещения.
		/// </summary>
		private MessageEnqueueInternalResultBase result;

		/// <summary>
		/// Признак размещения тела сообщения в соответствии с указанными маршрутами.
		/// </summary>
		private bool enqueued;

		/// <summary>
		/// Создает экземпляр <see cref="MessagesEnqueueContainer"/>.
		/// </summary>
		/// <param name="envelopes">Обертка конвертов сообщения.</param>
		private MessagesEnqueueContainer(MessageEnvelope[] envelopes)
		{
			// The array is the private copy made in Create, so the caller's own envelope instances
			// are never held here.
			this.envelopes = envelopes;
			// The result starts as the shared empty result. Before SetResult, Destinations and
			// GetEnqueueResult return empty sequences instead of throwing.
			this.result = Empty;
		}

		/// <summary>
		/// Gets признак размещения тела сообщения в соответствии с указанными маршрутами.
		/// </summary>
		public bool IsEnqueued
		{
			get
			{
				return this.enqueued;
			}
		}

		/// <summary>
		/// Gets обертка конвертов.
		/// </summary>
		internal MessageEnvelope[] Envelopes
		{
			get
			{
				return this.envelopes;
			}
		}

		/// <summary>
		/// Адреса шагов, на которые будет выполнен переход.
		/// </summary>
		/// <param name="environment">Окружение.</param>
		/// <returns>Адреса шагов.</returns>
		public IEnumerable<CatalogAddress> Destinations(IOperationEnvironment environment)
		{
			if (environment == null)
				throw new ArgumentNullException("environment");

			// An empty sequence can mean either "not placed yet" or "placed nowhere"; IsEnqueued
			// tells the two apart.
			return this.result.Destinations(environment);
		}

		/// <summary>
		/// Resolves default value.
		/// </summary>
		private static readonly EmptyResult Empty = new EmptyResult();

		/// <summary>
		/// Создает набор сообщений для размещения в соответствии с маршрутом.
		/// </summary>
		/// <param name="envelopes">Конверты.</param>
		/// <returns>Набор размещаемых сообщений.</returns>
		public static MessagesEnqueueContainer Create(params MessageEnvelope[] envelopes)
		{
			if (envelopes == null)
				throw new ArgumentNullException("envelopes");

			// An empty set is refused, so a container always holds at least one envelope.
			if (envelopes.Length == 0)
				throw new ArgumentException("envelopes");

			var clonedEnvelopes = new MessageEnvelope[envelopes.Length];
			// Each envelope gets its own routing context, so later changes the caller makes to
			// routing do not reach the container. Message bodies stay shared. A null element
			// throws NullReferenceException from Clone.
			for (var i = 0; i < envelopes.Length; i++)
				clonedEnvelopes[i] = envelopes[i].Clone();
			
			return new MessagesEnqueueContainer(clonedEnvelopes);
		}

		/// <summary>
		/// Результат размещения.
		/// </summary>
		/// <param name="environment">Окружение.</param>
		/// <param name="envelopeIndex">Индекс.</param>
		/// <returns>Результат размещения.</returns>
		public IEnumerable<MessageEqueueResult> GetEnqueueResult(IOperationEnvironment environment, int envelopeIndex)
		{
			if (environment == null)
				throw new ArgumentNullException("environment");

			// The index is checked against the envelope count even while the result is still
			// empty. With 2 envelopes, only 0 and 1 pass.
			if (envelopeIndex < 0 || envelopeIndex >= this.envelopes.Length)
				throw new ArgumentOutOfRangeException("envelopeIndex");

			return this.result.GetEnqueueResult(environment, envelopeIndex);
		}
		
		/// <summary>
		/// Попытка установить результат размещения.
		/// </summary>
		/// <param name="newResult">Результат размещения.</param>
		internal void SetResult(MessageEnqueueInternalResultBase newResult)
		{
			// A null result is stored as the empty result, so the result field is never null.
			// IsEnqueued still becomes true, and a later call replaces the earlier result.
			this.result = newResult ?? Empty;
			this.enqueued = true;
		}

		/// <summary>
		/// Описывает пустой результат размещения.
		/// </summary>
		[Serializable]
		private class EmptyResult : MessageEnqueueInternalResultBase
		{
			/// <summary>
			/// Адреса шагов, которым будет выполнен переход.
			/// </summary>
			/// <param name="environment">Окружение.</param>
			/// <returns>Адреса шагов.</returns> 
			internal override IEnumerable<CatalogAddress> Destinations(IOperationEnvironment environment)
			{
				// yield break gives an empty sequence, never null.
				yield break;
			}

			/// <summary>
			/// Результат размещения.
			/// </summary>
			/// <param name="environment">Окружение.</param>
			/// <param name="envelopeIndex">Индекс.</param>
			/// <returns>Результат.</returns>
			internal override IEnumerable<MessageEqueueResult> GetEnqueueResult(IOperationEnvironment environment, int envelopeIndex)
			{
				yield break;
			}
		}
	}
}
