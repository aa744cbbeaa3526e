/*
 * Builds a Property with the given name and value; a null, empty or whitespace name throws
 * ArgumentNullException.
 */
namespace LorreNor.ProcessFlow
{
    using System;

    public static class PropertyHelper
    {
        public static Property CreateProperty<TProperty>(string name, TProperty value)
        {
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException("name");
            return new Property {Name = name, Value = value};
        }
    }
}
