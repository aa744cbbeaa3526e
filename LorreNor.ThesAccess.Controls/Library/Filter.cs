using System;
using System.Collections;

namespace LorreNor.ThesAccess
{
	/// <summary> Условие отбора </summary>
	public enum ConditionType
	{
		Equal,
		NotEqual,
		Less,
		LessOrEqual,
		Greater,
		GreaterOrEqual,
		Like,
		In,
		IsNull,
		IsNotNull
	}

	/// <summary> Направление сортировки </summary>
	public enum SortOrderDirection
	{
		Ascending,
		Descending
	}

	/// <summary> Условие отбора по полю </summary>
	public interface IFilter
	{
		string PropertyName { get; }

		ConditionType Condition { get; }

		/// <summary> Значение условия (для In - перечисление значений) </summary>
		object FilterValue { get; }

		/// <summary> Тип значения условия </summary>
		Type ValueType { get; }
	}

	/// <summary> Условие отбора по полю со значением типа T </summary>
	[Serializable]
	public class Filter<T> : IFilter
	{
		public Filter() { }

		public Filter(string propertyName, ConditionType condition, T value)
		{
			if (string.IsNullOrEmpty(propertyName))
				throw new ArgumentNullException("propertyName");
			PropertyName = propertyName;
			Condition = condition;
			Value = value;
		}

		public string PropertyName { get; set; }

		public ConditionType Condition { get; set; }

		public T Value { get; set; }

		object IFilter.FilterValue
		{
			get { return Value; }
		}

		Type IFilter.ValueType
		{
			get { return typeof(T); }
		}
	}

	/// <summary> Сортировка по полю </summary>
	public interface ISortOrder
	{
		string PropertyName { get; }

		SortOrderDirection Direction { get; }
	}

	/// <summary> Сортировка по полю </summary>
	[Serializable]
	public class SortOrder : ISortOrder
	{
		public SortOrder() { }

		public SortOrder(string propertyName, SortOrderDirection direction)
		{
			if (string.IsNullOrEmpty(propertyName))
				throw new ArgumentNullException("propertyName");
			PropertyName = propertyName;
			Direction = direction;
		}

		public string PropertyName { get; set; }

		public SortOrderDirection Direction { get; set; }
	}

	/// <summary> Описание поля классификатора из конфигурации </summary>
	public class ClassifierPropertyDesc
	{
		public ClassifierPropertyDesc(string propertyName, string propertyType, string columnCaption)
		{
			if (string.IsNullOrEmpty(propertyName))
				throw new ArgumentNullException("propertyName");
			PropertyName = propertyName;
			PropertyType = propertyType;
			ColumnCaption = columnCaption;
		}

		public string PropertyName { get; private set; }

		/// <summary> Описание типа (int, string, datetime ...) </summary>
		public string PropertyType { get; private set; }

		public string ColumnCaption { get; private set; }
	}

	/// <summary> Общие преобразования библиотеки доступа к справочникам </summary>
	public static class Utils
	{
		/// <summary>
		/// Тип по его описанию: краткие имена (int, short, long, byte, string, datetime, double, float, bool)
		/// или полное имя CLR-типа.
		/// </summary>
		public static Type ConvertTypeDescriptionToTypeObject(string typeDescription)
		{
			if (string.IsNullOrEmpty(typeDescription))
				throw new ArgumentNullException("typeDescription");

			switch (typeDescription.Trim().ToLowerInvariant())
			{
				case "int":
				case "int32":
				case "integer":
					return typeof(int);
				case "short":
				case "int16":
					return typeof(short);
				case "long":
				case "int64":
					return typeof(long);
				case "byte":
					return typeof(byte);
				case "string":
				case "varchar":
					return typeof(string);
				case "datetime":
				case "date":
					return typeof(DateTime);
				case "double":
					return typeof(double);
				case "float":
				case "single":
					return typeof(float);
				case "bool":
				case "boolean":
					return typeof(bool);
			}

			Type type = Type.GetType(typeDescription.Trim(), false, true);
			if (type == null)
				throw new InvalidOperationException(string.Format("Неизвестное описание типа \"{0}\".", typeDescription));
			return type;
		}

		/// <summary>
		/// Условие отбора в виде <see cref="Filter{T}"/> с тем же полем, условием и значением (для передачи в запросе).
		/// </summary>
		public static IFilter ConvertToSerializableFilter(IFilter filter)
		{
			if (filter == null)
				throw new ArgumentNullException("filter");

			Type valueType = filter.ValueType;
			object value = filter.FilterValue;
			// Перечисление значений условия In передается массивом.
			if (filter.Condition == ConditionType.In && value is IEnumerable && !(value is Array) && !(value is string))
			{
				var list = new ArrayList();
				foreach (object item in (IEnumerable)value)
					list.Add(item);
				value = list.ToArray();
			}

			return (IFilter)Activator.CreateInstance(typeof(Filter<>).MakeGenericType(valueType), filter.PropertyName, filter.Condition, value);
		}
	}
}
