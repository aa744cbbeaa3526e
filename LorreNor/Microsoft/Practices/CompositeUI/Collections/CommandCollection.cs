using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.Properties;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.Collections
{
    /// <summary>
    /// A collection of <see cref="Command"/> objects.
    /// </summary>        
    /// <example>
    /// <code lang="cs" title="Get and call a command" description="The following code shows how to get a command  instance and then execute its handlers">
    ///    WorkItem workItem = new WorkItem();
    ///
    ///
    ///    //register a class that implements ICommandHandler on the Items Collection
    ///    workItem.Commands["CommandName"].AddHandler&lt;DoSomethingCommandHandler&gt;();
    /// 
    ///    // run a command
    ///    workItem.Commands["CommandName"].Execute();
    ///
    /// </code>
    /// 
    /// You can add and execute command handlers using a dependency injection convention.  For more information please see the sample 
    /// DIConventionCommandAndConventionScenarios
    /// </example>
    public class CommandCollection : ManagedObjectCollection<Command>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="CommandCollection"/>.
        /// </summary>
        /// <param name="container"><see cref="ILifetimeContainer"/> that this collection should add itself to.</param>
        /// <param name="locator"><see cref="IReadWriteLocator"/> used to find <see cref="Command"/>s (based on search mode).<br/>
        /// Items added to the collection will be stored in this locator.</param>
        /// <param name="builder"><see cref="IBuilder{T}"/> used to build <see cref="Command"/> types.</param>
        /// <param name="searchMode"><see cref="SearchMode"/> to use when locating objects in the collection.</param>
        /// <param name="indexerCreationDelegate">An Indexer Creation Delegate instance used to create new instances of Object Types.
        /// If null then the indexer will not create new instances of missing objects based on their resolved Object Type.</param>
        /// <param name="filter">A <see cref="System.Predicate{T}"/>  delegate instance that filters this collection.</param>
        /// <param name="parentCollection">The parent collection to use as the hierarchical parent for this collection.</param>
        public CommandCollection(ILifetimeContainer container, IReadWriteLocator locator, IBuilder<BuilderStage> builder,
                                 SearchMode searchMode, IndexerCreationDelegate indexerCreationDelegate, Predicate<Command> filter,
                                 ManagedObjectCollection<Command> parentCollection)
            : base(container, locator, builder, searchMode, indexerCreationDelegate, filter, parentCollection)
        {

        }

        /// <summary>
        /// Create a new <see cref="Command"/> instance
        /// </summary>
        /// <param name="name">The command name</param>
        /// <param name="workItem">The current work item</param>
        /// <param name="description">Discription of the command.</param>
        /// <param name="handlerFilter">Default handler lookup filter of the command.</param>
        /// <param name="autoDisableWhileExecute">Auto disable flag.</param>
        /// <returns>A command instance with the given name and work item.</returns>
        /// <remarks>The command instance is create by the  <see cref="ManagedObjectCollection{TItem}.IndexerCreationDelegateInstance"/>, if null, 
        /// the <see cref="Command"/> instance will be create directly.</remarks>
        private Command CreateCommand(string name, WorkItem workItem, string description, CommandHandlerLookupFlag handlerFilter, bool autoDisableWhileExecute)
        {
            // A creation delegate, when set, builds the command and workItem is not used; either
            // way description and default filter are set afterwards.
            Command command = IndexerCreationDelegateInstance != null ?
                 IndexerCreationDelegateInstance(typeof(Command), name) : new Command(name, workItem);
            command.Description = description;
            command.SetDefaultCommandHandlersFilter(handlerFilter);
            return command;
        }

        /// <summary>
        /// Gets an item by its IIndexerConvention implementation.
        /// </summary>        
        public override Command this[string id]
        {
            get
            {
                // The lock makes lookup and on-demand creation one step, so two callers asking for
                // the same missing id end up with one stored command.
                lock (this.SyncObject)
                {
                    Command item = this.Get(id);
                    // Without a creation delegate a missing id returns null and nothing is added.
                    if (item == null && this.IndexerCreationDelegateInstance != null)
                    {
                        // Check for the item through the hierarchy or in all containers and if not there then we can allocate a new one
                        if (!this.Contains(id, this.SearchMode, false))
                        {
                            item = this.IndexerCreationDelegateInstance(typeof(Command), id);
                            // The new command is stored under the requested id, so later lookups
                            // find it.
                            Add(item, id);
                        }
                    }
                    // If Contains finds the id in the searched scope, no command is created and
                    // Get's result is returned as is.
                    return item;
                }
            }
        }

        /// <summary>
        /// Registers a <see cref="Command"/> described by <paramref name="commandMetadata"/> and adds it in to <see cref="CommandCollection"/>,
        /// unless a command with the same name is already registered locally.
        /// </summary>
        /// <param name="commandMetadata">Name, description and default handler filter of the command.</param>
        public void RegisterCommand(RegisterCommandAttribute commandMetadata)
        {
            if (commandMetadata == null)
                throw new ArgumentNullException("commandMetadata");
            // The name is the storage key, so null or blank names are rejected.
            if (string.IsNullOrWhiteSpace(commandMetadata.Name))
                throw new ArgumentException("Name is white space or null value", "commandMetadata");
            lock (SyncObject)
            {
                // Only the local collection is checked: a same-named command in a parent does not
                // prevent a local one. A duplicate local name is ignored and the first description
                // and filter are kept.
                Command command = Get(commandMetadata.Name, SearchMode.Local, false);
                if (command != null)
                    return;
                command = CreateCommand(commandMetadata.Name, WorkItem, commandMetadata.Description, commandMetadata.DefaultCommandHandlersFilter, false);
                Add(command, commandMetadata.Name);
            }
        }

        /// <summary>
        /// Registers each entry in order under one lock; RegisterCommand takes the same lock again,
        /// which Monitor allows for the owning thread. A null entry throws and stops the loop,
        /// leaving earlier entries registered.
        /// </summary>
        public void RegisterCommands(IEnumerable<RegisterCommandAttribute> commandMetadatas)
        {
            if (commandMetadatas == null)
                throw new ArgumentNullException("commandMetadatas");
            lock (SyncObject)
            {
                foreach (RegisterCommandAttribute metadata in commandMetadatas)
                    RegisterCommand(metadata);
            }
        }

        /// <summary>
        /// Execute the registered command handlers, filtered by the default filter, and rethrows the exception on failure.
        /// </summary>
        /// <param name="commandName">A registered command.</param>
        /// <exception cref="ArgumentException">The command name is null or white space.</exception> 
        public virtual void Execute(string commandName)
        {
            if (string.IsNullOrWhiteSpace(commandName))
                throw new ArgumentException("Command name is white space or null value", "commandName");

            // A missing command is created for this call only and never added to the collection,
            // so each such call builds a new one with Directed lookup.
            Command command = Get(commandName) ?? CreateCommand(commandName, WorkItem, null, CommandHandlerLookupFlag.Directed, false);
            Exception exception;
            // Runs with the command's own default filter, so an existing command keeps the filter
            // it was registered with.
            command.TryExecute(command.DefaultCommandHandlersFilter, WorkItem, null, null, null, out exception);
            // Failures come back through the out parameter and are rethrown, so callers of Execute
            // see exceptions instead of a result.
            if (exception != null)
                throw exception;
        }

        /// <summary>
        /// Execute the registered command handlers filtered by the <paramref name="handlerFilter"/> and rethrows the exception on failure.
        /// </summary>
        /// <param name="commandName">A registered command.</param>
        /// <param name="handlerFilter">The handler lookup filter to be passed along to CommandExecutionContext to define 
        /// the appropriate method resolution search mechanism through the work item hierarchy.</param>
        /// <exception cref="ArgumentException">The command name is null or white space.</exception> 
        public virtual CommandExecutionResult Execute(string commandName, CommandHandlerLookupFlag handlerFilter)
        {
            if (string.IsNullOrWhiteSpace(commandName))
                throw new ArgumentException("Command name is white space or null value", "commandName");
            // The given filter is used both to create a missing command and for this execution,
            // overriding the command's default filter.
            Command command = Get(commandName) ?? CreateCommand(commandName, WorkItem, null, handlerFilter, false);
            Exception exception;
            CommandExecutionResult result = command.TryExecute(handlerFilter, WorkItem, null, null, null, out exception);
            if (exception != null)
                throw exception;
            return result;
        }

        /// <summary>
        /// Execute the registered command handler, filtered by the default filter, and rethrows the exception on failure.
        /// </summary>
        /// <param name="commandName">A registered command name</param>
        /// <param name="sender">sender to pass along to the CommandHandler</param>
        /// <param name="args">args (if any) to pass along to the CommandHandler</param>
        /// <exception cref="ArgumentException">The command name is null or white space.</exception> 
        public virtual void Execute(string commandName, object sender, EventArgs args)
        {
            if (string.IsNullOrWhiteSpace(commandName))
                throw new ArgumentException("Command name is white space or null value", "commandName");

            Command command = Get(commandName) ?? CreateCommand(commandName, WorkItem, null, CommandHandlerLookupFlag.Directed, false);
            Exception exception;
            // Same as the parameterless overload, but sender and args reach the handlers.
            command.TryExecute(command.DefaultCommandHandlersFilter, WorkItem, sender, args, null, out exception);
            if (exception != null)
                throw exception;
        }

        /// <summary>
        /// Execute a commandHandler  with a description parameter make sense for logging, statistic and other audit implementations
        /// </summary>
        /// <param name="commandName">Name of the command to be executed</param>
        /// <param name="sender">Sender object to pass along to the CommandHandler</param>
        /// <param name="args">Arguments to pass alogn with the call to CommandHandler</param>
        /// <param name="description">Description string for the commandHandler</param>
        public virtual CommandExecutionResult TryExecute(string commandName, object sender, EventArgs args, string description, out Exception exception)
        {
            if (string.IsNullOrWhiteSpace(commandName))
                throw new ArgumentException("Command name is white space or null value", "commandName");

            // description becomes a new command's Description and is also passed on to the
            // execution.
            Command command = Get(commandName) ?? CreateCommand(commandName, WorkItem, description, CommandHandlerLookupFlag.Directed, false);
            CommandExecutionResult result = command.TryExecute(command.DefaultCommandHandlersFilter, WorkItem, sender,
                                                               args, description, out exception);
            // Any failure is rethrown here, so the out exception is always null when this method
            // returns.
            if (exception != null)
                throw exception;
            return result;
        }

        /// <summary>
        /// Execute a commandHandler  with a description parameter make sense for logging, statistic and other audit implementations
        /// </summary>
        /// <param name="commandName">Name of the command to be executed</param>
        /// <param name="handlerFilter">Filter used when executing the command</param>
        /// <param name="sender">Sender object to pass along to the CommandHandler</param>
        /// <param name="args">Arguments to pass alogn with the call to CommandHandler</param>
        /// <param name="description">Description string for the commandHandler</param>
        /// <remarks>This method is preferable to the one above, as it will create the command, if not already exist, with the right search mechanism.</remarks>
        public virtual CommandExecutionResult TryExecute(string commandName, CommandHandlerLookupFlag handlerFilter, object sender, EventArgs args, string description, out Exception exception)
        {
            if (string.IsNullOrWhiteSpace(commandName))
                throw new ArgumentException("Command name is white space or null value", "commandName");

            // Unlike the overload above, the exception is handed back, not thrown, and
            // handlerFilter drives both creation and execution.
            Command command = Get(commandName) ?? CreateCommand(commandName, WorkItem, description, handlerFilter, false);
            return command.TryExecute(handlerFilter, WorkItem, sender, args, description, out exception);
        }

        /// <summary>
        /// Invoke TryChangeStatus on the <see cref="Command"/> object instance using the command by its name.  If the Command is not currently in 
        /// the CommandCollection, it will create a new Command object.
        /// </summary>
        /// <param name="commandName">Name of the command to be executed</param>
        /// <param name="handlerFilter">Filter used when creating the command</param>
        /// <param name="newStatus">The New Command Status to Change to</param>
        /// <param name="sender">Sender object to pass along to the CommandHandler</param>
        /// <param name="args">Arguments to pass alogn with the call to CommandHandler</param>
        /// <param name="description">Description string for the commandHandler</param>
        /// <param name="exception">Exception cause if any to return to the client.</param>
        public virtual CommandExecutionResult TryChangeStatus(string commandName, CommandHandlerLookupFlag handlerFilter, CommandStatus newStatus, object sender, EventArgs args, string description, out Exception exception)
        {
            if (string.IsNullOrWhiteSpace(commandName))
                throw new ArgumentException("Command name is white space or null value", "commandName");

            Command command = Get(commandName) ?? CreateCommand(commandName, WorkItem, description, handlerFilter, false);
            // The status change always uses the command's default filter; handlerFilter only
            // affects creating a missing command, and description is applied only to a newly
            // created one.
            return command.TryChangeStatus(command.DefaultCommandHandlersFilter,WorkItem,newStatus,sender,args,out exception);
        }


    }
}
