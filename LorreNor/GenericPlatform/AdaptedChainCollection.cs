/*
 * Presents an IChainCollection of one element type as a collection of another by running the
 * converter on each element as it is read. Position, count and traversal are all delegated to the
 * wrapped collection, and nothing is cached, so the converter runs again on every Data read and
 * every loop step. Navigation and search return new wrappers around the wrapped collection's
 * resulting position, keeping the same converter. Projecting a second time through OfType throws
 * NotSupportedException.
 */
using System;

namespace LorreNor.GenericPlatform
{
    internal readonly struct AdaptedChainCollection<TValue, TBase> : IChainCollection<TValue>
    {
        private readonly IChainCollection<TBase> current;
        private readonly Func<TBase, TValue> convertor;

        public AdaptedChainCollection(IChainCollection<TBase> current, Func<TBase, TValue> convertor)
        {
            this.current = current;
            this.convertor = convertor;
        }

        public bool Outside => current.Outside;

        /// <summary>
        /// Converted on every read, so an expensive or side-effecting converter runs once per
        /// access.
        /// </summary>
        public TValue Data => convertor(current.Data);

        public int Count => current.Count;

        public bool TryGetData(out TValue value)
        {
            if (!current.TryGetData(out var temp))
            {
                value = default;
                return false;
            }
            value = convertor(temp);
            return true;
        }

        /// <summary>
        /// At the end this wrapper is returned as is instead of stepping the wrapped collection, so
        /// repeated Next calls past the end stay outside.
        /// </summary>
        public IChainCollection<TValue> Next() => current.Outside ? this : new AdaptedChainCollection<TValue, TBase>(current.Next(), convertor);
        public IChainCollection<TValue> First() => new AdaptedChainCollection<TValue, TBase>(current.First(), convertor);

        public void ForEachRemaining(Action<TValue> action)
        {
            // Walks a local copy of the position, so this wrapper's own position never moves;
            // iteration stops when the wrapped node reports Outside.
            for (var node = current; !node.Outside; node = node.Next())
            {
                var oldData = convertor(node.Data);
                action(oldData);
            }
        }

        public void ForEachAll(Action<TValue> action)
        {
            // Restarts from the wrapped collection's First, so elements before the current
            // position are included.
            for (var node = current.First(); !node.Outside; node = node.Next())
            {
                var oldData = convertor(node.Data);
                action(oldData);
            }
        }

        public void ForEachRemaining<TContext>(TContext context, Action<TContext, TValue> action)
        {
            for (var node = current; !node.Outside; node = node.Next())
            {
                var oldData = convertor(node.Data);
                action(context, oldData);
            }
        }

        public void ForEachAll<TContext>(TContext context, Action<TContext, TValue> action)
        {
            for (var node = current.First(); !node.Outside; node = node.Next())
            {
                var oldData = convertor(node.Data);
                action(context, oldData);
            }
        }
        /// <summary>
        /// Each action result becomes the next call's context and the last one is returned; with no
        /// remaining elements the given context comes back unchanged.
        /// </summary>
        public TContext ForEachRemaining<TContext>(TContext context, Func<TContext, TValue, TContext> action)
        {
            for (var node = current; !node.Outside; node = node.Next())
            {
                var oldData = convertor(node.Data);
                context = action(context, oldData);
            }
            return context;
        }

        public TContext ForEachAll<TContext>(TContext context, Func<TContext, TValue, TContext> action)
        {
            for (var node = current.First(); !node.Outside; node = node.Next())
            {
                var oldData = convertor(node.Data);
                context = action(context, oldData);
            }
            return context;
        }

        public IChainCollection<TValue> FindInRemaining(Func<TValue, bool> func)
        {
            // Declared outside the loop so that, when nothing matches, the returned wrapper holds
            // the outside node reached after the last element rather than the starting one.
            var node = current;
            for (; !node.Outside; node = node.Next())
            {
                var oldData = convertor(node.Data);
                if (func(oldData))
                {
                    return new AdaptedChainCollection<TValue, TBase>(node, convertor);
                }
            }
            return new AdaptedChainCollection<TValue, TBase>(node, convertor);
        }

        public IChainCollection<TValue> FindInAll(Func<TValue, bool> func)
        {
            // Same search as FindInRemaining but from the first position, so a match before the
            // current position can be found.
            var node = current.First();
            for (; !node.Outside; node = node.Next())
            {
                var oldData = convertor(node.Data);
                if (func(oldData))
                {
                    return new AdaptedChainCollection<TValue, TBase>(node, convertor);
                }
            }
            return new AdaptedChainCollection<TValue, TBase>(node, convertor);
        }


        public IChainCollection<TView> OfType<TView>(Func<TValue, TView> adapter)
        {
            throw new NotSupportedException();
        }
    }
}
