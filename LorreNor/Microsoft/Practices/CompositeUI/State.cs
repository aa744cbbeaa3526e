/*
 * A lock-guarded string-keyed dictionary of values with an optional ID. Setting or removing a key
 * raises StateChanged with the new and old values, after the lock has been released. The event's
 * backing field is not serialized, so a deserialized State starts without handlers.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Named values of a work item's state; every change is reported through
    /// <see cref="StateChanged"/>.
    /// </summary>
    [Serializable]
    public class State
    {
        /// <summary>
        /// Every access locks on this dictionary.
        /// </summary>
        private readonly Dictionary<string, object> innerState = new Dictionary<string, object>();
        private readonly string id;

        public State()
            : this(null)
        {
        }

        public State(string id)
        {
            this.id = id;
        }

        [field: NonSerialized]
        public event EventHandler<StateChangedEventArgs> StateChanged;

        public string ID
        {
            get { return id; }
        }

        public int Count
        {
            get { lock (innerState) return innerState.Count; }
        }

        public ICollection<string> Keys
        {
            // A copy of the keys, so callers can enumerate it while other code changes the state.
            get { lock (innerState) return new List<string>(innerState.Keys); }
        }

        /// <summary>
        /// The value under the key, or null when there is none.
        /// </summary>
        public object this[string key]
        {
            get
            {
                object value;
                // A missing key and a stored null both give null; only Contains tells them apart.
                // A null key throws, as Dictionary does.
                lock (innerState)
                    return innerState.TryGetValue(key, out value) ? value : null;
            }
            set
            {
                object oldValue;
                lock (innerState)
                {
                    // For a new key, oldValue stays null.
                    innerState.TryGetValue(key, out oldValue);
                    innerState[key] = value;
                }
                // Raised outside the lock, so handlers can read or write this State. Every
                // assignment raises the event, even when the value is unchanged.
                RaiseStateChanged(key, value, oldValue);
            }
        }

        public bool Contains(string key)
        {
            lock (innerState)
                return innerState.ContainsKey(key);
        }

        public void Remove(string key)
        {
            object oldValue;
            lock (innerState)
            {
                // Removing a missing key changes nothing and raises no event.
                if (!innerState.TryGetValue(key, out oldValue))
                    return;
                innerState.Remove(key);
            }
            // A removal is reported with NewValue null, just like setting the key to null.
            RaiseStateChanged(key, null, oldValue);
        }

        private void RaiseStateChanged(string key, object newValue, object oldValue)
        {
            EventHandler<StateChangedEventArgs> handler = StateChanged;
            if (handler != null)
                handler(this, new StateChangedEventArgs(key, newValue, oldValue));
        }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(string key, object newValue, object oldValue)
        {
            Key = key;
            NewValue = newValue;
            OldValue = oldValue;
        }

        public string Key { get; private set; }
        public object NewValue { get; private set; }
        public object OldValue { get; private set; }
    }
}
