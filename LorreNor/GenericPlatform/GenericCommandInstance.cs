/*
 * Represents a concrete command: a definition plus a set of parameter values, with its own list of
 * applicable handlers and an executor built over that list. Execute goes through the executor only
 * while the command has an owner. The executor then runs the command through the broker only when
 * it is enabled, alive and has at least one registered handler. Handlers are added and removed
 * from outside through the applicable-handler methods, and disposal detaches the command from its
 * definition.
 */
using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Комадна
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Command-{Name}({Key}): CanExecute={canExecute}")]
    public sealed class GenericCommandInstance :
        GenericCommandElement,
        IEquatable<GenericCommandInstance>
    {
        private readonly object syncObject;
        private readonly GenericCommandElements<GenericCommandHandler> commandHandlers;
        private readonly GenericCommandExecutor commandExecutor;
        private volatile bool canExecute;

        internal GenericCommandInstance(
            GenericCommandOwner owner, GenericCommandDefinition commandDefinition, string name, GenericCommandValue[] values)
            : base(commandDefinition, name, owner)
        {
            // The values are stored under this command's own key.
            CommandValues = new GenericCommandValues(Key, values);

            CommandInfo = new GenericCommandInfo(commandDefinition, Key);

            // Created without events, so adding or removing handlers here neither calls their
            // owners nor disposes them; this list only references handlers.
            commandHandlers = new GenericCommandElements<GenericCommandHandler>(false);
            // The executor shares this same list, so handlers registered later are visible to it.
            commandExecutor = new GenericCommandExecutor(this, commandHandlers);
            syncObject = new object();
        }

        public static bool operator ==(GenericCommandInstance left, GenericCommandInstance right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(GenericCommandInstance left, GenericCommandInstance right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Определяет группирующий ключ команды и определения
        /// </summary>
        public GenericCommandInfo CommandInfo { get; }

        /// <summary>
        /// Определяет можно ли вызвать команду
        /// </summary>
        public bool CanExecute
        {
            get { return canExecute; }
            set
            {
                if (canExecute == value) return;
                canExecute = value;

                var owner = Owner;
                if (owner == null) return;
                // Reported to the definition only on a real change and only while the command
                // still has an owner.
                CommandDefinition.InformAboutEvent(this, GenericCommandEventType.CommandInstanceChangeCanExecute);
            }
        }

        /// <summary>
        /// Значения
        /// </summary>
        internal GenericCommandValues CommandValues { get; }

        /// <summary>
        /// Исполнитель команды
        /// </summary>
        internal GenericCommandExecutor CommandExecutor
        {
            get { return commandExecutor; }
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            var gci = obj as GenericCommandInstance;
            return !ReferenceEquals(gci, null) && Equals(gci);
        }

        /// <summary>
        /// Вызывает команду для всех подходящих обработчиков
        /// </summary>
        /// <exception cref="ObjectDisposedException">Владелец команды разрушен</exception>
        /// <exception cref="GenericCommandHandlerInvokeException">Ошибка вызова обработчика команды</exception>
        public void Execute()
        {
            var owner = Owner;
            // A command without an owner is ignored; otherwise the executor decides whether
            // anything runs.
            if (owner == null) return;
            commandExecutor.Execute();
        }

        /// <summary>
        /// Пытается получить значение параметра комадны
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="commandParameter"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="InvalidCastException">Значение не может быть приведено к требуемому типу</exception>
        public bool TryGetValue<TValue>(GenericCommandParameter<TValue> commandParameter, out TValue value)
        {
            return commandParameter.TryGetValue(this, out value);
        }

        /// <summary>
        /// Получает значение параметра комадны
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="commandParameter"></param>
        /// <returns></returns>
        /// <exception cref="InvalidCastException">Значение не может быть приведено к требуемому типу</exception>
        public TValue GetValue<TValue>(GenericCommandParameter<TValue> commandParameter)
        {
            return commandParameter.GetValue(this);
        }

        /// <summary>Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources.</summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Owner != null)
                {
                    // Detaches from the definition under the command's own lock, and only while an
                    // owner is set.
                    lock (syncObject)
                    {
                        CommandDefinition.RemoveInstance(this);
                    }
                }
            }

            base.Dispose(disposing);
        }

        internal bool CheckCanExecute()
        {
            // Runnable only when enabled and still alive.
            if (!canExecute) return false;

            if (!IsAlive) return false;

            return true;
        }

        internal override void OnRegistered()
        {
            base.OnRegistered();
            CommandDefinition.InformAboutEvent(this, GenericCommandEventType.RegisterCommandInstance);
        }

        internal override void OnUnregistered()
        {
            base.OnUnregistered();
            CommandDefinition.InformAboutEvent(this, GenericCommandEventType.UnregisterCommandInstance);
        }

        internal void TryRegisterApplicableHandler(GenericCommandHandler commandHandler)
        {
            // The result is ignored, so a handler already in the list is left as it is.
            commandHandlers.TryRegisterElement(commandHandler);
        }

        internal void TryUnregisterApplicableHandler(GenericCommandHandler commandHandler)
        {
            // Without events, the removed handler is only dropped from this list and is not
            // disposed.
            commandHandlers.TryUnregisterElement(commandHandler.Key, out var releasedCommandHandler);
        }

        public bool Equals(GenericCommandInstance other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Two commands are equal when they share a definition and have equal parameter values,
            // regardless of their keys.
            return Equals(CommandDefinition, other.CommandDefinition) && Equals(CommandValues, other.CommandValues);
        }
    }
}
