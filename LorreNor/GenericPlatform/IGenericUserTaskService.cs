using System;
using System.Collections.Generic;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Runs user tasks: authorize first, then build parameters and execute.
    /// </summary>
    public interface IGenericUserTaskService
    {
        /// <summary>Авторизовать запуск задачи.</summary>
        /// <param name="userTask">Задача.</param>
        bool Authorize(PublishedGenericUserTaskNode userTask);

        /// <summary>Создать объект для параметров.</summary>
        /// <returns>Объект для параметров.</returns>
        GenericFactoryParameters CreateParameters();

        /// <summary>Выполнить задачу.</summary>
        /// <param name="userTask">Задача.</param>
        /// <param name="parameters">Параметры для выполнения задачи.</param>
        void Execute(PublishedGenericUserTaskNode userTask, GenericFactoryParameters parameters);

        /// <summary>Выбрать задачи по политике.</summary>
        IEnumerable<PublishedGenericUserTaskNode> SelectTasksByPolicy<TPolicy>() where TPolicy : GenericUserTaskPolicy, IPublishedGenericUserTaskPolicy;

        /// <summary>Выбрать задачи по политике с фильтрацией политик.</summary>
        /// <param name="policyFilter">Возвращает задачи, для которых политика возвращает <see langword="true"/>-значение.</param>
        IEnumerable<PublishedGenericUserTaskNode> SelectTasksByPolicy<TPolicy>(Func<TPolicy, bool> policyFilter) where TPolicy : GenericUserTaskPolicy, IPublishedGenericUserTaskPolicy;
    }
}
