/*
 * Defines the package category values that package definitions carry, numbered from one.
 */
namespace Lorrara.Tdf.Pdf
{
    public enum TdfPaperDocumentCategory
    {
        Nbo = 1,
        Rd = 2
    }
}
