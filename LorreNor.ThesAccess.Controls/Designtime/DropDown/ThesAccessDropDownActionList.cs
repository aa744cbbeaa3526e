using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace LorreNor.ThesAccess.Controls.Designtime.DropDown
{
	/// <summary> Список операций над компонентом ThesAccessDropDown на конструкторе формы </summary>
	internal class ThesAccessDropDownActionList : System.ComponentModel.Design.DesignerActionList
	{
		#region Поля

		/// <summary> ThesAccessDropDown </summary>
		private ThesAccessDropDown _dropDown;

		/// <summary> Дизайнер действий </summary>
		private DesignerActionUIService _designerActionUIService;

		#endregion

		#region Конструкторы

		/// <summary> 	
		/// Инициализирует экземпляр ThesAccessDropDownActionList
		/// </summary>
		public ThesAccessDropDownActionList(IComponent component)
			: base(component)
		{
			// компонент, для которого создается список операций
			this._dropDown = component as ThesAccessDropDown;

			// получить ссылки на дизайнер действий
			this._designerActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		#endregion

		#region Переопределения

		/// <summary> 
		/// Получить коллекцию элементов, определяющую, какие элементы списка операций доступны на конструкторе 
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Each DesignerActionPropertyItem name must match a public property of this class,
			// because the smart tag binds to it by reflection.
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			items.Add(new DesignerActionPropertyItem("Name",      "Name"));

			items.Add(new DesignerActionHeaderItem("Appearance",  "Appearance"));
			items.Add(new DesignerActionPropertyItem("DisplayStyle",       "Display Style",        "Appearance"));
			items.Add(new DesignerActionPropertyItem("DropDownStyle",         "DropDown Style",            "Appearance"));

			items.Add(new DesignerActionHeaderItem("Behavior",  "Behavior"));
			items.Add(new DesignerActionPropertyItem("LimitToList",            "Limit to List",             "Behavior"));
			items.Add(new DesignerActionPropertyItem("AutoCompleteMode",      "AutoComplete Mode",         "Behavior"));

			// The header label and its category key differ. Items are grouped by the key "Info",
			// not by the shown text.
			items.Add(new DesignerActionHeaderItem("Информация", "Info"));
			// The size is read once when the list is built. It stays stale until the panel is
			// refreshed, for example after a property setter below.
			string sizeString = string.Format("Размер {0}x{1}", _dropDown.Width, _dropDown.Height);
			items.Add(new DesignerActionTextItem(sizeString, "Info"));

			return items;
		}

		/// <summary> Получить описание свойства по его наименованию </summary>
		/// <param name="propName">Наименование свойства</param>
		private PropertyDescriptor GetPropertyByName(String propName)
		{
			// Values are set through the PropertyDescriptor instead of assigning the control
			// directly, so the designer records the change for undo and code serialization.
			PropertyDescriptor prop = TypeDescriptor.GetProperties(_dropDown)[propName];

			if (prop == null)
				throw new ArgumentException("Свойство не существует", propName);

			return prop;
		}
		#endregion

		#region Свойства

		/// <summary> Название компонента </summary>
		public String Name
		{
			get { return this._dropDown.Name; }
			set
			{
				GetPropertyByName("Name").SetValue(this._dropDown, value);
				// Refresh rebuilds the smart tag panel so its items, including the size text, show
				// the new value.
				_designerActionUIService.Refresh(_dropDown);
			}
		}

		/// <summary> Отображаемый стиль </summary>
		public EmbeddableElementDisplayStyle DisplayStyle
		{
			get { return this._dropDown.DisplayStyle; }
			set
			{
				GetPropertyByName("DisplayStyle").SetValue(this._dropDown, value);
				_designerActionUIService.Refresh(this._dropDown);
			}
		}

		/// <summary> Стиль выпадающего списка </summary>
		public UltraComboStyle DropDownStyle
		{
			get { return this._dropDown.DropDownStyle; }
			set
			{
				GetPropertyByName("DropDownStyle").SetValue(this._dropDown, value);
				_designerActionUIService.Refresh(this._dropDown);
			}
		}

		/// <summary> Ограничить вводимые пользователем значения рамками выпадающего списка </summary>
		public Boolean LimitToList
		{
			get { return this._dropDown.LimitToList; }
			set
			{
				GetPropertyByName("LimitToList").SetValue(this._dropDown, value);
				_designerActionUIService.Refresh(this._dropDown);
			}
		}

		/// <summary> Режим автозаполнения </summary>
		public AutoCompleteMode AutoCompleteMode
		{
			get { return this._dropDown.AutoCompleteMode; }
			set
			{
				GetPropertyByName("AutoCompleteMode").SetValue(this._dropDown, value);
				_designerActionUIService.Refresh(this._dropDown);
			}
		}

		#endregion
	}
}
