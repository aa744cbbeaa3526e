using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Фабрика задач владельца: запускает задачи и находит выполняющиеся по ключу.
    /// </summary>
    public interface ITaskFactory : IDisposable
    {
        /// <summary>
        /// Запуск действия с ключом по умолчанию.
        /// </summary>
        ITaskInstance Run(IActionTask actionTask);

        /// <summary>
        /// Запуск действия с параметром с ключом по умолчанию.
        /// </summary>
        ITaskInstance<ITaskContext<TParameter>> Run<TParameter>(IActionTaskWithParameter<TParameter> actionTask, TParameter parameterValue);

        /// <summary>
        /// Запуск функции с ключом по умолчанию.
        /// </summary>
        ITaskInstance<ITaskContext<TResult>> Run<TResult>(IFunctionTask<TResult> functionTask);

        /// <summary>
        /// Запуск функции с параметром с ключом по умолчанию.
        /// </summary>
        ITaskInstance<ITaskContext<TResult, TParameter>> Run<TResult, TParameter>(IFunctionTaskWithParameter<TResult, TParameter> actionFunctionTask, TParameter parameterValue);

        /// <summary>
        /// Запуск действия с ключом.
        /// </summary>
        ITaskInstance Run(string taskKey, IActionTask actionTask);

        /// <summary>
        /// Запуск действия с параметром с ключом.
        /// </summary>
        ITaskInstance<ITaskContext<TParameter>> Run<TParameter>(string taskKey, IActionTaskWithParameter<TParameter> actionTask, TParameter parameterValue);

        /// <summary>
        /// Запуск функции с ключом.
        /// </summary>
        ITaskInstance<ITaskContext<TResult>> Run<TResult>(string taskKey, IFunctionTask<TResult> functionTask);

        /// <summary>
        /// Запуск функции с параметром с ключом.
        /// </summary>
        ITaskInstance<ITaskContext<TResult, TParameter>> Run<TResult, TParameter>(string taskKey, IFunctionTaskWithParameter<TResult, TParameter> actionFunctionTask, TParameter parameterValue);

        /// <summary>
        /// Поиск выполняющегося действия.
        /// </summary>
        bool TryGet(IActionTask actionTask, out ITaskInstance instance);

        /// <summary>
        /// Поиск выполняющегося действия с параметром.
        /// </summary>
        bool TryGet<TParameter>(IActionTaskWithParameter<TParameter> actionTask, out ITaskInstance<ITaskContext<TParameter>> instance);

        /// <summary>
        /// Поиск выполняющейся функции.
        /// </summary>
        bool TryGet<TResult>(IFunctionTask<TResult> actionTask, out ITaskInstance<ITaskContext<TResult>> instance);

        /// <summary>
        /// Поиск выполняющейся функции с параметром.
        /// </summary>
        bool TryGet<TResult, TParameter>(IFunctionTaskWithParameter<TResult, TParameter> actionTask, out ITaskInstance<ITaskContext<TResult, TParameter>> instance);

        /// <summary>
        /// Поиск задачи по ключу.
        /// </summary>
        bool TryGet(string taskKey, out ITaskInstance instance);

        /// <summary>
        /// Поиск задачи по ключу.
        /// </summary>
        bool TryGet<TItem>(string taskKey, out ITaskInstance<ITaskContext<TItem>> instance);

        /// <summary>
        /// Поиск задачи по ключу.
        /// </summary>
        bool TryGet<TResult, TParameter>(string taskKey, out ITaskInstance<ITaskContext<TResult, TParameter>> instance);
    }
}
