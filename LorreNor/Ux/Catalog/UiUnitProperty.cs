using System;
using LorreNor.Catalog;

namespace LorreNor.Ux.Catalog
{
    /// <summary>
    /// Представляет свойства UI-юнита.
    /// </summary>
    public sealed class UiUnitProperty
    {
        /// <summary>
        /// Ключ свойства.
        /// </summary>
        public readonly Int32 Key;
        /// <summary>
        /// Значение свойства.
        /// </summary>
        public readonly String Value;

        /// <summary>
        /// Создает новый экземпляр с указанными параметрами.
        /// </summary>
        public UiUnitProperty(Int32 key, String value)
        {
            // Both fields are fixed at construction. Value is not checked and may be null.
            this.Key = key;
            this.Value = value;
        }
    }
}
