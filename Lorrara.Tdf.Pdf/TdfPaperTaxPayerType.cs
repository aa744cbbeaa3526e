/*
 * Defines the taxpayer type values that package definitions carry, numbered from one.
 */
namespace Lorrara.Tdf.Pdf
{
    public enum TdfPaperTaxPayerType
    {
        Fl = 1,
        Ul = 2
    }
}
