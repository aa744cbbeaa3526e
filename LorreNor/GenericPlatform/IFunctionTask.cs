using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Интерфейс функции задачи без параметра
    /// </summary>
    /// <typeparam name="TResult">Тип результата</typeparam>
    public interface IFunctionTask<TResult> : IGenericTask
    {
        /// <summary>
        /// Продолжает выполнение задачи
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueAction(IActionTaskWithParameter<TResult> succesAction);

        /// <summary>
        /// Продолжает выполнение задачи
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueAction(IActionTaskWithParameter<TResult> succesAction, IActionTaskWithParameter<ITaskContext<TResult>> failedAction);

        /// <summary>
        /// Продолжает выполнение задачи
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueAction(IActionTaskWithParameter<ITaskContext<TResult>> succesAction, IActionTaskWithParameter<ITaskContext<TResult>> failedAction);
    }
}
