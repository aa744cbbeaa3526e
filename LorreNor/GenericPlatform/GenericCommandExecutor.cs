using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Исполнитель команды 
    /// </summary>
    public sealed class GenericCommandExecutor : IComparable<GenericCommandExecutor>
    {
        /// <summary>
        /// The command being executed. The handler registry below belongs to it and is shared, not
        /// copied.
        /// </summary>
        private readonly GenericCommandInstance commandInstance;
        private readonly GenericCommandElements<GenericCommandHandler> commandHandlers;

        internal GenericCommandExecutor(GenericCommandInstance commandInstance, GenericCommandElements<GenericCommandHandler> commandHandlers)
        {
            this.commandInstance = commandInstance;
            this.commandHandlers = commandHandlers;
        }

        /// <summary>
        /// Each read takes a fresh snapshot, so the list can differ between calls.
        /// </summary>
        internal IList<GenericCommandHandler> CommandHandlers
        {
            get
            {
                var enumerable = commandHandlers.GetItems();
                return enumerable.Values;
            }
        }

        internal GenericCommandInstance CommandInstance
        {
            get { return commandInstance; }
        }

        /// <summary>
        /// Проверяет все обработчики комадны на соответствие выполнению
        /// </summary>
        /// <returns></returns>
        public bool CanExecuteInstance()
        {
            return commandInstance.CheckCanExecute();
        }

        /// <summary>
        /// Определяет есть ли активные обработчики
        /// </summary>
        /// <returns></returns>
        public bool HasExecutableHandler()
        {
            var bagItems = commandHandlers.GetItems();
            foreach (var commandHandler in bagItems.Values)
            {
                if (commandHandler.CheckCanExecuteInternal()) return true;
            }

            return false;
        }

        /// <summary>
        /// Проверяет комадны и все обработчики комадны на соответствие выполнению
        /// </summary>
        /// <returns></returns>
        public bool CanExecute()
        {
            if (!commandInstance.CheckCanExecute()) return false;

            var bagItems = commandHandlers.GetItems();
            foreach (var commandHandler in bagItems.Values)
            {
                if (commandHandler.CheckCanExecuteInternal()) return true;
            }

            return false;
        }

        /// <summary>
        /// Выполняет комадну
        /// </summary>
        public void Execute()
        {
            // Needs only a non-zero handler count, not a ready handler. Per-handler readiness is
            // checked later, inside each handler.
            if (commandInstance.CheckCanExecute() && commandHandlers.Count > 0)
            {
                commandInstance.Broker.ExecuteInternal(this);
            }
        }

        /// <summary>Разместите данный экземпляр в порядке сортировки относительно другого объекта того же типа.</summary>
        /// <returns>Целое число со знаком, которое указывает относительное расположение экземпляра и <paramref name="other" /> в порядке сортировки.Возвращаемое значение Условие. Меньше нуля Данный экземпляр предшествует <paramref name="other" />. Нуль Этот экземпляр занимает ту же позицию в порядке сортировки, что и <paramref name="other" />. Больше нуля Данный экземпляр следует за <paramref name="other" />.</returns>
        /// <param name="other">Объект, который требуется сравнить с текущим экземпляром.</param>
        public int CompareTo(GenericCommandExecutor other)
        {
            if (ReferenceEquals(this, other)) return 0;
            if (other == null) return 1;

            return Comparer<GenericCommandInstance>.Default.Compare(commandInstance, other.commandInstance);
        }
    }
}
