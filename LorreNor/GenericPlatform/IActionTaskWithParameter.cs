using System;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Интерфейс обобщенного действия
    /// </summary>
    /// <typeparam name="TParameter">Тип параметра</typeparam>
    public interface IActionTaskWithParameter<TParameter> : IGenericTask
    {
        /// <summary>
        /// Продолжает выполнение задачи
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueAction(IActionTaskWithParameter<ITaskContext<TParameter>> succesAction, IActionTaskWithParameter<ITaskContext<TParameter>> failedAction);
    }
}
