/*
 * Holds ribbon tool event identifiers, each the FixedPart text followed by a suffix equal to the
 * field name, written out in full.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class UcRibbonToolEventNames
    {
        private const string FixedPart = "UcRibbonToolEvent: LorreNor.UnifiedClient.";


        /// <summary>
        /// Direct interaction events: click, double click and value change.
        /// </summary>
        public const string ToolClick = "UcRibbonToolEvent: LorreNor.UnifiedClient.ToolClick";
        public const string ToolDoubleClick = "UcRibbonToolEvent: LorreNor.UnifiedClient.ToolDoubleClick";
        public const string ToolValueChanged = "UcRibbonToolEvent: LorreNor.UnifiedClient.ToolValueChanged";

        /// <summary>
        /// Before events for the dropdown and for edit mode changes; the After group below mirrors
        /// these three.
        /// </summary>
        public const string BeforeToolDropdown = "UcRibbonToolEvent: LorreNor.UnifiedClient.BeforeToolDropdown";
        public const string BeforeToolExitEditMode = "UcRibbonToolEvent: LorreNor.UnifiedClient.BeforeToolExitEditMode";
        public const string BeforeToolEnterEditMode = "UcRibbonToolEvent: LorreNor.UnifiedClient.BeforeToolEnterEditMode";

        public const string AfterToolExitEditMode = "UcRibbonToolEvent: LorreNor.UnifiedClient.AfterToolExitEditMode";
        public const string AfterToolEnterEditMode = "UcRibbonToolEvent: LorreNor.UnifiedClient.AfterToolEnterEditMode";
        public const string AfterToolDropdown = "UcRibbonToolEvent: LorreNor.UnifiedClient.AfterToolDropdown";
        /// <summary>
        /// The empty constructor does nothing; the values are read through the type name.
        /// </summary>
        public UcRibbonToolEventNames()
        {
        }

    }
}
