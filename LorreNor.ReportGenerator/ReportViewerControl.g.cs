using System.Windows.Controls;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// The XAML half of ReportViewerControl.xaml, written by hand (the markup is not compiled):
    /// the control holds one DockPanel named rootElement.
    /// </summary>
    public partial class ReportViewerControl
    {
        internal DockPanel rootElement;

        private bool contentLoaded;

        public void InitializeComponent()
        {
            if (contentLoaded)
                return;
            contentLoaded = true;

            rootElement = new DockPanel();
            Content = rootElement;
        }
    }
}
