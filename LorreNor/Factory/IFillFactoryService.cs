using System.Collections.Generic;
using System.Reflection;

#nullable enable 

namespace LorreNor.Factory
{
    /// <summary>
    /// Сервис формирования фабрики
    /// </summary>
    internal interface IFillFactoryService
    {
        /// <summary>Экспериментальный метод. Не использовать.</summary>
        [System.Obsolete("Данный метод ничего не делает, можно удалять его вызов при рефакторинге.")]
        bool TryRegisterAssembly(Assembly assembly);

        /// <summary>
        /// Перечисление каталогов производителей по типу сборки
        /// </summary>
        /// <param name="load">Сборка</param>
        /// <returns>Перечисляемое значение каталогов производителей</returns>
        IEnumerable<TypeCatalogBase> LookupTypeCatalogs(Assembly load);
    }
}
