/*
 * Runs the handlers that belong to a named command and tracks the command's enabled status.
 * Execute goes through OnExecuteAction and TryExecuteInternal to FindHandlers, which gathers
 * [CommandHandler] proxies by the lookup flags, then to CallHandlers, which runs them under one
 * profiling entry. TryChangeStatus follows the same lookup and call path for the status-change
 * handlers. The lookup matches handlers by Name, so Name must be set, by the constructor or by
 * OnBuiltUp, before anything is executed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LorreNor.Instrumentation;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.Commands
{
    /// <summary>
    /// A named command of a work item. Executing it calls the [CommandHandler] methods found for its
    /// name by the lookup flags; changing its status notifies its invokers (<see cref="Changed"/>)
    /// and the [CommandChangedHandler] methods.
    /// Directed lookup takes the nearest work item, from the given one up to its hidden-parent
    /// boundary, that has directed handlers; Local takes the given work item's local handlers;
    /// Global takes the global handlers of every work item of the hierarchy.
    /// </summary>
    [DebuggerDisplay("Command: {Name} ({Status})")]
    public class Command : IBuilderAware
    {
        /// <summary>
        /// Holds the first work item the command gets, from the constructor or from the builder;
        /// later values are ignored.
        /// </summary>
        private WorkItem workItem;
        private CommandStatus status = CommandStatus.Enabled;

        public Command()
        {
            // Every command starts with directed lookup until SetDefaultCommandHandlersFilter
            // changes it.
            DefaultCommandHandlersFilter = CommandHandlerLookupFlag.Directed;
        }

        public Command(string name, WorkItem workItem)
            : this()
        {
            Name = name;
            this.workItem = workItem;
        }

        /// <summary>
        /// Raised when <see cref="Status"/> changes.
        /// </summary>
        public event EventHandler Changed;

        public string Name { get; private set; }

        public string Description { get; set; }

        public CommandHandlerLookupFlag DefaultCommandHandlersFilter { get; private set; }

        /// <summary>
        /// The work item the command belongs to; set by the builder when the command was made
        /// without one.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return workItem; }
            set
            {
                // A work item passed to the constructor wins over the one the builder injects
                // later, so the command never moves to another work item.
                if (workItem == null)
                    workItem = value;
            }
        }

        public CommandStatus Status
        {
            get { return status; }
            set
            {
                // Setting the same status again returns here, so Changed is raised only on a real
                // change.
                if (status == value)
                    return;
                status = value;
                OnChanged();
            }
        }

        /// <summary>
        /// A command made without a name takes the id it is added to the commands under.
        /// </summary>
        public virtual void OnBuiltUp(string id)
        {
            // A name given to the constructor is kept; the builder id only fills a missing one.
            if (Name == null)
                Name = id;
        }

        public virtual void OnTearingDown()
        {
        }

        public void SetDefaultCommandHandlersFilter(CommandHandlerLookupFlag handlerFilter)
        {
            DefaultCommandHandlersFilter = handlerFilter;
        }

        /// <summary>
        /// Executes the command with its default lookup and throws what the handlers throw.
        /// </summary>
        public void Execute()
        {
            OnExecuteAction(this, EventArgs.Empty);
        }

        protected virtual void OnExecuteAction(object sender, EventArgs e)
        {
            // A disabled command returns without a sign here, while TryExecute reports
            // CommandIsNotEnabled for the same case.
            if (status != CommandStatus.Enabled)
                return;
            Exception exception;
            // Passes a null description, so the profiling entry names the command by Description,
            // or by Name when Description is null.
            TryExecuteInternal(DefaultCommandHandlersFilter, WorkItem, sender, e, null, out exception);
            // One failing handler's exception is thrown as it is; several arrive together as an
            // AggregateException.
            if (exception != null)
                throw exception;
        }

        /// <summary>
        /// Calls the handlers found by <paramref name="handlerFilter"/> starting at
        /// <paramref name="callerWorkItem"/>. A disabled or unavailable command runs nothing.
        /// </summary>
        public virtual CommandExecutionResult TryExecute(CommandHandlerLookupFlag handlerFilter, WorkItem callerWorkItem,
                                                         object sender, EventArgs args, string description, out Exception exception)
        {
            exception = null;
            if (status != CommandStatus.Enabled)
                return CommandExecutionResult.CommandIsNotEnabled;
            return TryExecuteInternal(handlerFilter, callerWorkItem, sender, args, description, out exception);
        }

        protected CommandExecutionResult TryExecuteInternal(CommandHandlerLookupFlag handlerFilter, WorkItem callerWorkItem,
                                                            object sender, EventArgs args, string description, out Exception exception)
        {
            // With no caller work item, the lookup starts at the command's own work item.
            WorkItem start = callerWorkItem ?? WorkItem;
            // Returning null when a work item has no collection keeps the lookup from creating
            // one, because the CommandHandlers getter creates its collection on first use.
            List<HandlerProxy<CommandHandlerAttribute>> handlers = FindHandlers(start, handlerFilter, wi => wi.HasCommandHandlers ? wi.CommandHandlers : null);
            return CallHandlers(start, handlers, "Execute", sender, args, description, out exception);
        }

        /// <summary>
        /// Sets the command's status (its invokers follow it) and calls the status-change handlers
        /// found by <paramref name="handlerFilter"/>.
        /// </summary>
        public virtual CommandExecutionResult TryChangeStatus(CommandHandlerLookupFlag handlerFilter, WorkItem callerWorkItem,
                                                              CommandStatus newStatus, object sender, EventArgs args, out Exception exception)
        {
            // The status is set before the handlers are looked up and is not gated by the enabled
            // check, so invokers see the change even when no handler exists or a handler fails.
            Status = newStatus;
            WorkItem start = callerWorkItem ?? WorkItem;
            List<HandlerProxy<CommandChangedHandlerAttribute>> handlers = FindHandlers(start, handlerFilter, wi => wi.HasCommandChangedHandlers ? wi.CommandChangedHandlers : null);
            // Without status handlers the change still counts as a success, unlike execution,
            // which reports NoHandlersFound.
            if (handlers.Count == 0)
            {
                exception = null;
                return CommandExecutionResult.Success;
            }
            return CallHandlers(start, handlers, "ChangeStatus", sender, args, Description, out exception);
        }

        protected virtual void OnChanged()
        {
            // Copying the delegate first means a handler that unsubscribes after the null check
            // cannot leave a null to call.
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private CommandExecutionResult CallHandlers<TAttribute>(WorkItem start, List<HandlerProxy<TAttribute>> handlers, string action,
                                                                object sender, EventArgs args, string description, out Exception exception)
            where TAttribute : HandlerAttribute
        {
            exception = null;
            if (handlers.Count == 0)
                return CommandExecutionResult.NoHandlersFound;
            // If any handler is restricted, none of the handlers runs.
            if (handlers.Any(h => h.IsConcurrencyRestricted()))
                return CommandExecutionResult.ConcurrencyRestriction;

            IInstrumentationService instrumentation = start.GetInstrumentationService(true);
            IProfilingEntry entry = instrumentation.CreateProfilingEntry(TraceEventType.Information,
                InstrumentationCategories.Commands, Profiling.MadeMessageType("Csc-Core-UC", "Command", action), 1);
            List<Exception> exceptions = new List<Exception>();
            List<string> messages = new List<string>();
            bool failed = false;
            try
            {
                // For example, a description of "  " counts as empty, so Description is used, and
                // Name when Description is null.
                string userFriendlyName = string.IsNullOrWhiteSpace(description) ? (Description ?? Name) : description;
                foreach (HandlerProxy<TAttribute> handler in handlers)
                {
                    Exception handlerException;
                    // A failing handler does not stop the loop; every handler gets its call and
                    // its exception is collected.
                    if (!handler.TryCallHandler(entry, userFriendlyName, null, sender, args, messages, out handlerException))
                        failed = true;
                    if (handlerException != null)
                        exceptions.Add(handlerException);
                }
                if (failed)
                    entry.SetMessage("Команда " + Name + " выполнена с ошибками", TraceEventType.Error);
            }
            finally
            {
                // The entry is written even when something in the loop throws.
                instrumentation.Write(entry);
            }

            if (exceptions.Count == 1)
                exception = exceptions[0];
            else if (exceptions.Count > 1)
                exception = new AggregateException(exceptions);
            // The result follows the handlers' return values, so exceptions can be set while the
            // result reads Success if every handler returned true.
            return failed ? CommandExecutionResult.ExecutionError : CommandExecutionResult.Success;
        }

        private List<HandlerProxy<TAttribute>> FindHandlers<TAttribute>(WorkItem start, CommandHandlerLookupFlag filter,
                                                                         Func<WorkItem, HandlerCollection<TAttribute>> collectionOf)
            where TAttribute : HandlerAttribute
        {
            List<HandlerProxy<TAttribute>> result = new List<HandlerProxy<TAttribute>>();
            // A null start gives an empty list, which CallHandlers reports as NoHandlersFound.
            if (start == null)
                return result;

            // The flags can be combined; the results are appended in the order directed, local,
            // global.
            if ((filter & CommandHandlerLookupFlag.Directed) != 0)
            {
                // The walk checks a work item whose HideParent is set and stops after it. For a
                // chain C under B under A with B hiding its parent, C and B are searched but A is
                // not.
                for (WorkItem current = start; current != null; current = current.HideParent ? null : current.Parent)
                {
                    HandlerCollection<TAttribute> collection = collectionOf(current);
                    IList<HandlerProxy<TAttribute>> found = collection == null
                        ? null : collection.FindAllHandlers(Name, CommandScope.Directed);
                    if (found != null && found.Count > 0)
                    {
                        result.AddRange(found);
                        // Only the nearest work item with directed handlers counts; handlers
                        // further up are not added.
                        break;
                    }
                }
            }

            if ((filter & CommandHandlerLookupFlag.Local) != 0)
            {
                // Local lookup looks only at the start work item, never at its parents.
                HandlerCollection<TAttribute> collection = collectionOf(start);
                if (collection != null)
                    result.AddRange(collection.FindAllHandlers(Name, CommandScope.Local));
            }

            if ((filter & CommandHandlerLookupFlag.Global) != 0)
                CollectGlobal(start.RootWorkItem, collectionOf, result);

            return result;
        }

        private void CollectGlobal<TAttribute>(WorkItem current, Func<WorkItem, HandlerCollection<TAttribute>> collectionOf,
                                               List<HandlerProxy<TAttribute>> result)
            where TAttribute : HandlerAttribute
        {
            // A work item that is not initialized or is already terminated is skipped together
            // with its whole subtree; this check also keeps WorkItems from throwing on an
            // uninitialized child.
            if (current == null || !current.IsInitialized || current.Status == WorkItemStatus.Terminated)
                return;
            HandlerCollection<TAttribute> collection = collectionOf(current);
            if (collection != null)
                result.AddRange(collection.FindAllHandlers(Name, CommandScope.Global));
            foreach (KeyValuePair<string, WorkItem> child in current.WorkItems)
                CollectGlobal(child.Value, collectionOf, result);
        }
    }

    /// <summary>
    /// Connects a command with its invokers (menu items, buttons ...); <see cref="ICommandAdapterMapService"/>
    /// makes one for an invoker type.
    /// </summary>
    public abstract class CommandAdapter
    {
    }
}
