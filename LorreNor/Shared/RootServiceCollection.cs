/*
 * Works as a small dependency container. Instances are kept in one concurrent map keyed by
 * contract type. On-demand registrations map a contract to an implementation type; each is built
 * on first lookup and then moves into the instance map. Lookups that find nothing here go to the
 * parent collection, and Resolve builds objects through a public constructor whose parameters it
 * can supply from those same lookups. Registration rejects a contract already present in either
 * map of this collection, but a contract the parent holds can be registered here and then shadows
 * it.
 */
namespace LorreNor.Shared
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Коллекция сервисов, которую хост передает оболочке как корневой <see cref="IServiceProvider"/>:
    /// экземпляры по типу контракта, сервисы «по требованию» (создаются при первом обращении) и родительская коллекция,
    /// в которой ищется то, чего нет в этой.
    /// </summary>
    public class RootServiceCollection : IServiceCollection, IReadOnlyServiceCollection
    {
        private readonly IReadOnlyServiceCollection parent;
        private readonly ConcurrentDictionary<Type, object> services = new ConcurrentDictionary<Type, object>();
        /// <summary>
        /// Maps a contract type to its implementation type. An entry is removed once its instance
        /// is built, so each contract sits in at most one of the two maps.
        /// </summary>
        private readonly ConcurrentDictionary<Type, Type> onDemand = new ConcurrentDictionary<Type, Type>();
        /// <summary>
        /// Serialises on-demand builds so only one instance per contract gets stored. Monitor locks
        /// are reentrant, so a build that needs another on-demand service can obtain it on the same
        /// thread.
        /// </summary>
        private readonly object buildLock = new object();

        public RootServiceCollection()
            : this(null)
        {
        }

        /// <param name="parent">Родительская коллекция или <see langword="null"/>.</param>
        public RootServiceCollection(IReadOnlyServiceCollection parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Родительская коллекция или <see langword="null"/>.
        /// </summary>
        public IReadOnlyServiceCollection Parent => this.parent;

        #region IReadOnlyServiceCollection

        public object GetService(Type serviceType)
        {
            // Returns null instead of throwing, as IServiceProvider callers expect.
            return this.TryGet(serviceType, out var service) ? service : null;
        }

        public bool Contains(Type serviceType)
        {
            if (serviceType == null) throw new ArgumentNullException(nameof(serviceType));
            // Also counts on-demand contracts that are not built yet, and asks the parent chain
            // last.
            return this.services.ContainsKey(serviceType) || this.onDemand.ContainsKey(serviceType)
                || (this.parent != null && this.parent.Contains(serviceType));
        }

        public bool Contains<TService>() => this.Contains(typeof(TService));

        public object Get(Type serviceType)
        {
            if (this.TryGet(serviceType, out var service))
                return service;
            // Thrown only after the parent chain has been searched as well.
            throw new ServiceNotFoundException(serviceType, this.GetType().Name);
        }

        public TService Get<TService>() => (TService)this.Get(typeof(TService));

        public bool TryGet(Type serviceType, out object serviceInstance)
        {
            if (serviceType == null) throw new ArgumentNullException(nameof(serviceType));

            if (this.services.TryGetValue(serviceType, out serviceInstance))
                return true;

            // The unlocked check keeps lookups of built instances and unknown types free of the
            // lock.
            if (this.onDemand.ContainsKey(serviceType))
            {
                lock (this.buildLock)
                {
                    // Re-checked under the lock because another thread may have built the service
                    // between the two checks.
                    if (this.services.TryGetValue(serviceType, out serviceInstance))
                        return true;
                    if (this.onDemand.TryGetValue(serviceType, out var implementation))
                    {
                        // If the constructor throws, nothing is stored and the registration stays,
                        // so a later lookup tries again.
                        serviceInstance = this.Resolve(implementation);
                        // The instance is stored before the on-demand entry is removed, so
                        // Contains and concurrent lookups find the contract in one map or the
                        // other at every moment.
                        this.services[serviceType] = serviceInstance;
                        this.onDemand.TryRemove(serviceType, out _);
                        return true;
                    }
                }
            }

            // On-demand registrations of the parent are built and kept in the parent, not here.
            if (this.parent != null)
                return this.parent.TryGet(serviceType, out serviceInstance);

            serviceInstance = null;
            return false;
        }

        public bool TryGet<TService>(out TService serviceInstance)
        {
            if (this.TryGet(typeof(TService), out var instance))
            {
                serviceInstance = (TService)instance;
                return true;
            }

            serviceInstance = default(TService);
            return false;
        }

        /// <summary>
        /// Создает экземпляр типа (не регистрируя его): берется открытый конструктор с наибольшим числом параметров,
        /// все параметры которого есть в коллекции.
        /// </summary>
        public object Resolve(Type serviceType)
        {
            if (serviceType == null) throw new ArgumentNullException(nameof(serviceType));
            if (serviceType.IsAbstract || serviceType.IsInterface || serviceType.ContainsGenericParameters)
                throw new InvalidOperationException("Тип [" + serviceType + "] не может быть построен: он абстрактный или открытый обобщенный.");

            // Constructors with the most parameters are tried first, and those with equal counts
            // keep their reflection order. A public parameterless constructor always passes the
            // argument check.
            foreach (var ctor in serviceType.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = ctor.GetParameters();
                var arguments = new object[parameters.Length];
                var resolved = true;
                for (var i = 0; i < parameters.Length && resolved; i++)
                    resolved = this.TryGetArgument(parameters[i].ParameterType, out arguments[i]);

                if (!resolved)
                    continue;

                try
                {
                    return ctor.Invoke(arguments);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    // Unwraps the reflection wrapper so callers see the constructor's own
                    // exception as the inner one.
                    throw new InvalidOperationException("Ошибка создания экземпляра типа [" + serviceType + "].", ex.InnerException);
                }
            }

            throw new InvalidOperationException("Тип [" + serviceType + "] не имеет открытого конструктора, параметры которого зарегистрированы в коллекции сервисов.");
        }

        public TService Resolve<TService>() => (TService)this.Resolve(typeof(TService));

        private bool TryGetArgument(Type parameterType, out object argument)
        {
            // Hands out the collection itself for these three types although they are never
            // registered, so constructors can take the container.
            if (parameterType == typeof(IServiceProvider) || parameterType == typeof(IReadOnlyServiceCollection) || parameterType == typeof(IServiceCollection))
            {
                argument = this;
                return true;
            }

            return this.TryGet(parameterType, out argument);
        }

        #endregion

        #region IServiceCollection

        public void Add(Type serviceType, object serviceInstance)
        {
            if (serviceType == null) throw new ArgumentNullException(nameof(serviceType));
            if (serviceInstance == null) throw new ArgumentNullException(nameof(serviceInstance));
            if (!serviceType.IsInstanceOfType(serviceInstance))
                throw new ArgumentException("Тип сервиса [" + serviceInstance.GetType() + "] не может быть приведен к типу контракта [" + serviceType + "].", nameof(serviceInstance));
            // A contract still waiting in onDemand counts as registered, so an instance cannot
            // replace an unbuilt on-demand service, and TryAdd catches a duplicate in the instance
            // map.
            if (this.onDemand.ContainsKey(serviceType) || !this.services.TryAdd(serviceType, serviceInstance))
                throw new ArgumentException("Сервис с типом [" + serviceType + "] уже зарегистрирован.", nameof(serviceType));
        }

        public void Add<TService>(TService serviceInstance) => this.Add(typeof(TService), serviceInstance);

        public object AddNew(Type serviceType, Type registerAs)
        {
            if (registerAs == null) throw new ArgumentNullException(nameof(registerAs));
            // The object is built before registerAs is checked against it, so a failed Add leaves
            // a constructed but unregistered instance.
            var instance = this.Resolve(serviceType);
            this.Add(registerAs, instance);
            return instance;
        }

        public TRegisterAs AddNew<TService, TRegisterAs>() where TService : TRegisterAs
            => (TRegisterAs)this.AddNew(typeof(TService), typeof(TRegisterAs));

        public object AddNew(Type serviceType) => this.AddNew(serviceType, serviceType);

        public TService AddNew<TService>() => (TService)this.AddNew(typeof(TService));

        public void AddOnDemand(Type serviceType, Type registerAs)
        {
            if (serviceType == null) throw new ArgumentNullException(nameof(serviceType));
            if (registerAs == null) throw new ArgumentNullException(nameof(registerAs));
            // Checked here because the build in TryGet stores the instance without any type check.
            if (!registerAs.IsAssignableFrom(serviceType))
                throw new ArgumentException("Тип [" + serviceType + "] не реализует контракт [" + registerAs + "].", nameof(serviceType));
            if (this.services.ContainsKey(registerAs) || !this.onDemand.TryAdd(registerAs, serviceType))
                throw new ArgumentException("Сервис с типом [" + registerAs + "] уже зарегистрирован.", nameof(registerAs));
        }

        public void AddOnDemand<TService, TRegisterAs>() where TService : TRegisterAs
            => this.AddOnDemand(typeof(TService), typeof(TRegisterAs));

        public void AddOnDemand(Type serviceType) => this.AddOnDemand(serviceType, serviceType);

        public void AddOnDemand<TService>() => this.AddOnDemand(typeof(TService));

        /// <summary>
        /// The child starts empty and falls back to this collection for every lookup it cannot
        /// satisfy itself.
        /// </summary>
        [Obsolete("DEPRECATED! ERROR! Данный метод будет удален в ближайших версиях относительно 7.0.11.40. Требуется прекратить его использование максимально оперативно!", false)]
        public IServiceCollection CreateChildServiceCollection() => new RootServiceCollection(this);

        #endregion
    }
}
