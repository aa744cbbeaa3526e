using System;

namespace LorreNor.Navigator
{
	/// <summary>
	/// Данные к событию выбора справочного поля для работы со справочником
	/// </summary>
	public sealed class ReferenceEventEventArgs : EventArgs
	{
		/// <summary>
		/// Создаёт и инициализирует экземпляр класса
		/// </summary>
		/// <param name="columnName">
		/// Имя колонки, для которой будет вызываться редактирование справочника
		/// </param>
		/// <param name="referenceName">
		/// Имя справочника
		/// </param>
		public ReferenceEventEventArgs(string columnName, string referenceName)
		{
			// Null and empty strings are both rejected, and both raise ArgumentNullException.
			if(string.IsNullOrEmpty(columnName))
				throw new ArgumentNullException("columnName");
			if(string.IsNullOrEmpty(referenceName))
				throw new ArgumentNullException("referenceName");
			this.ColumnName = columnName;
			this.ReferenceName = referenceName;
		}

		/// <summary>
		/// Возвращает имя колонки, для которой вызывалось редактирование справочника
		/// </summary>
		public string ColumnName { get; private set; }

		/// <summary>
		/// Возвращает имя справочника
		/// </summary>
		public string ReferenceName { get; private set; }
	}
}
