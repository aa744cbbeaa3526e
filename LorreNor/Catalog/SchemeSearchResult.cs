using System;
using System.Diagnostics;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Описывает результат поиска, содержащий найденный элемент схемы и остаток пути, не сопоставленного со схемой.
	/// </summary>
	[DebuggerStepThrough]
	[DebuggerDisplay("Result = {Item.Name}({Item.Type}), PathRemain = {PathRemain}, Tag = {Tag}")]
	[Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.", true)]
	public class SchemeSearchResult
	{
		/// <summary>
		/// Создает объект, хранящий результат поиска в схеме.
		/// </summary>
		/// <param name="item">Найденный элемент схемы.</param>
		public SchemeSearchResult(ISchemeItem item) : this(item, string.Empty) {}

		/// <summary>
		/// Создает объект, хранящий результат поиска в схеме.
		/// </summary>
		/// <param name="item">Найденный элемент схемы.</param>
		/// <param name="pathRemain">Остаток пути, не сопоставленного со схемой.</param>
		public SchemeSearchResult(ISchemeItem item, string pathRemain) : this(item, pathRemain, null) {}

		/// <summary>
		/// Создает объект, хранящий результат поиска в схеме.
		/// </summary>
		/// <param name="item">Найденный элемент схемы.</param>
		/// <param name="pathRemain">Остаток пути, не сопоставленного со схемой.</param>
		/// <param name="tag">Дополнительные данные об элементе схемы.</param>
		public SchemeSearchResult(ISchemeItem item, string pathRemain, object tag) : this(item, pathRemain, tag, true) {}

		/// <summary>
		/// Создает объект, хранящий результат поиска в схеме.
		/// </summary>
		/// <param name="item">Найденный элемент схемы.</param>
		/// <param name="pathRemain">Остаток пути, не сопоставленного со схемой.</param>
		/// <param name="tag">Дополнительные данные об элементе схемы.</param>
		/// <param name="providerCompleted">Значение, указывающее, произошел или нет поиск до конца операции по всему пути запроса.</param>
		public SchemeSearchResult(ISchemeItem item, string pathRemain, object tag, bool providerCompleted)
		{
			// Only the item is required. pathRemain and tag may be null when this overload is
			// called directly.
			if (item == null)
				throw new ArgumentNullException(nameof(item));

			// The shorter overloads fill in defaults: pathRemain is string.Empty, meaning the
			// whole path was matched, tag is null, and providerCompleted is true. For example, new
			// SchemeSearchResult(item) gives PathRemain "", Tag null and ProviderCompleted true.
			Item = item;
			PathRemain = pathRemain;
			Tag = tag;
			// This is false only when a caller passes false explicitly. None of the shorter
			// overloads does.
			ProviderCompleted = providerCompleted;
		}

		/// <summary>
		/// Найденный элемент схемы.
		/// </summary>
		public ISchemeItem Item { get; private set; }

		/// <summary>
		/// Остаток не сопоставленного со схемой пути.
		/// </summary>
		public string PathRemain { get; private set; }

		/// <summary>
		/// Дополнительные данные об элементе схемы.
		/// </summary>
		public object Tag { get; private set; }

		/// <summary>
		/// Значение, указывающее, произошел или нет поиск до конца операции по всему пути запроса.
		/// </summary>
		public bool ProviderCompleted { get; private set; }
	}
}
