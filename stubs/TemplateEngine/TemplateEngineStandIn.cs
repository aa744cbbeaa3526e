// Stands in for the distributed template engine (the template server that IDistributedTemplateEngineService reaches
// through the navigator's order composer; no such server is reachable). It opens the templates it is given, as objects
// or as XML files (QueryTemplateContainer, QueryConditionTemplateContainer, PresentationTemplateContainer), and
// executes the navigator's composite orders: open a template, give the default presentation of a query (a column per
// query column), and execute a query over the in-memory tables it is given, with the user's conditions (or the
// defaults of the condition templates) applied: where operators, sort orders, group functions and the row limit.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;
using LorreNor.Navigator;
using LorreNor.Shared;
using LorreNor.Templates;
using LorreNor.Templates.Query;
using LorreNor.Templates.Types;
using LorreNor.Validation;

namespace Stubs.TemplateEngine
{
	/// <summary> Движок шаблонов в памяти: шаблоны по адресам (или из XML-файлов) и таблицы данных по именам </summary>
	public sealed class TemplateEngineStandIn : IDistributedTemplateEngineService
	{
		private readonly object sync = new object();
		private readonly Dictionary<string, ITemplateContainerType> templates = new Dictionary<string, ITemplateContainerType>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, DataTable> tables = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);

		public bool IsDisposed { get; private set; }

		/// <summary> Шаблон по адресу (адрес, которого нет здесь, читается как путь к XML-файлу шаблона) </summary>
		public void AddTemplate(Uri address, ITemplateContainerType container)
		{
			lock (sync)
				templates[address.OriginalString] = Prepare(container, address);
		}

		/// <summary> Таблица, которую читают шаблоны запросов с Source, равным ее имени </summary>
		public void AddTable(DataTable table)
		{
			lock (sync)
				tables[table.TableName] = table;
		}

		public bool TryExecuteOrder(IServiceProvider serviceProvider, Uri packComposerAddress, IValidationResult validationResult, TemplateEngineCompositeOrder order, string contextName, string[] sites)
		{
			using (IValidationScope scope = validationResult.Create(null, "Заказ " + order.OrderName, order))
			{
				foreach (TemplateEngineOrderItem item in order.Orders)
				{
					try
					{
						Execute(item);
						item.Success = true;
					}
					catch (Exception e)
					{
						item.Success = false;
						if (item.Required)
							scope.AddErrorMessage(e, e.Message);
						else
							scope.AddWarningMessage(e.Message);
					}
				}
				return order.Orders.All(i => i.Success || !i.Required);
			}
		}

		/// <summary> Выполняет заказ в фоне; EndExecuteOrder отдает заказ или бросает ошибку невыполненного заказа </summary>
		public IAsyncResult BeginExecuteOrder(AsyncCallback callback, IServiceProvider serviceProvider, Uri packComposerAddress, IValidationResult validationResult, TemplateEngineCompositeOrder order, string contextName, string[] sites)
		{
			var task = Task.Factory.StartNew(state =>
				{
					if (!TryExecuteOrder(serviceProvider, packComposerAddress, validationResult, order, contextName, sites))
						throw new TemplateEngineException(packComposerAddress, validationResult.GetResultMessage());
					return order;
				}, new AsyncState(this, serviceProvider, validationResult));
			if (callback != null)
				task.ContinueWith(t => callback(t));
			return task;
		}

		public bool EndExecuteOrder(IAsyncResult asyncResult, out TemplateEngineCompositeOrder order)
		{
			try
			{
				order = ((Task<TemplateEngineCompositeOrder>)asyncResult).Result;
				return true;
			}
			catch (AggregateException e)
			{
				throw e.InnerException;
			}
		}

		public ITemplateType OpenTemplate(IServiceProvider serviceProvider, Uri address, string contextName, string[] sites)
		{
			return Open(address);
		}

		public void Dispose()
		{
			IsDisposed = true;
		}

		private void Execute(TemplateEngineOrderItem item)
		{
			var open = item as OpenTemplateOrderItem;
			var defaultPresentation = item as NavigatorGetDefaultPresentationTemplateOrderItem;
			var query = item as ExecuteQueryTemplateOrderItem;
			if (open != null)
				open.TemplateContainer = Open(open.TemplateAddress);
			else if (defaultPresentation != null)
				defaultPresentation.TemplateContainer = DefaultPresentation(defaultPresentation.QueryTemplateAddress);
			else if (query != null)
				ExecuteQuery(query);
			else
				throw new NotSupportedException("Заказ " + item.GetType().Name + " не поддерживается.");
		}

