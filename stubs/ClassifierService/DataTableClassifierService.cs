// Stands in for the cached reference-data (classifier) service that the ThesAccess controls (LorreNor.ThesAccess.Controls) ask
// through LorreNor.ThesAccess.Library.ServiceModel.IClassifierService: classifiers are DataTables registered
// under a configuration profile and a name; a request selects, sorts and returns their rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using LorreNor.ThesAccess;
using LorreNor.ThesAccess.Library;
using LorreNor.ThesAccess.Library.ServiceModel;

namespace Stubs.ClassifierService
{
	/// <summary>
	/// Сервис классификаторов над таблицами в памяти (вместо удаленного сервиса кэшированных справочников):
	/// классификатор - это <see cref="DataTable"/>, зарегистрированная под именем в профиле; запрос отбирает
	/// строки по условиям, сортирует и выдает запрошенные поля (заголовки колонок - Caption таблицы).
	/// </summary>
	public class DataTableClassifierService : IClassifierService
	{
		private readonly Dictionary<string, DataTable> _classifiers = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);

		public void Register(string namedConfig, string classifierName, DataTable data)
		{
			if (string.IsNullOrEmpty(namedConfig))
				throw new ArgumentNullException("namedConfig");
			if (string.IsNullOrEmpty(classifierName))
				throw new ArgumentNullException("classifierName");
			if (data == null)
				throw new ArgumentNullException("data");
			lock (_classifiers)
				_classifiers[namedConfig + "/" + classifierName] = data;
		}

		public IFetch<IDataItem> LookUp(Request request, string namedConfig)
		{
			if (request == null)
				throw new ArgumentNullException("request");
			if (string.IsNullOrEmpty(namedConfig))
				throw new ArgumentNullException("namedConfig");

			DataTable table;
			lock (_classifiers)
			{
				if (!_classifiers.TryGetValue(namedConfig + "/" + request.ClassifierName, out table))
					throw new InvalidOperationException(string.Format("Классификатор \"{0}\" не найден в профиле \"{1}\".", request.ClassifierName, namedConfig));
			}

			List<DataColumn> columns = new List<DataColumn>();
			if (request.FetchFields.Count == 0)
				columns.AddRange(table.Columns.Cast<DataColumn>());
			else
			{
				foreach (string field in request.FetchFields)
				{
					if (!table.Columns.Contains(field))
						throw new InvalidOperationException(string.Format("Поле \"{0}\" отсутствует в классификаторе \"{1}\".", field, request.ClassifierName));
					columns.Add(table.Columns[field]);
				}
			}

			IEnumerable<DataRow> rows;
			lock (table)
				rows = table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();

			foreach (IFilter filter in request.Filters)
			{
				if (!table.Columns.Contains(filter.PropertyName))
					throw new InvalidOperationException(string.Format("Поле условия \"{0}\" отсутствует в классификаторе \"{1}\".", filter.PropertyName, request.ClassifierName));
				IFilter f = filter;
				rows = rows.Where(r => Matches(r[f.PropertyName], f));
			}

			IOrderedEnumerable<DataRow> ordered = null;
			foreach (ISortOrder sort in request.Sorts)
			{
				string name = sort.PropertyName;
				Func<DataRow, object> key = r => r[name] is DBNull ? null : r[name];
				if (ordered == null)
					ordered = sort.Direction == SortOrderDirection.Descending ? rows.OrderByDescending(key, Comparer<object>.Default) : rows.OrderBy(key, Comparer<object>.Default);
				else
					ordered = sort.Direction == SortOrderDirection.Descending ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default);
			}
			if (ordered != null)
				rows = ordered;

			var items = new List<IDataItem>();
			foreach (DataRow row in rows)
			{
				var item = new DataItem();
				foreach (DataColumn column in columns)
					item.Add(column.ColumnName, column.DataType, row[column] is DBNull ? null : row[column]);
				items.Add(item);
			}

			var displayColumns = columns.Select(c => (IDisplayColumn)new DisplayColumn(c.ColumnName, c.DataType, c.Caption));
			return new Fetch(items, displayColumns);
		}

		private static bool Matches(object value, IFilter filter)
		{
			bool isNull = value == null || value is DBNull;
			object operand = filter.FilterValue;
			switch (filter.Condition)
			{
				case ConditionType.IsNull:
					return isNull;
				case ConditionType.IsNotNull:
					return !isNull;
				case ConditionType.In:
					if (isNull)
						return false;
					foreach (object candidate in (IEnumerable)operand ?? new object[0])
						if (Compare(value, candidate) == 0)
							return true;
					return false;
				case ConditionType.Like:
					if (isNull || operand == null)
						return false;
					string pattern = "^" + Regex.Escape(Convert.ToString(operand, CultureInfo.InvariantCulture)).Replace("%", ".*").Replace("_", ".") + "$";
					return Regex.IsMatch(Convert.ToString(value, CultureInfo.InvariantCulture), pattern, RegexOptions.IgnoreCase);
			}

			if (isNull || operand == null)
				return filter.Condition == ConditionType.NotEqual ? isNull != (operand == null) : false;

			int result = Compare(value, operand);
			switch (filter.Condition)
			{
				case ConditionType.Equal: return result == 0;
				case ConditionType.NotEqual: return result != 0;
				case ConditionType.Less: return result < 0;
				case ConditionType.LessOrEqual: return result <= 0;
				case ConditionType.Greater: return result > 0;
				case ConditionType.GreaterOrEqual: return result >= 0;
			}
			throw new NotSupportedException(string.Format("Условие {0} не поддерживается.", filter.Condition));
		}

		private static int Compare(object value, object operand)
		{
			if (operand != null && value.GetType() != operand.GetType() && operand is IConvertible)
				operand = Convert.ChangeType(operand, value.GetType(), CultureInfo.InvariantCulture);
			if (value is string)
				return string.Compare((string)value, (string)operand, StringComparison.OrdinalIgnoreCase);
			return Comparer<object>.Default.Compare(value, operand);
		}
	}
}
