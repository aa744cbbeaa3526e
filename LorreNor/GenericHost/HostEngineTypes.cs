#nullable enable 

namespace LorreNor.GenericHost
{
    /// <summary>Данный класс описывает стадии жизненного цикла сервиса.</summary>
    public enum HostEngineServiceStage
    {
        /// <summary>Сервис был создан только что и все его обработчики еще не вызывались.</summary>
        NotActivated        = 0, 

        /// <summary>Сервис активирован и все обработчики были проинициализированы.</summary>
        Activated           = 1, 

        /// <summary>Сервис получен и получен подчиненный хост приложения.</summary>
        ApplicationHostReady = 2,

        /// <summary>Сервис снесен и произошла выгрузка подчиненного хоста приложения.</summary>
        ApplicationHostUnloaded = 3,

        /// <summary>Сервис дезактивируется.</summary>
        DeActivated         = 4
    }    
         
    /// <summary>Этот делегат описывает обработчик изменение состояния сервиса.</summary> 
    /// <param name="service">Сервис.</param> 
    internal delegate bool HostEngineStatusChangeHandler(IHostEngineService service);
}
