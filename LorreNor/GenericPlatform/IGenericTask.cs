using System;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Описание действия
    /// </summary>
    /// <remarks>Действие - это действие, не возвращающее результата</remarks>
    public interface IGenericTask
    {
        /// <summary>
        /// Имя действия по умолчанию
        /// </summary>
        string DefaultKey { get; }

        /// <summary>
        /// Краткое описание действия
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Продолжает выполнение действия дополнительным действием
        /// </summary>
        /// <param name="succesAction"></param>
        void ContinueTask(IGenericTask succesAction);

        /// <summary>
        /// Продолжает выполнение задачи
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueTask(IGenericTask succesAction, IGenericTask failedAction);

        /// <summary>
        /// Продолжает выполнение задачи
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueAction(IActionTask succesAction);

        /// <summary>
        /// Продолжает выполнение задачи дополнительной задачей состояние Executed или состояние Cancelled в случае любого другого состояние предыдущей
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueAction(IActionTask succesAction, IActionTask failedAction);
        /// <summary>
        /// Продолжает выполнение задачи
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed. На вход передается контекст.</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueAction(IActionTaskWithParameter<ITaskContext> succesAction);

        /// <summary>
        /// Продолжает выполнение задачи дополнительной задачей состояние Executed или состояние Cancelled в случае любого другого состояние предыдущей
        /// </summary>
        /// <param name="succesAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием Executed. На вход передается контекст.</param>
        /// <param name="failedAction">Действие, выполняющиеся в случае окончания текущей задачи с состоянием не Executed. На вход передается контекст.</param>
        /// <exception cref="ArgumentNullException">Если succesAction равен null</exception>
        void ContinueAction(IActionTaskWithParameter<ITaskContext> succesAction, IActionTaskWithParameter<ITaskContext> failedAction);

    }

}
