/*
 * Builds an immutable, singly linked chain from a sequence and exposes positions within it as
 * lightweight values. Create links each new item to the one built before it, and traversal starts
 * from the item built last and follows Next, so elements come out in reverse input order: items a,
 * b, c are visited c, b, a. Every position made from one Create call shares one Chains object, so
 * Count and First stay the same wherever the position is. A null current item marks the outside
 * position, and Data then yields default instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform
{
    internal readonly struct ChainCollection<TValue> : IChainCollection<TValue>
    {
        /// <summary>
        /// Shared result for null or empty input: count zero and already outside, so First also
        /// returns an outside position.
        /// </summary>
        private static readonly IChainCollection<TValue> Empty = new ChainCollection<TValue>(new Chains(null, 0), null);

        public static IChainCollection<TValue> Create(IEnumerable<TValue> items)
        {
            if (items == null)
                return Empty;
            int count = 0;
            IDataChainItem<TValue> last = null;
            foreach (var data in items)
            {
                // Each item receives its predecessor, which is why the chain runs from the last
                // input element back to the first.
                last = new DataChainItem<TValue>(data, last);
                ++count;
            }
            if (count == 0)
                return Empty;
            var chains = new Chains(last, count);
            // The starting position is the head of the chain, that is, the final input element.
            return new ChainCollection<TValue>(chains, chains.Last);
        }

        private readonly Chains chains;
        private readonly IDataChainItem<TValue> current;

        private ChainCollection(Chains chains, IDataChainItem<TValue> current)
        {
            this.chains = chains;
            this.current = current;
        }

        public bool Outside => current == null;
        public TValue Data => current != null ? current.Data : default;
        public int Count => chains.Count;

        public bool TryGetData(out TValue value)
        {
            if (current == null)
            {
                value = default;
                return false;
            }
            value = current.Data;
            return true;
        }

        /// <summary>
        /// Once outside, the same position is returned, so stepping past the end never fails.
        /// </summary>
        public IChainCollection<TValue> Next() => current != null ? new ChainCollection<TValue>(chains, current.Next) : this;

        /// <summary>
        /// Jumps back to the head of the shared chain regardless of where this position is.
        /// </summary>
        public IChainCollection<TValue> First() => new ChainCollection<TValue>(chains, chains.Last);

        public void ForEachRemaining(Action<TValue> action)
        {
            for (var item = current; item != null; item = item.Next)
            {
                var data = item.Data;
                action(data);
            }
        }

        public void ForEachAll(Action<TValue> action)
        {
            for (var item = chains.Last; item != null; item = item.Next)
            {
                var data = item.Data;
                action(data);
            }
        }

        public void ForEachRemaining<TContext>(TContext context, Action<TContext, TValue> action)
        {
            for (var item = current; item != null; item = item.Next)
            {
                var data = item.Data;
                action(context, data);
            }
        }

        public void ForEachAll<TContext>(TContext context, Action<TContext, TValue> action)
        {
            for (var item = chains.Last; item != null; item = item.Next)
            {
                var data = item.Data;
                action(context, data);
            }
        }

        public TContext ForEachRemaining<TContext>(TContext context, Func<TContext, TValue, TContext> action)
        {
            for (var item = current; item != null; item = item.Next)
            {
                var data = item.Data;
                context = action(context, data);
            }
            return context;
        }

        public TContext ForEachAll<TContext>(TContext context, Func<TContext, TValue, TContext> action)
        {
            for (var item = chains.Last; item != null; item = item.Next)
            {
                var data = item.Data;
                context = action(context, data);
            }
            return context;
        }

        public IChainCollection<TValue> FindInRemaining(Func<TValue, bool> func)
        {
            for (var item = current; item != null; item = item.Next)
            {
                var data = item.Data;
                if (func(data))
                    return new ChainCollection<TValue>(chains, item);
            }
            // With no match an outside position is returned that still shares the chain, so Count
            // and First keep reflecting the whole collection.
            return new ChainCollection<TValue>(chains, null);
        }

        public IChainCollection<TValue> FindInAll(Func<TValue, bool> func)
        {
            for (var item = chains.Last; item != null; item = item.Next)
            {
                var data = item.Data;
                if (func(data))
                    return new ChainCollection<TValue>(chains, item);
            }
            return new ChainCollection<TValue>(chains, null);
        }

        /// <summary>
        /// The wrapper stores this struct through the interface, so it holds a boxed copy of the
        /// current position.
        /// </summary>
        public IChainCollection<TView> OfType<TView>(Func<TValue, TView> adapter) => new AdaptedChainCollection<TView, TValue>(this, adapter);

        /// <summary>
        /// Holds the head item and the fixed count from creation, shared by reference among all
        /// positions of one chain.
        /// </summary>
        private sealed class Chains
        {
            public readonly int Count;
            public readonly IDataChainItem<TValue> Last;

            public Chains(IDataChainItem<TValue> last, int count)
            {
                Last = last;
                Count = count;
            }
        }
    }
}
