/*
 * Converts a value to its own type in both directions by returning it unchanged, so the Try
 * methods always succeed.
 */
using System;
namespace LorreNor.GenericPlatform.Entities
{
    [Serializable]
    public sealed class OneTypeCastConverter<TOne> : ITypeConverter<TOne, TOne>
    {
        /// <summary>
        /// Reports the closed converter interface that this instance implements.
        /// </summary>
        public System.Type ConverterType
        {
            get
            {
                return typeof(ITypeConverter<TOne, TOne>);
            }
        }

        public TOne One2Two(TOne value)
        {
            return value;
        }

        public bool TryOne2Two(TOne value, out TOne result)
        {
            result = value;
            return true;
        }

        public TOne Two2One(TOne value)
        {
            return value;
        }

        public bool TryTwo2One(TOne value, out TOne result)
        {
            result = value;
            return true;
        }
    }
}
