using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace LorreNor.ThesAccess.Controls.Designtime.DropDown
{
	/// <summary> Дизайнер компонента ThesAccessDropDown </summary>
	internal class ThesAccessDropDownDesigner : ControlDesigner
	{
		/// <summary> Список действий для дизайнера </summary>
		private DesignerActionListCollection _actionLists;
		
		/// <summary> Корректировать отображаемые свойства компонента в Property browser </summary>
		protected override void PostFilterProperties(IDictionary properties)
		{
			base.PostFilterProperties(properties);

			// These data-binding properties are hidden from the Property browser after base
			// filtering, so they can't be set at design time.
			properties.Remove("DataSource");
			properties.Remove("DataMember");
			properties.Remove("DisplayMember");
			properties.Remove("DataFilter");
		}

		/// <summary> Определяет доступные пользователь операции компонента ThesAccessDropDown </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The collection is built once and cached, so the designer keeps the same action
				// list across requests.
				if (_actionLists != null)
					return _actionLists;

				_actionLists = new DesignerActionListCollection();
				_actionLists.Add(new ThesAccessDropDownActionList(Component));
				return _actionLists;
			}
		}
	}
}
