namespace LorreNor.Uc.Infrastructure.Library.Search {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using LorreNor.Uc.Cab.Extension;

    /// <summary>
    /// Реализация контейнера провайдера для SearchService.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification="IDispose не имеет смысла для данного класса. Очистка выполняется безусловно.")]
    internal sealed class SearchProviderContainer<TRegisterAs> :
        IProviderContainer<TRegisterAs>, IProviderContainer where TRegisterAs : class {
        /// <summary>
        /// Set through the Enabled setter; the getter also reports false once the provider has been
        /// collected, so a stored true never makes a dead container look usable.
        /// </summary>
        private bool enabled;
        private readonly WeakReference instance;
        private readonly Guid uniqId;

        /// <summary>
        /// Создает новый экземпляр <see cref="SearchProviderContainer{TRegisterAs}"/>.
        /// </summary>
        public SearchProviderContainer(Guid subsystemId,
            TRegisterAs instance)
        {
            // The id is generated before the null check, so a failed construction still consumes a
            // Guid; each container gets its own id even when the same instance is registered
            // twice.
            uniqId = Guid.NewGuid();
            if (instance == null) throw new ArgumentNullException("instance");
            // Only a weak reference is kept, so this container never keeps the provider alive;
            // callers must expect Target to become null at any time.
            this.instance = new WeakReference(instance);
            enabled = true;
        }

        /// <summary>
        /// Возвращает уникальный идентификатор.
        /// </summary>
        public Guid UniqId {
            get { return uniqId; }
        }

        /// <summary>
        /// Возвращает и устанавливает признак доступности контейнера.
        /// </summary>
        public bool Enabled {
            get { return enabled && !WaiteRemove; }
            set { enabled = value; }
        }

        /// <summary>
        /// Возвращает значение, определяющее, был ли провайдер удален сборщиком мусора.
        /// </summary>
        /// <value>true, если провайдер удален сборщиком мусора; в противном случае - false</value>
        public bool WaiteRemove {
            // Once this turns true it never turns back, because a collected target cannot come
            // back to life.
            get { return !instance.IsAlive; }
        }

        /// <summary>
        /// Возвращает интерфейс, по которому зарегистрирован провайдер.
        /// </summary>
        public Type RegisterAsType {
            get { return typeof (TRegisterAs); }
        }

        /// <summary>
        /// Возвращает тип провайдера.
        /// </summary>
        public Type ProviderType {
            get {
                // IsAlive and Target are read separately, so the target may be collected between
                // the two reads and GetType can still see null.
                if (instance.IsAlive)
                    return instance.Target.GetType();
                else throw new InvalidOperationException("This provider waite to remove.");
            }
        }

        /// <summary>
        /// Возвращает провайдер.
        /// </summary>
        /// <param name="provider">Результат выполнения.</param>
        /// <returns>true, если провайдер доступен; в противном случае - false</returns>
        public bool TryGet(out TRegisterAs provider) {
            // Target is read before IsAlive; if the provider is collected between the reads, the
            // method returns false with a null provider, never true with a null provider.
            provider = (TRegisterAs)instance.Target;
            return instance.IsAlive;
        }

        public bool TryGet(out object provider)
        {
            provider = instance.Target;
            return instance.IsAlive;
        }

        /// <summary>
        /// Идентификатор для того, чтобы отличать провайдеры разных систем друг от друга.
        /// </summary>
        public string Id {
            // Always null for this container, so no system id is used to tell providers of this
            // kind apart.
            get { return null; }
        }

        #region Implementation of IProviderContainer

        object IProviderContainer.Provider {
            get { return instance.Target; }
        }

        TRegisterAs IProviderContainer<TRegisterAs>.Provider {
            get { return (TRegisterAs)instance.Target; }
        }
        #endregion
    }
}
