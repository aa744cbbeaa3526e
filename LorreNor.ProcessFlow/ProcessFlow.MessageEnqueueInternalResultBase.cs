using System;
using System.Collections.Generic;
using LorreNor.Catalog;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает результат размещения сообщений.
	/// </summary>
	[Serializable]
	internal abstract class MessageEnqueueInternalResultBase
	{
		/// <summary>
		/// Адреса шагов, на которые будет выполнен переход.
		/// </summary>
		/// <param name="environment">Окружение.</param>
		/// <returns>Адреса шагов.</returns>
		internal abstract IEnumerable<CatalogAddress> Destinations(IOperationEnvironment environment);

		/// <summary>
		/// Результат размещения.
		/// </summary>
		/// <param name="environment">Окружение.</param>
		/// <param name="envelopeIndex">Индекс.</param>
		/// <returns>Результат.</returns>
		internal abstract IEnumerable<MessageEqueueResult> GetEnqueueResult(IOperationEnvironment environment, int envelopeIndex);
	}
}
