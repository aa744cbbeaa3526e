/*
 * Maps policy interface types to policy lists, and adds helpers that store arbitrary values as
 * singleton lifetime policies. PolicyContainer never changes a published dictionary in place: each
 * Add, Acquire, Remove and Clear builds a new dictionary under a lock and swaps the reference, so
 * lock-free readers always see a whole dictionary. A container can hold an inner container, and
 * lists created by Acquire receive it. On a miss, a list can then fall back to the same
 * interface's list one level further in. NullPolicyContainer ends that chain by reporting nothing
 * found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace LorreNor.Shared
{
    public static class PolicyContainerExtensions
    {
        /// <summary>
        /// Carries a value together with a success flag, so List, Policy and Value can be chained
        /// without a null check at each step.
        /// </summary>
        [Serializable]
        public struct ResultContainer<TValue>
        {
            /// <summary>
            /// A value passed this way is marked as not found; only the two-argument constructor
            /// and the implicit conversion set Result to true.
            /// </summary>
            public ResultContainer(TValue value)
                : this()
            {
                Data = value;
                Result = false;
            }

            public ResultContainer(TValue value, bool result)
                : this()
            {
                Data = value;
                Result = result;
            }

            public bool Result
            {
                get;
                private set;
            }

            public TValue Data
            {
                get;
                private set;
            }

            /// <summary>
            /// Converting a plain value implicitly always gives a successful result, even when the
            /// value is null.
            /// </summary>
            public static implicit operator ResultContainer<TValue>(TValue value)
            {
                return new ResultContainer<TValue>(value, true);
            }

            /// <summary>
            /// Converting back yields Data whether or not Result is true, so a failed lookup turns
            /// into default(TValue).
            /// </summary>
            public static implicit operator TValue(ResultContainer<TValue> result)
            {
                return result.Data;
            }
        }

        /// <summary>
        /// Returns a failed result when the container has no list for TPolicyType or holds a null
        /// one; the container itself must not be null.
        /// </summary>
        public static ResultContainer<IPolicyList<TPolicyType>> List<TPolicyType>(this IPolicyContainer policyContainer)
            where TPolicyType : IPolicy
        {
            if (policyContainer == null) throw new ArgumentNullException("policyContainer");

            IPolicyList<TPolicyType> list;
            if (policyContainer.TryGet(out list) == false || list == null) return new ResultContainer<IPolicyList<TPolicyType>>(null, false);
            return new ResultContainer<IPolicyList<TPolicyType>>(list, true);
        }

        public static ResultContainer<TPolicyType> Policy<TPolicyType>(this ResultContainer<IPolicyList<TPolicyType>> list, Object key)
            where TPolicyType : IPolicy
        {
            // A failed list short-circuits the chain, so Policy on a failed List yields a failed
            // result instead of touching a null list.
            if (!list.Result) return new ResultContainer<TPolicyType>(default(TPolicyType), false);

            TPolicyType item;
            return list.Data.TryGet(key, out item)
                    ? new ResultContainer<TPolicyType>(item, true)
                    : new ResultContainer<TPolicyType>(default(TPolicyType), false);
        }

        /// <summary>
        /// Example: container.List&lt;ILifetimePolicy&gt;().Policy(key).Value(5) returns 5 with
        /// Result false when the key is missing; otherwise it returns the stored value as TType
        /// with Result true.
        /// </summary>
        public static ResultContainer<TType> Value<TType>(this ResultContainer<ILifetimePolicy> policy, TType defaultValue)
        {
            if (!policy.Result || policy.Data == null) return new ResultContainer<TType>(defaultValue, false);
            return new ResultContainer<TType>(policy.Data.GetValue<TType>(), true);
        }

        /// <summary>
        /// Unlike the overload with a default, this one throws InvalidOperationException on a
        /// failed or null policy.
        /// </summary>
        public static TType Value<TType>(this ResultContainer<ILifetimePolicy> policy)
        {
            if (!policy.Result || policy.Data == null) throw new InvalidOperationException();
            return policy.Data.GetValue<TType>();
        }

        /// <summary>
        /// Uses typeof(T) itself as the key, so SetPolicy&lt;T&gt;, GetPolicy&lt;T&gt;,
        /// TryGetPolicy&lt;T&gt; and RemovePolicy&lt;T&gt; all address the same entry.
        /// </summary>
        public static void SetPolicy<T>(this IPolicyContainer container, Object value)
        {
            if (container == null) throw new ArgumentNullException("container");

            SetPolicy(container, typeof(T), value);
        }

        public static void SetPolicy(this IPolicyContainer container, Object key, Object value)
        {
            if (container == null) throw new ArgumentNullException("container");
            if (key == null) throw new ArgumentNullException("key");

            // The value is wrapped in a SingletonLifetimePolicy, and Set overwrites any policy
            // already under the key. Acquire supplies the ILifetimePolicy list, which
            // PolicyContainer creates on first use.
            container.Acquire<ILifetimePolicy>().Set(key, new SingletonLifetimePolicy(value));
        }

        public static void RemovePolicy<T>(this IPolicyContainer container)
        {
            if (container == null) throw new ArgumentNullException("container");

            RemovePolicy(container, typeof(T));
        }

        public static void RemovePolicy(this IPolicyContainer container, Object key)
        {
            if (container == null) throw new ArgumentNullException("container");
            if (key == null) throw new ArgumentNullException("key");

            // What happens to a key that is not present is up to the list; with PolicyList it is a
            // no-op.
            container.Acquire<ILifetimePolicy>().Remove(key);
        }

        public static T GetPolicy<T>(this IPolicyContainer container)
        {
            if (container == null) throw new ArgumentNullException("container");

            object value;
            // A missing key becomes KeyNotFoundException, and a stored value not convertible to T
            // fails at the cast below.
            if (!TryGetPolicy(container, typeof(T), out value))
            {
                throw new KeyNotFoundException(String.Format("Политика с ключом \"{0}\" не установлена.", typeof(T)));
            }

            return (T)value;
        }

        public static T GetPolicy<T>(this IPolicyContainer container, Object key)
        {
            if (container == null) throw new ArgumentNullException("container");

            object value;
            if (!TryGetPolicy(container, key, out value))
            {
                throw new KeyNotFoundException(String.Format("Политика с ключом \"{0}\" не установлена.", key));
            }

            return (T)value;
        }

        /// <summary>
        /// The lookup goes through Acquire, so with PolicyContainer even a failed lookup leaves an
        /// empty ILifetimePolicy list behind. When that list is a PolicyList, TryGet also searches
        /// the inner container's lifetime policies.
        /// </summary>
        public static Boolean TryGetPolicy(this IPolicyContainer container, Object key, out Object value)
        {
            if (container == null) throw new ArgumentNullException("container");
            if (key == null) throw new ArgumentNullException("key");

            // Cleared first, so value is null whenever false is returned.
            value = null;

            var lifetimePolicyList = container.Acquire<ILifetimePolicy>();
            ILifetimePolicy lifetimePolicy;
            if (!lifetimePolicyList.TryGet(key, out lifetimePolicy)) return false;

            value = lifetimePolicy.GetValue();

            return true;
        }

        /// <summary>
        /// Same lookup as the object overload, but the policy's GetValue&lt;T&gt; does the
        /// conversion to T instead of a cast here.
        /// </summary>
        public static Boolean TryGetPolicy<T>(this IPolicyContainer container, Object key, out T value)
        {
            if (container == null) throw new ArgumentNullException("container");
            if (key == null) throw new ArgumentNullException("key");

            value = default(T);

            var lifetimePolicyList = container.Acquire<ILifetimePolicy>();
            ILifetimePolicy lifetimePolicy;
            if (!lifetimePolicyList.TryGet(key, out lifetimePolicy)) return false;

            value = lifetimePolicy.GetValue<T>();

            return true;
        }

        /// <summary>
        /// Keyed by typeof(T), matching SetPolicy&lt;T&gt;.
        /// </summary>
        public static Boolean TryGetPolicy<T>(this IPolicyContainer container, out T value)
        {
            if (container == null) throw new ArgumentNullException("container");

            value = default(T);

            var lifetimePolicyList = container.Acquire<ILifetimePolicy>();
            ILifetimePolicy lifetimePolicy;
            if (!lifetimePolicyList.TryGet(typeof(T), out lifetimePolicy)) return false;

            value = lifetimePolicy.GetValue<T>();

            return true;
        }
    }

    /// <summary>
    /// Stands in for an absent inner container. Queries report nothing and Acquire and Get return
    /// null. Every operation that would change, count or enumerate it throws NotSupportedException.
    /// </summary>
    [Serializable]
    internal class NullPolicyContainer : IPolicyContainerBase
    {
        public void Add(IPolicyList list)
        {
            throw new NotSupportedException();
        }

        public void Remove(Type policyInterface)
        {
            throw new NotSupportedException();
        }

        public Boolean Contains(Type policyInterface)
        {
            return this.Contains(policyInterface, true);
        }

        public bool Contains(Type policyInterface, bool localOnly)
        {
            return false;
        }

        public bool TryGet(Type policyInterface, out IPolicyList list)
        {
            list = null;
            return false;
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public Int32 Count
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Returning null is what lets PolicyList stop its fallback at this level.
        /// </summary>
        public IPolicyList Acquire(Type policyInterface)
        {
            return null;
        }

        public IPolicyList Get(Type policyInterface)
        {
            return null;
        }

        public IEnumerator<KeyValuePair<Type, IPolicyList>> GetEnumerator()
        {
            throw new NotSupportedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException();
        }
    }

    [Serializable]
    [DebuggerDisplay("PolicyContainer: Count = {policyLists.Count}")]
    [DebuggerTypeProxy(typeof(PolicyContainerDebugView))]
    public sealed class PolicyContainer : IPolicyContainer
    {
        private readonly IPolicyContainerBase innerPolicyContainer;
        /// <summary>
        /// Replaced as a whole on every write and never changed after it is published; it is not
        /// readonly because SwapPolicies assigns it.
        /// </summary>
        private Dictionary<Type, IPolicyList> policyLists;
        /// <summary>
        /// Serialises writers only; readers never take it.
        /// </summary>
        private readonly Object lockObject = new Object();

        public PolicyContainer()
            : this(null)
        {
        }

        public PolicyContainer(IPolicyContainerBase innerList)
        {
            // Passing null gives a NullPolicyContainer, so innerPolicyContainer is never null and
            // Contains and Acquire can call it unconditionally.
            this.innerPolicyContainer = innerList ?? new NullPolicyContainer();
            this.policyLists = new Dictionary<Type, IPolicyList>();
        }

        public IPolicyContainerBase InnerPolicyContainer
        {
            get { return this.innerPolicyContainer; }
        }

        /// <summary>
        /// A shallow copy: the old and new dictionaries share the same list objects.
        /// </summary>
        private Dictionary<Type, IPolicyList> ClonePolicies()
        {
            return new Dictionary<Type, IPolicyList>(this.policyLists);
        }

        /// <summary>
        /// Callers hold lockObject; Thread.MemoryBarrier places a full fence after the new
        /// reference is stored.
        /// </summary>
        private void SwapPolicies(Dictionary<Type, IPolicyList> newPolicies)
        {
            this.policyLists = newPolicies;
            Thread.MemoryBarrier();
        }

        public void Add<TPolicyInterface>(IPolicyList<TPolicyInterface> list) where TPolicyInterface : IPolicy
        {
            this.Add((IPolicyList)list);
        }

        public void Remove<TPolicyInterface>()
        {
            this.Remove(typeof(TPolicyInterface));
        }

        public Boolean Contains<TPolicyInterface>()
            where TPolicyInterface : IPolicy
        {
            return this.Contains<TPolicyInterface>(true);
        }

        public Boolean Contains<TPolicyInterface>(bool localOnly)
            where TPolicyInterface : IPolicy
        {
            return this.Contains(typeof(TPolicyInterface), localOnly);
        }

        public IPolicyList<TPolicyInterface> Get<TPolicyInterface>()
            where TPolicyInterface : IPolicy
        {
            return (IPolicyList<TPolicyInterface>)this.Get(typeof(TPolicyInterface));
        }

        /// <summary>
        /// The cast succeeds when the stored list implements IPolicyList&lt;TPolicyInterface&gt;,
        /// as lists from Acquire&lt;T&gt; or Add&lt;T&gt; do; otherwise it throws
        /// InvalidCastException.
        /// </summary>
        public Boolean TryGet<TPolicyInterface>(out IPolicyList<TPolicyInterface> list)
            where TPolicyInterface : IPolicy
        {
            IPolicyList policyList;
            if (!this.TryGet(typeof(TPolicyInterface), out policyList))
            {
                list = null;
                return false;
            }

            list = (IPolicyList<TPolicyInterface>)policyList;

            return true;
        }

        public IPolicyList<TPolicyInterface> Acquire<TPolicyInterface>()
            where TPolicyInterface : IPolicy
        {
            return (IPolicyList<TPolicyInterface>)this.Acquire(typeof(TPolicyInterface));
        }

        /// <summary>
        /// Counts only this container's own lists, not the inner container's.
        /// </summary>
        public Int32 Count
        {
            get { return policyLists.Count; }
        }

        /// <summary>
        /// A second list for the same interface type is rejected with ArgumentException; Acquire
        /// returns the existing list instead of failing.
        /// </summary>
        public void Add(IPolicyList list)
        {
            if (list == null) throw new ArgumentNullException("list");
            if (list.PolicyInterfaceType == null) throw new ArgumentException(@"Необходимое для работы свойство [PolicyInterfaceType] не инициализировано.", "list");

            IPolicyList policyList;
            // This first check fails fast without taking the lock.
            if (this.TryGet(list.PolicyInterfaceType, out policyList))
                throw new ArgumentException(String.Format("Контейнер политик уже содержит список политик с типом: [{0}].", list.PolicyInterfaceType), "list");

            lock (this.lockObject)
            {
                // Необходимо перепроверить наличие объект внутри блокировки.
                // Объект мог появится в контейнере, между двумя вызовами метода выше.
                if (this.TryGet(list.PolicyInterfaceType, out policyList))
                    throw new ArgumentException(String.Format("Контейнер политик уже содержит список политик с типом: [{0}].", list.PolicyInterfaceType), "list");

                // Copy, add, then publish, so readers never see a dictionary while it is being
                // changed.
                var policies = ClonePolicies();
                policies.Add(list.PolicyInterfaceType, list);
                this.SwapPolicies(policies);
            }
        }

        /// <summary>
        /// Removing a type that is not present still publishes a fresh, equal copy. Only the local
        /// entry goes; the inner container is untouched.
        /// </summary>
        public void Remove(Type policyInterface)
        {
            // Like the other writers, this copies the map under the lock and swaps it in.
            lock (this.lockObject)
            {
                var policies = ClonePolicies();
                policies.Remove(policyInterface);
                this.SwapPolicies(policies);
            }
        }

        public Boolean Contains(Type policyInterface)
        {
            return this.Contains(policyInterface, true);
        }

        /// <summary>
        /// Contains(Type) calls this with localOnly true, the opposite of PolicyList.Contains. With
        /// localOnly false, false is passed down, so every container in the inner chain is
        /// consulted. Example: with an empty outer container and an inner one holding
        /// ILifetimePolicy, Contains(typeof(ILifetimePolicy)) is false, while
        /// Contains(typeof(ILifetimePolicy), false) is true.
        /// </summary>
        public bool Contains(Type policyInterface, bool localOnly)
        {
            if (policyInterface == null) throw new ArgumentNullException("policyInterface");

            if (this.policyLists.ContainsKey(policyInterface))
                return true;

            return !localOnly && this.innerPolicyContainer.Contains(policyInterface, false);
        }

        /// <summary>
        /// Looks only at this container; a missing type throws KeyNotFoundException.
        /// </summary>
        public IPolicyList Get(Type policyInterface)
        {
            IPolicyList list;
            if (this.TryGet(policyInterface, out list))
                return list;

            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Returns the existing list or creates one. The second TryGet inside the lock stops two
        /// racing callers from both adding a list; without it, the later caller's policies.Add
        /// would throw ArgumentException.
        /// </summary>
        public IPolicyList Acquire(Type policyInterface)
        {
            IPolicyList list;
            if (this.TryGet(policyInterface, out list)) return list;

            lock (this.lockObject)
            {
                if (this.TryGet(policyInterface, out list)) return list;

                // Builds PolicyList<policyInterface> by reflection and passes the inner container
                // to its constructor, so the new list searches the inner container's list of the
                // same type on a miss. A type that breaks the IPolicy constraint makes
                // MakeGenericType throw ArgumentException.
                var t = typeof(PolicyList<>).MakeGenericType(policyInterface);
                list = (IPolicyList)Activator.CreateInstance(t, this.innerPolicyContainer);

                var policies = ClonePolicies();
                policies.Add(policyInterface, list);

                this.SwapPolicies(policies);
                return list;
            }
        }

        /// <summary>
        /// Lock-free read of the current dictionary. Only this container is searched, never the
        /// inner one, and a null policyInterface makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public Boolean TryGet(Type policyInterface, out IPolicyList list)
        {
            return this.policyLists.TryGetValue(policyInterface, out list);
        }

        public void Clear()
        {
            // Runs under the lock, so a concurrent Add or Acquire cannot bring back the lists it copied.
            lock (this.lockObject)
            {
                // Clears by publishing an empty dictionary. The lists in the old one are not
                // emptied and stay usable by anyone holding them.
                this.SwapPolicies(new Dictionary<Type, IPolicyList>());
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.policyLists.GetEnumerator();
        }

        /// <summary>
        /// Enumerates the dictionary current at the call. Writes during enumeration go to new
        /// dictionaries, so the enumeration neither sees them nor fails.
        /// </summary>
        public IEnumerator<KeyValuePair<Type, IPolicyList>> GetEnumerator()
        {
            return this.policyLists.GetEnumerator();
        }

        /// <summary>
        /// Debugger proxy that shows the container's lists as a flat array of pairs.
        /// </summary>
        internal sealed class PolicyContainerDebugView
        {
            private readonly PolicyContainer dict;

            public PolicyContainerDebugView(PolicyContainer dictionary)
            {
                if (dictionary == null) throw new ArgumentNullException("dictionary");
                this.dict = dictionary;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            public KeyValuePair<Type, IPolicyList>[] Items
            {
                get { return dict.policyLists.ToArray(); }
            }
        }
    }
}
