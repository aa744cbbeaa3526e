/*
 * Maps PropertyTypes values to lowercase type names and tells array kinds from scalar ones. Both
 * switches list the same 32 members, 12 array and 20 scalar, and throw ArgumentOutOfRangeException
 * for anything else. A new member must therefore be added to both switches.
 */
namespace LorreNor.ProcessFlow
{
    using System;

    public static class PropertyTypesHelper 
    {
        public static string ToTypeName(this PropertyTypes type)
        {
            // Each name is the member name in lower case, with an Array suffix written as "[]".
            // For example, Single gives "single", not "float", and GuidArray gives "guid[]".
            switch(type)
            {
                case PropertyTypes.Bool:
                    return "bool";
                case PropertyTypes.Byte:
                    return "byte";
                case PropertyTypes.Char:
                    return "char";
                case PropertyTypes.DateTime:
                    return "datetime";
                case PropertyTypes.DateTimeOffset:
                    return "datetimeoffset";
                case PropertyTypes.Decimal:
                    return "decimal";
                case PropertyTypes.Double:
                    return "double";
                case PropertyTypes.Guid:
                    return "guid";
                case PropertyTypes.Short:
                    return "short";
                case PropertyTypes.Int:
                    return "int";
                case PropertyTypes.Long:
                    return "long";
                case PropertyTypes.SByte:
                    return "sbyte";
                case PropertyTypes.Single:
                    return "single";
                case PropertyTypes.String:
                    return "string";
                case PropertyTypes.TimeSpan:
                    return "timespan";
                case PropertyTypes.UShort:
                    return "ushort";
                case PropertyTypes.UInt:
                    return "uint";
                case PropertyTypes.ULong:
                    return "ulong";
                case PropertyTypes.Uri:
                    return "uri";
                case PropertyTypes.Version:
                    return "version";
                // There are twelve array kinds, covering the integer, floating and decimal types
                // and Guid. Bool, Char, DateTime, DateTimeOffset, String, TimeSpan, Uri and
                // Version have no array member.
                case PropertyTypes.SByteArray:
                    return "sbyte[]";
                case PropertyTypes.ByteArray:
                    return "byte[]";
                case PropertyTypes.ShortArray:
                    return "short[]";
                case PropertyTypes.IntArray:
                    return "int[]";
                case PropertyTypes.LongArray:
                    return "long[]";
                case PropertyTypes.UShortArray:
                    return "ushort[]";
                case PropertyTypes.UIntArray:
                    return "uint[]";
                case PropertyTypes.ULongArray:
                    return "ulong[]";
                case PropertyTypes.SingleArray:
                    return "single[]";
                case PropertyTypes.DecimalArray:
                    return "decimal[]";
                case PropertyTypes.DoubleArray:
                    return "double[]";
                case PropertyTypes.GuidArray:
                    return "guid[]";
                // Reached for any value outside the named members, such as an integer cast to
                // PropertyTypes.
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Возвращает признак того что свойства это массив
        /// </summary>
        public static bool IsArrayType(this PropertyTypes type)
        {
            // Must agree with ToTypeName: exactly the members whose names there end in "[]" return
            // true here.
            switch (type)
            {
                case PropertyTypes.SByteArray:
                case PropertyTypes.ByteArray:
                case PropertyTypes.ShortArray:
                case PropertyTypes.IntArray:
                case PropertyTypes.LongArray:
                case PropertyTypes.UShortArray:
                case PropertyTypes.UIntArray:
                case PropertyTypes.ULongArray:
                case PropertyTypes.SingleArray:
                case PropertyTypes.DecimalArray:
                case PropertyTypes.DoubleArray:
                case PropertyTypes.GuidArray:
                    return true;

                // The 20 scalar members return false, String, Uri and Version included, even
                // though those map to reference types.
                case PropertyTypes.Bool:
                case PropertyTypes.Byte:
                case PropertyTypes.Char:
                case PropertyTypes.DateTime:
                case PropertyTypes.DateTimeOffset:
                case PropertyTypes.Decimal:
                case PropertyTypes.Double:
                case PropertyTypes.Guid:
                case PropertyTypes.Short:
                case PropertyTypes.Int:
                case PropertyTypes.Long:
                case PropertyTypes.SByte:
                case PropertyTypes.Single:
                case PropertyTypes.String:
                case PropertyTypes.TimeSpan:
                case PropertyTypes.UShort:
                case PropertyTypes.UInt:
                case PropertyTypes.ULong:
                case PropertyTypes.Uri:
                case PropertyTypes.Version:
                    return false;
                // Same fallback as ToTypeName: an undefined value throws instead of returning
                // false.
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
