using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    ///   Аргументы описывающие событие вызова.
    /// </summary>
    public class GenericCommandEventArgs : EventArgs
    {
        /// <summary>
        ///   Инициализирует новый экземпляр класса GenericCommandEventArgs.
        /// </summary>
        public GenericCommandEventArgs()
        {
        }
    }

    /// <summary>
    ///   Аргументы описывающие событие вызова команды.
    /// </summary>
    public class GenericCommandExecuteEventArgs : GenericCommandEventArgs
    {
        /// <summary>
        ///   Инициализирует новый экземпляр класса GenericCommandExecuteEventArgs.
        /// </summary>
        /// <param name="commandInstance"></param>
        public GenericCommandExecuteEventArgs(GenericCommandInstance commandInstance)
        {
            // Stored as given. Null is not rejected.
            CommandInstance = commandInstance;
        }

        /// <summary>
        ///   Возвращает экземпляр команды, для котрой производится вызов.
        /// </summary>
        public GenericCommandInstance CommandInstance { get; }
    }

    /// <summary>
    ///   Аргументы описывающие событие запроса к возможности вызова команды.
    /// </summary>
    public class GenericCommandCanExecuteEventArgs : GenericCommandEventArgs
    {
        /// <summary>
        ///   Инициализирует новый экземпляр класса GenericCommandCanExecuteEventArgs.
        /// </summary>
        /// <param name="enabledCommands"></param>
        /// <param name="changedCommands"></param>
        public GenericCommandCanExecuteEventArgs(
            IList<GenericCommandInstance> enabledCommands, ReadOnlyCollection<GenericCommandInstance> changedCommands)
        {
            // Both lists are stored by reference with no copy. Later changes to enabledCommands
            // show through.
            EnabledCommands = enabledCommands;
            ChangedCommands = changedCommands;
        }

        /// <summary>
        ///   Возвращает все доступные к вызову команды.
        /// </summary>
        public IList<GenericCommandInstance> EnabledCommands { get; }

        /// <summary>
        ///   Возвращает экземпляры команды, изменившие доступность к вызову.
        /// </summary>
        public IList<GenericCommandInstance> ChangedCommands { get; }
    }

    /// <summary>
    ///   Аргументы описывающие событие изменения определений команд.
    /// </summary>
    public class GenericCommandChangedEventArgs : GenericCommandEventArgs
    {
        /// <summary>
        ///   Инициализирует новый экземпляр класса GenericCommandChangedEventArgs.
        /// </summary>
        /// <param name="commandInstances"></param>
        /// <param name="events"></param>
        public GenericCommandChangedEventArgs(
            IList<GenericCommandInstance> commandInstances, List<GenericCommandDefenitionChangeEvent> events)
        {
            // Wraps the given lists without copying, so callers should not change them afterwards.
            // A null list throws ArgumentNullException.
            CommandInstances = new ReadOnlyCollection<GenericCommandInstance>(commandInstances);
            CommandEvents = new ReadOnlyCollection<GenericCommandDefenitionChangeEvent>(events);
        }

        /// <summary>
        ///   Возвращает список, описывающих изменения.
        /// </summary>
        public ReadOnlyCollection<GenericCommandDefenitionChangeEvent> CommandEvents { get; }

        /// <summary>
        /// Возвращает все доступные к вызову команды.
        /// </summary>
        public IList<GenericCommandInstance> CommandInstances { get; }
    }
}
