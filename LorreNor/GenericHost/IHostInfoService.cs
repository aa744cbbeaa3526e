namespace LorreNor.GenericHost
{
    /// <summary>Сервис получения информации о текущем Host-процессе.</summary>
    public interface IHostInfoService
    {
        /// <summary>Получить информацию о владельце текущего Host-процесса.</summary>
        HostInfo GetInfo();

        /// <summary>Инициировать переключение режима работы декларации</summary>
        /// <param name="performCapacity">Название режима работы</param>
        void InitiatePerformCapacity(string performCapacity);
    }
}
