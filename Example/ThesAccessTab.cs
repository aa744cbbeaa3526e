/*
 * Builds a tab with two classifier-access controls, a selection button and a drop-down, both bound
 * through Setup to one classifier service holding the Regions table. The button writes the names
 * of the picked items into a read-only text box; the drop-down shows the Name, Center and Code
 * columns and reports its selected row in a label.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LorreNor.ThesAccess;
using LorreNor.ThesAccess.Controls;
using Stubs.ClassifierService;

namespace Example
{
	/// <summary>
	/// Элементы доступа к справочникам (ThesAccess) над сервисом классификаторов в памяти:
	/// кнопка выбора со своим окном справочника и выпадающий список.
	/// </summary>
	class ThesAccessTab : TabPage
	{
		private const string NamedConfig = "default";
		private const string ClassifierName = "Regions";

		public ThesAccessTab()
		{
			Text = "Справочники (ThesAccess)";
			var service = new DataTableClassifierService();
			// The config and classifier names registered here are the same constants Setup gives
			// both controls, which is how the controls reach this table.
			service.Register(NamedConfig, ClassifierName, Regions());

			var button = new ThesAccessButton { Text = "Выбрать...", Left = 12, Top = 16, Width = 110, Height = 24 };
			var picked = new TextBox { Left = 130, Top = 18, Width = 300, ReadOnly = true };
			Setup(button.ThesAccess, service);
			button.ThesAccessAppearance.WindowText = "Регионы";
			// A null item list clears the text box; otherwise the names are joined with commas,
			// e.g. "Москва, Московская область".
			button.SelectedItems += (s, e) => picked.Text = e.Items == null ? "" : string.Join(", ", e.Items.Select(i => i.GetValue<string>("Name")));

			var dropDown = new ThesAccessDropDown { Left = 12, Top = 64, Width = 300 };
			var selectedRow = new Label { Left = 12, Top = 94, Width = 600, Height = 40 };
			Setup(dropDown.ThesAccess, service);
			dropDown.ThesAccess.DisplayMember = "Name";
			dropDown.ThesAccess.DisplayFields = new[] { new ControlDisplayField("Name", null, 170), new ControlDisplayField("Center", null, 120), new ControlDisplayField("Code", null, 50) };
			dropDown.ValueChanged += (s, e) => selectedRow.Text = "Выбранная строка: " + dropDown.ThesAccess.SelectedRow;

			Controls.AddRange(new Control[] { button, picked, dropDown, selectedRow });
			// Populate runs after Setup and after the controls are added, so the drop-down is
			// filled from the configured service.
			dropDown.Populate();
		}

		private static void Setup(ThessAccessProperties thesAccess, DataTableClassifierService service)
		{
			thesAccess.Service = service;
			thesAccess.NamedConfig = NamedConfig;
			thesAccess.ClassifierName = ClassifierName;
			// Both controls get the same sort, Name ascending.
			thesAccess.Sorts.Add(new ControlSortOrder("Name", SortOrderDirection.Ascending));
		}

		/// <summary> Классификатор регионов: код, наименование, административный центр </summary>
		private static DataTable Regions()
		{
			var table = new DataTable();
			table.Columns.Add("Code", typeof(int)).Caption = "Код";
			table.Columns.Add("Name", typeof(string)).Caption = "Наименование";
			table.Columns.Add("Center", typeof(string)).Caption = "Центр";
			table.Rows.Add(77, "Москва", "Москва");
			table.Rows.Add(50, "Московская область", "Красногорск");
			table.Rows.Add(78, "Санкт-Петербург", "Санкт-Петербург");
			table.Rows.Add(47, "Ленинградская область", "Гатчина");
			table.Rows.Add(66, "Свердловская область", "Екатеринбург");
			table.Rows.Add(54, "Новосибирская область", "Новосибирск");
			table.Rows.Add(16, "Республика Татарстан", "Казань");
			table.Rows.Add(23, "Краснодарский край", "Краснодар");
			return table;
		}
	}
}
