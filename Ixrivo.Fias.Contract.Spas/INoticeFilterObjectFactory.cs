namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Фабрика для фильтра для поиска заявлений об установлении местоположение объекта адресации ЕГРН
    /// </summary>
    public interface INoticeFilterObjectFactory
    {
        /// <summary>
        /// Создать фильтр
        /// </summary>
        /// <returns></returns>
        INoticeFilterObject Create();
    }
}
