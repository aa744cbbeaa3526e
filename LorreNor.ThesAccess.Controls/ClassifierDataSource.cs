/*
 * Exposes thesaurus data items to Windows Forms binding and parses literal value lists. DataSource
 * copies the items of a fetch into a list and, through ITypedList, reports one ClassifierProperty
 * per display column, so a grid reads each cell by calling GetValue on the item with that column's
 * field name. CreateEnumerateValues splits a comma-separated string and converts each element into
 * a typed array chosen by the requested value type. ControlFilter only forwards its constructors
 * to Filter<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Debug = System.Diagnostics.Debug;

namespace LorreNor.ThesAccess.Controls
{
	/// <summary>
	/// Обертка над полем IDataItem, представляющая его как свойство типа T только для чтения.
	/// </summary>
	public class ClassifierProperty<T> : PropertyDescriptor
	{
		/// <summary>
		/// Key passed to IDataItem.GetValue and looked up in PropertyLists; it is also the
		/// descriptor's Name.
		/// </summary>
		private readonly string propertyName;
		private readonly string displayName;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="propertyName">Use for GetValue(propertyName)</param>
		/// <param name="displayName">used for Display name for PropertyDescriptor</param>
		public ClassifierProperty(string propertyName, string displayName)
			: base(propertyName, new Attribute[0])
		{
			if (string.IsNullOrEmpty(propertyName))
				throw new ArgumentNullException("propertyName");

			this.propertyName = propertyName;
			// A null or empty display name falls back to the field name, so the column header is
			// never blank.
			this.displayName = (string.IsNullOrEmpty(displayName)) ? propertyName : displayName;
		}

		public override Type PropertyType
		{
			get { return typeof(T); }
		}

		public override Type ComponentType
		{
			get
			{
				// No component type is reported; the descriptor works on any object that can be
				// cast to IDataItem.
				return null;
			}
		}

		public override bool IsReadOnly
		{
			// Bindings treat the column as not editable, although SetValue below still writes when
			// it is called directly.
			get { return true; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			// A component that is not an IDataItem throws InvalidCastException here.
			IDataItem item = (IDataItem)component;

			return item.GetValue<T>(propertyName);
		}

		public override void SetValue(object component, object value)
		{
			IDataItem item = (IDataItem)component;
			// Unlike GetValue, writing goes through the PropertyLists dictionary, and the cast
			// below throws InvalidCastException if the stored property is not an IProperty<T> or
			// the value is not a T.
			var prop = GetProperty(item, propertyName);
			((IProperty<T>)prop).Value = (T)value;
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
			// do nothing
		}

		public override string DisplayName
		{
			get { return displayName; }
		}

		private static IProperty GetProperty(IDataItem item, string propertyName)
		{
			IProperty prop;
			// When the name is missing, the message lists every key the item has, so a misspelled
			// column name can be spotted.
			if (!item.PropertyLists.TryGetValue(propertyName, out prop))
				throw new KeyNotFoundException(
					"Имя поля '" + propertyName +
					"' не найдено в словаре имен полей. Имена в словаре: " + string.Join(",", item.PropertyLists.Keys));

			return prop;
		}
	}

	/// <summary>
	/// Turns a textual list literal into a strongly typed array, returned as IEnumerable.
	/// </summary>
	internal static class CreateEnumerateValues
	{
		public static IEnumerable EnumerateValues(string propertyValue, Type valueType)
		{
			// Outer spaces are trimmed before the edge characters are removed, then the text is
			// split at every comma. For example, if the inner text is "3, 5", the pieces "3" and "
			// 5" become the Int32 array {3, 5}.
			var valArray = Utils.TrimEdgeChar(propertyValue.Trim(), "(", ")").Split(new Char[] { ',' });
			// Types are checked in sequence. Any type not listed, including a nullable form such
			// as int? or decimal, ends in InvalidOperationException.
			if (typeof(Int32).Equals(valueType))
			{
				return EnumerateValuesInt32(valArray);
			}
			else if (typeof(Int16).Equals(valueType))
			{
				return EnumerateValuesInt16(valArray);
			}
			else if (typeof(Int64).Equals(valueType))
			{
				return EnumerateValuesInt64(valArray);
			}
			else if (typeof(Byte).Equals(valueType))
			{
				return EnumerateValuesByte(valArray);
			}
			else if (typeof(String).Equals(valueType))
			{
				return EnumerateValuesString(valArray);
			}
			else if (typeof(DateTime).Equals(valueType))
			{
				return EnumerateValuesDateTime(valArray);
			}
			else if (typeof(Double).Equals(valueType))
			{
				return EnumerateValuesDouble(valArray);
			}
			else if (typeof(float).Equals(valueType))
			{
				return EnumerateValuesSingle(valArray);
			}
			else if (typeof(bool).Equals(valueType))
			{
				return EnumerateValuesBoolean(valArray);
			}
			else throw new InvalidOperationException(
				string.Format("Обработка типа {0} не поддерживается", valueType.Name));
		}

		public static IEnumerable EnumerateValues(string propertyValue, string propertyValueType)
		{
			// Resolves the textual type description to a Type through Utils, then parses as in the
			// overload above.
			var valueType = LorreNor.ThesAccess.Utils.ConvertTypeDescriptionToTypeObject(propertyValueType);

			return EnumerateValues(propertyValue, valueType);
		}

		private static IEnumerable EnumerateValuesInt32(string[] valArray)
		{
			Debug.Assert(valArray != null);

			// The array length equals the number of pieces. An empty piece, for example from
			// "1,,2", makes Convert throw FormatException, and an out-of-range number throws
			// OverflowException. The Int16, Int64 and Byte variants behave the same way.
			var arr = new Int32[valArray.Length];
			for (int p = 0; p < valArray.Length; p++)
			{
				var value = valArray[p].Trim();
				arr[p] = Convert.ToInt32(value);
			}

			return arr;
		}

		private static IEnumerable EnumerateValuesInt16(string[] valArray)
		{
			Debug.Assert(valArray != null);

			var arr = new Int16[valArray.Length];
			for (int p = 0; p < valArray.Length; p++)
			{
				var value = valArray[p].Trim();
				arr[p] = Convert.ToInt16(value);
			}

			return arr;
		}

		private static IEnumerable EnumerateValuesInt64(string[] valArray)
		{
			Debug.Assert(valArray != null);

			var arr = new Int64[valArray.Length];
			for (int p = 0; p < valArray.Length; p++)
			{
				var value = valArray[p].Trim();
				arr[p] = Convert.ToInt64(value);
			}

			return arr;
		}

		private static IEnumerable EnumerateValuesByte(string[] valArray)
		{
			Debug.Assert(valArray != null);

			var arr = new Byte[valArray.Length];
			for (int p = 0; p < valArray.Length; p++)
			{
				var value = valArray[p].Trim();
				arr[p] = Convert.ToByte(value);
			}

			return arr;
		}

		private static IEnumerable EnumerateValuesString(string[] valArray)
		{
			Debug.Assert(valArray != null);

			var arr = new String[valArray.Length];
			for (int p = 0; p < valArray.Length; p++)
			{
				// Surrounding spaces are removed first, and then the edge quote characters are
				// trimmed.
				var value = Utils.TrimEdgeChar(valArray[p].Trim(), "\"");
				arr[p] = value;
			}

			return arr;
		}

		private static IEnumerable EnumerateValuesDateTime(string[] valArray)
		{
			Debug.Assert(valArray != null);

			var arr = new DateTime[valArray.Length];
			for (int p = 0; p < valArray.Length; p++)
			{
				var value = valArray[p].Trim();
				// Date, double and float text is parsed by Utils helpers rather than Convert, so
				// those helpers define the accepted formats.
				arr[p] = Utils.ConvetStringToDateTime(value);
			}

			return arr;
		}

		private static IEnumerable EnumerateValuesDouble(string[] valArray)
		{
			Debug.Assert(valArray != null);

			var arr = new Double[valArray.Length];
			for (int p = 0; p < valArray.Length; p++)
			{
				var value = valArray[p].Trim();
				arr[p] = Utils.ConvetStringToDouble(value);
			}

			return arr;
		}

		private static IEnumerable EnumerateValuesSingle(string[] valArray)
		{
			Debug.Assert(valArray != null);

			var arr = new Single[valArray.Length];
			for (int p = 0; p < valArray.Length; p++)
			{
				var value = valArray[p].Trim();
				arr[p] = Utils.ConvetStringToFloat(value);
			}

			return arr;
		}

		private static IEnumerable EnumerateValuesBoolean(string[] valArray)
		{
			Debug.Assert(valArray != null);

			var arr = new Boolean[valArray.Length];
			for (int p = 0; p < valArray.Length; p++)
			{
				var value = valArray[p].Trim();
				// Convert.ToBoolean accepts only "True" or "False", ignoring case; any other text
				// throws FormatException.
				arr[p] = Convert.ToBoolean(value);
			}

			return arr;
		}

	}// class CreateEnumerateValues



	/// <summary>
	/// Список элементов, загруженных через IFetch, с описаниями свойств, построенными по дисплейным колонкам.
	/// Предоставляет интерфейс для привязки к DataGridView.
	/// </summary>
	public class DataSource : List<IDataItem>, ITypedList
	{
		// результат GetItemProperties
		private PropertyDescriptorCollection _dataItemProperties;

		/// <summary>
		/// The list itself is filled once from the fetch's items. Later changes to that item
		/// collection are not reflected here.
		/// </summary>
		public DataSource(IFetch<IDataItem> dataItemFetch)
			: base(dataItemFetch.Items)
		{
			_dataItemProperties = new PropertyDescriptorCollection(null);
			// The fetch must also implement IDisplayColumnList, or this cast throws
			// InvalidCastException. Descriptors are added in the order the columns are enumerated.
			var dataItemFetchWithColumns = (IDisplayColumnList)dataItemFetch;
			foreach (var column in dataItemFetchWithColumns.DisplayColumns)
				_dataItemProperties.Add(Utils.CreateClassifierProperty(column));
		}

		/// <summary>
		/// listAccessors is ignored, so every call returns the same collection instance, even for
		/// nested lists.
		/// </summary>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return _dataItemProperties;
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			// Always returns the type name "IDataItem".
			return typeof (IDataItem).Name;
		}
	}


	/// <summary>
	/// Обертка над Filter<T> для использования в элементах управления.
	/// </summary>
	/// <typeparam name="T">Тип условия отбора</typeparam>
	[Serializable]
	public class ControlFilter<T> : Filter<T>
	{
		public ControlFilter() { }

		/// <summary>
		/// Passes the field name, condition and value straight to Filter&lt;T&gt; without any
		/// checks of its own.
		/// </summary>
		public ControlFilter(string propertyName, ConditionType condtion, T value)
			: base(propertyName, condtion, value)
		{}
	}
}
