using System.Threading;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Экземпляр выполняемой задачи.
    /// </summary>
    public interface ITaskInstance
    {
        /// <summary>
        /// Жива ли фабрика, создавшая задачу.
        /// </summary>
        bool IsAlive { get; }

        /// <summary>
        /// Задача выполняется в пуле потоков.
        /// </summary>
        bool Pooled { get; }

        /// <summary>
        /// Состояние задачи после выполнения обработчика.
        /// </summary>
        GenericTaskStatus AfterExecuteStatus { get; }

        /// <summary>
        /// Текущее состояние задачи.
        /// </summary>
        GenericTaskStatus GetStatus();

        /// <summary>
        /// Режим выполнения задачи.
        /// </summary>
        GenericTaskExecutionMode ExecutionMode { get; }

        /// <summary>
        /// Описание задачи.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Контекст задачи.
        /// </summary>
        ITaskContext Context { get; }

        /// <summary>
        /// Ключ задачи.
        /// </summary>
        string TaskKey { get; }

        /// <summary>
        /// Токен отмены задачи.
        /// </summary>
        CancellationToken CancellationToken { get; }

        /// <summary>
        /// Время в очереди, мс.
        /// </summary>
        long EnqueueTime { get; }

        /// <summary>
        /// Время ожидания запуска, мс.
        /// </summary>
        long WaitStartTime { get; }

        /// <summary>
        /// Время выполнения, мс.
        /// </summary>
        long ExecutingTime { get; }

        /// <summary>
        /// Полное время задачи, мс.
        /// </summary>
        long FullTime { get; }

        /// <summary>
        /// Отмена задачи.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Ожидание завершения задачи.
        /// </summary>
        bool Wait(int waitTime, CancellationToken waitCancellationToken, out GenericTaskStatus currentStatus);

        /// <summary>
        /// Ожидание завершения задачи.
        /// </summary>
        bool Wait(int waitTime, out GenericTaskStatus curStatus);

        /// <summary>
        /// Ожидание завершения задачи.
        /// </summary>
        bool Wait(int waitTime, CancellationToken waitCancellationToken);

        /// <summary>
        /// Ожидание завершения задачи.
        /// </summary>
        bool Wait(int waitTime);
    }

    /// <summary>
    /// Экземпляр выполняемой задачи с типизированным контекстом.
    /// </summary>
    public interface ITaskInstance<out TContractContext> : ITaskInstance
    {
        /// <summary>
        /// Контекст задачи.
        /// </summary>
        new TContractContext Context { get; }
    }

    /// <summary>
    /// Внутренний интерфейс экземпляра задачи для фабрик и сценариев.
    /// </summary>
    internal interface ITaskInstanceInternal : ITaskInstance
    {
        /// <summary>
        /// Обработчик задачи выполняется.
        /// </summary>
        bool IsActiveExecuting { get; }

        /// <summary>
        /// Задача выполнена.
        /// </summary>
        bool IsExecuted { get; }

        /// <summary>
        /// Глобальный номер задачи.
        /// </summary>
        long GlobalKey { get; }

        /// <summary>
        /// Сценарий, которому принадлежит задача.
        /// </summary>
        GenericTaskScenario Scenario { get; }

        /// <summary>
        /// Выполнение задачи.
        /// </summary>
        void Run();
    }
}