		private ITemplateContainerType Open(Uri address)
		{
			ITemplateContainerType container;
			lock (sync)
				if (templates.TryGetValue(address.OriginalString, out container))
					return container;
			string path = address.IsAbsoluteUri && address.IsFile ? address.LocalPath : address.OriginalString;
			if (!File.Exists(path))
				throw new TemplateEngineException(address, "Шаблон [" + address.OriginalString + "] не найден.");
			Type type;
			switch (XDocument.Load(path).Root.Name.LocalName)
			{
				case "QueryTemplateContainer": type = typeof(QueryTemplateContainerType); break;
				case "QueryConditionTemplateContainer": type = typeof(QueryConditionTemplateContainerType); break;
				case "PresentationTemplateContainer": type = typeof(PresentationTemplateContainerType); break;
				default: throw new TemplateEngineException(address, "Файл [" + path + "] не является шаблоном.");
			}
			using (var stream = File.OpenRead(path))
				container = (ITemplateContainerType)new XmlSerializer(type).Deserialize(stream);
			container = Prepare(container, address);
			lock (sync)
				templates[address.OriginalString] = container;
			return container;
		}

		/// <summary> Адрес контейнера и его шаблонов; текущим (и по умолчанию) становится первый шаблон </summary>
		private static ITemplateContainerType Prepare(ITemplateContainerType container, Uri address)
		{
			var query = container as QueryTemplateContainerType;
			var conditions = container as QueryConditionTemplateContainerType;
			var presentation = container as PresentationTemplateContainerType;
			string path = address.IsAbsoluteUri && address.IsFile ? address.LocalPath : address.OriginalString;
			if (query != null)
			{
				query.Address = address.OriginalString;
				query.Path = path;
				foreach (var t in query.QueryTemplate) { t.Owner = query; t.Address = query.Address; t.Path = path; }
				query.CurrentTemplate = query.DefaultTemplate = query.QueryTemplate.FirstOrDefault();
			}
			else if (conditions != null)
			{
				conditions.Address = address.OriginalString;
				conditions.Path = path;
				foreach (var t in conditions.QueryConditionTemplate) { t.Owner = conditions; t.Address = conditions.Address; t.Path = path; }
				conditions.CurrentTemplate = conditions.DefaultTemplate = conditions.QueryConditionTemplate.FirstOrDefault();
			}
			else if (presentation != null)
			{
				presentation.Address = address.OriginalString;
				presentation.Path = path;
				foreach (var t in presentation.PresentationTemplate) { t.Owner = presentation; t.Address = presentation.Address; t.Path = path; }
				presentation.CurrentTemplate = presentation.DefaultTemplate = presentation.PresentationTemplate.FirstOrDefault();
			}
			else
				throw new TemplateEngineException(address, "Неизвестный вид шаблона: " + container.GetType().Name);
			return container;
		}

		private QueryTemplateType OpenQuery(Uri address)
		{
			var container = Open(address) as QueryTemplateContainerType;
			var template = container == null ? null : container.CurrentTemplate as QueryTemplateType ?? container.QueryTemplate.FirstOrDefault();
			if (template == null)
				throw new TemplateEngineException(address, "Шаблон [" + address.OriginalString + "] не является шаблоном запроса.");
			return template;
		}

		/// <summary> Представление запроса по умолчанию: колонка на каждую колонку запроса, с ее заголовком </summary>
		private PresentationTemplateContainerType DefaultPresentation(Uri queryAddress)
		{
			QueryTemplateType query = OpenQuery(queryAddress);
			var template = new PresentationTemplateType { Name = query.Name, Description = query.Description };
			template.Header.AddRange(query.Column.Select(c => new HeaderType { Name = c.Name, Caption = c.Caption ?? c.Name }));
			var container = new PresentationTemplateContainerType { Name = query.Name, Description = query.Description };
			container.PresentationTemplate.Add(template);
			return (PresentationTemplateContainerType)Prepare(container, new Uri(queryAddress.OriginalString + "#presentation", UriKind.RelativeOrAbsolute));
		}

