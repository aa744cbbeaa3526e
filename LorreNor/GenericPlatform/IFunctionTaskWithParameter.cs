using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Интерфейс функции задачи
    /// </summary>
    /// <typeparam name="TResult">Тип результата</typeparam>
    /// <typeparam name="TParameter">Тип параметра</typeparam>
    public interface IFunctionTaskWithParameter<TResult, TParameter> : IActionTaskWithParameter<TParameter>
    {
        /// <summary>
        /// Продолжает выполнение задачи дополнительной задачей состояние Executed
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueWith(IActionTaskWithParameter<TResult> succesAction);

        /// <summary>
        /// Продолжает выполнение задачи дополнительной задачей состояние Executed или любое другое
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueWith(IActionTaskWithParameter<TResult> succesAction, IActionTaskWithParameter<ITaskContext> failedAction);

        /// <summary>
        /// Продолжает выполнение задачи дополнительной задачей состояние Executed или состояние EXECUTED в случае любого другого состояние предыдущей
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueWith(IActionTaskWithParameter<TResult> succesAction, IActionTaskWithParameter<ITaskContext<TParameter>> failedAction);

        /// <summary>
        /// Продолжает выполнение задачи дополнительной задачей состояние Executed или состояние Cancelled в случае любого другого состояние предыдущей
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueWith(IActionTaskWithParameter<TResult> succesAction, IActionTaskWithParameter<ITaskContext<TResult, TParameter>> failedAction);

        /// <summary>
        /// Продолжает выполнение задачи дополнительной задачей состояние Executed или состояние Cancelled в случае любого другого состояние предыдущей
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueWith(IActionTaskWithParameter<ITaskContext<TResult, TParameter>> succesAction, IActionTaskWithParameter<ITaskContext<TResult, TParameter>> failedAction);
    }
}
