namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Сценарий выполнения задач (корневая задача и её продолжения).
    /// </summary>
    public interface ITaskScenario
    {
        /// <summary>
        /// Ключ сценария.
        /// </summary>
        string Key { get; }

        /// <summary>
        /// Номер корневой задачи.
        /// </summary>
        long RootTaskIndex { get; }

        /// <summary>
        /// Сценарий в глобальном списке.
        /// </summary>
        bool InGlobalList { get; }

        /// <summary>
        /// Описание корневой задачи.
        /// </summary>
        string RootDescription { get; }

        /// <summary>
        /// Корневая задача отменена.
        /// </summary>
        bool IsRootCancelled { get; }

        /// <summary>
        /// Корневая задача завершилась ошибкой.
        /// </summary>
        bool IsRootFailed { get; }

        /// <summary>
        /// Снимок состояния задач сценария.
        /// </summary>
        ITaskScenarioSnapshot Snapshot { get; }

        /// <summary>
        /// Время последнего изменения.
        /// </summary>
        long LastUpdateTime { get; }
    }

    /// <summary>
    /// Снимок состояния задач сценария.
    /// </summary>
    public interface ITaskScenarioSnapshot
    {
        /// <summary>
        /// Суммарное время в очереди, мс.
        /// </summary>
        long EnqueueTime { get; }

        /// <summary>
        /// Суммарное время ожидания запуска, мс.
        /// </summary>
        long WaitStartTime { get; }

        /// <summary>
        /// Суммарное время выполнения, мс.
        /// </summary>
        long ExecutingTime { get; }

        /// <summary>
        /// Суммарное полное время, мс.
        /// </summary>
        long FullTime { get; }

        /// <summary>
        /// Есть задачи, завершившиеся ошибкой.
        /// </summary>
        bool HasFailed { get; }

        /// <summary>
        /// Есть выполняющиеся задачи.
        /// </summary>
        bool HasExecuting { get; }

        /// <summary>
        /// Все задачи выполнены.
        /// </summary>
        bool AllExecuted { get; }

        /// <summary>
        /// Количество задач в снимке.
        /// </summary>
        int InternalTaskCount { get; }
    }
}
