using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    /// <summary>
    /// Class representing the key information carried by a <see cref="ConfigurationVariable"/>
    /// </summary>
    [DebuggerDisplay("{allAttributes.Name}::{code}")]
    internal sealed class VariableKey : IEquatable<VariableKey>, IConfigurationVariableKey
    {
        // #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableKey"/>
        /// </summary>
        /// <param name="area">The corresponding configuration area</param>
        /// <param name="allAttributes">All attributes</param>
        internal VariableKey(ConfigurationArea area, ConfigurationVariableAttributes allAttributes)
        {
            // code and items are taken from allAttributes once, here, and are the values Equals
            // compares.
            if (allAttributes == null) throw new ArgumentNullException("allAttributes");
            this.area = area;
            this.allAttributes = allAttributes;
            code = allAttributes.KeyHashCode;
            items = allAttributes.KeyAttributes;
        }
        // #endregion

        // #region Equals && ObjectEquals
        // Checks reference identity and nulls first, then the key hash codes, the area and each key attribute.
        private static bool Equals(VariableKey objA, VariableKey objB)
        {
            if (ReferenceEquals(objA, objB)) return true;
            if (ReferenceEquals(objA, null) || ReferenceEquals(objB, null)) return false;

            // Hash code, count and area are cheap tests that reject most mismatches before the
            // per-attribute loop; matching hash codes alone never make two keys equal.
            bool isEquals = objA.code == objB.code &&
                objA.items.Count == objB.items.Count &&
                ConfigurationArea.Equals(objA.area, objB.area);

            if (!isEquals) return false;

            // Attributes compare by position, so two keys holding the same attributes in a
            // different order are not equal.
            for (var i = 0; i < objA.items.Count; i++)
            {
                ConfigurationAttribute itemA = objA.items[i];
                ConfigurationAttribute itemB = objB.items[i];
                if (!SingleEquals(itemA, itemB)) return false;
            }

            return true;
        }

        /// <summary>
        /// Tests whether two <see cref="VariableKey"/> object are equal
        /// </summary>
        /// <param name="left">The left operand</param>
        /// <param name="right">The right operand</param>
        /// <returns><see langword="true"/> if this 2 operands are equals; <see langword="false"/> otherwise.</returns>
        public static bool operator ==(VariableKey left, VariableKey right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Tests whether two <see cref="VariableKey"/> object are not equal
        /// </summary>
        /// <param name="left">The left operand</param>
        /// <param name="right">The right operand</param>
        /// <returns><see langword="true"/> if this 2 operands are not equals; <see langword="false"/> otherwise.</returns>
        public static bool operator !=(VariableKey left, VariableKey right)
        {
            return !Equals(left, right);
        }
        // #endregion

        // #region Implementation of IConfigurationVariableKey
        public string Name { get { return allAttributes.Name; } }
        public ApplicationScope Application { get { return area.Application; } }
        public ExtensionScope Extension { get { return area.Extension; } }
        public BlockScope Block { get { return area.Block; } }
        public IReadOnlyList<IConfigurationAttribute> Attributes { get { return allAttributes.BaseAttributes; } }
        public IReadOnlyList<IConfigurationAttribute> Metadatas { get { return allAttributes.MetadataAttributes; } }
        public IReadOnlyList<IConfigurationAttribute> Dimensions { get { return allAttributes.DimensionAttributes; } }
        // #endregion

        // #region ContainsAttribute
        /// <summary>
        /// Tests whether this <see cref="VariableKey"/> contains any <see cref="ConfigurationAttribute"/> that matches the specified criteria.
        /// </summary>
        /// <param name="namespaceName">The namespace of the specified attribute to test</param>
        /// <param name="localName">The local part of the name of the specified attribute to test</param>
        /// <returns><see langword="true"/> if the <paramref name="namespaceName"/> and the <paramref name="localName"/> exist otherwise in case of absence <see langword="false"/>.</returns>
        public bool ContainsAttribute(string namespaceName, string localName)
        {
            return allAttributes.ContainsAttribute(namespaceName, localName);
        }

        /// <summary>
        /// Tests whether this <see cref="VariableKey"/> contains any <see cref="ConfigurationAttribute"/> that matches the specified criteria.
        /// </summary>
        /// <param name="namespaceName">The namespace of the specified attribute to test</param>
        /// <param name="localName">The local part of the name of the specified attribute to test</param>
        /// <param name="value">The value attribute to test.</param>
        /// <param name="comparison">One of the enumeration values that specifies the culture, case, and sort rules to be used.</param>
        /// <returns><see langword="true"/> if the <paramref name="namespaceName"/>, the <paramref name="localName"/> and the <paramref name="value"/> exist otherwise in case of absence <see langword="false"/>.</returns>
        public bool ContainsAttribute(string namespaceName, string localName, string value, StringComparison comparison)
        {
            return allAttributes.ContainsAttribute(namespaceName, localName, value, comparison);
        }
        // #endregion

        // #region implementation for object
        /// <inheritdoc/>
        public bool Equals(VariableKey other)
        {
            return Equals(this, other);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (!ReferenceEquals(this, obj))
            {
                VariableKey target = obj as VariableKey;
                // The cast to object makes this a plain reference null test instead of a call to
                // the overloaded ==.
                return ((object)target != null && Equals(this, target));
            }
            return true;
        }
        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The area is not part of the hash, so keys that differ only by area share a hash code
            // while Equals still tells them apart. Equal keys always have equal codes.
            return allAttributes.KeyHashCode;
        }
        // #endregion

        // #region Properties
        public ConfigurationVariableAttributes AllAttributes { get { return allAttributes; } }
        // #endregion

        // #region Internal methods
        internal static bool SingleEquals(ConfigurationAttribute itemA, ConfigurationAttribute itemB)
        {
            // Two null attributes count as equal; a null never equals a non-null attribute.
            bool isNullA = itemA == null;
            bool isNullB = itemB == null;
            if (isNullA && isNullB) return true;
            if (isNullA || isNullB) return false;

            // ** At this point, all reference already aren't null **
            ConfigurationAttributeData dataA = itemA.Data;
            ConfigurationAttributeData dataB = itemB.Data;

            // Code is tested first as the cheapest check. Names and value compare ordinally, so
            // they are case-sensitive.
            return
                dataA.Code == dataB.Code &&
                string.Equals(dataA.LocalName, dataB.LocalName, StringComparison.Ordinal) &&
                string.Equals(dataA.NamespaceName, dataB.NamespaceName, StringComparison.Ordinal) &&
                string.Equals(dataA.Value, dataB.Value, StringComparison.Ordinal);
        }
        //  #endregion

        private readonly ConfigurationArea area;
        private readonly ConfigurationVariableAttributes allAttributes;
        private readonly IReadOnlyList<ConfigurationAttribute> items;
        private readonly int code;//combine attribute's hash code of  allAttributes
    }
}
