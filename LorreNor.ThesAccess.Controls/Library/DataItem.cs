using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.ThesAccess
{
	/// <summary> Поле записи справочника </summary>
	public interface IProperty
	{
		/// <summary> Имя поля </summary>
		string Name { get; }

		/// <summary> Тип значения поля </summary>
		Type PropertyType { get; }

		/// <summary> Значение поля </summary>
		object Value { get; }
	}

	/// <summary> Поле записи справочника с типизированным значением </summary>
	public interface IProperty<T> : IProperty
	{
		/// <summary> Значение поля </summary>
		new T Value { get; set; }
	}

	/// <summary> Запись справочника: набор именованных полей </summary>
	public interface IDataItem : ICloneable
	{
		/// <summary> Поля записи по именам </summary>
		IDictionary<string, IProperty> PropertyLists { get; }

		/// <summary> Значение поля, приведенное к типу T </summary>
		T GetValue<T>(string propertyName);
	}

	/// <summary> Инициализирует типизированную обертку записи справочника </summary>
	public interface IAccessorInitializer
	{
		void Init(IDataItem item);
	}

	/// <summary> Поле записи справочника </summary>
	[Serializable]
	public class Property<T> : IProperty<T>
	{
		public Property(string name, T value)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		public Type PropertyType
		{
			get { return typeof(T); }
		}

		public T Value { get; set; }

		object IProperty.Value
		{
			get { return Value; }
		}
	}

	/// <summary> Запись справочника </summary>
	[Serializable]
	public class DataItem : IDataItem
	{
		private readonly Dictionary<string, IProperty> _properties = new Dictionary<string, IProperty>(StringComparer.OrdinalIgnoreCase);

		public IDictionary<string, IProperty> PropertyLists
		{
			get { return _properties; }
		}

		/// <summary> Добавляет поле с типом значения T </summary>
		public void Add<T>(string name, T value)
		{
			_properties.Add(name, new Property<T>(name, value));
		}

		/// <summary> Добавляет поле с типом значения type </summary>
		public void Add(string name, Type type, object value)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			var property = (IProperty)Activator.CreateInstance(typeof(Property<>).MakeGenericType(type), name, value);
			_properties.Add(name, property);
		}

		/// <summary>
		/// Значение поля. Пустое значение (null, DBNull) дает default(T); для T = Nullable&lt;U&gt;
		/// значение приводится к U.
		/// </summary>
		public T GetValue<T>(string propertyName)
		{
			IProperty prop;
			if (!_properties.TryGetValue(propertyName, out prop))
				throw new KeyNotFoundException(
					"Имя поля '" + propertyName + "' не найдено в записи. Имена полей: " + string.Join(",", _properties.Keys));

			object value = prop.Value;
			if (value == null || value is DBNull)
				return default(T);
			if (value is T)
				return (T)value;

			Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			return (T)Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
		}

		public object Clone()
		{
			var copy = new DataItem();
			foreach (IProperty prop in _properties.Values)
				copy.Add(prop.Name, prop.PropertyType, prop.Value);
			return copy;
		}

		public override string ToString()
		{
			return string.Join("; ", _properties.Values.Select(p => p.Name + "=" + p.Value));
		}
	}
}
