using LorreNor.ProcessFlow.Helpers;

using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Коллекция метаданных свойств определения типа
    /// </summary>
    [Serializable]
    public sealed class TypePropertyMetadataCollection : List<TypePropertyMetadata>, ICloneable
    {
        /// <summary>
        /// Метаданные свойств определения типа
        /// </summary>
        internal IList<TypePropertyMetadata> InternalList
        {
            get
            {
                // A new wrapper is built on every call.
                return new ReadOnlyList<TypePropertyMetadata>(this);
            }
        }

        /// <summary>
        /// Создает копию коллекции с копиями всех метаданных свойств
        /// </summary>
        /// <returns></returns>
        internal TypePropertyMetadataCollection MakeClone()
        {
            var result = new TypePropertyMetadataCollection();
            // Each item is cloned with its read-only flag, so editing the copy never touches the
            // source metadata.
            result.AddRange(this.Select(meta => meta.MakeClone()));
            return result;
        }

        /// <summary>
        /// Создает копию коллекции с копиями всех метаданных свойств
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()
        {
            return MakeClone();
        }
    }
}
