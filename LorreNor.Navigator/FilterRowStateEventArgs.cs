using Infragistics.Win.UltraWinGrid;

namespace LorreNor.Navigator
{
	/// <summary>
	/// Определяет аргументы события изменения состояния появления панели фильтрации таблицы многомерного списка.
	/// </summary>
	public sealed class FilterRowStateEventArgs : HeaderClickEventArgs
	{
		/// <summary>
		/// Создаёт экземпляр класса
		/// </summary>
		/// <param name="column">Ячейка столбца таблицы многомерного списка, связанным с событием.</param>
		/// <param name="filterRowVisible">True, если панель фильтрации есть, иначе - false.</param>
		public FilterRowStateEventArgs(UltraGridColumn column, bool filterRowVisible) : base(column)
		{
			// The visibility flag travels with the column from the base class, and the column may
			// be null because the base does not check it.
			this.FilterRowVisible = filterRowVisible;
		}

		/// <summary>
		/// Возвращает значение, указывающее наличие панели фильтрации.
		/// </summary>
		public bool FilterRowVisible { get; private set; }
	}
}
