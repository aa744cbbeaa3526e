/*
 * Lists the kinds a regulation property may hold, with the same names in the same order as the
 * process flow PropertyTypes.
 */
namespace LorreNor.Regulations
{
    /// <summary>
    /// Типы свойств регламента (имена типов даёт RegulationPropertyTypesHelper).
    /// </summary>
    public enum RegulationPropertyTypes
    {
        /// <summary>
        /// Implicit numbering makes Bool 0 and the default, so equal names in both enums share a
        /// number.
        /// </summary>
        Bool,
        Byte,
        Char,
        DateTime,
        DateTimeOffset,
        Decimal,
        Double,
        Guid,
        Short,
        Int,
        Long,
        SByte,
        Single,
        String,
        TimeSpan,
        UShort,
        UInt,
        ULong,
        Uri,
        Version,
        /// <summary>
        /// Array kinds start at value 20 here too and end with GuidArray at 31.
        /// </summary>
        SByteArray,
        ByteArray,
        ShortArray,
        IntArray,
        LongArray,
        UShortArray,
        UIntArray,
        ULongArray,
        SingleArray,
        DecimalArray,
        DoubleArray,
        GuidArray,
    }
}
