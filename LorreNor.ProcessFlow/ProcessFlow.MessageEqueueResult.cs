using System;
using LorreNor.Catalog;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает запись результата выполнения текущей операции.
	/// </summary>
	public abstract class MessageEqueueResult
	{
		/// <summary>
		/// Gets адрес шага доставки.
		/// </summary>
		public abstract CatalogAddress StepAddress { get; }

		/// <summary>
		/// Gets имя порта доставки.
		/// </summary>
		public abstract string PortName { get; }

		/// <summary>
		/// Gets идентификатор сообщения в очереди сообщений.
		/// </summary>
		public abstract Guid EnvelopeId { get; }

		/// <summary>
		/// Gets ключ сообщения в очереди сообщений.
		/// </summary>
		public abstract long EnvelopeKey { get; }

		/// <summary>
		/// Возвращает признак связан ли выполненный переход из текущего шага с некоторой операцией.
		/// </summary>
		/// <remarks>
		/// Метод позволяет следить за прогрессом выполнения по цепочке шагов без необходмости создания
		/// дополнительной операции.
		/// Если <paramref name="operationToken"/> равен значению по умолчанию, это означает
		/// что выполненная операция не связана ни с какой операцией и следить за ее выполнением не представляется возможным.
		/// </remarks>
		/// <param name="operationToken">Токен связанной операции.</param>
		/// <returns>Признак наличия связанной операции.</returns>
		public abstract bool TryGetRelatedOperationToken(out OperationToken operationToken);
	}
}
