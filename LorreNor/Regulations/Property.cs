using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using LorreNor.ProcessFlow.Helpers;

namespace LorreNor.Regulations
{
	/// <summary>
	/// Описывает пользовательское свойство объекта.
	/// </summary>
	[Serializable]
	public sealed class Property
	{
		/// <summary>
		/// Возвращает имя свойства.
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// Возвращает или устанавливает значение свойства.
		/// </summary>
		public object Value { get; internal set; }
	}

	/// <summary>
	/// Коллекция пользовательских свойств объекта <see cref="Property"/>. Доступ к элементам осуществляется как по ключу, так и по индексу.<br/>
	/// При добавлении свойства выполняется проверка ключей на предмет дублирования свойств с одинаковым именем. При дублировании возникает исключение.
	/// </summary>
	/// <remarks>
	/// <see cref="PropertyCollection"/> может использоваться как для хранения атрибутов объектов регламента, так и произвольных атрибутов, 
	/// специфичных для объекта в контексте конкретного домена.
	/// </remarks>
	[Serializable]
	public sealed class PropertyCollection : KeyedCollection<string, Property>
	{
		protected override string GetKeyForItem(Property item)
		{
			// Names are case-sensitive keys. A null Name cannot be added, because the key would be
			// null.
			return item.Name;
		}

		/// <summary>
		/// Возвращает словарь текущего экземпляра <see cref="PropertyCollection"/>.
		/// </summary>
		[Browsable(false)]
		public IDictionary<string, Property> InternalDictionary
		{
			get
			{
				// KeyedCollection creates its lookup dictionary only after the first add. Until
				// then this returns an empty read-only view.
				return new LorreNor.ProcessFlow.Helpers.ReadOnlyDictionary<string, Property>(this.Dictionary ?? new Dictionary<string, Property>(0));
			}
		}
	}

}
