#nullable enable

namespace LorreNor.GenericHost
{
    /// <summary>Этот интерфейс описывает внутренний сервис администрирования процесса хоста приложения. Не предназначен для использования.</summary>
    internal interface IHostEngineService
    {
        /// <summary>Этот метод возвращает имя хоста (он же алиас).</summary> 
        string HostName { get; }

        /// <summary>Этот метод возвращает каталог зарегистрированных сервисов.</summary> 
        IPublishedServices HostPublishedServices { get; }

        /// <summary>Этот метод возвращает режим, в котором запускается BG при старте хоста.</summary>
        string StartMode { get; }
    }
}
