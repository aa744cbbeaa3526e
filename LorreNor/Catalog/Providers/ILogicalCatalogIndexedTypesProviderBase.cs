using System;
using System.Diagnostics.Contracts;

namespace LorreNor.Catalog.Providers
{
    /// <summary>
    /// Интерфейс поставщика идентификационных типов.
    /// </summary>
    internal interface ILogicalCatalogIndexedTypesProviderBase
    {
        /// <summary>
        /// Получает список типов служебной группы.
        /// </summary>
        /// <param name="roleName">Роль целового каталога.</param>
        /// <returns>Список идентификационных типов.</returns>
        Type[] GetTypes(String roleName);
    }
}
