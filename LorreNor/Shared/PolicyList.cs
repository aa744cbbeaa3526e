/*
 * Holds the policies of one interface type by key, with an optional inner container to fall back
 * on. Writes copy the dictionary under a lock and swap the new one in, so lookups read without
 * locking. On a local miss, unless localOnly is true, the list asks the inner container for its
 * list of the same interface type and searches there. That inner list can have its own inner
 * container, so the search walks the whole chain. Count and enumeration cover local entries only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace LorreNor.Shared
{
    [Serializable]
    [DebuggerDisplay("PolicyList: Count = {policies.Count}")]
    [DebuggerTypeProxy(typeof(PolicyList<>.PolicyListDebugView<>))]
    public sealed class PolicyList<TPolicyInterface> : IPolicyList<TPolicyInterface>
        where TPolicyInterface : IPolicy
    {
        private readonly IPolicyContainerBase innerContainer;
        /// <summary>
        /// Serialises writers; readers never take it.
        /// </summary>
        private readonly Object lockObject;
        private Dictionary<Object, TPolicyInterface> policies;

        public PolicyList()
            : this(null)
        {
        }

        public PolicyList(IPolicyContainerBase innerPolicyContainer)
        {
            // With no inner container a NullPolicyContainer is used; its Acquire returns null and
            // ends the fallback.
            this.innerContainer = innerPolicyContainer ?? new NullPolicyContainer();
            this.lockObject = new Object();
            this.policies = new Dictionary<Object, TPolicyInterface>();
        }

        private bool InnerContainerContains(Object key)
        {
            IPolicyList list;
            return TryGetInnerContainerPolicyList(out list) && list.Contains(key);
        }

        private bool InnerContainerTryGet(Object key, out TPolicyInterface item)
        {
            item = default(TPolicyInterface);

            IPolicyList list;
            if (!TryGetInnerContainerPolicyList(out list)) return false;
            IPolicy result;
            if (!list.TryGet(key, out result)) return false;
            // A policy of another type in the inner list throws InvalidCastException here.
            item = (TPolicyInterface)result;
            return true;
        }

        /// <summary>
        /// Uses Acquire, so when the inner container is a PolicyContainer, this lookup adds an
        /// empty list of this type to it if none exists.
        /// </summary>
        private bool TryGetInnerContainerPolicyList(out IPolicyList policyList)
        {
            policyList = this.innerContainer.Acquire(this.PolicyInterfaceType);
            return policyList != null;
        }

        private Dictionary<Object, TPolicyInterface> ClonePolicies()
        {
            return new Dictionary<Object, TPolicyInterface>(this.policies);
        }

        private void SwapPolicies(Dictionary<Object, TPolicyInterface> newPolicies)
        {
            this.policies = newPolicies;
            Thread.MemoryBarrier();
        }

        /// <summary>
        /// The non-generic Add and Set cast to TPolicyInterface, so an item of another type throws
        /// InvalidCastException before anything changes.
        /// </summary>
        public void Add(Object key, IPolicy item)
        {
            this.Add(key, (TPolicyInterface)item);
        }

        public void Set(Object key, IPolicy item)
        {
            this.Set(key, (TPolicyInterface)item);
        }

        /// <summary>
        /// A key that is not present is ignored, and inner containers are never changed.
        /// </summary>
        public void Remove(Object key)
        {
            if (key == null) throw new ArgumentNullException("key");

            lock (this.lockObject)
            {
                var policies = this.ClonePolicies();
                policies.Remove(key);
                this.SwapPolicies(policies);
            }
        }

        public void Clear()
        {
            lock (this.lockObject)
            {
                this.SwapPolicies(new Dictionary<object, TPolicyInterface>());
            }
        }

        /// <summary>
        /// A duplicate key makes Dictionary.Add throw ArgumentException inside the lock before the
        /// swap, so the list stays unchanged; Set below replaces the entry instead.
        /// </summary>
        public void Add(Object key, TPolicyInterface item)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (item == null) throw new ArgumentNullException("item");

            lock (this.lockObject)
            {
                var policies = this.ClonePolicies();
                policies.Add(key, item);
                this.SwapPolicies(policies);
            }
        }

        public void Set(Object key, TPolicyInterface item)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (item == null) throw new ArgumentNullException("item");
            lock (this.lockObject)
            {
                var policies = this.ClonePolicies();

                policies[key] = item;

                this.SwapPolicies(policies);
            }
        }

        public Int32 Count
        {
            get { return policies.Count; }
        }

        public Type PolicyInterfaceType
        {
            get { return typeof(TPolicyInterface); }
        }

        public Boolean TryGet(Object key, out IPolicy item)
        {
            return this.TryGet(key, out item, false);
        }

        public Boolean TryGet(Object key, out IPolicy item, bool localOnly)
        {
            TPolicyInterface value;
            if (!this.TryGet(key, out value, localOnly))
            {
                item = null;
                return false;
            }

            item = value;
            return true;
        }

        public Boolean Contains(Object key)
        {
            return this.Contains(key, false);
        }

        /// <summary>
        /// Contains(key) passes localOnly false, so it also answers true for keys that only the
        /// inner chain holds.
        /// </summary>
        public Boolean Contains(Object key, bool localOnly)
        {
            if (key == null) throw new ArgumentNullException("key");

            return policies.ContainsKey(key) || (!localOnly && this.InnerContainerContains(key));
        }

        IPolicy IReadablePolicyList.Get(Object key)
        {
            return this.Get(key, false);
        }

        IPolicy IReadablePolicyList.Get(Object key, bool localOnly)
        {
            return this.Get(key, localOnly);
        }

        public TPolicyInterface Get(Object key)
        {
            if (key == null) throw new ArgumentNullException("key");
            return this.Get(key, false);
        }

        /// <summary>
        /// A key missing locally, and also in the inner chain unless localOnly is true, throws
        /// KeyNotFoundException naming the type and key.
        /// </summary>
        public TPolicyInterface Get(Object key, bool localOnly)
        {
            if (key == null) throw new ArgumentNullException("key");

            TPolicyInterface item;
            if (this.TryGet(key, out item, localOnly)) return item;

            throw new KeyNotFoundException(String.Format("В списке типизированных ({0}) политик не найдена политика с ключем: [{1}] ", typeof(TPolicyInterface), key));
        }

        public Boolean TryGet(Object key, out TPolicyInterface item)
        {
            return this.TryGet(key, out item, false);
        }

        /// <summary>
        /// Example: the local list has key "a" and the inner list has "b". TryGet("b") misses
        /// locally and finds "b" in the inner list, while TryGet("b", out item, true) returns false
        /// with item left at default.
        /// </summary>
        public Boolean TryGet(Object key, out TPolicyInterface item, bool localOnly)
        {
            if (key == null) throw new ArgumentNullException("key");

            if (this.policies.TryGetValue(key, out item)) return true;
            return !localOnly && this.InnerContainerTryGet(key, out item);
        }

        /// <summary>
        /// Returns an enumerator over the local entries current at the call; later writes do not
        /// affect it.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.policies.GetEnumerator();
        }

        IEnumerator<KeyValuePair<Object, TPolicyInterface>> IEnumerable<KeyValuePair<Object, TPolicyInterface>>.GetEnumerator()
        {
            return this.policies.GetEnumerator();
        }

        /// <summary>
        /// Debugger proxy that lists the local entries as an array.
        /// </summary>
        internal sealed class PolicyListDebugView<TPInterface>
            where TPInterface : IPolicy
        {
            private readonly PolicyList<TPInterface> dict;

            public PolicyListDebugView(PolicyList<TPInterface> dictionary)
            {
                if (dictionary == null) throw new ArgumentNullException("dictionary");
                this.dict = dictionary;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            public KeyValuePair<Object, TPInterface>[] Items
            {
                get { return dict.policies.ToArray(); }
            }
        }
    }
}
