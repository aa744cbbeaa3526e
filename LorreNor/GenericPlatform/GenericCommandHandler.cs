/*
 * Represents a command handler bound to a method on its owner's object, with a flag that says
 * whether it is ready to run. Changes of that flag, registration and unregistration are reported
 * to the command definition as events, and disposal removes the handler from the definition. To
 * run, it resolves the owner's object, builds a delegate through the invoker and passes that
 * delegate to the broker together with the command instance.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Обработчик команд
    /// </summary>
    [DebuggerDisplay("Handler-{Name}({Key}): CanExecute={canExecute}")]
    public class GenericCommandHandler :
        GenericCommandActor
    {
        private readonly object syncObject;
        private readonly GenericCommandHandlerInvoker invoker;
        /// <summary>
        /// Volatile, so readiness set on one thread is seen by callers checking it on other
        /// threads.
        /// </summary>
        private volatile bool canExecute;

        internal GenericCommandHandler(
            GenericCommandDefinition commandDefinition, GenericCommandOwner owner, string name,
            GenericCommandAsyncMode asyncMode, GenericCommandSelector commandSelector, GenericCommandHandlerInvoker invoker)
            : base(commandDefinition, owner, name, asyncMode, commandSelector)
        {
            this.invoker = invoker;
            syncObject = new object();
        }

        /// <summary>
        /// Определяет готовность обработчика к вызову
        /// </summary>
        public bool CanExecute
        {
            get { return canExecute; }
            set
            {
                // Notifies only on a real change and only while the handler still has an owner;
                // setting the same value again raises nothing.
                if (canExecute == value) return;
                canExecute = value;

                var owner = Owner;
                if (owner == null) return;
                CommandDefinition.InformAboutEvent(this, GenericCommandEventType.CommandHandlerChangeCanExecute);
            }
        }

        /// <summary>
        /// Делает попытку вызвать 
        /// </summary>
        /// <param name="commandInstance"></param>
        public void ExecuteInternal(GenericCommandInstance commandInstance)
        {
            if (!canExecute) return;

            var owner = Owner;
            if (owner == null) return;
            // Does nothing when the flag is off, the owner is gone, the owner's object cannot be
            // obtained, or the method does not fit the handler delegate.
            if (!owner.TryGetObject(out var locker)) return;

            if (!invoker.TryGetHandler<GenericCommandHandlerDelegate>(locker, out var @delegate)) return;

            var eventArgs = new GenericCommandExecuteEventArgs(commandInstance);
            CommandDefinition.Broker.CallCommandHandlerDelegateInternal(@delegate, this, eventArgs);
        }

        internal bool CheckCanExecuteInternal()
        {
            // Ready means the flag is on, an invoker exists and the handler is still alive.
            return canExecute && invoker != null && IsAlive;
        }

        /// <summary>Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources.</summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes itself from the definition only while attached to an owner, then lets
                // the base class finish disposal.
                if (Owner != null)
                {
                    lock (syncObject)
                    {
                        CommandDefinition.RemoveHandler(this);
                    }
                }
            }

            base.Dispose(disposing);
        }

        internal override void OnRegistered()
        {
            base.OnRegistered();
            CommandDefinition.InformAboutEvent(this, GenericCommandEventType.RegisterCommandHandler);
        }

        internal override void OnUnregistered()
        {
            base.OnUnregistered();
            CommandDefinition.InformAboutEvent(this, GenericCommandEventType.UnregisterCommandHandler);
        }
    }
}
