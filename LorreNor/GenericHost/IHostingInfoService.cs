namespace LorreNor.GenericHost
{
    /// <summary>Сервис получения информации о текущем Host-процессе.</summary>
    [System.Obsolete("Данный тип более не поддерживается. Он будет удалён, так как является системным.", true)]
    public interface IHostingInfoService : IPublishedService
    {
        /// <summary>Получить информацию о владельце текущего Host-процесса.</summary>
        HostingInfo GetInfo();
    }
}
