using System;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Предназначен для маркировки классов, которые представляют собой доступные для регистрации экземпляры общесистемных сервисов.
	/// Классы, декорированные данным атрибутом, в обязательном порядке должны располагаться в модуле расширения, и не на главной сборке проекта,
	/// а на связанной.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class GenericServiceAttribute : LorreNor.Catalog.LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Возвращает или устанавливает имена интерфейсов, которые доступны через текущий сервис. Несколько
		/// имен разделяются символом pipe <c>"|"</c>.
		/// </summary>
		public string Names { get; set; }

		/// <summary>
		/// Возвращает или устанавливает сайты, для которых доступен текущий сервис, в виде перечисления типа
		/// <see cref ="LorreNor.Catalog.CatalogSitePolicy" />. По умолчанию сервис доступен для всех сайтов.
		/// </summary>
		public string Sites { get; set; }
	}
}
