using System;

namespace LanneTra.Configuration
{
    /// <summary>
    /// Conditions of searching variables
    /// </summary>
    public readonly struct Filter
    {
        /// <summary>
        /// Structure representing a filter.
        /// </summary>
        private readonly IFilter filter;

        /// <summary>
        /// Only the factory methods below create filters. A default(Filter) has a null inner filter
        /// and matches nothing through the Check methods.
        /// </summary>
        private Filter(IFilter filter)
        {
            this.filter = filter;
        }

        /// <summary>
        /// Logical operations AND between filters.
        /// </summary>
        /// <param name="items">Filters</param>
        /// <returns>Filter</returns>
        public static Filter And(params Filter[] items)
        {
            // With no items, And matches every key, because no item can fail. Items whose inner
            // filter is null are ignored rather than treated as false.
            return new Filter(new AndFilter(items));
        }

        /// <summary>
        /// Logical operations OR between filters.
        /// </summary>
        /// <param name="items">Filters</param>
        /// <returns>Filter</returns>
        public static Filter Or(params Filter[] items)
        {
            // With no items, Or matches no key. Items whose inner filter is null never count as a
            // match.
            return new Filter(new OrFilter(items));
        }

        /// <summary>
        /// Create filter that checks variable name attribute.
        /// </summary>
        /// <param name="value">Name of variable</param>
        public static Filter Name(string value)
        {
            // A null namespace is normalised to string.Empty, so this checks the unqualified
            // "name" attribute only.
            return new Filter(new AttributeValueFilter(null, "name", value, StringComparison.Ordinal));
        }

        /// <summary>
        /// Create filter that checks variable name attribute.
        /// </summary>
        /// <param name="value">Name of variable</param>
        /// <param name="comparison">String comparison option</param>
        public static Filter Name(string value, StringComparison comparison)
        {
            return new Filter(new AttributeValueFilter(null, "name", value, comparison));
        }

        /// <summary>
        /// Create filter that checks the name of the metadata.
        /// </summary>
        /// <param name="name">Name of metadata attribute</param>
        /// <returns>Filter</returns>
        public static Filter Metadata(string name)
        {
            // Checks only that the metadata attribute is present, whatever its value.
            return new Filter(new AttributeNameFilter(ConfigurationNamespace.Metadata, name));
        }

        /// <summary>
        /// Create filter that checks the name and value of the metadata.
        /// </summary>
        /// <param name="name">Name of metadata attribute</param>
        /// <param name="value">Value of metadata attribute</param>
        /// <returns>Filter</returns>
        public static Filter Metadata(string name, string value)
        {
            return new Filter(new AttributeValueFilter(ConfigurationNamespace.Metadata, name, value, StringComparison.Ordinal));
        }

        /// <summary>
        /// Create filter that checks name and value of the metadata.
        /// </summary>
        /// <param name="name">Name of metadata attribute</param>
        /// <param name="value">Value of metadata attribute</param>
        /// <param name="comparison">String comparison option</param>
        public static Filter Metadata(string name, string value, StringComparison comparison)
        {
            return new Filter(new AttributeValueFilter(ConfigurationNamespace.Metadata, name, value, comparison));
        }

        /// <summary>
        /// Create filter that checks name of the dimension attribute.
        /// </summary>
        /// <param name="name">Dimension attribute name.</param>
        public static Filter Dimension(string name)
        {
            return new Filter(new AttributeNameFilter(ConfigurationNamespace.Dimension, name));
        }

        /// <summary>
        /// Create filter that checks name and value of the dimension attribute.
        /// </summary>
        /// <param name="name">Dimension attribute name.</param>
        /// <param name="value">Dimension attribute value.</param>
        public static Filter Dimension(string name, string value)
        {
            return new Filter(new AttributeValueFilter(ConfigurationNamespace.Dimension, name, value, StringComparison.Ordinal));
        }

        /// <summary>
        /// Create filter that checks the name and value of the dimension attribute.
        /// </summary>
        /// <param name="name">Dimension attribute name.</param>
        /// <param name="value">Dimension attribute value.</param>
        /// <param name="comparison">String comparison option</param>
        public static Filter Dimension(string name, string value, StringComparison comparison)
        {
            return new Filter(new AttributeValueFilter(ConfigurationNamespace.Dimension, name, value, comparison));
        }


        /// <summary>
        /// Create filter that checks the name and the namespace of the xml attribute.
        /// </summary>
        /// <param name="namespaceName">Namespace of attribute.</param>
        /// <param name="name">Attribute name.</param>
        public static Filter NamespaceAttribute(string namespaceName, string name)
        {
            // A null or empty namespaceName both mean the unqualified attribute, so the two behave
            // the same.
            return new Filter(new AttributeNameFilter(namespaceName, name));
        }

        /// <summary>
        /// Create filter that checks name and namespace of the xml attribute.
        /// </summary>
        /// <param name="namespaceName">Namespace of attribute.</param>
        /// <param name="name">Attribute name.</param>
        /// <param name="value">Attribute value.</param>
        public static Filter NamespaceAttribute(string namespaceName, string name, string value)
        {
            return new Filter(new AttributeValueFilter(namespaceName, name, value, StringComparison.Ordinal));
        }

        /// <summary>
        /// Create filter that checks name and namespace of the xml attribute.
        /// </summary>
        /// <param name="namespaceName">Namespace of attribute.</param>
        /// <param name="name">Attribute name.</param>
        /// <param name="value">Attribute value.</param>
        /// <param name="comparison">String comparison option</param>
        public static Filter NamespaceAttribute(string namespaceName, string name, string value, StringComparison comparison)
        {
            return new Filter(new AttributeValueFilter(namespaceName, name, value, comparison));
        }

        /// <summary>
        /// Create filter that checks the attribute name.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        public static Filter Attribute(string name)
        {
            return new Filter(new AttributeNameFilter(null, name));
        }

        /// <summary>
        /// Create a filter that checks the name and value of the attribute.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="value">Attribute value.</param>
        public static Filter Attribute(string name, string value)
        {
            return new Filter(new AttributeValueFilter(null, name, value, StringComparison.Ordinal));
        }

        /// <summary>
        /// Create a filter that checks the name and value of the attribute.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="value">Attribute value.</param>
        /// <param name="comparison">String comparison option</param>
        public static Filter Attribute(string name, string value, StringComparison comparison)
        {
            return new Filter(new AttributeValueFilter(null, name, value, comparison));
        }

        /// <summary>
        /// Filter returning all variables.
        /// </summary>
        public static Filter Any
        {
            // Shared singleton instance, since AnyFilter carries no state.
            get { return anyFilter; }
        }

        /// <summary>
        /// Checks if the filter rules are fulfilled.
        /// </summary>
        /// <param name="variableKey">Variable key object.</param>
        /// <returns>True if the variable meets the conditions otherwise false.</returns>
        public bool CheckVariableKey(IConfigurationVariableKey variableKey)
        {
            // A null key and a default(Filter) both yield false instead of throwing. Note that
            // this differs from And, where an item with a null inner filter is skipped.
            return !(variableKey is null) && !(filter is null) && filter.CheckVariableKey(variableKey);
        }

        /// <summary>
        /// Checks if the filter rules are fulfilled.
        /// </summary>
        /// <param name="fileKey">File key object.</param>
        /// <returns>True if the variable meets the conditions otherwise false.</returns>
        public bool CheckFileKey(IConfigurationFileKey fileKey)
        {
            return !(fileKey is null) && !(filter is null) && filter.CheckFileKey(fileKey);
        }

        private static readonly Filter anyFilter = new Filter(new AnyFilter());

        /// <summary>
        /// Stored through the IFilter field, so each instance is boxed once. anyFilter does this
        /// only once for the whole program.
        /// </summary>
        private readonly struct AnyFilter : IFilter
        {
            public bool CheckVariableKey(IConfigurationVariableKey variableKey)
            {
                return true;
            }

            public bool CheckFileKey(IConfigurationFileKey fileKey)
            {
                return true;
            }
        }

        /// <summary>
        /// Short-circuits on the first matching item, so item order only affects cost, not the
        /// result.
        /// </summary>
        private readonly struct OrFilter : IFilter
        {
            private readonly Filter[] items;

            public OrFilter(Filter[] items)
            {
                this.items = items;
            }

            public bool CheckVariableKey(IConfigurationVariableKey variableKey)
            {
                foreach (var item in items)
                {
                    // This is a nested type, so it can read the private inner filter of each item
                    // directly. That bypasses the null-key check in Filter.CheckVariableKey.
                    var m = item.filter;
                    if (!(m is null) && m.CheckVariableKey(variableKey))
                        return true;
                }

                return false;
            }

            public bool CheckFileKey(IConfigurationFileKey fileKey)
            {
                foreach (var item in items)
                {
                    var m = item.filter;
                    if (!(m is null) && m.CheckFileKey(fileKey))
                        return true;
                }

                return false;
            }
        }

        private readonly struct AttributeNameFilter : IFilter
        {
            private readonly string namespaceName;
            private readonly string localName;

            public AttributeNameFilter(string namespaceName, string localName)
            {
                // Normalises null to empty, so the key lookup always gets a non-null namespace.
                if (string.IsNullOrEmpty(namespaceName))
                    namespaceName = string.Empty;

                this.namespaceName = namespaceName;
                this.localName = localName;
            }

            public bool CheckVariableKey(IConfigurationVariableKey variableKey)
            {
                return variableKey.ContainsAttribute(namespaceName, localName);
            }

            public bool CheckFileKey(IConfigurationFileKey fileKey)
            {
                return fileKey.ContainsAttribute(namespaceName, localName);
            }
        }

        private readonly struct AttributeValueFilter : IFilter
        {
            private readonly string namespaceName;
            private readonly string localName;
            private readonly string value;
            private readonly StringComparison stringComparison;

            /// <summary>
            /// The value and comparison are passed through unchanged. How a null value is matched
            /// is up to the key's ContainsAttribute.
            /// </summary>
            public AttributeValueFilter(string namespaceName, string localName, string value, StringComparison stringComparison)
            {
                if (string.IsNullOrEmpty(namespaceName))
                    namespaceName = string.Empty;

                this.namespaceName = namespaceName;
                this.localName = localName;
                this.value = value;
                this.stringComparison = stringComparison;
            }

            public bool CheckVariableKey(IConfigurationVariableKey variableKey)
            {
                return variableKey.ContainsAttribute(namespaceName, localName, value, stringComparison);
            }

            public bool CheckFileKey(IConfigurationFileKey fileKey)
            {
                return fileKey.ContainsAttribute(namespaceName, localName, value, stringComparison);
            }
        }

        /// <summary>
        /// Short-circuits on the first failing item.
        /// </summary>
        private readonly struct AndFilter : IFilter
        {
            private readonly Filter[] items;

            public AndFilter(Filter[] items)
            {
                this.items = items;
            }

            public bool CheckVariableKey(IConfigurationVariableKey variableKey)
            {
                foreach (var item in items)
                {
                    var m = item.filter;
                    if (!(m is null) && !m.CheckVariableKey(variableKey))
                        return false;
                }

                return true;
            }

            public bool CheckFileKey(IConfigurationFileKey fileKey)
            {
                foreach (var item in items)
                {
                    var m = item.filter;
                    if (!(m is null) && !m.CheckFileKey(fileKey))
                        return false;
                }

                return true;
            }
        }

        private interface IFilter
        {
            bool CheckVariableKey(IConfigurationVariableKey variableKey);
            bool CheckFileKey(IConfigurationFileKey fileKey);
        }
    }
}
