namespace LanneTra.Security.Audit.Integration
{
    /// <summary>
    /// Параметры конфигурации хранилища журналов
    /// </summary>
    public sealed class ConfigurationParameter
    {
        /// <summary>
        /// Private constructor: the static fields below are the only possible parameters. Keys are
        /// compared by reference, so an equal name on another instance never matches.
        /// </summary>
        private ConfigurationParameter(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Наименование параметра
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Список локальных директорий для сохранения журналов
        /// </summary>
        public static ConfigurationParameter StoragePathList = new("StoragePathList");

        /// <summary>
        /// Размер страницы лога
        /// </summary>
        public static ConfigurationParameter PageFileSize = new("PageFileSize");

        /// <summary>
        /// Период слежения для области данных
        /// </summary>
        public static ConfigurationParameter StorageControllerListRefreshInterval = new("StorageControllerListRefreshInterval");

        /// <summary>
        /// Интервал периодической синхронизации области данных
        /// </summary>
        public static ConfigurationParameter StorageSyncInterval = new("StorageSyncInterval");

        /// <summary>
        /// Период сброса ожидания повторного чтения, если произошла ошибка, то будет осуществлена попытка ЧТЕНИЯ, если больше не произошла, то будет удалена информация о ошибоке
        /// </summary>
        public static ConfigurationParameter ReadControllerRetryResetInterval = new("ReadControllerRetryResetInterval");

        /// <summary>
        /// Период сброса ожидания ЧТЕНИЯ
        /// </summary>
        public static ConfigurationParameter ReadControllerResetInterval = new("ReadControllerResetInterval");

        /// <summary>
        /// Период обновления читателя
        /// </summary>
        public static ConfigurationParameter ReadControllerRefreshInterval = new("ReadControllerRefreshInterval");

        /// <summary>
        /// Ограничение максимального размера очереди для записи
        /// </summary>
        public static ConfigurationParameter WriteControllerMaxWriteQueueSize = new("WriteControllerMaxWriteQueueSize");

        /// <summary>
        /// Ограничение максимального размера пакета для записи
        /// </summary>
        public static ConfigurationParameter WriteControllerMaxWriteQueueBatchSize = new("WriteControllerMaxWriteQueueBatchSize");

        /// <summary>
        /// Ограничение максимального размера пакета для синхронизации
        /// </summary>
        public static ConfigurationParameter WriteControllerMaxSyncQueueBatchSize = new("WriteControllerMaxSyncQueueBatchSize");

        /// <summary>
        /// Период обзора наличия журналов в каталоге для реконструкции
        /// </summary>
        public static ConfigurationParameter WriteControllerReconstructionReviewInterval = new("WriteControllerReconstructionReviewInterval");

        /// <summary>
        /// Таймаут для попытки реконструкции
        /// </summary>
        public static ConfigurationParameter WriteControllerReconstructionRetryInterval = new("WriteControllerReconstructionRetryInterval");

        /// <summary>
        /// Ожидания мутации в том числе добавления ссылки на новый журнал в метафайле
        /// </summary>
        public static ConfigurationParameter WriteControllerReconstructionWaitMutationTimeout = new("WriteControllerReconstructionWaitMutationTimeout");

        /// <summary>
        /// Таймаут на обнаружения журнала
        /// </summary>
        public static ConfigurationParameter DiscoveryTimeout = new("DiscoveryTimeout");

        /// <summary>
        /// Максимальное количество обнаруженных журналов в каталоге
        /// </summary>
        public static ConfigurationParameter MaxDiscoveredFoldersInStoragePath = new("MaxDiscoveredFoldersInStoragePath");

        /// <summary>
        /// Интервал обнаружения журналов
        /// </summary>
        public static ConfigurationParameter DiscoveryInterval = new("DiscoveryInterval");
    }
}
