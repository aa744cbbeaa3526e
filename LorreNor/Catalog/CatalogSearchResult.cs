using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Результат поиска в логическом каталоге по <see cref="CatalogAddress"/>: найденные фабрики или ошибка.
	/// </summary>
	public sealed class CatalogSearchResult
	{
		private readonly List<IItemFactory> factories;
		private readonly string errorMessage;

		/// <summary>
		/// Успешный результат с найденными фабриками.
		/// </summary>
		public CatalogSearchResult(IEnumerable<IItemFactory> foundFactories)
		{
			if (foundFactories == null)
				throw new ArgumentNullException(nameof(foundFactories));
			this.factories = foundFactories.ToList();
			this.Success = true;
		}

		/// <summary>
		/// Неуспешный результат.
		/// </summary>
		public CatalogSearchResult(CatalogErrorCode errorCode, string errorMessage, Exception infrastructureException = null)
		{
			this.factories = new List<IItemFactory>();
			this.ErrorCode = errorCode;
			this.errorMessage = errorMessage;
			this.InfrastructureException = infrastructureException;
			this.Success = false;
		}

		/// <summary>
		/// Признак успешного поиска.
		/// </summary>
		public bool Success { get; }

		/// <summary>
		/// Код ошибки неуспешного поиска.
		/// </summary>
		public CatalogErrorCode ErrorCode { get; }

		/// <summary>
		/// Найденные фабрики (пусто при ошибке).
		/// </summary>
		public IEnumerable<IItemFactory> FoundFactories => this.factories.ToList();

		/// <summary>
		/// Исключение инфраструктуры каталога, приведшее к ошибке.
		/// </summary>
		public Exception InfrastructureException { get; }

		/// <summary>
		/// Текст ошибки поиска.
		/// </summary>
		public string GetErrorMessage()
		{
			if (this.Success)
				return string.Empty;
			var message = string.IsNullOrEmpty(this.errorMessage) ? CatalogException.GetDefaultErrorCodeMessage(this.ErrorCode) : this.errorMessage;
			if (this.InfrastructureException != null)
				message += " " + this.InfrastructureException.Message;
			return message;
		}
	}
}
