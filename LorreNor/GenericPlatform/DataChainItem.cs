using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Элемент односвязной неизменяемой цепочки данных.
    /// </summary>
    internal sealed class DataChainItem<TValue> : IDataChainItem<TValue>
    {
        public DataChainItem(TValue data, IDataChainItem<TValue> next)
        {
            Data = data;
            Next = next;
        }

        public TValue Data { get; }

        public IDataChainItem<TValue> Next { get; }

        /// <summary>
        /// Цепочка из одного элемента.
        /// </summary>
        public static IDataChainItem<TValue> Create(TValue value)
        {
            return new DataChainItem<TValue>(value, null);
        }

        /// <summary>
        /// Цепочка в порядке массива: первый элемент массива — голова цепочки.
        /// </summary>
        public static IDataChainItem<TValue> Create(TValue[] values)
        {
            if (values == null)
                throw new ArgumentNullException(nameof(values));
            IDataChainItem<TValue> head = null;
            for (var i = values.Length - 1; i >= 0; i--)
                head = new DataChainItem<TValue>(values[i], head);
            return head;
        }

        /// <summary>
        /// Цепочка в порядке перечисления; false, если элементов нет.
        /// </summary>
        public static bool TryCreate(IEnumerable<TValue> values, out IDataChainItem<TValue> chain)
        {
            if (values == null)
                throw new ArgumentNullException(nameof(values));
            var list = new List<TValue>(values);
            chain = list.Count == 0 ? null : Create(list.ToArray());
            return chain != null;
        }
    }
}