		private void ExecuteQuery(ExecuteQueryTemplateOrderItem item)
		{
			QueryExecutionContext context = item.ExecutionContext;
			var address = new Uri(context.QueryAddress, UriKind.RelativeOrAbsolute);
			QueryTemplateType query = OpenQuery(address);
			DataTable source;
			lock (sync)
				if (!tables.TryGetValue(query.Source ?? string.Empty, out source))
					throw new TemplateEngineException(address, "Источник данных [" + query.Source + "] не найден.");

			var types = new Dictionary<string, TemplateTypeInfo>();
			var result = new DataTable(query.Name);
			foreach (QueryTemplateColumnType column in query.Column)
			{
				TemplateTypeInfo typeInfo;
				if (!TemplateTypeInfo.TryFromName(column.Type, out typeInfo))
					throw new TemplateEngineException(address, "Колонка [" + column.Name + "]: неизвестный тип [" + column.Type + "].");
				if (!source.Columns.Contains(column.Name))
					throw new TemplateEngineException(address, "Колонки [" + column.Name + "] нет в источнике [" + query.Source + "].");
				types[column.Name] = typeInfo;
				result.Columns.Add(column.Name, typeInfo.Type).Caption = column.Caption ?? column.Name;
			}

			List<QueryConditionTemplatePattern> conditions = GetConditions(context);
			foreach (QueryConditionTemplatePattern condition in conditions.Where(c => !types.ContainsKey(c.Column)))
				throw new TemplateEngineException(address, "Условие [" + condition.Name + "]: колонки [" + condition.Column + "] нет в запросе.");

			IEnumerable<DataRow> rows = source.Rows.Cast<DataRow>().Where(r => conditions.All(c => Matches(c, r[c.Column], types[c.Column])));
			IOrderedEnumerable<DataRow> ordered = null;
			foreach (QueryConditionTemplatePattern sort in conditions.Where(c => c.SortOrder == "asc" || c.SortOrder == "desc"))
			{
				string column = sort.Column;
				Func<DataRow, object> key = r => r[column] == DBNull.Value ? null : r[column];
				bool descending = sort.SortOrder == "desc";
				ordered = ordered == null
					? (descending ? rows.OrderByDescending(key) : rows.OrderBy(key))
					: (descending ? ordered.ThenByDescending(key) : ordered.ThenBy(key));
			}
			List<object[]> values = (ordered ?? rows).Select(r => query.Column.Select(c => r[c.Name]).ToArray()).ToList();
			values = Group(query, conditions, result, values);

			item.Bounded = query.MaxRows > 0 && values.Count > query.MaxRows;
			foreach (object[] row in item.Bounded ? values.Take(query.MaxRows) : values)
				result.Rows.Add(row);
			result.AcceptChanges();
			item.Result = result;
		}

		/// <summary>
		/// Условия пользователя, если они переданы; иначе условия по умолчанию шаблонов условий (первого
		/// плана), со значениями из параметров по имени шаблона условия.
		/// </summary>
		private List<QueryConditionTemplatePattern> GetConditions(QueryExecutionContext context)
		{
			if (context.Conditions != null)
				return context.Conditions.Pattern;
			var conditions = new List<QueryConditionTemplatePattern>();
			foreach (string conditionAddress in context.ConditionAddresses)
			{
				var address = new Uri(conditionAddress, UriKind.RelativeOrAbsolute);
				var container = Open(address) as QueryConditionTemplateContainerType;
				var template = container == null ? null : container.CurrentTemplate as QueryConditionTemplateType ?? container.QueryConditionTemplate.FirstOrDefault();
				if (template == null)
					throw new TemplateEngineException(address, "Шаблон [" + conditionAddress + "] не является шаблоном условий.");
				foreach (QueryConditionTemplatePattern pattern in template.GetPlanPatterns(template.Plan.FirstOrDefault()))
				{
					var condition = new QueryConditionTemplatePattern
						{
							Name = pattern.Name, Column = pattern.Column, WhereOperator = pattern.WhereOperator,
							GroupFunction = pattern.GroupFunction, SortOrder = pattern.SortOrder, Value = pattern.Value.ToList()
						};
					IDataContextItem parameter = context.Parameters?.FirstOrDefault(p => p.Name == pattern.Name);
					if (parameter != null && parameter.ItemValue != null)
						condition.Value = new List<string> { Convert.ToString(parameter.ItemValue) };
					conditions.Add(condition);
				}
			}
			return conditions;
		}

