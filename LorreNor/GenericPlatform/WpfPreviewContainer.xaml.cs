/*
 * Shows, in a WPF control, an embedded UI element built from ControlName by IControlUiUnitService,
 * previewing it in one of several named slots. Context and ControlName are dependency properties
 * whose change callbacks rebuild the content; Loaded rebuilds when nothing is hosted, and Unloaded
 * tears the content down. CreateContent starts a progress storyboard, raises the bubbling
 * ChangingContainedControl, BuildBridge and ChangedContainedControl routed events, then makes
 * visible the slot that matches the element's type: the WinForms host, the WPF content slot, or
 * the message slot for unsupported types. Dispose runs only once, guarded by an interlocked flag,
 * and the finalizer also calls it.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using WpfUserControl = System.Windows.Controls.UserControl;
using WinFormsUserControl = System.Windows.Forms.UserControl;
using WindowsFormsHostEx = System.Windows.Forms.Integration.ElementHost;
using Panel = System.Windows.Controls.Panel;

namespace LorreNor.GenericPlatform
{
    [Obsolete("Контейнер устарел. Используйте GenericContentControl.")]
    public partial class WpfPreviewContainer : IWpfPreviewBridgeController, IDisposable
    {

        #region Fields

        /// <summary>
        /// Мост
        /// </summary>
        private UiUnitBridge bridge;

        /// <summary>
        /// Контейнер для клиентского элемента
        /// </summary>
        private GenericControlGuardian genericControlContainer;

        /// <summary>
        /// Taken from Context on each Context change; Dispose clears it.
        /// </summary>
        private IServiceProvider serviceProvider;

        /// <summary>
        /// Null when the context, its provider or the service is missing, which makes CreateContent
        /// only tear down.
        /// </summary>
        private IControlUiUnitService controlUiUnitService;

        #endregion

        #region In-construct

        /// <summary>
        /// Initializes a new instance of the <see cref="WpfPreviewContainer"/> class.
        /// </summary>
        public WpfPreviewContainer()
        {
            this.InitializeComponent();
            // Content is released on every Unloaded and rebuilt on the next Loaded.
            this.Unloaded += OnUnloaded;
            this.Loaded += OnLoaded;
        }

        /// <summary>
        /// Stops the progress storyboard as well, since the element that would end it is gone.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.DisposeCurrentControlContainer();
            this.StopAnimation();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded rebuilds only when no guardian exists, so content already built by a property
            // change is not recreated.
            if (this.genericControlContainer == null)
            {
                this.CreateContent();
            }
        }

        #endregion

        #region Dependency Properties

        #region Контекст

        /// <summary>
        /// WPF calls OnContextPropertyChanged only when the value actually changes; the default is
        /// null.
        /// </summary>
        public static readonly DependencyProperty ContextProperty = DependencyProperty.Register(
            "Context", typeof(UiUnitContext), typeof(WpfPreviewContainer), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange, OnContextPropertyChanged));

        private static void OnContextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((WpfPreviewContainer)d).OnContextChanged(args);
        }

        private void OnContextChanged(DependencyPropertyChangedEventArgs args)
        {
            // A missing provider or service does not throw here; it leaves controlUiUnitService
            // null instead.
            this.serviceProvider = this.Context?.ServiceProvider;
            this.controlUiUnitService = this.serviceProvider?.GetService(typeof(IControlUiUnitService)) as IControlUiUnitService;
            
            this.CreateContent();
        }

        public UiUnitContext Context
        {
            get { return (UiUnitContext)this.GetValue(ContextProperty); }
            set { this.SetValue(ContextProperty, value); }
        }

        #endregion

        #region Мост

        public UiUnitBridge Bridge
        {
            get { return this.bridge; }
        }

        #endregion

        #region Имя клиентской части

        /// <summary>
        /// Like Context, a change of value triggers a full rebuild through CreateContent.
        /// </summary>
        public static readonly DependencyProperty ControlNameProperty = DependencyProperty.Register(
            "ControlName", typeof(string), typeof(WpfPreviewContainer),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange, OnControlNamePropertyChanged));

        private static void OnControlNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((WpfPreviewContainer)d).OnControlNamePropertyChanged(args);
        }

        private void OnControlNamePropertyChanged(DependencyPropertyChangedEventArgs args)
        {
            this.CreateContent();
        }

        public string ControlName
        {
            get
            {
                // A null value is returned as an empty string, so CreateContent and StartAnimation
                // test one empty case.
                var value = this.GetValue(ControlNameProperty);
                return value == null ? string.Empty : value.ToString();
            }
            set
            {
                this.SetValue(ControlNameProperty, value);
            }
        }

        #endregion
        #endregion

        #region Members

        /// <summary>
        /// For WPF elements, CreateContent leaves the progress storyboard running; this call is
        /// what stops it and collapses the progress container.
        /// </summary>
        public void OnPreviewDataLoaded()
        {
            this.StopAnimation();
        }
        
        #endregion
        
        #region Events
        
        #region BuildBridge

        public event RoutedEventHandler BuildBridge
        {
            add
            {
                this.AddHandler(WpfPreviewContainer.BuildBridgeEvent, value);
            }
            remove
            {
                this.RemoveHandler(WpfPreviewContainer.BuildBridgeEvent, value);
            }
        }

        /// <summary>
        /// Bubbling routes the event from this container up through its ancestors, so any parent
        /// element can handle it.
        /// </summary>
        public static readonly RoutedEvent BuildBridgeEvent = EventManager.RegisterRoutedEvent(
            "BuildBridge", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(WpfPreviewContainer));

        private void RaiseBuildBridgeEvent()
        {
            var routedEventArgs = new RoutedEventArgs(WpfPreviewContainer.BuildBridgeEvent);
            this.RaiseEvent(routedEventArgs);
        }

        #endregion

        #region ChangingContainedControl

        public event RoutedEventHandler ChangingContainedControl
        {
            add
            {
                this.AddHandler(WpfPreviewContainer.ChangingContainedControlEvent, value);
            }
            remove
            {
                this.RemoveHandler(WpfPreviewContainer.ChangingContainedControlEvent, value);
            }
        }

        public static readonly RoutedEvent ChangingContainedControlEvent = EventManager.RegisterRoutedEvent(
            "ChangingContainedControl", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(WpfPreviewContainer));

        private void RaiseChangingContainedControlEvent()
        {
            var routedEventArgs = new RoutedEventArgs(WpfPreviewContainer.ChangingContainedControlEvent);
            this.RaiseEvent(routedEventArgs);
        }

        #endregion

        #region ChangedContainedControl

        public event RoutedEventHandler ChangedContainedControl
        {
            add
            {
                this.AddHandler(WpfPreviewContainer.ChangedContainedControlEvent, value);
            }
            remove
            {
                this.RemoveHandler(WpfPreviewContainer.ChangedContainedControlEvent, value);
            }
        }

        public static readonly RoutedEvent ChangedContainedControlEvent = EventManager.RegisterRoutedEvent(
            "ChangedContainedControl", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(WpfPreviewContainer));

        private void RaiseChangedContainedControlEvent()
        {
            var routedEventArgs = new RoutedEventArgs(WpfPreviewContainer.ChangedContainedControlEvent);
            this.RaiseEvent(routedEventArgs);
        }

        #endregion

        
        #endregion

        #region Content adding

        /// <summary>
        /// Создает содержание
        /// </summary>
        private void CreateContent()
        {
            // With an empty ControlName, StartAnimation does nothing, so no spinner appears for an
            // empty container.
            this.StartAnimation();

            var controlName = this.ControlName;

            this.RaiseChangingContainedControlEvent();

            // Every content slot is hidden and the progress container is shown before the old
            // element is released.
            this.UiUnitControl.Visibility = Visibility.Collapsed;
            this.WinFormsHost.Visibility = Visibility.Collapsed;
            this.UiMsgControl.Visibility = Visibility.Collapsed;
            this.progressControlContainer.Visibility = Visibility.Visible;
            
            this.DisposeCurrentControlContainer();

            // Both change events fire even when nothing will be hosted, keeping listeners paired.
            if (this.controlUiUnitService == null || string.IsNullOrEmpty(controlName))
            {
                this.RaiseChangedContainedControlEvent();
                this.StopAnimation();
                return;
            }

            GenericControlGuardian controlGuardian;

            try
            {
                var bridge = this.bridge = new WpfUiUnitBridge(this);
                this.RaiseBuildBridgeEvent();

                var context = new GenericControlContext(controlName);

                controlGuardian = this.controlUiUnitService.CreateControlGuardian(context);
                controlGuardian.AddService(bridge, true);
                this.genericControlContainer = controlGuardian;
            }
            catch (Exception)
            {
                this.bridge = null;
                this.UiUnitControl.Visibility = Visibility.Collapsed;
                this.WinFormsHost.Visibility = Visibility.Collapsed;
                this.UiMsgControl.Visibility = Visibility.Collapsed;

                this.RaiseChangedContainedControlEvent();
                this.StopAnimation();
                return;
            }

            // Each cast yields null for a non-matching type, so only one branch below can apply.
            var winFormsControl = controlGuardian.Control as WinFormsUserControl;
            var wpfControl = controlGuardian.Control as WpfUserControl;

            if (winFormsControl != null)
            {
                // A WinForms element goes into the host's Child; the progress storyboard is
                // stopped at once.
                this.WinFormsHost.Child = winFormsControl;

                this.UiUnitControl.Visibility = Visibility.Collapsed;
                this.WinFormsHost.Visibility = Visibility.Visible;
                this.UiMsgControl.Visibility = Visibility.Collapsed;

                this.RaiseChangedContainedControlEvent();
                this.StopAnimation();
                return;
            }

            if (wpfControl != null)
            {
                // A WPF element becomes the content slot's content, and the animation keeps
                // running until OnPreviewDataLoaded.
                this.UiConetntControl.Content = wpfControl;

                this.UiUnitControl.Visibility = Visibility.Visible;
                this.WinFormsHost.Visibility = Visibility.Collapsed;
                this.UiMsgControl.Visibility = Visibility.Collapsed;

                this.RaiseChangedContainedControlEvent();
                return;
            }
            
            // For an unsupported type, the guardian is released and the message slot is shown
            // instead.
            this.DisposeCurrentControlContainer();

            this.UiUnitControl.Visibility = Visibility.Collapsed;
            this.WinFormsHost.Visibility = Visibility.Collapsed;
            this.UiMsgControl.Visibility = Visibility.Visible;

            this.RaiseChangedContainedControlEvent();
            this.StopAnimation();
        }

        private void StartAnimation()
        {
            if (string.IsNullOrEmpty(this.ControlName))
            {
                return;
            }

            // The as-cast returns null when the resource is not a Storyboard, and the method then
            // skips the animation.
            var progressAnimation = this.FindResource("ProgressAnimation") as Storyboard;
            if (progressAnimation == null)
            {
                return;
            }

            // Failures while starting the animation are ignored, so they never block content
            // creation.
            try
            {
                this.progressControlContainer.Visibility = Visibility.Visible;
                this.progressControl.Visibility = Visibility.Visible;
                progressAnimation.Begin();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Unlike StartAnimation, this runs whatever ControlName holds, so teardown always tries to
        /// stop the spinner.
        /// </summary>
        private void StopAnimation()
        {
            var progressAnimation = this.FindResource("ProgressAnimation") as Storyboard;
            if (progressAnimation == null)
            {
                return;
            }

            try
            {
                progressAnimation.Stop();
                this.progressControlContainer.Visibility = Visibility.Collapsed;
                // progressControl is Hidden, which keeps its layout space, while its container is
                // Collapsed.
                this.progressControl.Visibility = Visibility.Hidden;
            }
            catch
            {

            }
        }

        private void DisposeCurrentControlContainer()
        {
            // The slots are emptied in their own try block, so a failure here still lets the
            // guardian be released below.
            try
            {
                this.UiConetntControl.Content = null;
                this.WinFormsHost.Child = null;
            }
            catch (Exception)
            {

            }
            this.bridge = null;

            // Interlocked.Exchange takes the guardian and nulls the field in one step, so only one
            // caller, such as Dispose on the finalizer thread, disposes a given guardian.
            var oldControlContainer = Interlocked.Exchange(ref this.genericControlContainer, null);
            oldControlContainer?.Dispose();
        }

        #endregion

        #region Destructor

        ~WpfPreviewContainer()
        {
            // The finalizer goes through the same one-time Dispose path.
            this.Dispose();
        }

        #endregion

        #region IDisposable

        private int isDisposed;

        /// <summary>
        /// Осовободить используемые ресурсы
        /// </summary>
        public void Dispose()
        {
            // The flag moves from 0 to 1 only once; any later call returns immediately.
            if (Interlocked.CompareExchange(ref this.isDisposed, 1, 0) != 0)
            {
                return;
            }

            this.DisposeCurrentControlContainer();
            this.controlUiUnitService = null;
            this.serviceProvider = null;

            // After an explicit Dispose, the finalizer no longer needs to run.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Bridge
        
        // ReSharper disable once InconsistentNaming
        internal sealed class WpfUiUnitBridge : UiUnitBridge
        {
            /// <summary>
            /// The owner is typed as IWpfPreviewBridgeController, which this container implements;
            /// the constructor only passes it on.
            /// </summary>
            public WpfUiUnitBridge(IWpfPreviewBridgeController owner)
                : base(owner)
            {
                ;
            }
        }

        #endregion

    }
}
