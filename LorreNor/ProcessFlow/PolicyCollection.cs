using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

// ReSharper disable PossibleNullReferenceException

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Коллекция политик процесса. 
    /// </summary>
    [Serializable]
    public sealed class PolicyCollection : KeyedCollection<Type, Policy>
    {
        /// <summary>
        /// Вычисляет и возвращает ключ для элемента политики (вычисляет тип политики).
        /// </summary>
        protected override Type GetKeyForItem(Policy item)
        {
            // The key is the concrete policy type, so a collection holds at most one policy of
            // each type. Adding a second one of the same type throws.
            return item.GetType();
        }

        /// <summary>
        /// Внутренняя реализация словаря политик.
        /// Необходимо для обеспечения производительности при чтении значений.
        /// </summary>
        public IDictionary<Type, Policy> InternalDictionary
        {
            // The base Dictionary stays null until items are added, so an empty read-only
            // dictionary is returned instead.
            get { return new Helpers.ReadOnlyDictionary<Type, Policy>(Dictionary ?? new Dictionary<Type, Policy>(0)); }
        }
    }
}
