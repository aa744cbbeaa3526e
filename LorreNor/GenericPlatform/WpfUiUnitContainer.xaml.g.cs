// The XAML half of WpfUiUnitContainer (WpfUiUnitContainer.xaml), written by hand because the
// build has no XAML compiler: the named fields and an InitializeComponent that builds the same
// element tree in code.
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace LorreNor.GenericPlatform
{
    public partial class WpfUiUnitContainer
    {
        internal WindowsFormsHost WinFormsHost;
        internal ContentControl UiUnitControl;
        internal DockPanel UiMsgControl;

        private bool contentLoaded;

        /// <summary>
        /// Builds the element tree described in WpfUiUnitContainer.xaml.
        /// </summary>
        public void InitializeComponent()
        {
            if (contentLoaded) return;
            contentLoaded = true;

            var root = new Grid();
            WinFormsHost = new WindowsFormsHost { Name = "WinFormsHost" };
            UiUnitControl = new ContentControl { Name = "UiUnitControl" };
            UiMsgControl = new DockPanel { Name = "UiMsgControl" };
            root.Children.Add(WinFormsHost);
            root.Children.Add(UiUnitControl);
            root.Children.Add(UiMsgControl);
            Content = root;
        }
    }
}
