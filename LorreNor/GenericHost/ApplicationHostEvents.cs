#nullable enable 

namespace LorreNor.GenericHost
{
    /// <summary>Этот класс описывает отправители событий жизненного цикла Surrogate-хоста приложения.</summary>
    public static class ApplicationHostEvents
    {      
        /// <summary>Событие построения хоста приложения.</summary>
        public const string BuildUp             = "ApplicationHost.BuildUp";

        /// <summary>Событие сноса хоста приложения.</summary>
        public const string TearDown            = "ApplicationHost.TearDown";

        /// <summary>Событие инициализации хоста приложения.</summary>
        public const string Initialize          = "ApplicationHost.Initialize";

        /// <summary>Событие снятия инициализации хоста приложения.</summary>
        public const string Deinitialize        = "ApplicationHost.Deinitialize";

        /// <summary>Событие активации хоста приложения.</summary>
        public const string Activate            = "ApplicationHost.Activate";

        /// <summary>Событие дезактивации хоста приложения.</summary>
        public const string Deactivate          = "ApplicationHost.Deactivate";

        /// <summary>Событие загрузки подключаемого модуля хоста приложения.</summary>
        public const string ModuleTypeLoaded    = "ApplicationHost.ModuleTypeLoaded";

        /// <summary>Событие показа хоста приложения.</summary>
        public const string Show                = "ApplicationHost.Show";
    }
}
