/*
 * Supplies the contract name referenced by the info service interface's GenericContract attribute.
 */
namespace Lorrara.Tdf.Pdf
{
    public static class TdfPaperInfoServiceParams
    {
        public const string ContractName = "Lorrara.Tdf.Pdf.TdfPaperInfoService";
    }
}
