/*
 * Concrete user task nodes of two kinds. WithoutContext runs a handler that takes only the task
 * environment, while WithContext<TCallContext> first builds a call-context object through
 * GenericFactoryEngine from the factory parameters and passes it to the handler along with the
 * environment. The Create overloads choose the kind and the domain name, which is either given
 * explicitly or read from the lifetime context, and the private base constructor keeps the nested
 * classes as the only subclasses. The base fixes the catalog address, its string form and a
 * published wrapper at construction; equality and hashing use that string ignoring case, which
 * GenericUserTaskFolderInternal relies on to detect duplicate tasks. TryExecute catches any
 * exception thrown by a handler, reports it through profiling, and returns false with a
 * GenericUserTaskException.
 */
using System;
using System.Collections.Generic;
using LorreNor.Catalog;
using LorreNor.Instrumentation;
using LorreNor.Shared;

namespace LorreNor.GenericPlatform
{
    internal abstract class GenericUserTaskNodeInternal : GenericUserTaskNode, IEquatable<GenericUserTaskNodeInternal>
    {
        /// <summary>
        /// Public overload for a context-free task; the domain is read from
        /// lifetimeContext.DomainName, so lifetimeContext must not be null here.
        /// </summary>
        public static GenericUserTaskNodeInternal Create(
			GenericUserTaskNodesLifetimeContext lifetimeContext,
			GenericUserTaskFolderInternal parentFolder,
			string taskDisplayName,
			string taskDescription,
			int taskOrder,
			GenericUserTaskPolicy taskPolicy,
			GenericUserTaskNodeMode nodeMode,
			CatalogAddress taskAddress,
			string taskAuthorizationContext,
			GenericUserTaskAvailabilityStatus taskStatus,
			GenericUserTaskDelegate taskDelegate)
        {
			string taskDomain = lifetimeContext.DomainName;
			return new WithoutContext(lifetimeContext, parentFolder, taskDisplayName, taskDescription, taskOrder, taskPolicy, nodeMode, taskAddress, taskDomain, taskAuthorizationContext, taskStatus, taskDelegate);
		}

        /// <summary>
        /// Internal overload that lets the caller supply domainName instead of reading it from the
        /// lifetime context; otherwise it builds the same WithoutContext node.
        /// </summary>
        internal static GenericUserTaskNodeInternal Create(
            GenericUserTaskNodesLifetimeContext lifetimeContext,
            GenericUserTaskFolderInternal parentFolder,
            string taskDisplayName,
            string taskDescription,
            int taskOrder,
            GenericUserTaskPolicy taskPolicy,
            GenericUserTaskNodeMode nodeMode,
            CatalogAddress taskAddress,
            string domainName,
            string taskAuthorizationContext,
            GenericUserTaskAvailabilityStatus taskStatus,
            GenericUserTaskDelegate taskDelegate)
        {
            return new WithoutContext(lifetimeContext, parentFolder, taskDisplayName, taskDescription, taskOrder, taskPolicy, nodeMode, taskAddress, domainName, taskAuthorizationContext, taskStatus, taskDelegate);
        }
        /// <summary>
        /// Builds a WithContext node for a reference-type TCallContext. The domain always comes
        /// from the lifetime context, and contextFactorySignatures is wrapped in
        /// GenericUserTaskContextFactories and exposed through TaskContextFactories.
        /// </summary>
        public static GenericUserTaskNodeInternal Create<TCallContext>(
            GenericUserTaskNodesLifetimeContext lifetimeContext,
            GenericUserTaskFolderInternal parentFolder, 
            string taskDisplayName, 
            string taskDescription, 
            int taskOrder, 
            GenericUserTaskPolicy taskPolicy,
            GenericUserTaskNodeMode nodeMode,
            CatalogAddress taskAddress, 
            string taskAuthorizationContext,
            GenericUserTaskAvailabilityStatus taskStatus,
            GenericUserTaskDelegate<TCallContext> taskDelegate,
            IReadOnlyCollection<GenericMethodSignature> contextFactorySignatures) where TCallContext : class
        {
            return new WithContext<TCallContext>(lifetimeContext, parentFolder, taskDisplayName, taskDescription, taskOrder, taskPolicy, nodeMode, taskAddress, taskAuthorizationContext, taskStatus, taskDelegate, contextFactorySignatures);
        }

        internal class WithContext<TCallContext> : GenericUserTaskNodeInternal where TCallContext : class
        {
            /// <summary>
            /// Handler that receives the environment and a freshly built TCallContext; it may be
            /// null, which TryExecute reports as an unregistered handler.
            /// </summary>
            private readonly GenericUserTaskDelegate<TCallContext> task;

