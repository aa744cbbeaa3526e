using System;
using System.Collections.Generic;

namespace LorreNor.ThesAccess
{
	/// <summary> Результат выборки из справочника </summary>
	public interface IFetch<T>
	{
		/// <summary> Выбранные записи </summary>
		IEnumerable<T> Items { get; }
	}

	/// <summary> Колонка, отображаемая для выборки </summary>
	public interface IDisplayColumn
	{
		string PropertyName { get; }

		Type PropertyType { get; }

		string ColumnCaption { get; }
	}

	/// <summary> Список отображаемых колонок выборки </summary>
	public interface IDisplayColumnList
	{
		IEnumerable<IDisplayColumn> DisplayColumns { get; }
	}

	/// <summary> Колонка, отображаемая для выборки </summary>
	[Serializable]
	public class DisplayColumn : IDisplayColumn
	{
		public DisplayColumn(string propertyName, Type propertyType, string columnCaption)
		{
			if (string.IsNullOrEmpty(propertyName))
				throw new ArgumentNullException("propertyName");
			if (propertyType == null)
				throw new ArgumentNullException("propertyType");
			PropertyName = propertyName;
			PropertyType = propertyType;
			ColumnCaption = columnCaption;
		}

		public string PropertyName { get; private set; }

		public Type PropertyType { get; private set; }

		public string ColumnCaption { get; private set; }
	}

	/// <summary> Выборка записей справочника вместе с колонками для отображения </summary>
	[Serializable]
	public class Fetch : IFetch<IDataItem>, IDisplayColumnList
	{
		private readonly List<IDataItem> _items;
		private readonly List<IDisplayColumn> _columns;

		public Fetch(IEnumerable<IDataItem> items, IEnumerable<IDisplayColumn> displayColumns)
		{
			if (items == null)
				throw new ArgumentNullException("items");
			if (displayColumns == null)
				throw new ArgumentNullException("displayColumns");
			_items = new List<IDataItem>(items);
			_columns = new List<IDisplayColumn>(displayColumns);
		}

		public IEnumerable<IDataItem> Items
		{
			get { return _items; }
		}

		public IEnumerable<IDisplayColumn> DisplayColumns
		{
			get { return _columns; }
		}
	}
}
