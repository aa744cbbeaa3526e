namespace LorreNor.GenericHost
{
    /// <summary>Сервис передачи запросов Host-процессу.</summary>
    public interface IHostingService : IPublishedService
    {
        /// <summary>Отправить запрос Host-процессу.</summary>
        /// <param name="request">Запрос.</param>
        void SendRequest(HostingRequest request);

        /// <summary>Попытаться получить актуальный запрос.</summary>
        /// <param name="request">Актуальный запрос.</param>
        bool TryToGetActualRequest(out HostingRequest request);
    }
}
