/*
 * Extension methods over RegulationPropertyTypes: one maps each member to a lowercase type name,
 * the other tells whether the member denotes an array. Both switch over the same thirty-two
 * members, twenty scalar and twelve array, and throw ArgumentOutOfRangeException for any other
 * value, including an undefined number cast to the enum. A member added to the enum therefore
 * makes both methods throw until it is listed in each switch.
 */
namespace LorreNor.Regulations
{
    using System;

    public static class RegulationPropertyTypesHelper
    {
        /// <summary>
        /// Returned names are fixed strings in lowercase; array members append "[]" to the element
        /// name, so IntArray gives "int[]".
        /// </summary>
        public static string ToTypeName(this RegulationPropertyTypes type)
        {
            switch (type)
            {
                case RegulationPropertyTypes.Bool:
                    return "bool";
                case RegulationPropertyTypes.Byte:
                    return "byte";
                case RegulationPropertyTypes.Char:
                    return "char";
                case RegulationPropertyTypes.DateTime:
                    return "datetime";
                case RegulationPropertyTypes.DateTimeOffset:
                    return "datetimeoffset";
                case RegulationPropertyTypes.Decimal:
                    return "decimal";
                case RegulationPropertyTypes.Double:
                    return "double";
                case RegulationPropertyTypes.Guid:
                    return "guid";
                case RegulationPropertyTypes.Short:
                    return "short";
                case RegulationPropertyTypes.Int:
                    return "int";
                case RegulationPropertyTypes.Long:
                    return "long";
                case RegulationPropertyTypes.SByte:
                    return "sbyte";
                // Single maps to "single", not to the C# keyword "float".
                case RegulationPropertyTypes.Single:
                    return "single";
                case RegulationPropertyTypes.String:
                    return "string";
                case RegulationPropertyTypes.TimeSpan:
                    return "timespan";
                case RegulationPropertyTypes.UShort:
                    return "ushort";
                case RegulationPropertyTypes.UInt:
                    return "uint";
                case RegulationPropertyTypes.ULong:
                    return "ulong";
                case RegulationPropertyTypes.Uri:
                    return "uri";
                case RegulationPropertyTypes.Version:
                    return "version";
                // Only these twelve element types have array forms; Bool, Char, DateTime,
                // DateTimeOffset, String, TimeSpan, Uri and Version have none.
                case RegulationPropertyTypes.SByteArray:
                    return "sbyte[]";
                case RegulationPropertyTypes.ByteArray:
                    return "byte[]";
                case RegulationPropertyTypes.ShortArray:
                    return "short[]";
                case RegulationPropertyTypes.IntArray:
                    return "int[]";
                case RegulationPropertyTypes.LongArray:
                    return "long[]";
                case RegulationPropertyTypes.UShortArray:
                    return "ushort[]";
                case RegulationPropertyTypes.UIntArray:
                    return "uint[]";
                case RegulationPropertyTypes.ULongArray:
                    return "ulong[]";
                case RegulationPropertyTypes.SingleArray:
                    return "single[]";
                case RegulationPropertyTypes.DecimalArray:
                    return "decimal[]";
                case RegulationPropertyTypes.DoubleArray:
                    return "double[]";
                case RegulationPropertyTypes.GuidArray:
                    return "guid[]";
                // The exception names the parameter "type" and does not include the offending
                // value.
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Lists every member explicitly instead of inspecting the name suffix, so the result
        /// depends only on which group a member appears in.
        /// </summary>
        public static bool IsArrayType(this RegulationPropertyTypes type)
        {
            switch (type)
            {
                // String and Uri count as non-array even though they are reference types.
                case RegulationPropertyTypes.Bool:
                case RegulationPropertyTypes.Byte:
                case RegulationPropertyTypes.Char:
                case RegulationPropertyTypes.DateTime:
                case RegulationPropertyTypes.DateTimeOffset:
                case RegulationPropertyTypes.Decimal:
                case RegulationPropertyTypes.Double:
                case RegulationPropertyTypes.Guid:
                case RegulationPropertyTypes.Short:
                case RegulationPropertyTypes.Int:
                case RegulationPropertyTypes.Long:
                case RegulationPropertyTypes.SByte:
                case RegulationPropertyTypes.Single:
                case RegulationPropertyTypes.String:
                case RegulationPropertyTypes.TimeSpan:
                case RegulationPropertyTypes.UShort:
                case RegulationPropertyTypes.UInt:
                case RegulationPropertyTypes.ULong:
                case RegulationPropertyTypes.Uri:
                case RegulationPropertyTypes.Version:
                    return false;
                // Exactly the twelve members that ToTypeName maps to names ending in "[]".
                case RegulationPropertyTypes.SByteArray:
                case RegulationPropertyTypes.ByteArray:
                case RegulationPropertyTypes.ShortArray:
                case RegulationPropertyTypes.IntArray:
                case RegulationPropertyTypes.LongArray:
                case RegulationPropertyTypes.UShortArray:
                case RegulationPropertyTypes.UIntArray:
                case RegulationPropertyTypes.ULongArray:
                case RegulationPropertyTypes.SingleArray:
                case RegulationPropertyTypes.DecimalArray:
                case RegulationPropertyTypes.DoubleArray:
                case RegulationPropertyTypes.GuidArray:
                    return true;
                // Unlisted values throw here as well, matching ToTypeName, so callers cannot get
                // false for an unknown member.
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
