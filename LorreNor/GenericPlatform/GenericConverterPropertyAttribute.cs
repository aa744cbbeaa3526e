using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Specifies what this property represents in an object model.<br/>
    /// Required, as there is no default.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class GenericConverterPropertyAttribute : Attribute
    {
        /// <summary>
        /// Specifies this property is to be used in an object converter as name or null and sets IsRequired to false.
        /// </summary>
        /// <param name="name">The generic name of this property.</param>
        public GenericConverterPropertyAttribute(string name) : this(name, false)
        { }

        /// <summary>
        /// Specifies this property is to be used in an object converter as name or null.
        /// </summary>
        /// <param name="name">The generic name of this property.</param>
        /// <param name="isRequired">True when this property must exist for the converter to succeed. False when missing properties are acceptible.</param>
        public GenericConverterPropertyAttribute(string name, bool isRequired)
        {
            // Both constructors pass through this check, so a null, empty or whitespace-only name
            // is never stored. Attribute constructors run when reflection reads the attribute, so
            // a bad name throws there rather than at compile time.
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));

            IsRequired = isRequired;
            // The name is kept exactly as passed; leading or trailing spaces are not trimmed.
            this.Name = name;
        }
        /// <summary>
        /// The property name used by the Generic object converter.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// True when this property must exist for the converter to succeed. False when missing properties are acceptible.
        /// </summary>
        public bool IsRequired { get; }
    }
}
