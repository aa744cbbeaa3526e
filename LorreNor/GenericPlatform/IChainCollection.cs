/*
 * Contracts for a chain of values with a current position, plus a node type whose Next links to
 * the following item. Next and First return chains, so moving is done by using the returned chain.
 * Outside flags a position past the values, and TryGetData is the checked way to read. ForEach and
 * Find each come in Remaining and All forms. OfType maps values to a view through an adapter.
 */
using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>Цепочка значений с текущей позицией.</summary>
    internal interface IChainCollection<TValue>
    {
        Boolean Outside { get; }
        TValue Data { get; }
        Int32 Count { get; }
        Boolean TryGetData(out TValue value);
        IChainCollection<TValue> Next();
        IChainCollection<TValue> First();
        void ForEachRemaining(Action<TValue> action);
        void ForEachAll(Action<TValue> action);
        /// <summary>
        /// The context overloads pass a caller-supplied value into each action call alongside each
        /// value.
        /// </summary>
        void ForEachRemaining<TContext>(TContext context, Action<TContext, TValue> action);
        void ForEachAll<TContext>(TContext context, Action<TContext, TValue> action);
        /// <summary>
        /// Unlike the Action forms, the Func forms return a TContext that each action produces from
        /// the context and a value.
        /// </summary>
        TContext ForEachRemaining<TContext>(TContext context, Func<TContext, TValue, TContext> action);
        TContext ForEachAll<TContext>(TContext context, Func<TContext, TValue, TContext> action);
        IChainCollection<TValue> FindInRemaining(Func<TValue, Boolean> func);
        IChainCollection<TValue> FindInAll(Func<TValue, Boolean> func);
        /// <summary>
        /// Maps values through the adapter function rather than filtering by type.
        /// </summary>
        IChainCollection<TView> OfType<TView>(Func<TValue, TView> adapter);
    }

    /// <summary>Элемент цепочки данных.</summary>
    internal interface IDataChainItem<out TValue>
    {
        TValue Data { get; }
        IDataChainItem<TValue> Next { get; }
    }
}
