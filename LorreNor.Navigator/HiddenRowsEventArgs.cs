using System;
using Infragistics.Win.UltraWinGrid;

namespace LorreNor.Navigator
{
	/// <summary>
	/// Содержит данные о событии появления/исчезновения строки с нулевой высотой в таблице
	/// многомерного списка
	/// </summary>
	public sealed class HiddenRowsEventArgs : EventArgs
	{
		/// <summary>
		/// Создаёт и инициализирует экземпляр класса
		/// </summary>
		/// <param name="hiddenRowsCount">
		/// Количество скрытых строк
		/// </param>
		public HiddenRowsEventArgs(int hiddenRowsCount)
		{
			// The count is stored unchecked; zero or a negative number passes through unchanged.
			this.HiddenRowsCount = hiddenRowsCount;
		}
		
		/// <summary>
		/// Возвращает количество скрытых строк
		/// </summary>
		public int HiddenRowsCount { get; private set; }
	}
}
