// The XAML half of WpfPreviewContainer (WpfPreviewContainer.xaml), written by hand because the
// build has no XAML compiler: the named fields and an InitializeComponent that builds the same
// element tree, resources included, in code.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace LorreNor.GenericPlatform
{
    public partial class WpfPreviewContainer : UserControl
    {
        internal Grid progressControlContainer;
        internal Border progressControl;
        private WindowsFormsHost WinFormsHost;
        private Grid UiUnitControl;
        internal ContentControl UiConetntControl;
        private DockPanel UiMsgControl;

        private bool contentLoaded;

        /// <summary>
        /// Builds the element tree described in WpfPreviewContainer.xaml.
        /// </summary>
        public void InitializeComponent()
        {
            if (contentLoaded) return;
            contentLoaded = true;

            var root = new Grid();

            progressControlContainer = new Grid { Name = "progressControlContainer", Visibility = Visibility.Collapsed };
            Panel.SetZIndex(progressControlContainer, 1);
            progressControl = new Border
            {
                Name = "progressControl",
                Width = 32,
                Height = 32,
                BorderThickness = new Thickness(4),
                CornerRadius = new CornerRadius(16),
                BorderBrush = Brushes.SteelBlue,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                RenderTransformOrigin = new Point(0.5, 0.5),
                Visibility = Visibility.Hidden,
                RenderTransform = new RotateTransform(0)
            };
            progressControlContainer.Children.Add(progressControl);
            root.Children.Add(progressControlContainer);

            WinFormsHost = new WindowsFormsHost { Name = "WinFormsHost", Visibility = Visibility.Collapsed };
            root.Children.Add(WinFormsHost);

            UiUnitControl = new Grid { Name = "UiUnitControl", Visibility = Visibility.Collapsed };
            UiConetntControl = new ContentControl
            {
                Name = "UiConetntControl",
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch
            };
            UiUnitControl.Children.Add(UiConetntControl);
            root.Children.Add(UiUnitControl);

            UiMsgControl = new DockPanel { Name = "UiMsgControl", Visibility = Visibility.Collapsed };
            UiMsgControl.Children.Add(new TextBlock
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Text = "Элемент с заданным типом не поддерживается"
            });
            root.Children.Add(UiMsgControl);

            // <Storyboard x:Key="ProgressAnimation" RepeatBehavior="Forever"> spinning progressControl.
            var rotation = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1)));
            Storyboard.SetTarget(rotation, progressControl);
            Storyboard.SetTargetProperty(rotation, new PropertyPath("(UIElement.RenderTransform).(RotateTransform.Angle)"));
            var progressAnimation = new Storyboard { RepeatBehavior = RepeatBehavior.Forever };
            progressAnimation.Children.Add(rotation);
            Resources.Add("ProgressAnimation", progressAnimation);

            Content = root;
        }
    }
}
