/*
 * Holds ribbon appearance identifiers; the one public value is the FixedPart text followed by its
 * field name, written out in full.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class UcRibbonAppearanceNames
    {

        private const string FixedPart = "UcRibbonAppearance: LorreNor.UnifiedClient.";


        public const string SelectedItemAppearance = "UcRibbonAppearance: LorreNor.UnifiedClient.SelectedItemAppearance";

        public UcRibbonAppearanceNames()
        {
        }
    }
}
