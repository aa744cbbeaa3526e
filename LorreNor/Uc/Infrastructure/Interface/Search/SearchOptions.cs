namespace LorreNor.Uc.Infrastructure.Interface.Search
{
	/// <summary>
	/// Направление поиска.
	/// </summary>
	public enum SearchDirectionOption
	{
		/// <summary>
		/// Вниз по источнику.
		/// </summary>
		Down,

		/// <summary>
		/// Вверх по источнику.
		/// </summary>
		Up
	}

	/// <summary>
	/// Параметры поиска.
	/// </summary>
	public sealed class SearchOptions
	{
		/// <summary>
		/// Учитывать регистр.
		/// </summary>
		public bool CaseSensitive { get; set; }

		/// <summary>
		/// Направление поиска.
		/// </summary>
		public SearchDirectionOption Direction { get; set; }
	}
}
