using System.Collections.Generic;
using System.Collections.ObjectModel;

// ReSharper disable PossibleNullReferenceException
namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Коллекция свойств элементов модели процесса. 
    /// </summary>
    [System.Serializable]
    public sealed class PropertyCollection : KeyedCollection<string, Property>
    {
        /// <summary>
        /// Вычисляет и возвращает ключ для элемента коллекции.
        /// Ключем является имя свойства.
        /// </summary>
        protected override string GetKeyForItem(Property item)
        {
            // The key is the property name, so names must be unique within one collection.
            return item.Name;
        }

        /// <summary>
        /// Внутренняя реализация словаря свойств.
        /// Необходимо для обеспечения производительности при чтении значений.
        /// </summary>
        public IDictionary<string, Property> InternalDictionary
        {
            // Returns an empty dictionary while the lazy base dictionary is still null.
            get { return new Helpers.ReadOnlyDictionary<string, Property>(Dictionary ?? new Dictionary<string, Property>(0)); }
        }
    }
}
