/*
 * Byte-sized identifier categories, from Unknown at zero to Signature at nine.
 */
namespace LorreNor.GenericPlatform
{
    /// <summary>Тип идентификатора.</summary>
    internal enum IdentifierType : byte
    {
        Unknown = 0,
        WorkProcess = 1,
        Operation = 2,
        Message = 3,
        Regulation = 4,
        JobInstance = 5,
        Report = 6,
        Document = 7,
        Attach = 8,
        Signature = 9
    }
}
