/*
 * Keeps a thread-safe registry of command elements keyed by GenericCommandKey and hands out
 * read-only snapshots of the alive ones. Every successful registration or removal bumps a version
 * counter and clears the cached snapshot. GetItems then rebuilds a snapshot lazily and compares
 * the version it started from with the current one, so stale data is not left published. With
 * callEvents set, the registry also tells each element's owner about adds and removals, raises the
 * element's registration callbacks and disposes removed elements. After Dispose every operation
 * returns false or an empty snapshot, except RegisterElement, which throws.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace LorreNor.GenericPlatform
{
    internal class GenericCommandElements<TElement> :
        IDisposable
        where TElement :
            GenericCommandElement
    {
        /// <summary>
        /// When true, registration and removal also call the owner and element hooks, and removal
        /// disposes the element.
        /// </summary>
        private readonly bool callEvents;
        private readonly ConcurrentDictionary<GenericCommandKey, TElement> elements;
        /// <summary>
        /// Published snapshot, or null when it must be rebuilt; it is only swapped through
        /// Interlocked, so readers always see a complete list.
        /// </summary>
        private Cache cache;
        /// <summary>
        /// Incremented on each change; a snapshot records the value it was built from and counts as
        /// expired once the counter moves on.
        /// </summary>
        private int version;
        /// <summary>
        /// Nonzero once Dispose has started; it is read with a no-op CompareExchange as an atomic
        /// load.
        /// </summary>
        private int disposing;

        public GenericCommandElements(bool callEvents)
        {
            this.callEvents = callEvents;
            elements = new ConcurrentDictionary<GenericCommandKey, TElement>();
            // Starts with an empty snapshot at version 0, which matches the counter, so the first
            // GetItems returns it without a rebuild.
            cache = new Cache(this, 0, new List<TElement>());
        }

        public int Count
        {
            get
            {
                var items = GetItems();
                return items.Count;
            }
        }

        public IGenericCommandElements<TElement> GetItems()
        {
            if (Interlocked.CompareExchange(ref disposing, 0, 0) != 0) return Cache.Empty;
            var taken = Interlocked.CompareExchange(ref cache, null, null);
            if (taken != null) return taken;

            while ((taken = Interlocked.CompareExchange(ref cache, null, null)) == null)
            {
                var list = new List<TElement>(elements.Count);
                // The version is read before enumerating, so a change that lands during the loop
                // leaves this snapshot behind the counter. Example: it reads 3, and a registration
                // moves the counter to 4 and nulls the slot. The snapshot is then published into
                // the empty slot, IsExpired sees 3 against 4, and the snapshot is taken back and
                // rebuilt.
                var localVersion = new Cache(this, Interlocked.CompareExchange(ref version, 0, 0), list);
                foreach (var e in elements)
                {
                    var commandElement = e.Value;
                    // Elements that are no longer alive stay in the dictionary but are left out of
                    // snapshots.
                    if (commandElement.IsAlive)
                    {
                        list.Add(commandElement);
                    }
                }

                // Publishes only if the slot is still empty, so an invalidation made during the
                // rebuild is not overwritten, and takes back a snapshot that a change has already
                // expired, so the loop rebuilds it.
                if (Interlocked.CompareExchange(ref cache, localVersion, null) == null && localVersion.IsExpired())
                {
                    // Removes the snapshot only if it is still the one in the slot, so a newer one
                    // published by another thread survives.
                    Interlocked.CompareExchange(ref cache, null, localVersion);
                }
            }

            return taken;
        }

        public bool TryRegisterElement(TElement element)
        {
            if (Interlocked.CompareExchange(ref disposing, 0, 0) != 0) return false;

            if (callEvents)
            {
                // Runs before TryAdd, so the owner is told about the element even when the key
                // turns out to be taken and false is returned.
                element.Owner.AddElement(element);
            }

            if (!elements.TryAdd(element.Key, element))
            {
                return false;
            }

            if (callEvents)
            {
                element.OnRegistered();
            }

            // Bumping the version before clearing the slot makes any snapshot being built at the
            // same moment read as expired, so it cannot stay published.
            Interlocked.Increment(ref version);
            Interlocked.Exchange(ref cache, null);

            return true;
        }

        /// <summary>
        /// Follows the same steps as TryRegisterElement, but disposal and a duplicate key raise
        /// exceptions instead of returning false; returns the key the element was stored under.
        /// </summary>
        public GenericCommandKey RegisterElement(TElement element)
        {
            if (Interlocked.CompareExchange(ref disposing, 0, 0) != 0) throw new ObjectDisposedException(GetType().FullName);
            if (callEvents)
            {
                element.Owner.AddElement(element);
            }

            if (!elements.TryAdd(element.Key, element))
            {
                throw new ArgumentException("Нельзя повторно добавить элемент с ключем: " + element.Key, nameof(element));
            }

            if (callEvents)
            {
                element.OnRegistered();
            }

            Interlocked.Increment(ref version);
            Interlocked.Exchange(ref cache, null);

            return element.Key;
        }

        public bool TryGetElement(GenericCommandKey key, out TElement commandInstance)
        {
            if (Interlocked.CompareExchange(ref disposing, 0, 0) != 0)
            {
                commandInstance = null;
                return false;
            }

            return elements.TryGetValue(key, out commandInstance);
        }

        public bool TryUnregisterElement(GenericCommandKey key, out TElement element)
        {
            if (Interlocked.CompareExchange(ref disposing, 0, 0) != 0)
            {
                element = null;
                return false;
            }

            var ret = elements.TryRemove(key, out element);
            // Only an actual removal changes the version and invalidates the snapshot; a missing
            // key leaves both untouched.
            if (ret)
            {
                Interlocked.Increment(ref version);
                Interlocked.Exchange(ref cache, null);

                if (element != null && callEvents)
                {
                    // The element first hears about its removal, then is detached from its owner
                    // and disposed.
                    element.OnUnregistered();
                    element.Owner?.RemoveElement(element);
                    element.Dispose();
                }
            }

            return ret;
        }

        public void Dispose()
        {
            // Invalidates the slot and pins it to the shared empty snapshot before the flag is
            // set, so a GetItems running alongside disposal finds a non-null slot.
            Interlocked.Increment(ref version);
            Interlocked.Exchange(ref cache, Cache.Empty);
            // Only the first call clears and disposes; later calls stop here.
            if (Interlocked.Exchange(ref disposing, 1) != 0)
            {
                return;
            }

            // Copies the elements before clearing so that they are disposed outside the
            // dictionary; only in event mode, since the other lists merely reference them.
            var array = elements.Values.ToArray();
            elements.Clear();
            if (callEvents)
            {
                foreach (var commandElement in array)
                {
                    commandElement.Dispose();
                }
            }
        }

        internal class Cache :
            IGenericCommandElements<TElement>
        {
            /// <summary>
            /// Shared snapshot with no owner and version -1: it always reports itself expired and
            /// disposed and holds no values.
            /// </summary>
            public static readonly Cache Empty = new Cache();

            private readonly GenericCommandElements<TElement> owner;
            private readonly ReadOnlyCollection<TElement> values;
            private int version;

            private volatile bool expired;

            private Cache()
            {
                owner = null;
                version = -1;
                values = new ReadOnlyCollection<TElement>(new TElement[0]);
            }

            /// <summary>
            /// Wraps the given list without copying it, so the builder must leave the list
            /// unchanged once the snapshot exists.
            /// </summary>
            public Cache(GenericCommandElements<TElement> owner, int version, List<TElement> values)
            {
                if (values == null) throw new ArgumentNullException(nameof(values));
                this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
                this.version = version;
                this.values = new ReadOnlyCollection<TElement>(values);
            }

            public int Version
            {
                get { return version; }
            }

            public int Count
            {
                get { return values.Count; }
            }

            public ReadOnlyCollection<TElement> Values
            {
                get { return values; }
            }

            public void MarkExpired()
            {
                expired = true;
            }

            public bool IsExpired()
            {
                // Expired when flagged, when it has no owner, or when the version it was built
                // from differs from the owner's current counter.
                return expired || owner == null || Interlocked.CompareExchange(ref version, 0, 0) != owner.version;
            }

            public bool IsDisposed()
            {
                return owner == null;
            }
        }
    }
}