            public WithContext(GenericUserTaskNodesLifetimeContext lifetimeContext, GenericUserTaskFolderInternal parentFolder, string displayName, string description, int order, GenericUserTaskPolicy policy, GenericUserTaskNodeMode nodeMode, CatalogAddress catalogAddress, string authorizationContext, GenericUserTaskAvailabilityStatus availabilityStatus, GenericUserTaskDelegate<TCallContext> task, IReadOnlyCollection<GenericMethodSignature> contextFactorySignatures) : base(lifetimeContext, parentFolder, displayName, description, order, policy, nodeMode, catalogAddress, lifetimeContext.DomainName, authorizationContext, availabilityStatus)
            {
                this.task = task;
				// Only this kind of node sets Tooltip, and it sets it to an empty string.
				this.Tooltip = string.Empty;
				this.TaskContextFactories = new GenericUserTaskContextFactories(contextFactorySignatures);
            }

            public override GenericUserTaskContextFactories TaskContextFactories { get; }

            internal override bool TryExecute(IProfilingEntry profilingEntry, IReadOnlyServiceCollection serviceCollection, IReadonlyNamedParameters namedParameters, IDataContext callContext, GenericFactoryParameters contextFactoryParameters, out Exception exception)
            {
                GenericUserTaskDelegate<TCallContext> taskDelegate = task;

                if (taskDelegate != null)
                {
                    var environment = new GenericUserTaskEnvironment(this, serviceCollection, namedParameters, callContext);

                    // A new context object is created on every run from contextFactoryParameters
                    // under SerializeParametersGenericFactoryPolicy; if creation fails, the
                    // factory's exception is returned as is and the handler is never called.
                    if (false == GenericFactoryEngine.Default.TryCreateInstance(contextFactoryParameters, SerializeParametersGenericFactoryPolicy.Instance, out TCallContext taskContext, out exception))
                    {
                        profilingEntry.AddMonitoringItem("CreateContext-Error", "Не удалось определить конструктор контекста");
                        profilingEntry.AddMonitoringItem("CreateContext-Exception", exception);

                        return false;
                    }

                    try
                    {
                        // The checkpoints bracket only the handler call, so a failed run shows
                        // Prepared without ExecuteTask-Success.
                        profilingEntry.CreateCheckpoint("Prepared", "Подготовка к запуску завершена");
                        taskDelegate(environment, taskContext);
                        profilingEntry.CreateCheckpoint("ExecuteTask-Success", "Исполнение завершено успешно");
                    }
                    catch (Exception ex)
                    {
                        // A handler exception is recorded as an error checkpoint carrying a
                        // message snapshot and an exception snapshot, then wrapped with the node
                        // descriptor in the message and returned rather than rethrown.
                        IRealtimeMonitoringPropertiesItem errorItem = profilingEntry.CreateCheckpoint("ExecuteTask-Failed", System.Diagnostics.TraceEventType.Error, "Исполнение завершено с ошибкой");
                        errorItem.Add(profilingEntry.CreateItemSnapshot("ExecuteTask-Error", "Возникло исключение при исполнения задания [" + GetDescriptor() + "]."));
                        errorItem.Add(profilingEntry.CreateItemSnapshot("ExecuteTask-Exception", ex));

                        exception = new GenericUserTaskException("Возникла ошибка при запуске обработчика задания [" + GetDescriptor() + "].", ex);
                        return false;
                    }
                    return true;
                }
                // Reached only when no handler was supplied at creation; the failure is logged and
                // returned, not thrown.
                string exceptionMessage = "При создании описателя задания [" + GetDescriptor() + "] не зарегистрирован его обработчик.";
                profilingEntry.AddMonitoringItem("ExecuteTaskError", exceptionMessage);
                exception = new GenericUserTaskException(exceptionMessage);

                return false;
            }
        }

    

        internal class WithoutContext : GenericUserTaskNodeInternal
        {
            /// <summary>
            /// Handler that takes only the environment; a null value leads to the
            /// unregistered-handler path in TryExecute.
            /// </summary>
            private readonly GenericUserTaskDelegate task;

            public WithoutContext(GenericUserTaskNodesLifetimeContext lifetimeContext, GenericUserTaskFolderInternal parentFolder, string displayName, string description, int order, GenericUserTaskPolicy policy, GenericUserTaskNodeMode nodeMode, CatalogAddress catalogAddress, string domainName, string authorizationContext, GenericUserTaskAvailabilityStatus availabilityStatus, GenericUserTaskDelegate taskDelegate) : base(lifetimeContext, parentFolder, displayName, description, order, policy, nodeMode, catalogAddress, domainName, authorizationContext, availabilityStatus)
            {
                this.task = taskDelegate;
            	// This kind of node has no context factories, so the set is empty.
            	this.TaskContextFactories = new GenericUserTaskContextFactories();
            }

            public override GenericUserTaskContextFactories TaskContextFactories { get; }

