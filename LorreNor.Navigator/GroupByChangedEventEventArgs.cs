using Infragistics.Win.UltraWinGrid;

namespace LorreNor.Navigator
{
	/// <summary>
	/// Определяет аргументы события изменения состояния появления панели группировки таблицы многомерного списка.
	/// </summary>
	public sealed class GroupByChangedEventEventArgs : HeaderClickEventArgs
	{
		/// <summary>
		/// Создаёт экземпляр класса.
		/// </summary>
		/// <param name="column">Ячейка столбца таблицы многомерного списка, связанным с событием.</param>
		/// <param name="groupByBoxVisible">True, если панель группировки есть, иначе - false.</param>
		public GroupByChangedEventEventArgs(UltraGridColumn column, bool groupByBoxVisible) : base(column)
		{
			// The visibility flag is passed alongside the inherited column, which the base stores
			// without checking it.
			this.GroupByBoxVisible = groupByBoxVisible;
		}

		/// <summary>
		/// Возвращает значение, указывающее наличие панели группировки.
		/// </summary>
		public bool GroupByBoxVisible { get; private set; }
	}
}
