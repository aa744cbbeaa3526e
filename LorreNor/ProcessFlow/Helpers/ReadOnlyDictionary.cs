using System.Collections.Generic;

namespace LorreNor.ProcessFlow.Helpers
{
    /// <summary>
    /// Словарь только для чтения поверх исходного словаря (изменения исходного видны через него).
    /// </summary>
    public sealed class ReadOnlyDictionary<TKey, TValue> : System.Collections.ObjectModel.ReadOnlyDictionary<TKey, TValue>
    {
        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        {
        }
    }
}
