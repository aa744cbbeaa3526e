namespace GalveBex.BlobInfrastructure
{
    /// <summary>
    /// Default has value zero, so a mode field left unset behaves as Default.
    /// </summary>
    public enum CachedBlobBuildMode
    {
        /// <summary>
        /// Поведение, определяемое настройками сервиса CachedBlobService.
        /// </summary>
        Default,
        /// <summary>
        /// Контекст предпочитает хранение содержимого блоба в памяти. Размер блоба не может быть более 2 ГБ!
        /// В случае ограничений настроек CachedBlobService блоб будет создан в файле.
        /// </summary>
        PreferMemory,
        /// <summary>
        /// Контекст требует создание результирующего блоба с использованием файла.
        /// </summary>
        ForceFile
    }
}
