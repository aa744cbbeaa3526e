/*
 * Hosts a report viewer whose view model loads a generated report once both the request token and
 * the service provider are set. A change to either dependency property calls LoadDocument, which
 * does nothing until both values are usable and the control is not disposed. The control hands
 * each load to RootReportViewModel, which runs it on a task factory created for this control.
 * Unloading disposes the control and its view model, and after that no further loads start.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;
using LorreNor.Utils;
using GalveBex.BlobInfrastructure;
using Stimulsoft.Report;

namespace LorreNor.ReportGenerator;

public partial class ReportViewerControl : UserControl, IDisposable
{
    /// <summary>
    /// Localization is set once per type, before the first instance builds its visual tree.
    /// </summary>
    static ReportViewerControl()
    {
        StiGlobalInitializer.SetLocalization();
    }

    public ReportViewerControl()
    {
        InitializeComponent();

        // Any element inside the control that raises this command clears the view model's error
        // flag and message.
        CommandBindings.Add(new CommandBinding(ReportViewerControlCommands.HideErrorMessageCommand, HideErrorMessageCommand_OnExecuted));

        // The task factory is tied to this control and is the only way the view model runs its
        // load work.
        var taskFactory = GenericTasksManager.Default.CreateTaskFactory(this);
        rootViewModel = new RootReportViewModel(taskFactory);

        // Bindings under rootElement read IsLoading, HasErrors, OperationMessage and Report from
        // this view model.
        rootElement.DataContext = rootViewModel;

        Unloaded += OnUnloaded;
    }

    private readonly RootReportViewModel rootViewModel;

    #region Dependency Properties

    /// <summary>
    /// The default token is undefined, so LoadDocument ignores changes until a real token is
    /// assigned.
    /// </summary>
    public static readonly DependencyProperty RequestTokenProperty = DependencyProperty.Register(
        "RequestToken",
        typeof(RequestPublicToken),
        typeof(ReportViewerControl),
        new FrameworkPropertyMetadata(default(RequestPublicToken), FrameworkPropertyMetadataOptions.AffectsArrange, OnRequestTokenPropertyChanged));

    public static readonly DependencyProperty EnvironmentProperty = DependencyProperty.Register(
        "Environment",
        typeof(IServiceProvider),
        typeof(ReportViewerControl),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange, OnEnvironmentPropertyChanged));

    /// <summary>
    /// Объект, описывающий заявку на создание печатной формы.
    /// </summary>
    public RequestPublicToken RequestToken
    {
        get { return (RequestPublicToken)GetValue(RequestTokenProperty); }
        set { SetValue(RequestTokenProperty, value); }
    }

    public IServiceProvider Environment
    {
        get { return (IServiceProvider)GetValue(EnvironmentProperty); }
        set { SetValue(EnvironmentProperty, value); }
    }

    private static void OnRequestTokenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        var control = (ReportViewerControl)d;
        control.OnRequestTokenChanged(args);
    }

    /// <summary>
    /// Every token change starts a new load when the environment is also present, so a token that
    /// is reassigned reloads the report.
    /// </summary>
    private void OnRequestTokenChanged(DependencyPropertyChangedEventArgs args)
    {
        LoadDocument();
    }

    private static void OnEnvironmentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        var control = (ReportViewerControl)d;
        control.OnEnvironmentChanged(args);
    }

    /// <summary>
    /// The properties can be set in either order: the first assignment is skipped by the guard in
    /// LoadDocument, and the second starts the load.
    /// </summary>
    private void OnEnvironmentChanged(DependencyPropertyChangedEventArgs args)
    {
        LoadDocument();
    }

    /// <summary>
    /// Dispose is permanent, so a control that is unloaded and then added to a tree again will not
    /// load any more documents.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs args)
    {
        Dispose();
    }

    #endregion

    #region Async

    private void LoadDocument()
    {
        var requestToken = RequestToken;
        var services = Environment;
        // These cases return without error, whereas the view model's LoadDocument would throw for
        // each of them.
        if (isDisposed != 0 || requestToken.IsUndefined || services == null)
            return;

        rootViewModel.LoadDocument(services, requestToken);
    }

    #endregion

    #region HideErrorMessageCommand Command

    private void HideErrorMessageCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        rootViewModel.ResetErrorState();
    }

    #endregion

    #region Dispose

    /// <summary>
    /// Starts at 0 and becomes 1 on the first Dispose. It is an int so that Interlocked can switch
    /// it atomically.
    /// </summary>
    private int isDisposed;

    ~ReportViewerControl()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        // Only the first call, whether explicit or from the finalizer, gets past this point.
        if (Interlocked.CompareExchange(ref isDisposed, 1, 0) != 0)
        {
            return;
        }

        // rootElement is a managed object and is only touched on explicit disposal, not from the
        // finalizer.
        if (disposing)
        {
            var element = rootElement;
            if (element != null)
                element.DataContext = null;
        }

        // The view model is disposed on both paths, and that releases any report it holds.
        rootViewModel.Dispose();
    }

    #endregion
}
