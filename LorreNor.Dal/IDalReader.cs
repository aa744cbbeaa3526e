/*
 * Declares a row callback delegate, a contravariant typed reader interface and the two supported
 * providers.
 */
namespace LorreNor.Dal
{
    public delegate bool CallbackReaderHandler<TTypedRecord>(TTypedRecord recordView);

    public interface IDalReader<in TTypedRecord> : IDalReaderBase
    {
        void MakeRead(TTypedRecord recordView);
    }

    public enum DalSupportedProvider
    {
        Sql,
        Oracle
    }
}
