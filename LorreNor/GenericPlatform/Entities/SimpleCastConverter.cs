/*
 * Converts between a type and one of its subtypes by casting. The downward direction can fail,
 * while the upward direction always succeeds.
 */
using System;
namespace LorreNor.GenericPlatform.Entities
{
    [Serializable]
    public sealed class SimpleCastConverter<TOne, TTwo> : ITypeConverter<TOne, TTwo>
         where TTwo : TOne
    {
        public System.Type ConverterType
        {
            get
            {
                return typeof(ITypeConverter<TOne, TTwo>);
            }
        }

        public TTwo One2Two(TOne value)
        {
            // Throws InvalidCastException when the value is not a TTwo.
            return (TTwo)(value);
        }

        public bool TryOne2Two(TOne value, out TTwo result)
        {
            // A null value fails this test, so the method returns false with default(TTwo).
            if (value is TTwo)
            {
                result = (TTwo)(value);
                return true;
            }
            else
            {
                result = default(TTwo);
                return false;
            }
        }
        public TOne Two2One(TTwo value)
        {
            return (TOne)(value);
        }

        public bool TryTwo2One(TTwo value, out TOne result)
        {
            // An upcast from a subtype always succeeds.
            result = (TOne)(value);
            return true;
        }
    }
}
