using System;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Фабрика заполнения содержимого специального объекта
    /// "представитель команды" для связки команд для UiElementAdapterBase
    /// </summary>
    internal class WorkItemCommandCallerConstructor : ICommandCallerConstructor, IDisposable
    {
        // Элемент, который будет использоваться для формирования связок команд.
        private WorkItem workItem;

        /// <summary>
        /// Специальный конструктор для классов, являющихся наследниками
        /// для [WorkItemObject].
        /// Вызов объекта как команды вызывает команду из контекста
        /// указанного элемента.
        /// </summary>
        public WorkItemCommandCallerConstructor(WorkItem workItem)
        {
            // Rejecting null here keeps workItem non-null until Dispose.
            if (workItem == null)
                throw new ArgumentNullException("workItem");

            this.workItem = workItem;
        }

        #region ICommandCallerConstructor Members

        /// <summary>
        /// Попытка создать связку для команды по ее имени [commandName].
        /// Создает обычную связку.
        /// </summary>
        public bool TryCreateCaller(string commandName, out CommandNodeCaller caller)
        {
            // Plain callers use the Directed handler lookup.
            return this.TryCreateCaller(commandName, CommandHandlerLookupFlag.Directed, out caller);
        }

        /// <summary>
        /// Попытка создать специальный объект для работы с командой по ее имени [commandName],
        /// который можно использовать для асинхронного обращения к [UserCommand].
        /// </summary>
        public bool TryCreateCaller(string commandName, CommandHandlerLookupFlag handlerFilter, out CommandNodeCaller caller)
        {
            // Empty names are rejected too, with the same ArgumentNullException.
            if (string.IsNullOrEmpty(commandName))
                throw new ArgumentNullException("commandName");

            // The constructor never stores null, so null here means Dispose has run. Unlike the
            // window factory, this throws rather than returning false.
            if (workItem == null)
                throw new InvalidOperationException(
                    "Объект [WorkItemCommandCallerConstructor] уже освобожден и не может использоваться как фабрика.");

            // запросить сервис команд
            var commandService = workItem.Services.Get<IUcCommandService>(true);
            // найти команду по указанному имени
            CommandNode commandNode = commandService.GetCommandNode(workItem, commandName);
            // создать объект для асинхронного вызова команды
            caller = new CommandNodeCaller(commandNode, workItem, handlerFilter);
            // Whenever this method returns, the result is true, and every failure surfaces as an
            // exception.
            return true;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Сбросить ссылки
        /// </summary>
        public void Dispose()
        {
            // From now on every TryCreateCaller call throws InvalidOperationException.
            workItem = null;
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
