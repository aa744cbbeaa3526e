/*
 * Builds a subsystem environment over a parent service collection and manages the composable parts
 * the catalog service creates for its address. Create validates inputs and wraps the parent.
 * Initialize creates and composes parts, Activate requires a prior Initialize, and TryDeinitialize
 * disposes parts newest first and allows Initialize again. Dispose runs both teardown steps once,
 * after which Initialize and Activate throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;

using LorreNor.Catalog;
using LorreNor.CompositeEnvironment;
using LorreNor.Instrumentation;
using LorreNor.Shared;

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Окружение (среда) подсистемы: собственная коллекция сервисов поверх родительской и составные части
    /// (<see cref="IComposablePart"/>), найденные в логическом каталоге по адресу окружения.
    /// Жизненный цикл: Create - Initialize - Activate - Deactivate - Deinitialize - Dispose.
    /// </summary>
    public sealed class EnvironmentShell : IDisposable
    {
        /// <summary>
        /// Адрес окружения без составных частей.
        /// </summary>
        public static readonly CatalogAddress EmptyEnviAddress = CreateEmptyAddress();

        /// <summary>
        /// Parts are kept in creation order, and deinitialization walks the list backwards so later
        /// parts are released before earlier ones.
        /// </summary>
        private readonly List<IComposablePart> parts = new List<IComposablePart>();
        private bool initialized;
        private bool disposed;

        private EnvironmentShell(IServiceCollection serviceCollection, string name, CatalogAddress address)
        {
            this.ServiceCollection = serviceCollection;
            this.Name = name;
            this.Address = address;
        }

        private static CatalogAddress CreateEmptyAddress()
        {
            var address = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog);
            address.MakeReadOnly();
            return address;
        }

        /// <summary>
        /// Создает окружение с дочерней коллекцией сервисов родителя.
        /// </summary>
        public static EnvironmentShell Create(IServiceCollection parentServiceCollection, string name, CatalogAddress address)
        {
            if (parentServiceCollection == null) throw new ArgumentNullException(nameof(parentServiceCollection));
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
            if (address == null) throw new ArgumentNullException(nameof(address));
            // The environment doesn't keep the parent collection itself; its ServiceCollection is
            // a new RootServiceCollection constructed over the parent.
            return new EnvironmentShell(new RootServiceCollection(parentServiceCollection), name, address);
        }

        public string Name { get; }

        public CatalogAddress Address { get; }

        /// <summary>
        /// Коллекция сервисов окружения.
        /// </summary>
        public IServiceCollection ServiceCollection { get; }

        public bool IsActive { get; private set; }

        /// <summary>
        /// Находит в каталоге составные части окружения и собирает их.
        /// </summary>
        public void Initialize(IProfilingEntry profilingEntry)
        {
            this.CheckNotDisposed();
            if (this.initialized)
                throw new InvalidOperationException("Окружение [" + this.Name + "] уже инициализировано.");

            // Parts load only when the address names a catalog and isn't the shared empty
            // instance; otherwise Initialize succeeds with zero parts.
            if (!ReferenceEquals(this.Address, EmptyEnviAddress) && !string.IsNullOrEmpty(this.Address.Catalog))
            {
                // A missing catalog service fails Initialize before any part is created.
                var catalogService = (ICatalogService)this.ServiceCollection.GetService(typeof(ICatalogService));
                if (catalogService == null)
                    throw new InvalidOperationException("Окружение [" + this.Name + "] по адресу [" + this.Address + "] не может быть инициализировано: сервис каталога не зарегистрирован.");

                // The collection is passed as the provider for created parts; the explicit cast
                // throws InvalidCastException if the collection doesn't also implement
                // IServiceProvider.
                foreach (var part in catalogService.CreateInstances<IComposablePart>(this.Address, (IServiceProvider)this.ServiceCollection))
                {
                    // The part is added before Compose, so a part whose Compose throws is still in
                    // the list and gets disposed by a later TryDeinitialize.
                    this.parts.Add(part);
                    part.Compose();
                }
            }

            this.initialized = true;
            // For an environment named Main with three parts the checkpoint text is "Main: 3"; no
            // checkpoint is made when profilingEntry is null.
            profilingEntry?.CreateCheckpoint("EnvironmentShell.Initialize", this.Name + ": " + this.parts.Count);
        }

        public void Activate(IProfilingEntry profilingEntry)
        {
            this.CheckNotDisposed();
            if (!this.initialized)
                throw new InvalidOperationException("Окружение [" + this.Name + "] не инициализировано.");
            this.IsActive = true;
            profilingEntry?.CreateCheckpoint("EnvironmentShell.Activate", this.Name);
        }

        public bool TryDeactivate(IProfilingEntry profilingEntry, out Exception exception)
        {
            exception = null;
            this.IsActive = false;
            return true;
        }

        /// <summary>
        /// Освобождает составные части окружения (в обратном порядке).
        /// </summary>
        public bool TryDeinitialize(IProfilingEntry profilingEntry, out Exception exception)
        {
            exception = null;
            for (var i = this.parts.Count - 1; i >= 0; i--)
            {
                try
                {
                    // Each part is disposed in its own try, so one failing Dispose doesn't stop
                    // the rest from being released.
                    this.parts[i].Dispose();
                }
                catch (Exception ex)
                {
                    // Errors chain: a first failure E1 is kept as is, a second E2 gives
                    // AggregateException(E1, E2), and a third E3 wraps that again as
                    // AggregateException(AggregateException(E1, E2), E3).
                    exception = exception == null ? ex : new AggregateException(exception, ex);
                }
            }

            // The list is cleared even when some Dispose calls threw, so failed parts are not
            // disposed a second time.
            this.parts.Clear();
            this.initialized = false;
            return exception == null;
        }

        public void Dispose()
        {
            if (this.disposed)
                return;
            // Both results and any collected exception are discarded, so Dispose doesn't throw for
            // failing parts.
            this.TryDeactivate(null, out _);
            this.TryDeinitialize(null, out _);
            this.disposed = true;
        }

        private void CheckNotDisposed()
        {
            if (this.disposed)
                throw new ObjectDisposedException(this.Name);
        }

        public override string ToString() => this.Name + " [" + this.Address + "]";
    }
}
