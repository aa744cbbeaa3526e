namespace LorreNor.Catalog
{
    /// <summary>
    /// Сервис получения расположения динамического каталога.
    /// </summary>
    public interface IDynamicCatalogLocationService : LorreNor.GenericHost.IPublishedService
    {
        /// <summary>
        /// Имя корневой папки хранилища.
        /// </summary>
        string RootStorageFolderName { get; }

        /// <summary>
        /// Имя папки хранилища.
        /// </summary>
        string StorageFolderName { get; }

        /// <summary>
        /// Возвращает расположение динамического каталога.
        /// </summary>
        string GetDynamicCatalogLocation();
    }
}
