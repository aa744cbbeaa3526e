/*
 * Collects the command instances that apply to one command definition and selector, maps each to
 * its executor, and runs or reports on them. Instances arrive and leave through
 * TryRegisterApplicableInstance and TryUnregisterApplicableInstance; the Execute overloads pass
 * executors whose CanExecuteInstance holds to the broker. RefreshCanExecute recomputes which
 * executors can execute, swaps in the new set under a lock and, only when the set has changed,
 * raises an event carrying the enabled and the changed instances. The event goes to a handler that
 * the invoker finds on the owner's object and to CanExecuteChanged. CanExecute reads the last
 * computed set, so it reflects registrations only after a refresh.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace LorreNor.GenericPlatform
{
    [DebuggerDisplay("Activator-{Name}({Key}): CanExecute={CanExecute}")]
    public class GenericCommandActivator : GenericCommandActor
    {
        /// <summary>
        /// Shared empty result returned whenever the activator has no owner.
        /// </summary>
        private static readonly GenericCommandExecutor[] ZeroArrayCommandExecutors = new GenericCommandExecutor[0];
        private readonly object syncObject;
        private readonly GenericCommandCanExecuteInvoker invoker;
        private readonly GenericCommandElements<GenericCommandInstance> commandInstances;
        private readonly ConcurrentDictionary<GenericCommandInstance, GenericCommandExecutor> commandExecutors;
        private readonly object canExecuteSync = new object();
        private volatile GenericCommandCanExecuteDelegate canExecuteChanged;
        /// <summary>
        /// Replaced as a whole when a refresh finds a different set; read without the lock by
        /// CanExecute.
        /// </summary>
        private volatile HashSet<GenericCommandInstance> canExecuteSet = new HashSet<GenericCommandInstance>();

        internal GenericCommandActivator(GenericCommandDefinition commandDefinition, GenericCommandOwner owner, string name, GenericCommandAsyncMode asyncMode,
            GenericCommandSelector commandSelector, GenericCommandCanExecuteInvoker invoker)
            : base(commandDefinition, owner, name, asyncMode, commandSelector)
        {
            this.invoker = invoker;
            syncObject = new object();
            commandInstances = new GenericCommandElements<GenericCommandInstance>(false);
            commandExecutors = new ConcurrentDictionary<GenericCommandInstance, GenericCommandExecutor>();
        }

        public GenericCommandCanExecuteDelegate CanExecuteChanged
        {
            get => canExecuteChanged;
            // Once the activator is no longer alive any assignment stores null, so no handler can
            // be attached after it dies.
            set => canExecuteChanged = IsAlive ? value : null;
        }

        public bool CanExecute
        {
            // True only if the last refresh found at least one executable instance and the
            // activator is still alive.
            get => canExecuteSet.Count > 0 && IsAlive;
        }

        public IEnumerable<GenericCommandExecutor> GetCommandExecutors()
        {
            if (Owner == null)
                return ZeroArrayCommandExecutors;
            // The dictionary's Values snapshot is taken now, but CanExecuteInstance is tested only
            // as the result is enumerated.
            return commandExecutors.Values.Where(e => e.CanExecuteInstance());
        }

        public IEnumerable<GenericCommandExecutor> GetCommandExecutors(Func<GenericCommandInstance, bool> filter)
        {
            if (Owner == null)
                return ZeroArrayCommandExecutors;
            return commandExecutors.Values.Where(e => e.CanExecuteInstance() && filter(e.CommandInstance));
        }

        public bool TryGetCommandExecutor(GenericCommandInstance commandInstance, out GenericCommandExecutor commandExecutor)
        {
            if (Owner == null)
            {
                commandExecutor = null;
                return false;
            }
            // Rejects instances of another definition or outside the selector; the executor then
            // comes from the instance itself, so the instance need not be registered here.
            if (!CommandDefinition.Equals(commandInstance.CommandDefinition))
            {
                commandExecutor = null;
                return false;
            }
            if (!CommandSelector.IsApplicable(commandInstance))
            {
                commandExecutor = null;
                return false;
            }
            commandExecutor = commandInstance.CommandExecutor;
            return commandExecutor.CanExecute();
        }

        public void Execute()
        {
            var commandExecutors = GetCommandExecutors();
            Broker.ExecuteInternal(commandExecutors);
        }

        public void Execute(Func<GenericCommandInstance, bool> filter)
        {
            var commandExecutors = GetCommandExecutors(filter);
            Broker.ExecuteInternal(commandExecutors);
        }

        public void Execute(GenericCommandInstance commandInstance)
        {
            // A rejected or non-executable instance is ignored without any signal to the caller.
            if (!TryGetCommandExecutor(commandInstance, out var commandExecutor))
                return;
            commandExecutor.Execute();
        }

        public void RefreshCanExecute()
        {
            RefreshCanExecuteInternal();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cleared first so that no handler is kept once the activator is detached from its
                // definition.
                CanExecuteChanged = null;
                if (Owner != null)
                {
                    lock (syncObject)
                    {
                        CommandDefinition.RemoveActivator(this);
                    }
                }
            }
            base.Dispose(disposing);
        }

        internal override void OnRegistered()
        {
            base.OnRegistered();
            CommandDefinition.InformAboutEvent(this, GenericCommandEventType.RegisterCommandActivator);
        }

        internal override void OnUnregistered()
        {
            base.OnUnregistered();
            CommandDefinition.InformAboutEvent(this, GenericCommandEventType.UnregisterCommandActivator);
        }

        internal void TryRegisterApplicableInstance(GenericCommandInstance commandInstance)
        {
            // Duplicates are ignored by both collections; TryAdd keeps the executor already stored
            // for an instance.
            commandInstances.TryRegisterElement(commandInstance);
            commandExecutors.TryAdd(commandInstance, commandInstance.CommandExecutor);
        }

        internal void TryUnregisterApplicableInstance(GenericCommandInstance commandInstance)
        {
            // The elements collection is keyed by the instance's Key, while the executor map is
            // keyed by the instance itself.
            commandInstances.TryUnregisterElement(commandInstance.Key, out _);
            commandExecutors.TryRemove(commandInstance, out _);
        }

        private void RefreshCanExecuteInternal()
        {
            // An unbound or dead activator keeps its previous set and raises nothing.
            if (!IsBinded || !IsAlive)
                return;
            lock (canExecuteSync)
            {
                // Search actual elements
                var newCanExecuteSet = new HashSet<GenericCommandInstance>();
                foreach (var item in commandExecutors.Values)
                {
                    if (item.CanExecute())
                    {
                        newCanExecuteSet.Add(item.CommandInstance);
                    }
                }
                // Equal sets mean no change, so no event is raised.
                if (canExecuteSet.SetEquals(newCanExecuteSet))
                    return;
                var oldCanExecuteSet = canExecuteSet;
                canExecuteSet = newCanExecuteSet;
                // The old set now holds the instances whose state flipped either way: old {A, B}
                // and new {B, C} give changed {A, C} and enabled {B, C}.
                oldCanExecuteSet.SymmetricExceptWith(newCanExecuteSet);
                var enabledCommands = new ReadOnlyCollection<GenericCommandInstance>(newCanExecuteSet.ToArray());
                var changedCommands = new ReadOnlyCollection<GenericCommandInstance>(oldCanExecuteSet.ToArray());

                // The set has already been swapped, so a refresh that stops here still updates
                // CanExecute but raises no event.
                var owner = Owner;
                if (owner == null)
                    return;
                if (!IsAlive)
                    return;

                var dArgs = new GenericCommandCanExecuteEventArgs(enabledCommands, changedCommands);
                var dInvoker = invoker;
                if (dInvoker != null)
                {
                    // The invoker route needs both the owner's object and a matching handler; the
                    // stored delegate below is called as well, with the same arguments, still
                    // inside the lock.
                    if (owner.TryGetObject(out var dHost) && dInvoker.TryGetHandler<GenericCommandCanExecuteDelegate>(dHost, out var dHandler))
                    {
                        CommandDefinition.Broker.CallCanExecuteDelegateInternal(dHandler, this, dArgs);
                    }
                }
                var rHandler = canExecuteChanged;
                if (rHandler != null)
                {
                    CommandDefinition.Broker.CallCanExecuteDelegateInternal(rHandler, this, dArgs);
                }
            }
        }
    }
}
