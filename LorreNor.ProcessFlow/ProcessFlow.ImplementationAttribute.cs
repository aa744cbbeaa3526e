using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Атрибут для обозначения класса, реализующего работу с моделью.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class ImplementationAttribute : Catalog.LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Конструктор.
		/// </summary>
		public ImplementationAttribute()
			: base(false)
		{
		}

		/// <summary>
		/// Gets or sets идентификатор реализации модели.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets версия реализации модели.
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// Gets or sets описание реализации модели.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets VendorName.
		/// </summary>
		public string VendorName { get; set; }
	}
}
