using System;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Фабрика заполнения содержимого специального объекта
    /// "представитель команды" для связки команд для UcWindow
    /// </summary>
    internal class WindowCommandCallerConstructor : ICommandCallerConstructor, IDisposable
    {
        // Окно, которое будет использоваться для формирования связок команд.
        private WindowInfo window;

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

            // No window attached, or Dispose has cleared it: report failure through the return
            // value instead of throwing, and leave caller null.
            if (window == null)
            {
                caller = null;
                return false;
            }
            else
            {
                // найти связанный с окном элемент работы
                var workItem = window.WorkItem;
                // A window that is attached but has no work item is an error, not a plain miss, so
                // this throws.
                if (workItem == null)
                    throw new InvalidOperationException(
                        "Ошибка создания связки. " +
                        "Для создании связки требуется информация о рабочем элементе.");

                // запросить сервис команд
                var commandService = workItem.Services.Get<IUcCommandService>(true);
                // найти команду по указанному имени
                CommandNode commandNode = commandService.GetCommandNode(workItem, commandName);
                // создать объект для асинхронного вызова команды
                caller = new CommandNodeCaller(commandNode, workItem, handlerFilter);
                return true;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Сбросить ссылки
        /// </summary>
        public void Dispose()
        {
            // After this, TryCreateCaller returns false until AttachToWindow is called again.
            window = null;
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Instace Methods

        /// <summary>
        /// Содержащее окно для которого создается связка команд.
        /// </summary>
        public void AttachToWindow(IWindowInfo pWindow)
        {
            // The cast needs a WindowInfo, and any other IWindowInfo implementation throws
            // InvalidCastException. Passing null detaches the window.
            window = (WindowInfo)pWindow;
        }

        #endregion
    }
}
