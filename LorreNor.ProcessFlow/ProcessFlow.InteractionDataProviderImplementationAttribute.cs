using System;
using LorreNor.Catalog;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Атрибут для обозначения класса, реализующего работу с типом поставщика данных.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class InteractionDataProviderImplementationAttribute : LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public InteractionDataProviderImplementationAttribute()
			: base(false)
		{
		}

		/// <summary>
		/// Gets or sets имя реализации поставщика данных.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets описание реализации поставщика данных.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets имя поставщика реализации.
		/// </summary>
		public string VendorName { get; set; }

		/// <summary>
		/// Gets or sets версия реализации поставщика данных.
		/// </summary>
		public string Version { get; set; }
	}
}
