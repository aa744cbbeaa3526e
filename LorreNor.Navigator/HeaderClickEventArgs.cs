using System;
using Infragistics.Win.UltraWinGrid;

namespace LorreNor.Navigator
{
	/// <summary>
	/// Содержит данные о событии нажатия кнопки мыши на заголовок колонки
	/// </summary>
	public class HeaderClickEventArgs : EventArgs
	{
		/// <summary>
		/// Создаёт и инициализирует экземпляр класса
		/// </summary>
		/// <param name="column">
		/// Ячейка столбца таблицы многомерного списка, связанным с событием.
		/// </param>
		public HeaderClickEventArgs(UltraGridColumn column)
		{
			// The column is stored as given without a null check; the filter-row and group-by
			// event arguments inherit this.
			this.Column = column;
		}
		
		/// <summary>
		/// Возвращает ячейку столбца таблицы многомерного списка, связанным с событием.
		/// </summary>
		public UltraGridColumn Column { get; private set; }
	}
}
