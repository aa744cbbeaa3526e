/*
 * Marks a property, at most once and without inheritance, with an optional name; the parameterless
 * form uses an empty string.
 */
namespace LorreNor.ProcessFlow
{
    using System;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public sealed class MetadataBrowsableAttribute : Attribute
    {
        public MetadataBrowsableAttribute(string name)
        {
            Name = name;
        }

        public MetadataBrowsableAttribute()
            : this(string.Empty)
        {
        }

        public string Name { get; set; }
    }
}
