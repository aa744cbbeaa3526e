using System;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Устаревший тип данных. Описывает параметры, используемые при создании экземпляров расширения логического каталога.
	/// </summary>
	[Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.")]
	public sealed class CatalogCreationOptions
	{
		/// <summary>
		/// Провайдер всех необходимых сервисов для создания экземпляра.
		/// </summary>
		public IServiceProvider ServiceProvider { get; set; }

		/// <summary>
		/// Дополнительные параметры, используемые при создании экземпляра.
		/// </summary>
		public object[] State { get; set; }
	}
}
