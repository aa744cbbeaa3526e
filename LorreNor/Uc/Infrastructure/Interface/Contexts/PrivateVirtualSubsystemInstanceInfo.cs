/*
 * Tracks the lifecycle of a subsystem instance that reports itself as not real (IsRealSubsystem is
 * false), identified by a Guid and backed by a required provider that supplies its descriptive
 * info. MarkInitialized binds a work item and an environment, then builds a command-caller
 * constructor over that work item. MarkDeinitialized drops the work item and the constructor
 * again. Calls must alternate: a second MarkInitialized without a MarkDeinitialized in between
 * throws, and so does deinitializing twice. The nested constructor turns a command name into a
 * CommandNodeCaller by asking the bound work item's command service for the node.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using LorreNor.GenericHost;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using JetBrains.Annotations;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    internal sealed class PrivateVirtualSubsystemInstanceInfo : PrivateSubsystemInstanceInfo
    {
        #region Fields

        /// <summary>
        /// Fixed identity of the instance; it is the only input to GetHashCode.
        /// </summary>
        private readonly Guid privateId;
        private readonly ISubsystemInstanceProvider provider;

        /// <summary>
        /// The four fields below are filled by MarkInitialized; the Initialized flag tells whether
        /// the work item and caller constructor are currently set.
        /// </summary>
        private ICommandCallerConstructor commandCallerConstructor;
        private bool initialized;
        private WorkItem subsystemWorkItem;
        private EnvironmentShell environment;

        #endregion

        #region Constructors

        /// <summary>
        /// The provider must be non-null because Info, Provider and the exception messages all read
        /// from it; privateId is accepted as given.
        /// </summary>
        public PrivateVirtualSubsystemInstanceInfo(Guid privateId, [NotNull] ISubsystemInstanceProvider provider)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));

            this.privateId = privateId;
            this.provider = provider;
        }

        #endregion

        #region Approp

        public override EnvironmentShell     Environment             { get { return environment; } }
        public override bool                 IsRealSubsystem         { get { return false; } }
        public override bool                 Initialized             { get { return initialized; } }
        public override ISubsystemInstanceProvider Provider            { get { return provider; } }
        public override Guid                 PrivateId               { get { return privateId; } }
        public override WorkItem             SubsystemWorkItem       { get { return subsystemWorkItem; } }
        public override ICommandCallerConstructor CommandCallerConstructor{ get { return commandCallerConstructor; } }
        /// <summary>
        /// Info is read from the provider on every call rather than cached, so it always reflects
        /// the provider's current InstanceInfo.
        /// </summary>
        public override SubsystemInstanceInfoContext Info             { get { return provider.InstanceInfo; } }

        #endregion

        #region Operations

        public override void MarkInitialized(WorkItem pSubsystemWorkItem, EnvironmentShell pEnvironment)
        {
            if (pSubsystemWorkItem == null) throw new ArgumentNullException(nameof(pSubsystemWorkItem));
            if (pEnvironment == null) throw new ArgumentNullException(nameof(pEnvironment));

            // Re-initializing is refused so a bound work item and its caller constructor are never
            // silently replaced.
            if (initialized) throw new InvalidOperationException(string.Format("The provider [{0}] with name [{1}] already Initialized.", provider.GetType().FullName, provider.InstanceInfo.Name));

            this.subsystemWorkItem          = pSubsystemWorkItem;
            this.environment                = pEnvironment;
            // A new caller constructor is made for each initialization, so callers always resolve
            // commands against the work item bound by the latest call.
            commandCallerConstructor = new WorkItemCommandCallerConstructor(subsystemWorkItem);
            // The flag is set only after all three fields are assigned, so Initialized never
            // reports true with a missing work item.
            initialized = true;
        }

        public override void MarkDeinitialized()
        {
            if (!initialized) throw new InvalidOperationException(string.Format("The provider [{0}] with name [{1}] already deinitialized.", provider.GetType().FullName, provider.InstanceInfo.Name));

            // Clearing the work item and constructor makes SubsystemWorkItem and
            // CommandCallerConstructor return null until the next MarkInitialized.
            subsystemWorkItem = null;
            commandCallerConstructor = null;
            initialized = false;
        }

        /// <summary>
        /// Hash depends on privateId alone, so two instances created with the same Guid hash alike
        /// regardless of their provider or state.
        /// </summary>
        public override int GetHashCode()
        {
            return privateId.GetHashCode();
        }
        #endregion

        #region Private classes

        /// <summary>
        /// Creates command callers scoped to one work item; once Dispose drops that work item,
        /// every creation attempt throws.
        /// </summary>
        private class WorkItemCommandCallerConstructor : ICommandCallerConstructor, IDisposable
        {
            #region Constructors

            public WorkItemCommandCallerConstructor(WorkItem workItem)
            {
                if (workItem == null)
                    throw new ArgumentNullException(nameof(workItem));

                this.workItem = workItem;
            }

            #endregion

            #region ICommandCallerConstructor Members

            public bool TryCreateCaller(string commandName, out Commands.CommandNodeCaller caller)
            {
                // The short overload uses CommandHandlerLookupFlag.Directed as its handler filter.
                return TryCreateCaller(commandName, CommandHandlerLookupFlag.Directed, out caller);
            }

            public bool TryCreateCaller(string commandName, CommandHandlerLookupFlag handlerFilter, out Commands.CommandNodeCaller caller)
            {
                // An empty command name is rejected with ArgumentNullException as well as a null
                // one.
                if (string.IsNullOrEmpty(commandName))
                    throw new ArgumentNullException(nameof(commandName));

                // A null work item here means Dispose has already run.
                if (workItem == null)
                    throw new InvalidOperationException("already disposed");

                // The command service comes from the work item's own service collection, with true
                // passed as the Get argument so the lookup demands the service.
                var commandService = workItem.Services.Get<IUcCommandService>(true);
                var commandNode = commandService.GetCommandNode(workItem, commandName);

                caller = new Commands.CommandNodeCaller(commandNode, workItem, handlerFilter);
                // The method returns true whenever it gets this far; failures surface as
                // exceptions, never as a false result.
                return true;
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Dispose only drops the work item reference, which is enough to make later
            /// TryCreateCaller calls throw.
            /// </summary>
            public void Dispose()
            {
                workItem = null;
            }

            #endregion

            #region Fields
            private WorkItem workItem;
            #endregion
        }
        #endregion
    }
}
