using System;
using System.Collections.Generic;
using LorreNor.ThesAccess.Controls.Designtime;

namespace LorreNor.ThesAccess.Controls
{
	/// <summary> Общие свойства элементов управления </summary>
	public interface IControlBaseProperties
	{
		/// <summary> Конфигурационный профиль </summary>
		String NamedConfig { get; set; }

		/// <summary> Классификатор </summary>
		String ClassifierName { get; set; }

		/// <summary> Получаемые поля </summary>
		ICollection<String> FetchFields { get; set; }

		/// <summary> Фильтры </summary>
		ICollection<IFilter> Filters { get; set; }

		/// <summary> Сортировки </summary>
		ICollection<ISortOrder> Sorts { get; set; }

		/// <summary> Отображаемые поля  </summary>
		ICollection<ControlDisplayField> DisplayFields { get; set; }
	}
}
