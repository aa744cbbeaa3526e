namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Статус задачи конвертации
    /// </summary>
    public interface IConversionTaskStatus
    {
        /// <summary>
        /// Признак, запущена ли задача
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// Признак, завершена ли задача
        /// </summary>
        bool IsCompleted { get; }

        /// <summary>
        /// Признак, выполняется ли задача
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Признак, была ли задача прервана
        /// </summary>
        bool IsFaulted { get; }

        /// <summary>
        /// Статус выполняющейся задачи
        /// </summary>
        string Status { get; }

        /// <summary>
        /// Общее количество записей для конвертации
        /// </summary>
        long TotalRecords { get; }

        /// <summary>
        /// Количество обработанных записей
        /// </summary>
        long Processed { get; }

        /// <summary>
        /// Количество успешно сконвертированных записей
        /// </summary>
        long Converted { get; }

        /// <summary>
        /// Количество записей, у которых возникла ошибка преобразования
        /// </summary>
        long NonConverted { get; }

        /// <summary>
        /// Количество сконвертированных блоков
        /// </summary>
        long BlockCount { get; }
    }
}