            internal override bool TryExecute(IProfilingEntry profilingEntry, IReadOnlyServiceCollection serviceCollection, IReadonlyNamedParameters namedParameters, IDataContext callContext, GenericFactoryParameters contextFactoryParameters, out Exception exception)
            {
                GenericUserTaskDelegate taskDelegate = task;

                if (taskDelegate != null)
                {
                    var environment = new GenericUserTaskEnvironment(this, serviceCollection, namedParameters, callContext);

                  
                    try
                    {
                        profilingEntry.CreateCheckpoint("Prepared", "Подготовка к запуску завершена");
                        taskDelegate(environment);
                        profilingEntry.CreateCheckpoint("ExecuteTask-Success", "Исполнение завершено успешно");
                    }
                    catch (Exception ex)
                    {
                        IRealtimeMonitoringPropertiesItem errorItem = profilingEntry.CreateCheckpoint("ExecuteTask-Failed", System.Diagnostics.TraceEventType.Error, "Исполнение завершено с ошибкой");
                        errorItem.Add(profilingEntry.CreateItemSnapshot("ExecuteTask-Error", "Возникло исключение при исполнения задания [" + GetDescriptor() + "]."));
                        errorItem.Add(profilingEntry.CreateItemSnapshot("ExecuteTask-Exception", ex));

                        exception = new GenericUserTaskException("Возникла ошибка при запуске обработчика задания [" + GetDescriptor() + "].", ex);
                        return false;
                    }

                    // Assigned explicitly because nothing has set the out parameter on this
                    // success path.
                    exception = null;
                    return true;
                }
				string exceptionMessage = "При создании описателя задания [" + GetDescriptor() + "] не зарегистрирован его обработчик.";
                profilingEntry.AddMonitoringItem("ExecuteTaskError", exceptionMessage);
                exception = new GenericUserTaskException(exceptionMessage);
                return false;

            }
        }

        /// <summary>
        /// Private, so only the nested WithContext and WithoutContext types can derive from it. The
        /// address string is computed once here and Address never changes afterwards, which keeps
        /// the hash stable while the node sits in a folder's dictionary.
        /// </summary>
        private GenericUserTaskNodeInternal(GenericUserTaskNodesLifetimeContext lifetimeContext, GenericUserTaskFolderInternal parentFolder, string displayName, string description, int order, GenericUserTaskPolicy policy, GenericUserTaskNodeMode nodeMode, CatalogAddress catalogAddress, string domainName, string authorizationContext, GenericUserTaskAvailabilityStatus availabilityStatus) : base(lifetimeContext, parentFolder, displayName, description, order, availabilityStatus, policy, nodeMode, domainName)
        {
            this.ParentFolder = parentFolder;
            CatalogAddress = catalogAddress;
            Authorization = authorizationContext;
            Address = catalogAddress.ToString();
            // The published wrapper is created together with the node and kept for its whole life.
            PublishedNode = new PublishedGenericUserTaskNode(this);
            
        }


        /// <summary>
        /// The node name is the Item part of the catalog address, not the display name.
        /// </summary>
        public override string NodeName => CatalogAddress.Item;
        public abstract GenericUserTaskContextFactories TaskContextFactories { get; }

        internal override string Address { get; }
        internal override PublishedGenericUserTaskNode PublishedNode { get; }
        internal CatalogAddress CatalogAddress { get; }
        internal string Authorization { get; }
        /// <summary>
        /// The only settable member here, and it plays no part in equality.
        /// </summary>
        internal TaskUiUnitPublishInfo PublishInfo { get; set; }
        internal GenericUserTaskFolderInternal ParentFolder { get; }

        /// <summary>
        /// Returns true only when the handler ran to completion; otherwise exception describes the
        /// failure, and handler errors are not thrown.
        /// </summary>
        internal abstract bool TryExecute(IProfilingEntry profilingEntry, IReadOnlyServiceCollection serviceCollection, IReadonlyNamedParameters namedParameters, IDataContext callContext, GenericFactoryParameters contextFactoryParameters, out Exception exception);

		/// <summary>
		/// Compares addresses ignoring case, so "a/B" and "A/b" are equal. Unlike Equals(object),
		/// it does not compare runtime types, and the folder's task dictionary reaches this
		/// overload through the default equality comparer.
		/// </summary>
		public bool Equals(GenericUserTaskNodeInternal other)
        {
            if (other is null) return false;
            return ReferenceEquals(this, other) || StringComparer.OrdinalIgnoreCase.Equals(Address, other.Address);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a WithContext node and a WithoutContext
            // node with the same address are unequal here.
            return obj.GetType() == GetType() && Equals((GenericUserTaskNodeInternal)obj);
        }

        /// <summary>
        /// The hash uses the same case-insensitive address as Equals, so nodes that are equal hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Address);
        }

        /// <summary>
        /// Both operators go through object.Equals, so they handle nulls and then apply the runtime
        /// type check of Equals(object).
        /// </summary>
        public static bool operator ==(GenericUserTaskNodeInternal left, GenericUserTaskNodeInternal right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(GenericUserTaskNodeInternal left, GenericUserTaskNodeInternal right)
        {
            return !Equals(left, right);
        }
    }
}
