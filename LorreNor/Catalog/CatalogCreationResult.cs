using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Устаревший тип данных. Хранит результаты создания экземпляров расширений логического каталога.
	/// </summary>
	[Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.", true)]
	public class CatalogCreationResult
	{
		/// <summary>
		/// Создает объект, который хранит успешно созданные экземпляры для определенных в <see cref="ICatalogItem"/> представлений.
		/// </summary>
		/// <param name="createdInstances">Созданные экземпляры и объекты представлений, для которых они созданы.</param>
		public CatalogCreationResult(IEnumerable<KeyValuePair<ICatalogItem, object>> createdInstances)
		: this(new Exception[0])
		{
			// A null sequence is rejected here, so CreatedInstances never has to deal with a null
			// source.
			if (createdInstances == null)
				throw new ArgumentNullException(nameof(createdInstances));

			// The sequence is copied once, so later changes to the caller's collection do not
			// reach this result.
			this.createdInstances = createdInstances.ToList();
		}

		/// <summary>
		/// Создает объект, хранящий информацию об ошибках создания экземпляра расширения.
		/// </summary>
		/// <param name="exceptions">Массив с исключениями о неудаче операции создания экземпляра.</param>
		public CatalogCreationResult(params Exception[] exceptions) : this(exceptions.ToList()) {}

		/// <summary>
		/// Создает объект, хранящий информацию об ошибках создания экземпляра расширения.
		/// </summary>
		/// <param name="exceptions">Исключения о неудачах операции создания экземпляра.</param>
		public CatalogCreationResult(IEnumerable<Exception> exceptions)
		{
			if (exceptions == null)
				throw new ArgumentNullException(nameof(exceptions));

			// The sequence is copied once. A null array passed to the params overload is rejected
			// by ToList before this check runs.
			this.exceptions = exceptions.ToList();
		}

		/// <summary>
		/// Возвращает успешно созданные экземпляры, представленные объектами.
		/// </summary>
		public IEnumerable<KeyValuePair<ICatalogItem, object>> CreatedInstances => createdInstances.ToList();

		/// <summary>
		/// Исключения, возникшие при создании одного или нескольких экземпляров.
		/// </summary>
		public IEnumerable<Exception> Exceptions => exceptions.ToList();

		/// <summary>
		/// The list stays private to the type hierarchy. The getter returns a fresh copy on every
		/// read, so callers cannot change it.
		/// </summary>
		protected readonly List<KeyValuePair<ICatalogItem, object>> createdInstances = new List<KeyValuePair<ICatalogItem, object>>();
		private readonly List<Exception> exceptions;
	}
}
