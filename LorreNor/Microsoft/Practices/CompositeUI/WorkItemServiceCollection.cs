/*
 * Adapts a work item's ServiceCollection to the platform IServiceCollection interface by
 * forwarding each call to the wrapped collection. Lookups pass straight through. Every registering
 * method (Add, AddNew and AddOnDemand) first checks the read-only flag fixed at construction, and
 * throws ReadOnlyException when it is set. Get differs from TryGet in that it turns a failed
 * lookup into a KeyNotFoundException. Child collections cannot be created through this wrapper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A work item's <see cref="ServiceCollection"/> seen as a
    /// <see cref="LorreNor.Shared.IServiceCollection"/>, so environments and other platform code can
    /// use the work item's services as their parent collection.
    /// </summary>
    internal sealed class WorkItemServiceCollection : LorreNor.Shared.IServiceCollection
    {
        /// <summary>
        /// The wrapped collection holds all registrations; this wrapper keeps no state of its own
        /// beyond the read-only flag.
        /// </summary>
        private readonly ServiceCollection services;
        /// <summary>
        /// Fixed at construction. When true, every Add, AddNew and AddOnDemand overload throws
        /// before the wrapped collection is touched, while the read methods keep working.
        /// </summary>
        private readonly bool readOnly;

        public WorkItemServiceCollection(ServiceCollection services, bool readOnly)
        {
            if (services == null) throw new ArgumentNullException("services");
            this.services = services;
            this.readOnly = readOnly;
        }

        public object GetService(Type serviceType)
        {
            return services.Get(serviceType, false);
        }

        public bool Contains(Type serviceType)
        {
            return services.Contains(serviceType);
        }

        public bool Contains<TService>()
        {
            return services.Contains(typeof(TService));
        }

        /// <summary>
        /// A lookup that TryGet reports as failed becomes a KeyNotFoundException whose message
        /// names the requested type, so this method never returns for an unregistered type.
        /// </summary>
        public object Get(Type serviceType)
        {
            object service;
            if (!services.TryGet(serviceType, out service))
                throw new KeyNotFoundException(string.Format(CultureInfo.CurrentCulture, "Сервиса с типом: [{0}] не зарегистрировано", serviceType));
            return service;
        }

        public TService Get<TService>()
        {
            // The cast throws InvalidCastException if the instance registered under
            // typeof(TService) is not a TService.
            return (TService)Get(typeof(TService));
        }

        public bool TryGet(Type serviceType, out object serviceInstance)
        {
            return services.TryGet(serviceType, out serviceInstance);
        }

        public bool TryGet<TService>(out TService serviceInstance)
        {
            object service;
            // A registration whose instance is not a TService counts as not found: the out value
            // becomes default(TService) and the result is false, so this overload reports a type
            // mismatch instead of throwing on a cast.
            bool found = services.TryGet(typeof(TService), out service) && service is TService;
            serviceInstance = found ? (TService)service : default(TService);
            return found;
        }

        /// <summary>
        /// Resolve does not look up an existing registration here; it hands the type to the
        /// collection's BuildTransient.
        /// </summary>
        public object Resolve(Type serviceType)
        {
            return services.BuildTransient(serviceType);
        }

        public TService Resolve<TService>()
        {
            return (TService)Resolve(typeof(TService));
        }

        public void Add(Type serviceType, object serviceInstance)
        {
            // CheckWritable comes before each write, so a read-only wrapper throws before the
            // wrapped collection is changed.
            CheckWritable();
            services.Add(serviceType, serviceInstance);
        }

        public void Add<TService>(TService serviceInstance)
        {
            CheckWritable();
            services.Add(serviceInstance);
        }

        public object AddNew(Type serviceType, Type registerAs)
        {
            CheckWritable();
            return services.AddNew(serviceType, registerAs);
        }

        public TRegisterAs AddNew<TService, TRegisterAs>() where TService : TRegisterAs
        {
            CheckWritable();
            return services.AddNew<TService, TRegisterAs>();
        }

        public object AddNew(Type serviceType)
        {
            CheckWritable();
            return services.AddNew(serviceType);
        }

        public TService AddNew<TService>()
        {
            CheckWritable();
            return services.AddNew<TService>();
        }

        public void AddOnDemand(Type serviceType, Type registerAs)
        {
            CheckWritable();
            services.AddOnDemand(serviceType, registerAs);
        }

        public void AddOnDemand<TService, TRegisterAs>() where TService : TRegisterAs
        {
            CheckWritable();
            services.AddOnDemand<TService, TRegisterAs>();
        }

        public void AddOnDemand(Type serviceType)
        {
            CheckWritable();
            services.AddOnDemand(serviceType);
        }

        public void AddOnDemand<TService>()
        {
            CheckWritable();
            services.AddOnDemand<TService>();
        }

        [Obsolete("DEPRECATED! ERROR! Данный метод будет удален в ближайших версиях относительно 7.0.11.40. Требуется прекратить его использование максимально оперативно!", false)]
        public LorreNor.Shared.IServiceCollection CreateChildServiceCollection()
        {
            // Always throws NotSupportedException; child service collections for a work item come
            // from a child WorkItem instead.
            throw new NotSupportedException("Дочерние коллекции сервисов рабочего элемента создаются через дочерний WorkItem.");
        }

        /// <summary>
        /// Throws the platform ReadOnlyException when the wrapper was built read-only; otherwise it
        /// returns and lets the write go ahead.
        /// </summary>
        private void CheckWritable()
        {
            if (readOnly)
                throw new LorreNor.Shared.ReadOnlyException("Коллекция сервисов рабочего элемента доступна только для чтения.");
        }
    }
}
