/*
 * Keeps a provider registered under TRegisterAs through a WeakReference, so the container does not
 * keep the provider alive by itself. Once the garbage collector reclaims the provider, the
 * container reports that it is waiting for removal and reads as disabled. The TryGet methods
 * return the target together with whether it is alive. Provider and ProviderType throw
 * InvalidOperationException after collection. Each container gets a fresh Guid next to the
 * caller's id, so two containers with the same id can still be told apart.
 */
using System;

namespace LorreNor.Uc.Cab.Extension
{
    /// <summary>
    /// Контейнер для слабой ссылки.
    /// </summary>
    internal sealed class WeakRefProviderContainer<TRegisterAs> : IProviderContainer<TRegisterAs>
        where TRegisterAs : class
    {
        #region Поля

        private Guid uniqId;

        private String id;

        private WeakReference instance;

        private Boolean enabled;

        #endregion // Поля

        #region Конструкторы

        public WeakRefProviderContainer(String id, TRegisterAs instance)
        {
            //Создаем уник. ключ
            this.uniqId = Guid.NewGuid();

            // A WeakReference to null would report not alive from the start, so a null provider is
            // rejected here instead.
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            this.id = id;
            this.instance = new WeakReference(instance);
            this.enabled = true;
        }

        #endregion

        #region Свойства

        public Guid UniqId
        {
            get
            {
                return this.uniqId;
            }
        }

        public String Id
        {
            get
            {
                return this.id;
            }
        }

        public Boolean Enabled
        {
            get
            {
                // The stored flag counts only while the target lives, so setting Enabled to true
                // cannot bring back a collected provider.
                return this.enabled && !this.WaiteRemove;
            }
            set
            {
                this.enabled = value;
            }
        }

        public Boolean WaiteRemove
        {
            get
            {
                // Becomes true once the target is collected and never turns back to false.
                return !this.instance.IsAlive;
            }
        }

        public Type RegisterAsType
        {
            get
            {
                return typeof(TRegisterAs);
            }
        }

        public Type ProviderType
        {
            get
            {
                if (this.instance.IsAlive)
                {
                    return this.instance.Target.GetType();
                }
                else
                {
                    throw new InvalidOperationException("This provider waite to remove.");
                }
            }
        }

        #endregion // Свойства

        #region Методы

        #region IProviderContainer<TRegisterAs>

        public Boolean TryGet(out TRegisterAs provider)
        {
            // Target is read first, so the out parameter holds a strong reference: a non-null
            // target cannot be collected before IsAlive is checked, and a null target makes
            // IsAlive false.
            provider = (TRegisterAs)this.instance.Target;
            return this.instance.IsAlive;
        }

        public Boolean TryGet(out Object provider)
        {
            provider = this.instance.Target;
            return this.instance.IsAlive;
        }

        #endregion

        #region IProviderContainer

        public TRegisterAs Provider
        {
            get
            {
                // Goes through the explicit interface property, so it throws the same exception
                // after collection; the cast cannot fail because the constructor only accepts
                // TRegisterAs.
                return (TRegisterAs)((IProviderContainer)this).Provider;
            }
        }

        object IProviderContainer.Provider
        {
            get
            {
                if (this.instance.IsAlive)
                {
                    return this.instance.Target;
                }
                else
                {
                    throw new InvalidOperationException("This provider waite to remove.");
                }
            }
        }
        #endregion

        #endregion // Методы
    }
}
