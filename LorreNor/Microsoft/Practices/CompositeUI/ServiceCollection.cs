/*
 * Keeps a work item's services in its locator, keyed by registration type with a null ID. It
 * builds them with the ObjectBuilder builder under a singleton policy and hands each one to the
 * lifetime container. Every Add, AddNew and lazy on-demand build goes through Build, which refuses
 * a type already registered locally and raises Added after releasing the lock. Lookups try this
 * collection, then the parents in turn, then the outer provider. Remove tears a service down only
 * when no other key still holds the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Practices.CompositeUI.Properties;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// The services of a work item, kept in its locator under (service type, null). A lookup tries
    /// this work item, then its parent's services (unless the parent is hidden), then the outside
    /// service provider the work item was initialised with.
    /// </summary>
    public class ServiceCollection : IServiceProvider, IEnumerable<KeyValuePair<Type, object>>
    {
        private readonly ILifetimeContainer container;
        private readonly IReadWriteLocator locator;
        private readonly IBuilder<BuilderStage> builder;
        private readonly ServiceCollection parent;
        /// <summary>
        /// A factory, so the outer provider is fetched each time it is needed; a null factory or a
        /// null result means there are no outer services.
        /// </summary>
        private readonly Func<IServiceProvider> outerProvider;
        private readonly object syncRoot = new object();

        public ServiceCollection(ILifetimeContainer container, IReadWriteLocator locator, IBuilder<BuilderStage> builder, ServiceCollection parent)
            : this(container, locator, builder, parent, null)
        {
        }

        public ServiceCollection(ILifetimeContainer container, IReadWriteLocator locator, IBuilder<BuilderStage> builder,
                                 ServiceCollection parent, Func<IServiceProvider> outerProvider)
        {
            this.container = container;
            this.locator = locator;
            this.builder = builder;
            this.parent = parent;
            this.outerProvider = outerProvider;
        }

        public event EventHandler<DataEventArgs<object>> Added;
        public event EventHandler<DataEventArgs<object>> Removed;

        internal IBuilder<BuilderStage> Builder
        {
            get { return builder; }
        }

        internal IReadWriteLocator Locator
        {
            get { return locator; }
        }

        #region Add

        public void Add<TService>(TService serviceInstance)
        {
            Add(typeof(TService), serviceInstance);
        }

        public void Add(Type serviceType, object serviceInstance)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            Guard.ArgumentNotNull(serviceInstance, "serviceInstance");
            // The instance's runtime type is what gets built up, while the key uses serviceType.
            Build(serviceInstance.GetType(), serviceType, serviceInstance);
        }

        public TService AddNew<TService>()
        {
            return (TService)AddNew(typeof(TService), typeof(TService));
        }

        public TService AddNew<TService, TRegisterAs>()
            where TService : TRegisterAs
        {
            return (TService)AddNew(typeof(TService), typeof(TRegisterAs));
        }

        public object AddNew(Type serviceType)
        {
            return AddNew(serviceType, serviceType);
        }

        public object AddNew(Type serviceType, Type registerAs)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            Guard.ArgumentNotNull(registerAs, "registerAs");
            // With no instance given, the builder creates one of serviceType.
            return Build(serviceType, registerAs, null);
        }

        /// <summary>
        /// Registers the type to be built the first time the service is asked for.
        /// </summary>
        public void AddOnDemand<TService>()
        {
            AddOnDemand(typeof(TService), typeof(TService));
        }

        public void AddOnDemand<TService, TRegisterAs>()
            where TService : TRegisterAs
        {
            AddOnDemand(typeof(TService), typeof(TRegisterAs));
        }

        public void AddOnDemand(Type serviceType)
        {
            AddOnDemand(serviceType, serviceType);
        }

        public void AddOnDemand(Type serviceType, Type registerAs)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            Guard.ArgumentNotNull(registerAs, "registerAs");
            Guard.TypeIsAssignableFromType(serviceType, registerAs, "serviceType");
            DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(registerAs, null);
            lock (syncRoot)
            {
                // Only this collection is checked, so a type a parent already provides can be
                // registered again here, and local lookups then find this one first.
                if (locator.Contains(key, SearchMode.Local))
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "The service {0} is already registered.", registerAs), "registerAs");
                // Nothing is built and Added is not raised yet; TryGetLocal replaces the
                // placeholder with a built service on the first lookup.
                locator.Add(key, new DemandAddPlaceholder(serviceType));
            }
        }

        #endregion

        #region Get

        public TService Get<TService>()
        {
            return (TService)Get(typeof(TService), false);
        }

        public TService Get<TService>(bool ensureExists)
        {
            return (TService)Get(typeof(TService), ensureExists);
        }

        public object Get(Type serviceType)
        {
            return Get(serviceType, false);
        }

        /// <summary>
        /// The service registered under the type, or null; with <paramref name="ensureExists"/> a
        /// missing service throws <see cref="ServiceMissingException"/>.
        /// </summary>
        public object Get(Type serviceType, bool ensureExists)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            object service;
            // A lookup may build an on-demand service as a side effect.
            if (TryGet(serviceType, out service))
                return service;
            // Resources.ServiceMissing gives the message, with the service type filled into {0}.
            if (ensureExists)
                throw new ServiceMissingException(string.Format(CultureInfo.CurrentCulture, Resources.ServiceMissing, serviceType));
            return null;
        }

        /// <summary>
        /// The service registered under the type, or null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return Get(serviceType, false);
        }

        public bool TryGet(Type serviceType, out object service)
        {
            if (TryGetLocal(serviceType, out service))
                return true;
            // The parent's TryGet continues to its own parent and outer provider, so this
            // collection's outer provider is asked only after the whole parent chain finds
            // nothing.
            if (parent != null && parent.TryGet(serviceType, out service))
                return true;
            IServiceProvider provider = outerProvider == null ? null : outerProvider();
            service = provider == null ? null : provider.GetService(serviceType);
            // A null from the provider counts as not found, so the result tells whether service is
            // non-null.
            return service != null;
        }

        public bool Contains<TService>()
        {
            return Contains(typeof(TService), SearchMode.Up);
        }

        public bool Contains(Type serviceType)
        {
            return Contains(serviceType, SearchMode.Up);
        }

        public bool Contains(Type serviceType, SearchMode searchMode)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            // Contains does not build an on-demand service; a pending placeholder already counts
            // as present.
            if (locator.Contains(new DependencyResolutionLocatorKey(serviceType, null), SearchMode.Local))
                return true;
            if (searchMode == SearchMode.Local)
                return false;
            // With a parent, the parent's answer is final and this collection's own outer provider
            // is never asked; only a collection without a parent asks its provider.
            if (parent != null)
                return parent.Contains(serviceType, SearchMode.Up);
            IServiceProvider provider = outerProvider == null ? null : outerProvider();
            return provider != null && provider.GetService(serviceType) != null;
        }

        #endregion

        #region Remove

        public void Remove<TService>()
        {
            Remove(typeof(TService));
        }

        public void Remove(Type serviceType)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(serviceType, null);
            object service;
            lock (syncRoot)
            {
                // Only services registered in this collection are removed; a parent's service is
                // left alone.
                if (!locator.Contains(key, SearchMode.Local))
                    return;
                service = locator.Get(key, SearchMode.Local);
                locator.Remove(key);
                // A pending on-demand registration has nothing to tear down and raises no Removed
                // event.
                if (service is DemandAddPlaceholder)
                    return;
                // If the instance is still registered under another key, only this key goes. For
                // example, after Add<IFoo>(foo) and Add<IBar>(foo), Remove<IFoo>() leaves foo
                // registered under IBar with no teardown and no event.
                foreach (KeyValuePair<object, object> pair in locator)
                    if (ReferenceEquals(pair.Value, service))
                        return;
            }
            // Teardown, container removal and the Removed event run after the lock is released.
            builder.TearDown(locator, service);
            container.Remove(service);
            OnRemoved(service);
        }

        #endregion

        /// <summary>
        /// This collection seen as a <see cref="LorreNor.Shared.IServiceCollection"/>; with
        /// <paramref name="readOnly"/> every registration through the wrapper is refused.
        /// </summary>
        public LorreNor.Shared.IServiceCollection WrapIntoServiceCollection(bool readOnly)
        {
            return new WorkItemServiceCollection(this, readOnly);
        }

        /// <summary>
        /// Builds a new object of the type with this work item's dependencies, without
        /// registering it.
        /// </summary>
        internal object BuildTransient(Type typeToBuild)
        {
            // With singletons off by default the object is not kept as a singleton, and nothing
            // here adds it to the lifetime container or raises Added.
            PolicyList policies = new PolicyList();
            policies.SetDefault<ISingletonPolicy>(new SingletonPolicy(false));
            return builder.BuildUp(locator, typeToBuild, null, null, policies);
        }

        private bool TryGetLocal(Type serviceType, out object service)
        {
            DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(serviceType, null);
            lock (syncRoot)
            {
                if (!locator.Contains(key, SearchMode.Local))
                {
                    service = null;
                    return false;
                }
                service = locator.Get(key, SearchMode.Local);
                DemandAddPlaceholder placeholder = service as DemandAddPlaceholder;
                if (placeholder != null)
                {
                    // The placeholder key must go first because Build refuses a type already
                    // registered. Building under the lock, which Build takes again on the same
                    // thread, makes a concurrent lookup wait and then find the built instance
                    // rather than build a second one.
                    locator.Remove(key);
                    service = Build(placeholder.TypeToCreate, serviceType, null);
                }
            }
            return true;
        }

        private object Build(Type typeToBuild, Type typeToRegisterAs, object serviceInstance)
        {
            Guard.TypeIsAssignableFromType(typeToBuild, typeToRegisterAs, "typeToBuild");
            DependencyResolutionLocatorKey registerKey = new DependencyResolutionLocatorKey(typeToRegisterAs, null);
            lock (syncRoot)
            {
                if (locator.Contains(registerKey, SearchMode.Local))
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        "The service {0} is already registered.", typeToRegisterAs), "typeToRegisterAs");

                // An instance already in the lifetime container has been built up before, so it is
                // only registered under the new key.
                if (serviceInstance == null || !container.Contains(serviceInstance))
                {
                    DependencyResolutionLocatorKey buildKey = new DependencyResolutionLocatorKey(typeToBuild, null);
                    // Recorded before building so that afterwards only an entry the builder added
                    // during this call is removed.
                    bool buildKeyTaken = locator.Contains(buildKey, SearchMode.Local);
                    PolicyList policies = new PolicyList();
                    // The singleton policy is keyed by typeToBuild with a null ID, the same as
                    // buildKey.
                    policies.Set<ISingletonPolicy>(new SingletonPolicy(true), typeToBuild, null);
                    serviceInstance = builder.BuildUp(locator, typeToBuild, null, serviceInstance, policies);
                    // The builder keeps a new singleton under its concrete type; the service is
                    // known only under the type it is registered as.
                    if (!buildKeyTaken && typeToBuild != typeToRegisterAs &&
                        ReferenceEquals(locator.Get(buildKey, SearchMode.Local), serviceInstance))
                        locator.Remove(buildKey);
                }

                locator.Add(registerKey, serviceInstance);
                // From here the lifetime container holds the service until Remove takes it out.
                container.Add(serviceInstance);
            }
            // Raised outside the lock, so handlers do not run while other threads are kept waiting
            // on the collection.
            OnAdded(serviceInstance);
            return serviceInstance;
        }

        private void OnAdded(object service)
        {
            EventHandler<DataEventArgs<object>> handler = Added;
            if (handler != null)
                handler(this, new DataEventArgs<object>(service));
        }

        private void OnRemoved(object service)
        {
            EventHandler<DataEventArgs<object>> handler = Removed;
            if (handler != null)
                handler(this, new DataEventArgs<object>(service));
        }

        public IEnumerator<KeyValuePair<Type, object>> GetEnumerator()
        {
            List<KeyValuePair<Type, object>> result = new List<KeyValuePair<Type, object>>();
            // Takes a snapshot of this collection's own services only. Entries with an ID, keys of
            // other kinds and pending on-demand placeholders are skipped, parent services are not
            // included, and later changes do not affect an enumeration already started.
            foreach (KeyValuePair<object, object> pair in locator)
            {
                DependencyResolutionLocatorKey key = pair.Key as DependencyResolutionLocatorKey;
                if (key != null && key.ID == null && key.Type != null && !(pair.Value is DemandAddPlaceholder))
                    result.Add(new KeyValuePair<Type, object>(key.Type, pair.Value));
            }
            return result.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A private marker type, so no registered service can be taken for a pending on-demand
        /// registration.
        /// </summary>
        private sealed class DemandAddPlaceholder
        {
            private readonly Type typeToCreate;

            public DemandAddPlaceholder(Type typeToCreate)
            {
                this.typeToCreate = typeToCreate;
            }

            public Type TypeToCreate
            {
                get { return typeToCreate; }
            }
        }
    }

    /// <summary>
    /// A service that must be present is missing.
    /// </summary>
    [Serializable]
    public class ServiceMissingException : Exception
    {
        public ServiceMissingException()
        {
        }

        public ServiceMissingException(string message)
            : base(message)
        {
        }

        public ServiceMissingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ServiceMissingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
