/*
 * Holds a type definition's property metadata in one lazily created property whose default is an
 * empty collection. Outside code reads it through a wrapper from InternalList; internal code gets
 * the collection itself. Validation reports duplicate property names, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Определение типа. Определяет набор свойств, входящих в тип
    /// </summary>
    [System.Serializable]
    public sealed class TypeDefinition : MetadataElement
    {
        /// <summary>
        /// Свойства определения типа
        /// </summary>
        [NonSerialized]
        Lazy<Property> typePropertiesProperty;

        /// <summary>
        /// Метаданные свойств определения типа - элементов DataContainer
        /// </summary>
        public IList<TypePropertyMetadata> TypeProperties
        {
            get
            {
                // Returns the collection's InternalList wrapper, not the stored collection;
                // internal edits go through InternalTypeProperties.
                return GetPropertyValue<TypePropertyMetadataCollection>(typePropertiesProperty).InternalList;
            }
        }

        internal TypePropertyMetadataCollection InternalTypeProperties
        {
            get
            {
                return GetPropertyValue<TypePropertyMetadataCollection>(typePropertiesProperty);
            }
        }

        /// <summary>
        /// Фабрика свойства TypeProperties
        /// </summary>
        /// <returns></returns>
        Property TypePropertiesFactory()
        {
            return PropertyFactory("TypeProperties", new TypePropertyMetadataCollection());
        }

        /// <inheritdoc />
        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();

            // A new Lazy is built on each cache refresh, so the factory runs again on the next
            // access.
            typePropertiesProperty = new Lazy<Property>(TypePropertiesFactory);
        }

        /// <inheritdoc />
        protected override void Validate(List<MetadataValidationException> exList)
        {
            base.Validate(exList);

            // Names are grouped ignoring case, so "Amount" and "amount" form one group of two;
            // Skip(1).Any() keeps only groups with more than one member.
            string[] duplicateNames = TypeProperties
                .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                .Where(g => g.Skip(1).Any())
                .Select(g => g.Key)
                .ToArray();

            if (duplicateNames.Length > 0)
                exList.Add(new MetadataValidationException(this, $"Имена свойств определения типа не должны дублироваться. Дублирующиеся свойства: {string.Join(", ", duplicateNames)}"));
        }
    }
}
