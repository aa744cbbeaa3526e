/*
 * Keeps a work item's providers in a read-write locator: each one is stored under the register-as
 * type with its id, which maps to the provider instance, and under IProviderContainer<registerAs>
 * with the same id, which maps to the container wrapping it. Every add path ends in Build. Build
 * checks that the provider type is assignable and the internal key is free, runs the builder on
 * instances the lifetime container does not yet hold, and wraps them in a strong or weak
 * container. On-demand registrations store only a placeholder under the public key.
 * GetProviderContainers turns those placeholders into real registrations when it first meets them,
 * and it also unregisters containers whose provider is gone.
 */
using Microsoft.Practices.ObjectBuilder;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LorreNor.Uc.Cab.Extension
{
    /// <summary>
    /// Registers providers in a locator under two keys each: the register-as type with id maps to
    /// the provider, and IProviderContainer&lt;registerAs&gt; with id maps to its container.
    /// </summary>
    public sealed class ProviderCollection : IProviderCollection
    {
        /// <summary>
        /// Takes the lifetime container that owns containers and placeholders, the locator that
        /// holds both keys of each registration, and the builder used for BuildUp and TearDown.
        /// </summary>
        public ProviderCollection(ILifetimeContainer container, IReadWriteLocator locator, IBuilder<BuilderStage> builder, IProviderCollection parent)
        {
            this.builder = builder;
            this.container = container;
            this.locator = locator;
            this.parent = parent;
        }

        /// <summary>
        /// Registers a container built elsewhere. The container itself is passed to Build as the
        /// result, so it is reused instead of wrapped again, and its own Id decides both keys.
        /// </summary>
        public void AddContainer(IProviderContainer providerContainer)
        {
            if (providerContainer == null) throw new ArgumentNullException(nameof(providerContainer));
            if (providerContainer.RegisterAsType == null) throw new ArgumentNullException("providerContainer.ProviderType");
            if (providerContainer.ProviderType == null) throw new ArgumentNullException("providerContainer.InstanceType");

            // Only the local locator is checked, so a parent may already hold the same type and
            // id.
            if (locator.Contains(new DependencyResolutionLocatorKey(providerContainer.RegisterAsType, providerContainer.Id), SearchMode.Local))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Dublicate provider key. type=[{0}], id=[{1}]", providerContainer.RegisterAsType.FullName, providerContainer.Id));

            // A container that cannot yield an instance right now is rejected, and nothing is
            // added to the locator.
            if (providerContainer.TryGet(out var instance))
                Build(providerContainer.ProviderType, providerContainer.RegisterAsType, instance, providerContainer.Id, providerContainer);
            else
                throw new InvalidOperationException("Provider Container doesn't have provider instance.");
        }

        /// <summary>
        /// Registers under a null id, which is a key of its own, separate from any named
        /// registration of the same type.
        /// </summary>
        public object Add(object provider, Type registerAs)
        {
            return Add(provider, registerAs, null);
        }

        /// <summary>
        /// The assignability check in Build runs against the provider's runtime type. The return
        /// value is the container's Provider, which is the object BuildUp produced for this
        /// instance.
        /// </summary>
        public object Add(object provider, Type registerAs, string id)
        {
            if (provider == null) throw new ArgumentNullException("provider");
            if (registerAs == null) throw new ArgumentNullException("registerAs");

            // Build throws ArgumentException when the provider does not implement registerAs or
            // the key is already taken.
            return Build(provider.GetType(), registerAs, provider, id, null).Provider;
        }

        /// <summary>
        /// Forwards to the generic overload below with a null id. Overload resolution picks it
        /// because the first argument matches TRegisterAs exactly.
        /// </summary>
        public TRegisterAs Add<TRegisterAs>(TRegisterAs provider)
        {
            return Add(provider, null);
        }


        /// <summary>
        /// The key comes from the type argument, not the runtime type. The cast back is sound
        /// because Build has already checked that the runtime type is assignable to TRegisterAs.
        /// </summary>
        public TRegisterAs Add<TRegisterAs>(TRegisterAs provider, string id)
        {
            if (provider == null) throw new ArgumentNullException("provider");

            return (TRegisterAs)Build(provider.GetType(), typeof(TRegisterAs), provider, id, null).Provider;
        }

        /// <summary>
        /// Creates the provider through the builder and registers it under a null id.
        /// </summary>
        public object AddNew(Type providerType, Type registerAs)
        {
            return AddNew(providerType, registerAs, null);
        }

        public object AddNew(Type providerType, Type registerAs, string id)
        {
            if (providerType == null) throw new ArgumentNullException("providerType");
            if (registerAs == null) throw new ArgumentNullException("registerAs");

            // A null item makes Build create the instance through the builder.
            return Build(providerType, registerAs, null, id, null).Provider;
        }

        /// <summary>
        /// The cast to TProvider holds because Build checked that providerType is assignable to
        /// registerAs and the builder created an instance of providerType.
        /// </summary>
        public TProvider AddNew<TProvider, TRegisterAs>()
            where TProvider : TRegisterAs
        {
            return (TProvider)AddNew(typeof(TProvider), typeof(TRegisterAs), null);
        }

        public TProvider AddNew<TProvider, TRegisterAs>(string id)
            where TProvider : TRegisterAs
        {
            return (TProvider)AddNew(typeof(TProvider), typeof(TRegisterAs), id);
        }

        public void AddOnDemand(Type registerAs, Type providerType)
        {
            AddOnDemand(registerAs, providerType, null);
        }

        /// <summary>
        /// Nothing is built here, so errors in providerType, such as a type that does not implement
        /// registerAs, surface only later, when GetProviderContainers builds the placeholder.
        /// </summary>
        public void AddOnDemand(Type registerAs, Type providerType, string id)
        {
            if (registerAs == null) throw new ArgumentNullException(nameof(registerAs));
            if (providerType == null) throw new ArgumentNullException(nameof(providerType));

            // The placeholder occupies the same public key the real provider will later use. A
            // second on-demand registration or AddContainer call with the same type and id is
            // therefore rejected by the check below.
            DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(registerAs, id);

            if (locator.Contains(key, SearchMode.Local))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Dublicate provider key. type=[{0}], id=[{1}]", registerAs.FullName, id));

            // Only the placeholder is stored; the provider type is built when
            // GetProviderContainers first finds it.
            DemandAddPlaceholderBase placeholderBase = new TypedDemandAddPlaceholder(registerAs, id, providerType);

            locator.Add(key, placeholderBase);
            // The lifetime container also holds the placeholder so it is disposed with the others.
            container.Add(placeholderBase);
        }

        public void AddOnDemand<TProvider, TRegisterAs>()
            where TProvider : TRegisterAs
        {
            AddOnDemand(typeof(TRegisterAs), typeof(TProvider), null);
        }

        public void AddOnDemand<TProvider, TRegisterAs>(string id)
            where TProvider : TRegisterAs
        {
            AddOnDemand(typeof(TRegisterAs), typeof(TProvider), id);
        }

        public void AddOnDemand<TRegisterAs>(FactoryHandler<TRegisterAs> factory)
        {
            AddOnDemand(factory, null);
        }

        /// <summary>
        /// The factory is not called here. It runs once, inside ConstructLocalInternal, the first
        /// time GetProviderContainers meets the placeholder.
        /// </summary>
        public void AddOnDemand<TRegisterAs>(FactoryHandler<TRegisterAs> factory, string id)
        {
            if (factory == null) throw new ArgumentNullException(nameof(factory));

            // The key uses the type argument, so the factory's result is registered under
            // TRegisterAs whatever its concrete class is.
            DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(typeof(TRegisterAs), id);

            if (locator.Contains(key, SearchMode.Local))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Dublicate provider key. type=[{0}], id=[{1}]", typeof(TRegisterAs).FullName, id));

            DemandAddPlaceholderBase placeholder = new FactoryDemandAddPlaceholder<TRegisterAs>(typeof(TRegisterAs), id, factory);

            locator.Add(key, placeholder);
            container.Add(placeholder);
        }

        public void AddOnDemand<TRegisterAs, TData>(FactoryHandler<TRegisterAs, TData> factory, TData data)
        {
            AddOnDemand(factory, data, null);
        }

        /// <summary>
        /// The data value is held by the placeholder until the factory is invoked, so it stays
        /// reachable from the locator and lifetime container until then.
        /// </summary>
        public void AddOnDemand<TRegisterAs, TData>(FactoryHandler<TRegisterAs, TData> factory, TData data, string id)
        {
            if (factory == null) throw new ArgumentNullException(nameof(factory));

            DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(typeof(TRegisterAs), id);

            if (locator.Contains(key, SearchMode.Local))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Dublicate provider key. type=[{0}], id=[{1}]", typeof(TRegisterAs).FullName, id));

            // The same data object is passed to the factory on its single call.
            DemandAddPlaceholderBase placeholder = new FactoryDemandAddPlaceholder<TRegisterAs, TData>(typeof(TRegisterAs), id, factory, data);

            locator.Add(key, placeholder);
            container.Add(placeholder);
        }

        /// <summary>
        /// Stands in the locator until the real provider is first requested.
        /// </summary>
        private class DemandAddPlaceholderBase
        {
            /// <summary>
            /// The id and register-as type are kept so the placeholder can be removed and replaced
            /// by exactly the same key later.
            /// </summary>
            private string id;
            private Type typeToRegister;

            public DemandAddPlaceholderBase(Type typeToRegister, string id)
            {
                this.typeToRegister = typeToRegister;
                this.id = id;
            }

            public string Id
            {
                get { return id; }
            }

            public Type TypeToRegister
            {
                get { return typeToRegister; }
            }
        }

        /// <summary>
        /// Records the concrete class that Build will create through the builder when the
        /// placeholder is resolved.
        /// </summary>
        private class TypedDemandAddPlaceholder : DemandAddPlaceholderBase
        {
            public TypedDemandAddPlaceholder(Type typeToRegister, string id, Type typeToCreate)
                : base(typeToRegister, id)
            {
                this.typeToCreate = typeToCreate;
            }

            public Type TypeToCreate
            {
                get { return typeToCreate; }
            }

            private Type typeToCreate;
        }

        /// <summary>
        /// Lets ConstructLocalInternal call any factory without knowing its type arguments.
        /// </summary>
        private abstract class FactoryDemandAddPlaceholderBase : DemandAddPlaceholderBase
        {
            public abstract object CreateInstance();

            public FactoryDemandAddPlaceholderBase(Type typeToRegister, string id)
                : base(typeToRegister, id) { }
        }

        private class FactoryDemandAddPlaceholder<TRegisterAs> : FactoryDemandAddPlaceholderBase
        {
            public FactoryDemandAddPlaceholder(Type typeToRegister, string id, FactoryHandler<TRegisterAs> handler)
                : base(typeToRegister, id)
            {
                this.handler = handler;
            }

            /// <summary>
            /// Returns the handler's result boxed as object. A null result is rejected by
            /// ConstructLocalInternal.
            /// </summary>
            public override object CreateInstance()
            {
                return handler.Invoke();
            }

            private FactoryHandler<TRegisterAs> handler;
        }

        private class FactoryDemandAddPlaceholder<TRegisterAs, TData> : FactoryDemandAddPlaceholderBase
        {
            public FactoryDemandAddPlaceholder(Type typeToRegister, string id, FactoryHandler<TRegisterAs, TData> handler, TData data)
                : base(typeToRegister, id)
            {
                this.handler = handler;
                this.data = data;
            }

            /// <summary>
            /// Calls the handler with the data captured at registration.
            /// </summary>
            public override object CreateInstance()
            {
                return handler.Invoke(data);
            }

            private FactoryHandler<TRegisterAs, TData> handler;
            private TData data;
        }

        /// <summary>
        /// Removal is by the container's type and id, so it removes whatever is currently
        /// registered under those keys, whether or not that is this same container object.
        /// </summary>
        public void RemoveContainer(IProviderContainer providerContainer)
        {
            if (providerContainer == null) throw new ArgumentNullException(nameof(providerContainer));

            Remove(providerContainer.RegisterAsType, providerContainer.Id);
        }

        public void Remove(Type registerAs)
        {
            Remove(registerAs, null);
        }

        /// <summary>
        /// With a null id only the registration without id is removed; named registrations of the
        /// same type stay.
        /// </summary>
        public void Remove(Type registerAs, string id)
        {
            if (registerAs == null) throw new ArgumentNullException("registerAs");

            // Removes the public key first; the container under the internal key is then torn down
            // only if no other locator entry still points to it.
            locator.Remove(new DependencyResolutionLocatorKey(registerAs, id));

            // If the public key held an on-demand placeholder, no internal key exists yet, and
            // removing the public key above is all that happens.
            Type internalType = GetInternalRegisterType(registerAs);
            DependencyResolutionLocatorKey internalKey = new DependencyResolutionLocatorKey(internalType, id);

            // Only this collection's own locator is checked, so registrations in ancestor locators
            // are never torn down from here.
            if (locator.Contains(internalKey, SearchMode.Local))
            {
                object target = locator.Get(internalKey, SearchMode.Local);

                bool needRemove = true;

                // The internal key is removed before the scan, so the scan counts only references
                // other than the one being dropped.
                locator.Remove(new DependencyResolutionLocatorKey(internalType, id));

                // The same container can be registered under several keys; tearing it down while
                // still referenced would break those registrations.
                foreach (KeyValuePair<object, object> pari in locator)
                {
                    if (pari.Value == target)
                    {
                        needRemove = false;
                        break;
                    }
                }

                if (needRemove)
                {
                    // A container whose instance is already gone skips TearDown but is still taken
                    // out of the lifetime container.
                    IProviderContainer pc = target as IProviderContainer;

                    if (pc != null && pc.TryGet(out object instance))
                        builder.TearDown(locator, instance);

                    // Runs even when the target is not an IProviderContainer, in which case null
                    // is passed.
                    container.Remove(pc);
                }
            }
        }

        /// <summary>
        /// Being an iterator, it calls GetProviderContainers only when enumeration starts, so the
        /// cleanup of waiting containers and the building of placeholders happen then, not at the
        /// call.
        /// </summary>
        public IEnumerable<TRegisterAs> GetProviders<TRegisterAs>(SearchMode mode)
        {
            foreach (var container in GetProviderContainers<TRegisterAs>(mode))
            {
                // Disabled containers and those whose instance is gone are skipped.
                if (container.Enabled && ((IProviderContainer)container).TryGet(out object provider))
                    yield return (TRegisterAs)provider;
            }
        }

        /// <summary>
        /// Runs eagerly and returns a finished list. Containers come first, nearest locator first
        /// in enumeration order, and containers built from placeholders are appended after them.
        /// </summary>
        public IEnumerable<IProviderContainer<TRegisterAs>> GetProviderContainers<TRegisterAs>(SearchMode mode)
        {
            IReadableLocator loc = locator;
            // Tracks container ids already seen so a container reached through several keys or
            // ancestor locators is listed once.
            Dictionary<Guid, string> cuidMap = new Dictionary<Guid, string>();
            List<IProviderContainer<TRegisterAs>> list = new List<IProviderContainer<TRegisterAs>>();
            List<IProviderContainer<TRegisterAs>> deleteWaiteList = new List<IProviderContainer<TRegisterAs>>();
            List<DemandAddPlaceholderBase> typedDemandAddPlaceholders = new List<DemandAddPlaceholderBase>();

            do
            {
                foreach (var pair in loc)
                {
                    // The locator can hold entries under other key kinds, and those are never
                    // provider registrations.
                    if (!(pair.Key is DependencyResolutionLocatorKey))
                        continue;

                    // Internal keys map to containers, so this branch sees each registration
                    // through its IProviderContainer<TRegisterAs> entry, while public keys
                    // normally map to provider instances and fall through.
                    if (pair.Value is IProviderContainer<TRegisterAs> container && !cuidMap.ContainsKey(container.UniqId))
                    {
                        // Only the key matters; the value is a dummy.
                        cuidMap[container.UniqId] = string.Empty;

                        // Containers whose instance is gone are collected and unregistered after
                        // the scan, since the locator can't be changed while it is being
                        // enumerated.
                        if (container.WaiteRemove)
                            deleteWaiteList.Add(container);
                        else
                            list.Add(container);
                    }
                    else if (pair.Value is DemandAddPlaceholderBase demandAddPlaceholderBase && demandAddPlaceholderBase.TypeToRegister == typeof(TRegisterAs))
                        typedDemandAddPlaceholders.Add(demandAddPlaceholderBase);
                }
                // Local mode scans only this locator; otherwise the loop climbs each ParentLocator
                // until null.
                if (mode == SearchMode.Local)
                    break;
            } while ((loc = loc.ParentLocator) != null);

            // Each waiting container goes through Remove, so its instance is torn down only if no
            // other locator entry refers to it. It is not in the returned list.
            foreach (IProviderContainer container in deleteWaiteList)
                Remove(container.RegisterAsType, container.Id);

            // On-demand placeholders are built now, which replaces each placeholder in the locator
            // with the real registration.
            foreach (var placeholder in typedDemandAddPlaceholders)
                list.Add(ConstructLocalInternal(placeholder) as IProviderContainer<TRegisterAs>);
            return list;
        }

        /// <summary>
        /// result is a container supplied by AddContainer or null; item is an existing instance or
        /// null when the builder must create one.
        /// </summary>
        private IProviderContainer Build(Type typeToBuild, Type typeToRegisterAs, object item, string id, IProviderContainer result)
        {
            // Example: registering a class under an interface it does not implement throws here
            // before anything is built.
            if (!typeToRegisterAs.IsAssignableFrom(typeToBuild))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Type [{0}] is not realize [{1}].", typeToBuild, typeToRegisterAs), nameof(typeToBuild));

            Type internalRegisterType = GetInternalRegisterType(typeToRegisterAs);
            // Only the internal key is checked here, while the on-demand and AddContainer paths
            // check the public key.
            if (locator.Contains(new DependencyResolutionLocatorKey(internalRegisterType, id), SearchMode.Local))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Dublicate provider key. type=[{0}], id=[{1}]", typeToRegisterAs.FullName, id));


            // A null item lets BuildUp create typeToBuild, which is the AddNew and typed on-demand
            // path.
            if (item == null)
                result = BuildFirstTimeItem(typeToBuild, typeToRegisterAs, null, id, result, internalRegisterType);
            else
            {
                // An instance already owned by the lifetime container skips BuildUp, so it is not
                // injected twice; it only gets new keys.
                if (!container.Contains(item))
                    result = BuildFirstTimeItem(typeToBuild, typeToRegisterAs, item, id, result, internalRegisterType);
                else
                    result = BuildRepeatedItem(typeToRegisterAs, item, id, result, internalRegisterType);
            }
            return result;
        }

        private IProviderContainer BuildFirstTimeItem(Type typeToBuild, Type typeToRegisterAs, object item, string id, IProviderContainer result, Type internalRegisterType)
        {
            // A fresh policy list is used for each build, so the non-singleton default applies to
            // this call only.
            PolicyList buildCache = new PolicyList();
            // Non-singleton policy keeps BuildUp from caching the instance under the build type as
            // a shared singleton.
            buildCache.SetDefault<ISingletonPolicy>(new SingletonPolicy(false));

            // The object BuildUp returns is the one wrapped and registered, so with a null item it
            // is the newly created instance.
            item = builder.BuildUp(
                locator,
                typeToBuild,
                id,
                item,
                buildCache);

            // A container supplied by AddContainer is reused; otherwise a strong or weak one is
            // chosen by CreateContainer.
            result = result ?? CreateContainer(typeToRegisterAs, item, id);

            // The guard keeps the same container from being added twice to the lifetime container
            // when it is registered again.
            if (!container.Contains(result))
                container.Add(result);


            // BuildUp may have registered the instance under its concrete type; that key is
            // dropped so lookups go through the register-as type.
            if (typeToRegisterAs != typeToBuild)
            {
                locator.Remove(new DependencyResolutionLocatorKey(typeToBuild, id));
            }
            // The internal key is added first, then the public key maps to the container's
            // Provider rather than directly to item.
            locator.Add(new DependencyResolutionLocatorKey(internalRegisterType, id), result);
            locator.Add(new DependencyResolutionLocatorKey(typeToRegisterAs, id), result.Provider);
            return result;
        }

        /// <summary>
        /// Used when the lifetime container already holds the instance itself. The result gets the
        /// same two keys but no BuildUp and no removal of a concrete-type key.
        /// </summary>
        private IProviderContainer BuildRepeatedItem(Type typeToRegisterAs, object item, string id, IProviderContainer result, Type internalRegisterType)
        {
            result = result ?? CreateContainer(typeToRegisterAs, item, id);

            if (!container.Contains(result))
                container.Add(result);

            locator.Add(new DependencyResolutionLocatorKey(internalRegisterType, id), result);
            locator.Add(new DependencyResolutionLocatorKey(typeToRegisterAs, id), result.Provider);
            return result;
        }

        /// <summary>
        /// Example: IFoo becomes IProviderContainer&lt;IFoo&gt;, the internal key type used by
        /// Build, Remove and the container scan.
        /// </summary>
        private Type GetInternalRegisterType(Type typeToRegisterAs)
        {
            return typeof(IProviderContainer<>).MakeGenericType(typeToRegisterAs);
        }

        /// <summary>
        /// Example: an instance whose class is marked with CabWeakReferenceProviderAttribute and is
        /// registered as IFoo gets WeakRefProviderContainer&lt;IFoo&gt;; any other instance, or a
        /// null item, gets ProviderContainer&lt;IFoo&gt;.
        /// </summary>
        private IProviderContainer CreateContainer(Type typeToRegisterAs, object item, string id)
        {
            Type containerType;

            // Only the instance's own class is checked for the attribute, matching Inherited =
            // false.
            if (item != null && item.GetType().IsDefined(typeof(CabWeakReferenceProviderAttribute), false))
                containerType = typeof(WeakRefProviderContainer<>).MakeGenericType(typeToRegisterAs);
            else
                containerType = typeof(ProviderContainer<>).MakeGenericType(typeToRegisterAs);

            // Both container types are created with the arguments id and item in that order, so
            // their constructors must accept that pair.
            IProviderContainer result = (IProviderContainer)Activator.CreateInstance(containerType, id, item);

            return result;
        }

        /// <summary>
        /// Replaces one placeholder with a real registration under the same type and id and returns
        /// its container.
        /// </summary>
        private IProviderContainer ConstructLocalInternal(DemandAddPlaceholderBase placeholder)
        {
            IProviderContainer result = null;

            TypedDemandAddPlaceholder typedPlaceholder = placeholder as TypedDemandAddPlaceholder;
            FactoryDemandAddPlaceholderBase factoryPlaceholder = placeholder as FactoryDemandAddPlaceholderBase;

            if (typedPlaceholder == null && factoryPlaceholder == null)
                throw new InvalidOperationException("Invalid Placeholder type");

            // Removes the placeholder by register-as type with its id, before building so
            // Build's duplicate check passes.
            Remove(placeholder.TypeToRegister, placeholder.Id);

            // The builder creates TypeToCreate, and Build checks that it is assignable to the
            // register-as type only at this point.
            if (typedPlaceholder != null)
                result = Build(typedPlaceholder.TypeToCreate, placeholder.TypeToRegister, null, placeholder.Id, null);
            else if (factoryPlaceholder != null)
            {
                object createdServiceInstance = factoryPlaceholder.CreateInstance();
                // The message text is not formatted, so it keeps the literal placeholder.
                if (createdServiceInstance == null) throw new InvalidOperationException("Factory [{0}] must return not null value.");

                // The factory's result is registered using its runtime type. If the lifetime
                // container already holds that instance, Build takes the repeated-item path
                // without BuildUp.
                result = Build(createdServiceInstance.GetType(), placeholder.TypeToRegister, createdServiceInstance, placeholder.Id, null);
            }

            return result;
        }

        /// <summary>
        /// Used for BuildUp when registering and for TearDown when the last reference to a
        /// container goes.
        /// </summary>
        private IBuilder<BuilderStage> builder;
        /// <summary>
        /// Holds placeholders and the two keys of each registration; ancestor locators are reached
        /// only through its ParentLocator chain in GetProviderContainers.
        /// </summary>
        private IReadWriteLocator locator;
        /// <summary>
        /// Owns containers and on-demand placeholders; Remove takes containers out of it once they
        /// are no longer referenced.
        /// </summary>
        private ILifetimeContainer container;
        private IProviderCollection parent;
    }
}
