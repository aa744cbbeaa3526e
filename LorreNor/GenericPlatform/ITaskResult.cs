using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Результат выполнения задачи.
    /// </summary>
    public interface ITaskResult
    {
        /// <summary>
        /// Исключение, зафиксированное при выполнении.
        /// </summary>
        Exception Exception { get; }

        /// <summary>
        /// Задача отменена.
        /// </summary>
        bool IsCancelled { get; }

        /// <summary>
        /// Задача завершилась ошибкой.
        /// </summary>
        bool IsFailed { get; }

        /// <summary>
        /// Нетипизированный результат.
        /// </summary>
        object UntypedResultValue { get; }

        /// <summary>
        /// Есть ли результат.
        /// </summary>
        bool HasResult { get; }

        /// <summary>
        /// Экземпляр задачи.
        /// </summary>
        ITaskInstance TaskInstance { get; }

        /// <summary>
        /// Получение результата.
        /// </summary>
        bool TryGetResult(out object value);
    }

    /// <summary>
    /// Типизированный результат выполнения задачи.
    /// </summary>
    public interface ITaskResult<TResult> : ITaskResult
    {
        /// <summary>
        /// Установить результат.
        /// </summary>
        void SetResult(TResult value);

        /// <summary>
        /// Результат.
        /// </summary>
        TResult ResultValue { get; }

        /// <summary>
        /// Получение результата.
        /// </summary>
        bool TryGetResult(out TResult value);
    }

    /// <summary>
    /// Контекст задачи, у которой параметр и результат одного типа.
    /// </summary>
    public interface ITaskContext<TItem> : ITaskContext<TItem, TItem>
    {
    }
}
