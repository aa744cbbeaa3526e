/*
 * Tracks the extensions registered under one scope, keyed by extension id, in two dictionaries.
 * Live items are held strongly. Items dropped by an "Error" or "Removed" status move to the dead
 * set under weak references. TryRegisterExtension applies each registration's status to these sets
 * and copies the caller's iteration number into ChangeIteration whenever an item enters or leaves
 * the alive set. TryGetLast picks the alive item with the newest inventory timestamp.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
    internal sealed class ExtensionStoreItemsGroup
    {
        private readonly ExtensionScope extensionScope;
        private readonly Dictionary<string, ExtensionStoreItem> alive;
        private readonly Dictionary<string, WeakReference<ExtensionStoreItem>> dead;
        private long changeIteration;
        public ExtensionStoreItemsGroup(ExtensionScope extensionScope)
        {
            this.extensionScope = extensionScope ?? throw new ArgumentNullException(nameof(extensionScope));
            alive = new Dictionary<string, ExtensionStoreItem>();
            dead = new Dictionary<string, WeakReference<ExtensionStoreItem>>();
        }
        public long ChangeIteration => changeIteration;
        /// <summary>
        /// Keeps the alive item with the largest ExtensionTimestamp. On a tie, the first one
        /// enumerated wins. An empty alive set returns false with null.
        /// </summary>
        public bool TryGetLast(out ExtensionStoreItem last)
        {
            last = default;
            foreach (var item in alive.Values)
            {
                if (last == null)
                {
                    last = item;
                }
                else
                {
                    if (item.ExtensionTimestamp > last.ExtensionTimestamp) last = item;
                }
            }
            return last != null;
        }
        public bool TryRegisterExtension(ApplicationScope applicationScope, RegisterExtensionData registerExtensionData, long iteration, out Exception exception)
        {
            // Drops dead entries whose item has been garbage-collected, so the dead set does not
            // keep growing. Keys are gathered first because a dictionary cannot be modified while
            // it is being enumerated.
            var deadKeys = new List<string>();
            foreach (var item in dead)
            {
                if (!item.Value.TryGetTarget(out var target)) deadKeys.Add(item.Key);
            }
            foreach (var item in deadKeys)
            {
                dead.Remove(item);
            }
            var status = registerExtensionData.ExtensionStatus;
            // Case-insensitive. An alive item moves to the dead set and the iteration is recorded.
            // An id that is already dead or was never seen leaves the group unchanged but still
            // returns true.
            if (status.Equals("Error", StringComparison.OrdinalIgnoreCase) || status.Equals("Removed", StringComparison.OrdinalIgnoreCase))
            {
                if (dead.TryGetValue(registerExtensionData.Id, out _))
                {
                    // мертв - с нуля не оживишь - не меняем состояние группы
                    exception = default;
                    return true;
                }
                if (alive.TryGetValue(registerExtensionData.Id, out var item))
                {
                    var weakReference = new WeakReference<ExtensionStoreItem>(item);
                    alive.Remove(registerExtensionData.Id);
                    dead.Add(registerExtensionData.Id, weakReference);
                    changeIteration = iteration;
                }
                exception = default;
                return true;
            }
            if (status.Equals("Success", StringComparison.OrdinalIgnoreCase))
            {
                // If the id is already alive, the call succeeds without comparing data or touching
                // ChangeIteration. Otherwise any dead entry is removed and a fresh item is
                // created. Example: Success, then Removed, then Success again for id "a" leaves
                // "a" alive with a new item, and ChangeIteration holds the third call's iteration.
                if (alive.TryGetValue(registerExtensionData.Id, out var aliveItem))
                {
                    // рассчитываем что в registerExtensionData те-же данные что и в aliveItem
                    exception = default;
                    return true;
                }
                else
                {
                    if (dead.ContainsKey(registerExtensionData.Id))
                    {
                        dead.Remove(registerExtensionData.Id);
                    }
                    // If creation fails, the exception comes from TryCreate. The alive set is
                    // untouched, but the dead entry removed just above stays removed.
                    if (ExtensionStoreItem.TryCreate(applicationScope, registerExtensionData, out var newExtensionStoreItem, out exception))
                    {
                        alive.Add(registerExtensionData.Id, newExtensionStoreItem);
                        changeIteration = iteration;
                        exception = default;
                        return true;
                    }
                    else return false;
                }
            }
            // Any other status, such as "Pending", returns false with an ApplicationException, and
            // nothing changes beyond the dead-set cleanup.
            exception = new ApplicationException("Unknown extension status " + status);
            return false;
        }
    }
}
