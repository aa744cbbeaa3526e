/*
 * Lists the value kinds a custom property may hold: twenty scalar kinds, then twelve array kinds.
 */
namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Типы пользовательских свойств (имена типов даёт PropertyTypesHelper.ToTypeName).
    /// </summary>
    public enum PropertyTypes
    {
        /// <summary>
        /// Members have no explicit values, so Bool is 0 and the default, and inserting a member
        /// renumbers all later ones.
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
        /// Array kinds start at value 20 and end with GuidArray at 31.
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
