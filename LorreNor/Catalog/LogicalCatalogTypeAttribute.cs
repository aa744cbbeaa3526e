using System;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Базовый класс атрибутов, которыми типы объявляются объектами логического каталога
	/// (маркеры юнитов, валидаторы, фабрики экземпляров и т.п.). Индексатор каталога находит типы по наследникам этого класса.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public abstract class LogicalCatalogTypeAttribute : Attribute
	{
		/// <summary>
		/// Тип, помеченный атрибутом, сам становится элементом каталога.
		/// </summary>
		protected LogicalCatalogTypeAttribute()
			: this(true)
		{
		}

		/// <param name="isCatalogItem">
		/// <see langword="true"/> - помеченный тип сам является элементом каталога;
		/// <see langword="false"/> - атрибут лишь описывает тип (определение маркера, фабрика, служебный тип).
		/// </param>
		protected LogicalCatalogTypeAttribute(bool isCatalogItem)
		{
			this.IsCatalogItem = isCatalogItem;
		}

		/// <summary>
		/// Признак, что помеченный тип сам является элементом каталога.
		/// </summary>
		public bool IsCatalogItem { get; }
	}
}
