using System;

namespace LorreNor.Catalog.Providers.TypeProvider
{
	/// <summary>
	/// Поставщик дополнительных типов, индексируемых каталогом для роли приложения.
	/// </summary>
	public interface ILogicalCatalogIndexedTypesProvider
	{
		Type[] GetTypes(string roleName);
	}
}
