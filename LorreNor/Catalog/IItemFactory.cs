using System;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Фабрика элементов каталога.
    /// </summary>
    public interface IItemFactory
    {
        /// <summary>
        /// Возвращает адрес фабрики в каталоге.
        /// </summary>
        CatalogAddress GetAddress();

        /// <summary>
        /// Тип элемента.
        /// </summary>
        string ItemType { get; }

        /// <summary>
        /// Пытается создать объект указанного типа.
        /// </summary>
        /// <param name="typeToBuild">Тип создаваемого объекта.</param>
        /// <param name="environment">Провайдер сервисов.</param>
        /// <param name="parameters">Параметры создания.</param>
        /// <param name="instance">Созданный объект.</param>
        /// <param name="exception">Возникшее при создании исключение.</param>
        bool TryCreate(Type typeToBuild, IServiceProvider environment, CreationParameters parameters, out object instance, out Exception exception);
    }
}
