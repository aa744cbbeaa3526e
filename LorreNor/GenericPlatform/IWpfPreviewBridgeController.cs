namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Контейнер предварительного просмотра: владелец моста, которому UI-юнит сообщает о
    /// загрузке данных просмотра.
    /// </summary>
    public interface IWpfPreviewBridgeController : IGenericContentControl
    {
        /// <summary>
        /// Данные просмотра загружены: индикатор загрузки останавливается.
        /// </summary>
        void OnPreviewDataLoaded();
    }
}
