/*
 * Holds string identifiers for shell commands as compile-time constants. Each value is the
 * FixedPrefix text followed by a command suffix, written out in full.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class CommandNames
    {

        /// <summary>
        /// The public constants repeat this text literally, so editing it alone changes none of
        /// them.
        /// </summary>
        private const string FixedPrefix = "command: UnifiedClient.CAI.Interface.";



        /// <summary>
        /// The part after the prefix does not always match the field name: this one ends in
        /// WindowNavigationBack, while the forward and up values below have no Window part, so
        /// compare by value.
        /// </summary>
        public const string UcWindowNavigationBackCommand = "command: UnifiedClient.CAI.Interface.WindowNavigationBack";

        public const string UcWindowNavigationForwardCommand = "command: UnifiedClient.CAI.Interface.NavigationForward";

        public const string UcWindowNavigationUpCommand = "command: UnifiedClient.CAI.Interface.NavigationUp";
        public const string UcApplicationExitCommand = "command: UnifiedClient.CAI.Interface.ApplicationExit";

        public const string UcShowServiceJournalCommand = "command: UnifiedClient.CAI.Interface.ShowServiceJournal";

        public const string UcShowReportRequestsCommand = "command: UnifiedClient.CAI.Interface.ShowReportRequests";
        public const string UcShowPrintStatusCommand = "command: UnifiedClient.CAI.Interface.ShowPrintStatus";

        public const string UcShowServiceProfileCommand = "command: UnifiedClient.CAI.Interface.ShowServiceProfile";

        /// <summary>
        /// These suffixes keep the field's Uc part, as do the tooltip, about, find and rate ones
        /// below; the glossary one does not.
        /// </summary>
        public const string UcShowWindowsWindowCommand = "command: UnifiedClient.CAI.Interface.UcShowWindowsWindow";
        public const string UcShowWindowsListWindowCommand = "command: UnifiedClient.CAI.Interface.UcShowWindowsListWindow";
        public const string UcShowWindowsTreeWindowCommand = "command: UnifiedClient.CAI.Interface.UcShowWindowsTreeWindow";

        public const string UcShowTooltipButton = "command: UnifiedClient.CAI.Interface.UcShowTooltipButton";
        public const string UcHideTooltipButton = "command: UnifiedClient.CAI.Interface.UcHideTooltipButton";
        public const string UcToggleTooltipButton = "command: UnifiedClient.CAI.Interface.UcToggleTooltipButton";

        public const string UcShowAboutButton = "command: UnifiedClient.CAI.Interface.UcShowAboutButton";

        public const string UcFindCommand = "command: UnifiedClient.CAI.Interface.UcFindCommand";
        public const string UcShowGlossaryCommand = "command: UnifiedClient.CAI.Interface.ShowGlossary";

        public const string UcRateButton = "command: UnifiedClient.CAI.Interface.UcRateButton";
        
        /// <summary>
        /// The empty public constructor does nothing; the values are read through the type name.
        /// </summary>
        public CommandNames()
        {
        }
    }
}