		private static bool Matches(QueryConditionTemplatePattern condition, object value, TemplateTypeInfo typeInfo)
		{
			string op = condition.WhereOperator;
			if (string.IsNullOrEmpty(op) || op == OperationInfo.NoneOperation.Id)
				return true;
			bool isNull = value == null || value == DBNull.Value;
			switch (op)
			{
				case "isnull": case "null": return isNull;
				case "not-null": case "notnull": return !isNull;
				case "empty": return isNull || value.ToString().Length == 0;
				case "not-empty": return !isNull && value.ToString().Length > 0;
			}
			var arguments = new List<object>();
			foreach (string text in condition.Value)
			{
				object argument = null;
				if (!typeInfo.TryConvertStringToValue(text, ref argument))
					throw new FormatException("Значение [" + text + "] условия [" + condition.Name + "] не подходит для типа [" + typeInfo.Name + "].");
				arguments.Add(argument);
			}
			// Условие без значений, которое проверка условий пропустила, не ограничивает выборку.
			if (arguments.Count == 0)
				return true;
			if (isNull)
				return op == "not-eq" || op == "not-in";
			bool upper = op.EndsWith("-up");
			string name = upper ? op.Substring(0, op.Length - 3) : op;
			Func<object, int> compare = a => Compare(value, a, upper);
			string valueText = value.ToString();
			StringComparison comparison = upper ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
			switch (name)
			{
				case "eq": return compare(arguments[0]) == 0;
				case "not-eq": return compare(arguments[0]) != 0;
				case "gt": return compare(arguments[0]) > 0;
				case "ge": return compare(arguments[0]) >= 0;
				case "lt": return compare(arguments[0]) < 0;
				case "le": return compare(arguments[0]) <= 0;
				case "between": case "ge-le": return compare(arguments[0]) >= 0 && compare(arguments[arguments.Count - 1]) <= 0;
				case "not-between": return !(compare(arguments[0]) >= 0 && compare(arguments[arguments.Count - 1]) <= 0);
				case "gt-lt": return compare(arguments[0]) > 0 && compare(arguments[arguments.Count - 1]) < 0;
				case "in": return arguments.Any(a => compare(a) == 0);
				case "not-in": return arguments.All(a => compare(a) != 0);
				case "start": return arguments.Any(a => valueText.StartsWith(a.ToString(), comparison));
				case "end": return arguments.Any(a => valueText.EndsWith(a.ToString(), comparison));
				case "contain": return arguments.Any(a => valueText.IndexOf(a.ToString(), comparison) >= 0);
				default: throw new NotSupportedException("Оператор [" + op + "] не поддерживается.");
			}
		}

		private static int Compare(object value, object argument, bool ignoreCase)
		{
			if (value is string || argument is string)
				return string.Compare(value.ToString(), argument.ToString(), ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
			return ((IComparable)value).CompareTo(Convert.ChangeType(argument, value.GetType()));
		}

		/// <summary>
		/// Групповые функции: строки группируются по колонкам без функции, колонки с функцией
		/// (count, count-distinct, sum, avg, min, max) считаются по группе.
		/// </summary>
		private static List<object[]> Group(QueryTemplateType query, List<QueryConditionTemplatePattern> conditions, DataTable result, List<object[]> rows)
		{
			Dictionary<int, string> functions = conditions.Where(c => !string.IsNullOrEmpty(c.GroupFunction))
			                                              .ToDictionary(c => query.Column.FindIndex(q => q.Name == c.Column), c => c.GroupFunction);
			if (functions.Count == 0)
				return rows;
			foreach (var function in functions)
			{
				if (function.Value == "count" || function.Value == "count-distinct")
					result.Columns[function.Key].DataType = typeof(int);
				else if (function.Value == "sum" || function.Value == "avg")
					result.Columns[function.Key].DataType = typeof(decimal);
			}
			var keys = Enumerable.Range(0, query.Column.Count).Where(i => !functions.ContainsKey(i)).ToList();
			return rows.GroupBy(r => string.Join("\u0001", keys.Select(i => Convert.ToString(r[i]))))
			           .Select(g =>
				           {
					           object[] first = g.First();
					           var row = new object[first.Length];
					           foreach (int i in keys)
						           row[i] = first[i];
					           foreach (var function in functions)
					           {
						           List<object> items = g.Select(r => r[function.Key]).Where(v => v != DBNull.Value).ToList();
						           switch (function.Value)
						           {
							           case "count": row[function.Key] = items.Count; break;
							           case "count-distinct": row[function.Key] = items.Distinct().Count(); break;
							           case "sum": row[function.Key] = items.Sum(Convert.ToDecimal); break;
							           case "avg": row[function.Key] = items.Count == 0 ? (object)DBNull.Value : items.Average(Convert.ToDecimal); break;
							           case "min": row[function.Key] = items.Count == 0 ? DBNull.Value : items.Min(); break;
							           case "max": row[function.Key] = items.Count == 0 ? DBNull.Value : items.Max(); break;
							           default: throw new NotSupportedException("Функция [" + function.Value + "] не поддерживается.");
						           }
					           }
					           return row;
				           })
			           .ToList();
		}

		private sealed class AsyncState : IDistributedExecuteOrderAsyncState
		{
			public AsyncState(IDistributedTemplateEngineService engine, IServiceProvider serviceProvider, IValidationResult validationResult)
			{
				DistributedTemplateEngine = engine;
				ServiceProvider = serviceProvider;
				ValidationResult = validationResult;
			}

			public IDistributedTemplateEngineService DistributedTemplateEngine { get; }

			public IServiceProvider ServiceProvider { get; }

			public IValidationResult ValidationResult { get; }
		}
	}
}
