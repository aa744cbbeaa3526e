/*
 * Wraps one provider instance together with the type it is registered as, a caller-chosen id and a
 * Guid unique to each container. The instance must be non-null at construction. Enabled combines a
 * settable flag with WaiteRemove, which is true only when no instance is held. In that state
 * Provider and ProviderType throw, while the TryGet overloads report it through their return
 * value. The non-generic interface exposes the same instance as object.
 */
using Microsoft.Practices.ObjectBuilder;
using System;

namespace LorreNor.Uc.Cab.Extension
{
    internal sealed class ProviderContainer<TRegisterAs> : IProviderContainer<TRegisterAs>, IProviderContainer
        where TRegisterAs : class
    {
        public ProviderContainer(string id, TRegisterAs instance)
        {
            // A new Guid per container, so two containers with the same id still differ by UniqId.
            uniqId = Guid.NewGuid();
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));

            this.id = id;
            this.instance = instance;
            this.enabled = true;
        }

        public Guid UniqId
        {
            get { return uniqId; }
        }

        public string Id
        {
            get { return this.id; }
        }

        public bool Enabled
        {
            // A container reports disabled once WaiteRemove is true, whatever value was last
            // assigned.
            get
            { return enabled && !WaiteRemove; }
            set
            { enabled = value; }
        }

        public bool WaiteRemove
        {
            get { return instance == null; }
        }

        public Type RegisterAsType
        {
            get { return typeof(TRegisterAs); }
        }

        public Type ProviderType
        {
            get
            {
                if (instance != null)
                    return instance.GetType();
                else
                    throw new InvalidOperationException("This provider waite to remove.");
            }
        }

        /// <summary>
        /// The out value is set even on failure, in which case it is null.
        /// </summary>
        public bool TryGet(out TRegisterAs provider)
        {
            provider = instance;
            return instance != null;
        }

        public bool TryGet(out object provider)
        {
            provider = instance;
            return instance != null;
        }

        /// <summary>
        /// Forwards to the typed Provider, so it throws in the same state.
        /// </summary>
        object IProviderContainer.Provider
        {
            get { return Provider; }
        }

        public TRegisterAs Provider
        {
            get
            {
                if (instance != null)
                    return instance;
                else
                    throw new InvalidOperationException("This provider waite to remove.");
            }
        }

        private Guid uniqId;
        private string id;
        private TRegisterAs instance;
        private bool enabled;
    }
}
