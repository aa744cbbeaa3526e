using System;

namespace LorreNor.Navigator
{
	/// <summary>
	/// Предоставляет значение гиперссылки для обработчиков событий перехода по гиперссылке
	/// </summary>
	public sealed class HiperlinkClickEventArgs : EventArgs
	{
		/// <summary>
		/// Создаёт и инициализирует экземпляр класса <see cref="HiperlinkClickEventArgs" />
		/// </summary>
		/// <param name="columnName">
		/// Имя колонки (соответствует имени столбца в источнике данных)
		/// </param>
		/// <param name="value">
		/// Значение гиперссылки.
		/// </param>
		/// <param name="valueType">
		/// Тип значения
		/// </param>
		public HiperlinkClickEventArgs(string columnName, object value, Type valueType)
		{
			// No argument is checked, so any of these may be null and handlers must allow for it.
			this.ColumnName = columnName;
			this.Value = value;
			this.ValueType = valueType;
		}
		/// <summary>
		/// Возвращает имя колонки (соответствует имени столбца в источнике данных)
		/// </summary>
		public string ColumnName { get; private set; }
		/// <summary>
		/// Возвращает значение гиперссылки.
		/// </summary>
		public object Value { get; private set; }
		/// <summary>
		/// Возвращает тип значения
		/// </summary>
		public Type ValueType { get; private set; }
	}
}
