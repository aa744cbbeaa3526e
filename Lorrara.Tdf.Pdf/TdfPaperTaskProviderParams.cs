/*
 * Supplies the provider and contract names referenced by the task provider interface's two
 * attributes.
 */
namespace Lorrara.Tdf.Pdf
{
    public static class TdfPaperTaskProviderParams
    {
        public const string Name = "TdfPaperTaskProvider";
        public const string ContractName = "Lorrara.Tdf.Pdf.TdfPaperTaskProvider";
    }
}
