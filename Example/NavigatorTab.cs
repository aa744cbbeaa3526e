/*
 * Builds a tab that hosts a NavigatorControl over tables and templates registered in memory. The
 * constructor sets the thread's principal, adds two DataTables and four templates to the engine,
 * puts the engine and three host services into a ServiceContainer, and hands that container with
 * the query, presentation and condition URIs to the navigator before the first LoadAndExecute. The
 * presentation template links the City column to the Cities query through the same URI the Cities
 * template was added under. The nested classes serve resource lookups and messages for the
 * navigator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Resources;
using System.Security.Claims;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using LanneTra.Security.Authentication;
using LorreNor.Instrumentation;
using LorreNor.Navigator;
using LorreNor.Templates;
using LorreNor.Templates.Types;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Stubs.TemplateEngine;

namespace Example
{
	/// <summary>
	/// Навигатор над движком шаблонов в памяти: шаблон запроса к таблице клиентов, шаблон условий
	/// (наименование, обязательный город со справочником городов, код) и шаблон представления.
	/// Шаблоны и данные загружаются сразу; кнопка "Обновить данные" выполняет запрос с заданными условиями.
	/// </summary>
	class NavigatorTab : TabPage
	{
		/// <summary>
		/// The same Uri objects both register the templates with the engine and name them to the
		/// navigator, so changing one of them changes both sides at once.
		/// </summary>
		private static readonly Uri ClientsQuery = new Uri("logicalCatalog://Templates/Example/Clients/Query");
		private static readonly Uri ClientsConditions = new Uri("logicalCatalog://Templates/Example/Clients/Conditions");
		private static readonly Uri ClientsPresentation = new Uri("logicalCatalog://Templates/Example/Clients/Presentation");
		private static readonly Uri CitiesQuery = new Uri("logicalCatalog://Templates/Example/Cities/Query");

		public NavigatorTab()
		{
			Text = "Навигатор";
			// Списки навигатора ведутся от имени вошедшего пользователя (его SID).
			Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[]
				{
					new Claim(AcpUserClaims.EsaipUserSid, "S-1-5-21-1000"),
					new Claim(AcpUserClaims.EsaipUserName, "Пользователь примера")
				}, "Example", AcpUserClaims.EsaipUserName, ClaimTypes.Role));

			// Tables and templates are added before SetSettings, so they are already present when
			// LoadAndExecute runs at the end of the constructor.
			var engine = new TemplateEngineStandIn();
			engine.AddTable(Clients());
			engine.AddTable(Cities());
			// Each column is given as name, type and caption, and the column names match those
			// built by Clients() and Cities().
			engine.AddTemplate(ClientsQuery, Query("Clients", "Клиенты", new[] { "Id", "int", "Код" }, new[] { "Name", "string", "Наименование" }, new[] { "City", "string", "Город" }));
			engine.AddTemplate(CitiesQuery, Query("Cities", "Города", new[] { "Name", "string", "Город" }, new[] { "Region", "string", "Регион" }));
			engine.AddTemplate(ClientsConditions, Conditions());
			engine.AddTemplate(ClientsPresentation, Presentation());

			// Services are looked up by interface type, so each object must implement the type it
			// is added under; AddService throws if the same type is added twice.
			var services = new ServiceContainer();
			services.AddService(typeof(IDistributedTemplateEngineService), engine);
			services.AddService(typeof(IInstrumentationService), new InstrumentationService());
			services.AddService(typeof(IUcResourceManagersService), new ResourceManagers());
			services.AddService(typeof(IUcMessageService), new MessageBoxes());

			// Кнопку обновления навигатор скрывает: данные обновляет программа, в которую он встроен.
			var navigator = new NavigatorControl { Dock = DockStyle.Fill };
			var refresh = new Button { Text = "Обновить данные", AutoSize = true, Dock = DockStyle.Top };
			// A click may come before the templates were loaded (Settings.TemplatesLoaded false),
			// and then the full LoadAndExecute runs instead of RefreshData; ShowResult follows in
			// both cases.
			refresh.Click += (s, e) =>
				{
					if (navigator.Settings.TemplatesLoaded)
						navigator.RefreshData();
					else
						navigator.LoadAndExecute();
					navigator.ShowResult();
				};
			// Docking is laid out from the last-added control to the first, so the Top button is
			// placed first and the Fill navigator takes the space left below it; adding them in
			// the other order would let the navigator cover the button.
			Controls.Add(navigator);
			Controls.Add(refresh);
			// The URIs go in the order query, presentation, conditions, and LoadAndExecute then
			// loads them and runs the query once with the conditions' initial values.
			navigator.SetSettings(null, services, ClientsQuery, ClientsPresentation, ClientsConditions);
			navigator.LoadAndExecute();
		}

		/// <summary>
		/// Seven rows over the four cities of Cities(): an eq condition on Москва matches rows 1, 3
		/// and 6, and one on Казань matches rows 2 and 5.
		/// </summary>
		private static DataTable Clients()
		{
			var table = new DataTable("Clients");
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("City", typeof(string));
			table.Rows.Add(1, "ООО \"Альфа\"", "Москва");
			table.Rows.Add(2, "АО \"Бета\"", "Казань");
			table.Rows.Add(3, "ИП Гаммов", "Москва");
			table.Rows.Add(4, "ООО \"Дельта\"", "Томск");
			table.Rows.Add(5, "ЗАО \"Эпсилон\"", "Казань");
			table.Rows.Add(6, "ООО \"Зета\"", "Москва");
			table.Rows.Add(7, "АО \"Эта\"", "Новосибирск");
			return table;
		}

		/// <summary>
		/// Names are spelled exactly as in the City column of Clients(), because the presentation
		/// reference matches City against Name.
		/// </summary>
		private static DataTable Cities()
		{
			var table = new DataTable("Cities");
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Region", typeof(string));
			table.Rows.Add("Москва", "Москва");
			table.Rows.Add("Казань", "Республика Татарстан");
			table.Rows.Add("Томск", "Томская область");
			table.Rows.Add("Новосибирск", "Новосибирская область");
			return table;
		}

		/// <summary> Шаблон запроса к таблице; колонки - имя, тип, заголовок </summary>
		private static QueryTemplateContainerType Query(string source, string description, params string[][] columns)
		{
			// The query and its container both take the source name; every entry of columns needs
			// at least three strings, or c[2] throws IndexOutOfRangeException.
			var query = new QueryTemplateType { Name = source, Description = description, Source = source };
			query.Column.AddRange(columns.Select(c => new QueryTemplateColumnType { Name = c[0], Type = c[1], Caption = c[2] }));
			var container = new QueryTemplateContainerType { Name = source, Description = description };
			container.QueryTemplate.Add(query);
			return container;
		}

		private static QueryConditionTemplateOperationType Operation(string id, string caption, int min, int max, string pattern = null)
		{
			// The image key is built from the id with hyphens turned into underscores, e.g.
			// "contain-up" gives "imgOperator_contain_up".
			return new QueryConditionTemplateOperationType { Id = id, Caption = caption, Image = "imgOperator_" + id.Replace('-', '_'), MinOccurs = min, MaxOccurs = max, Pattern = pattern };
		}

		private static QueryConditionTemplateContainerType Conditions()
		{
			var name = new QueryConditionTemplatePattern { Name = "Name", Column = "Name", Description = "Наименование" };
			// "(нет)" has MinOccurs and MaxOccurs of 0, so it is the operator that leaves the Name
			// condition without a value.
			name.Operator.Add(Operation("none", "(нет)", 0, 0));
			name.Operator.Add(Operation("contain-up", "Содержит", 1, 1));
			name.Operator.Add(Operation("start-up", "Начинается с", 1, 1));
			name.Operator.Add(Operation("eq", "Равно", 1, 1));

			// Без оператора "(нет)" город задается обязательно; по умолчанию - Москва.
			var city = new QueryConditionTemplatePattern { Name = "City", Column = "City", Description = "Город", WhereOperator = "eq", SortOrder = "asc" };
			city.Operator.Add(Operation("eq", "Равно", 1, 1));
			// Only "in" has a MaxOccurs of -1; every other operator in these conditions sets max
			// equal to min.
			city.Operator.Add(Operation("in", "В списке", 1, -1));
			city.Value.Add("Москва");

			var id = new QueryConditionTemplatePattern { Name = "Id", Column = "Id", Description = "Код" };
			id.Operator.Add(Operation("none", "(нет)", 0, 0));
			// The pattern takes an optional minus and digits, so "-12" and "7" fit while "1.5"
			// does not; "between" takes two such values.
			id.Operator.Add(Operation("eq", "Равно", 1, 1, "-?[0-9]+"));
			id.Operator.Add(Operation("between", "Между", 2, 2, "-?[0-9]+"));
			id.Operator.Add(Operation("gt", "Больше", 1, 1, "-?[0-9]+"));

			var template = new QueryConditionTemplateType { Name = "Clients", Description = "Условия отбора клиентов" };
			template.Pattern.AddRange(new[] { name, city, id });
			var container = new QueryConditionTemplateContainerType { Name = "Clients", Description = "Условия отбора клиентов" };
			container.QueryConditionTemplate.Add(template);
			return container;
		}

		/// <summary> Представление: заголовки колонок, город - ссылка на справочник городов </summary>
		private static PresentationTemplateContainerType Presentation()
		{
			var template = new PresentationTemplateType { Name = "Clients", Description = "Клиенты" };
			template.Header.Add(new HeaderType { Name = "Id", Caption = "Код" });
			template.Header.Add(new HeaderType { Name = "Name", Caption = "Наименование клиента" });
			template.Header.Add(new HeaderType { Name = "City", Caption = "Город", ReferenceName = "Cities" });
			// ReferenceAddress is the text the Cities query was registered under; each client's
			// City is matched to Name in Cities, and the City header finds this entry through
			// ReferenceName "Cities".
			template.Reference.Add(new ReferenceType { Name = "Cities", ReferenceAddress = CitiesQuery.OriginalString, DataColumn = "City", ReferenceColumn = "Name" });
			var container = new PresentationTemplateContainerType { Name = "Clients", Description = "Клиенты" };
			container.PresentationTemplate.Add(template);
			return container;
		}

		/// <summary> Менеджеры ресурсов хоста по именам (навигатор добавляет свой) </summary>
		private sealed class ResourceManagers : IUcResourceManagersService
		{
			/// <summary>
			/// Each name maps to one manager; Add throws on a duplicate name and Get throws
			/// KeyNotFoundException for an unknown one, while Contains, TryGet and Remove only
			/// report.
			/// </summary>
			private readonly Dictionary<string, ResourceManager> managers = new Dictionary<string, ResourceManager>();

			public void Add(string key, ResourceManager manager) { managers.Add(key, manager); }
			public bool Contains(string key) { return managers.ContainsKey(key); }
			public bool Contains(ResourceManager manager) { return managers.ContainsValue(manager); }
			public ResourceManager Get(string key) { return managers[key]; }
			public bool TryGet(string key, out ResourceManager manager) { return managers.TryGetValue(key, out manager); }
			public bool Remove(string key) { return managers.Remove(key); }
			public bool TryGetObject(string managerName, string objectName, out object value) { return TryGetObject(new[] { managerName }, objectName, out value); }
			public bool TryGetString(string managerName, string stringName, out string value) { return TryGetString(new[] { managerName }, stringName, out value); }

			public bool TryGetObject(string[] managerNames, string objectName, out object value)
			{
				// Names are tried in array order, and unregistered ones are skipped; the first
				// non-null result wins, and with no hit the value stays null and false is
				// returned.
				value = managerNames.Where(managers.ContainsKey).Select(n => managers[n].GetObject(objectName)).FirstOrDefault(v => v != null);
				return value != null;
			}

			public bool TryGetString(string[] managerNames, string stringName, out string value)
			{
				value = managerNames.Where(managers.ContainsKey).Select(n => managers[n].GetString(stringName)).FirstOrDefault(v => v != null);
				return value != null;
			}
		}

		/// <summary> Сообщения навигатора - окнами сообщений (разметка текста снимается) </summary>
		private sealed class MessageBoxes : IUcMessageService
		{
			public void Show(MessageInfoContext message)
			{
				// Error and Warning keep their own icons; Info, Exclamation, Question and any
				// other category get the Information icon.
				MessageBoxIcon icon = message.Category == MessageCategory.Error ? MessageBoxIcon.Error
					: message.Category == MessageCategory.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
				// The pressed button is stored in the context, which is how ShowQuestion returns
				// it.
				message.DialogResult = MessageBox.Show(Plain(message.Message), message.Caption, message.Buttons, icon);
			}

			public void ShowInfo(MessageInfoContext message) { message.Category = MessageCategory.Info; Show(message); }
			public void ShowExclamation(MessageInfoContext message) { message.Category = MessageCategory.Exclamation; Show(message); }
			public void ShowError(MessageInfoContext message) { message.Category = MessageCategory.Error; Show(message); }
			public DialogResult ShowQuestion(MessageInfoContext message) { message.Category = MessageCategory.Question; Show(message); return message.DialogResult; }

			private static string Plain(string text)
			{
				// Breaks are replaced before the other tags are dropped, otherwise they would
				// vanish with them: "a<br/>b<b>c</b>" becomes "a", a newline, then "bc", and null
				// becomes an empty string.
				return Regex.Replace(Regex.Replace(text ?? string.Empty, "<br\\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", string.Empty);
			}
		}
	}
}
