/*
 * Passes strings through unchanged in both directions, null included, so every Try method
 * succeeds.
 */
using System;
namespace LorreNor.GenericPlatform.Entities
{
    [Serializable]
    public sealed class String2StringConverter : ITypeConverter<string, string>
    {
        public System.Type ConverterType
        {
            get
            {
                return typeof(ITypeConverter<string, string>);
            }
        }

        public string One2Two(string value)
        {
            return value;
        }

        public bool TryOne2Two(string value, out string result)
        {
            result = value;
            return true;
        }

        public string Two2One(string value)
        {
            return value;
        }

        public bool TryTwo2One(string value, out string result)
        {
            result = value;
            return true;
        }
    }
}
