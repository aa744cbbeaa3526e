/*
 * Configures the report library once per process: a static constructor loads an embedded
 * localization resource and turns off help tooltips, form help, hints and forced rich-text
 * loading, while a separate class exposes a routed command owned by the viewer control.
 */
namespace LorreNor.ReportGenerator {
    using Stimulsoft.Base.Localization;
    using Stimulsoft.Report;
    using System.Windows;
    using System.Windows.Input;

    public static class ReportViewerControlCommands {
        public static readonly RoutedCommand HideErrorMessageCommand = new RoutedCommand("HideErrorMessageCommand", typeof(ReportViewerControl));
    }

    internal static class StiGlobalInitializer {
        /// <summary>
        /// Runs at most once, before the first access to any static member of this class.
        /// </summary>
        static StiGlobalInitializer() {
            var assembly = typeof(StiGlobalInitializer).Assembly;
            // Manifest resource names are namespace-qualified and case-sensitive, so a mismatch
            // makes GetManifestResourceStream return null.
            var resourceFileName = "LorreNor.ReportGenerator.ReportViewerControl.ru.xml";
            StiLocalization.BlockLocalizationLoading = false;
            var stream = assembly.GetManifestResourceStream(resourceFileName);
            // Only warns here; the load is skipped and the rest of the setup still runs.
            if (stream == null)
                MessageBox.Show("ReportGenerator.Sti.Client null");
            else
                using (stream)
                    StiOptions.Localization.Load(stream);
            StiOptions.Appearance.ShowTooltipsHelp = false;
            StiOptions.Appearance.ShowFormsHelp = false;
            StiOptions.Appearance.ShowFormsHints = false;
            StiOptions.Engine.ForceLoadExtendedRichTextLibrary = false;
        }
        /// <summary>
        /// Has no body; calling it only triggers the static constructor above on first use.
        /// </summary>
        public static void SetLocalization() { }
    }
}
