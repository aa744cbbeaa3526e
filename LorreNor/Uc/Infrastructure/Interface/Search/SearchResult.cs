namespace LorreNor.Uc.Infrastructure.Interface.Search
{
	/// <summary>
	/// Найденный элемент источника поиска.
	/// </summary>
	public sealed class SearchResult
	{
		/// <summary>
		/// Создает результат поиска.
		/// </summary>
		/// <param name="source">Источник, в котором найден элемент.</param>
		/// <param name="key">Ключ найденного элемента в источнике.</param>
		/// <param name="ufName">Наименование найденного элемента.</param>
		/// <param name="address">Адрес найденного элемента.</param>
		public SearchResult(SearchSource source, string key, string ufName, string address)
		{
			Source = source;
			Key = key;
			UfName = ufName;
			Address = address;
		}

		/// <summary>
		/// Источник, в котором найден элемент.
		/// </summary>
		public SearchSource Source { get; private set; }

		/// <summary>
		/// Ключ найденного элемента в источнике.
		/// </summary>
		public string Key { get; private set; }

		/// <summary>
		/// Наименование найденного элемента.
		/// </summary>
		public string UfName { get; private set; }

		/// <summary>
		/// Адрес найденного элемента.
		/// </summary>
		public string Address { get; private set; }

		/// <inheritdoc/>
		public override string ToString()
		{
			return UfName;
		}
	}
}
