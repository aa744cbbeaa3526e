using System.Threading;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Контекст задачи
    /// </summary>
    /// <typeparam name="TResult">Тип результата</typeparam>
    /// <typeparam name="TParameter">Тип параметра</typeparam>
    public interface ITaskContext<TResult, out TParameter> : ITaskResult<TResult>, ITaskContext
    {
        /// <summary>
        /// Параметр задачи
        /// </summary>
        TParameter ParameterValue { get; }
        
    }

    /// <summary>
    /// Контекст задачи
    /// </summary>
    public interface ITaskContext : ITaskResult
    {
        /// <summary>
        /// Параметр задачи нетипизирован
        /// </summary>
        object UntypedParameterValue { get; }

        /// <summary>
        /// Токен отмены выполняемой задачи
        /// </summary>
        CancellationToken CancellationToken { get; }
    }
}
