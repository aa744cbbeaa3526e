/*
 * Main client window: it restores and records its size and state through a named options context,
 * turns Ctrl+Tab and Ctrl+F4 into window-tree actions, starts subsystem initialization once shown,
 * and runs a staged shutdown. The constructor registers and reads the options, the location and
 * resize handlers keep them current, and the first closing pass saves them. Closing takes two
 * passes. The first FormClosing closes child windows, notifies closing subscribers, saves options,
 * unregisters providers, cancels the close and starts DeinitializeSubsystems on the thread pool.
 * That method sets subsystemDeinitialized and closes the form again, and the second FormClosing
 * lets the close through.
 */
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading.Tasks;
using LorreNor.Instrumentation;
using LorreNor.Shared;
using LorreNor.GenericHost;
using LorreNor.ExceptionHandling;
using LorreNor.Alerting;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.CorLib.Uc.Properties;
using System;

namespace LorreNor.Uc.Infrastructure.Shell
{
    /// <summary>
    /// Shell window whose client area is filled by a deck workspace; its own close is held back
    /// until subsystems have been deinitialized.
    /// </summary>
    internal class ShellForm : Form
    {
        #region Константы

        /// <summary>
        /// Entry names in the "ShellForm" options context; the X, Y, Width, Height and
        /// FormWindowState.Maximized entries are hidden and are written by this form's own
        /// handlers.
        /// </summary>
        private const string OptionUseLastSaveStateName = "UseLastSaveState";
        private const string OptionFormWindowStateMaximizedName = "FormWindowState.Maximized";
        private const string OptionFormWindowStateMaximizedOnStartName = "FormWindowState.MaximizedOnStart";
        private const string OptionsShellFormName = "ShellForm";
        private const string OptionWindowXName = "X";
        private const string OptionWindowYName = "Y";
        private const string OptionWindowWidthName = "Width";
        private const string OptionWindowHeightName = "Height";

        #endregion Константы

        #region Поля

        /// <summary>
        /// Every service, item and provider used by the form is looked up through this work item.
        /// </summary>
        private readonly WorkItem rootWorkItem;
        private readonly IUcOptionsPrivateService optionsService;
        /// <summary>
        /// Set in InitializeOptions and set to null in the first closing pass, which stops the
        /// location and resize handlers from writing to it.
        /// </summary>
        private OptionsDataContextBase options;
        /// <summary>
        /// True from the end of the first closing pass; any close request made while
        /// deinitialization runs is cancelled.
        /// </summary>
        private bool closing;
        /// <summary>
        /// Set by DeinitializeSubsystems; the next FormClosing then returns at once and leaves
        /// e.Cancel as it came.
        /// </summary>
        private bool subsystemDeinitialized;

        #endregion Поля

        #region Конструкторы

        public ShellForm(WorkItem rootWorkItem, IUcOptionsPrivateService optionsService)
        {
            this.rootWorkItem = rootWorkItem;
            this.optionsService = optionsService;

            // InitializeComponent must run first, because InitializeOptions takes the hidden
            // defaults from the designer-set size, location and window state.
            InitializeComponent();
            InitializeOptions();
            // Replaces the name "_layoutWorkspace" given in InitializeComponent.
            this._layoutWorkspace.Name = "LayoutWorkspace";
            // With KeyPreview the form sees Ctrl+Tab and Ctrl+F4 before the focused child control
            // does.
            KeyPreview = true;
            // The handlers are attached only after the options are restored, so changing Size
            // during the restore reaches none of them.
            FormClosing += new FormClosingEventHandler(ShellFormFormClosing);
            KeyDown += ShellFormKeyDownHandle;
            ResizeEnd += ShellFormResizeEndHandle;
            LocationChanged += ShellFormLocationChangedHandle;
        }

        private void InitializeOptions()
        {
            // Context named "ShellForm"; its display name and description come from resources.
            options = new OptionsDataContextBase(OptionsShellFormName, LorreNor.CorLib.Uc.Properties.Resources.Str_ShellOptionsUfName, LorreNor.CorLib.Uc.Properties.Resources.Str_ShellOptionsDescription);

            options.AddDefault(new BoolDefaultOptionItem(OptionUseLastSaveStateName, "Сохранять размер окна", LorreNor.CorLib.Uc.Properties.Resources.Str_ShellOptionUseLastSaveStateDescription, true));
            options.AddDefault<bool>(new BoolDefaultOptionItem(OptionFormWindowStateMaximizedOnStartName, "Окно ЕКП на весь экран", LorreNor.CorLib.Uc.Properties.Resources.Str_ShellOptionWindowStateMaximizedOnStartNameDescription, true, OptionEditorSettings.DefaultOption));
            // The hidden defaults mirror the form's current designer-set state: maximized flag,
            // location and size.
            options.AddDefault(new BoolDefaultOptionItem(OptionFormWindowStateMaximizedName, "[auto] Окно ЕКП на весь экран.", LorreNor.CorLib.Uc.Properties.Resources.Str_ShellOptionWindowStateMaximizedDescription, WindowState == FormWindowState.Maximized, OptionEditorSettings.HiddenOption));
            options.AddDefault(new IntDefaultOptionItem(OptionWindowXName, "[auto] Х - позиция окна", LorreNor.CorLib.Uc.Properties.Resources.Str_ShellOptionWindowXPositionDescription, Location.X, OptionEditorSettings.HiddenOption));
            options.AddDefault(new IntDefaultOptionItem(OptionWindowYName, "[auto] Y - позиция окна", LorreNor.CorLib.Uc.Properties.Resources.Str_ShellOptionWindowYPositionDescription, Location.Y, OptionEditorSettings.HiddenOption));
            options.AddDefault(new IntDefaultOptionItem(OptionWindowWidthName, "[auto] Ширина окна", LorreNor.CorLib.Uc.Properties.Resources.Str_ShellOptionWindowWidthDescription, Size.Width, OptionEditorSettings.HiddenOption));
            options.AddDefault(new IntDefaultOptionItem(OptionWindowHeightName, "[auto] Высота окна", LorreNor.CorLib.Uc.Properties.Resources.Str_ShellOptionWindowHeghtDescription, Size.Height, OptionEditorSettings.HiddenOption));

            // The context must be registered with the service before it can be read and saved by
            // name.
            optionsService.AddDataContext(options);
            var yetCount = Stopwatch.StartNew(); 
            // A failed read is swallowed and startup goes on; Save below is called either way.
            try
            {
                optionsService.Read(options.Name);
            }
            catch
            {
            }

            optionsService.Save(options.Name);

            yetCount.Stop(); 
            // Nothing is restored unless UseLastSaveState is on. MaximizedOnStart wins over the
            // recorded maximized flag, and the stored size is used only when both are false.
            // Example: both false, Width 1024, Height 768 gives Size 1024x768.
            if (options.GetOptionValue<bool>(OptionUseLastSaveStateName))
            {
                if (options.GetOptionValue<bool>(OptionFormWindowStateMaximizedOnStartName))
                    WindowState = FormWindowState.Maximized;
                else if (options.GetOptionValue<bool>(OptionFormWindowStateMaximizedName))
                    WindowState = FormWindowState.Maximized;
                else
                {
                    var size = new Size(options.GetOptionValue<int>(OptionWindowWidthName), options.GetOptionValue<int>(OptionWindowHeightName));
                    Size = size;
                }
            }
        }

        private void ShellFormLocationChangedHandle(object sender, EventArgs e)
        {
            // The null check covers the time after the first closing pass; only X and Y are
            // written, since a move leaves the size as it is.
            if (options != null && options.GetOptionValue<bool>(OptionUseLastSaveStateName))
            {
                options.SetOptionValue(OptionWindowXName, Location.X);
                options.SetOptionValue(OptionWindowYName, Location.Y);
            }
        }

        private void ShellFormResizeEndHandle(object sender, EventArgs e)
        {
            // ResizeEnd is raised when the user finishes resizing or moving the window, so
            // position and size are all recorded.
            if (options != null && options.GetOptionValue<bool>(OptionUseLastSaveStateName))
            {
                options.SetOptionValue(OptionWindowXName, Location.X);
                options.SetOptionValue(OptionWindowYName, Location.Y);
                options.SetOptionValue(OptionWindowWidthName, Size.Width);
                options.SetOptionValue(OptionWindowHeightName, Size.Height);
            }
        }

        private void ShellFormKeyDownHandle(object sender, KeyEventArgs e)
        {
            // Ctrl+Tab runs the named command node through the command service with "onclick"
            // event args and a new empty data context; the error returned through the out
            // parameter is not looked at.
            if (e.KeyCode == Keys.Tab && e.Control)
            {
                var commandService = rootWorkItem.Services.Get<IUcCommandService>(false);
                // This null check, and the one below for the windows tree service, make each
                // shortcut do nothing when its service is absent.
                if (commandService != null)
                {
                    CommandNode node = commandService.GetCommandNode(rootWorkItem, "command: UnifiedClient.CAI.Interface.UcShowWindowsTreeWindow");

                    var dataContext = new DataContextHelper(new DataContext());
                    Exception error;
                    commandService.TryExecuteCommand(rootWorkItem, this, new CommandNodeEventArgs("onclick", node, dataContext.InternalContext, null), out error);
                }
            }

            // Ctrl+F4 closes only the active window, as a user request to close this window; it
            // does nothing when there is no active window.
            if (e.KeyCode == Keys.F4 && e.Control)
            {
                IWindowsTreeService windowsTreeService = rootWorkItem.Services.Get<IWindowsTreeService>(false);
                if (windowsTreeService == null) return;
                var closeContext = new WindowCloseContextBase(WindowCloseReason.CloseThisWindow, WindowCloseOriginator.User);
                IWindowInfo activeWindow;
                if (windowsTreeService.TryGetActiveWindow(out activeWindow))
                    windowsTreeService.TryCloseWindow(activeWindow, closeContext);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread started by the first closing pass. It deinitializes
        /// subsystems and then removes virtual ones. A failure in either is written through
        /// instrumentation as an Error entry with the exception attached, and a failure while
        /// logging is swallowed so the close still goes ahead.
        /// </summary>
        private void DeinitializeSubsystems()
        {
            try
            {
                ISubsystemManagerService subsystemManagerService = rootWorkItem.Services.Get<ISubsystemManagerService>();
                subsystemManagerService.DeinitializeSubsystems();
                subsystemManagerService.RemoveVirtualSubsystems();
            }
            catch (Exception exception)
            {
                try
                {
                    IInstrumentationService instrumentationService = rootWorkItem.Services.Get<IInstrumentationService>();
                    IProfilingEntry profilingEntry = instrumentationService.CreateProfilingEntry(TraceEventType.Error, 1, "Csc-Core-UC-ShellForm")
                        .SetMessage("Ошибка при деинициализации подсистем")
                        .AddMonitoringItem("Exception", exception);
                    instrumentationService.Write(profilingEntry);
                }
                catch
                {
                }
            }
            // Set whether or not deinitialization succeeded. FormClosing reads it to let the final
            // close proceed.
            subsystemDeinitialized = true;
            // This runs on a thread-pool thread, so Close is marshalled back to the UI thread. It
            // is queued whether or not deinitialization succeeded. The form is enabled again first:
            // a disabled form ignores Close under Mono.
            BeginInvoke(new Action(() => { Enabled = true; Close(); }));
        }

        /// <summary>
        /// Three cases: after deinitialization the close proceeds, while it runs the close is
        /// cancelled, and otherwise the first pass below runs.
        /// </summary>
        private void ShellFormFormClosing(object sender, FormClosingEventArgs e)
        {
            if (subsystemDeinitialized) return;
            if (closing)
            {
                e.Cancel = true;
                return;
            }
            WorkItem workItem = rootWorkItem;

            // Without a root work item the close proceeds with no shutdown steps.
            if (workItem == null) return;

            IWindowsTreeService windowsTreeService = workItem.Services.Get<IWindowsTreeService>(false);

            IExceptionHandlingService exceptionHandlingService = workItem.Services.Get<IExceptionHandlingService>(true);

            // Application exit, Task Manager and Windows shutdown map to CloseApplication with
            // Force. Any other reason maps to CloseThisWindow with Forbidden. Example: the user
            // clicks the close box, giving UserClosing, which becomes CloseThisWindow, Forbidden
            // and originator User.
            var closeReason = e.CloseReason == CloseReason.ApplicationExitCall || e.CloseReason == CloseReason.TaskManagerClosing || e.CloseReason == CloseReason.WindowsShutDown
                                  ? WindowCloseReason.CloseApplication
                                  : WindowCloseReason.CloseThisWindow;

            var closeMode = e.CloseReason == CloseReason.ApplicationExitCall || e.CloseReason == CloseReason.TaskManagerClosing || e.CloseReason == CloseReason.WindowsShutDown
                                  ? WindowCloseMode.Force
                                  : WindowCloseMode.Forbidden;

            var closeOriginator = e.CloseReason == CloseReason.UserClosing
                                      ? WindowCloseOriginator.User
                                      : WindowCloseOriginator.Unknown;

            // If the windows tree refuses, the close is cancelled and closing stays false, so a
            // later attempt runs the whole pass again. Without the service, e.Cancel keeps its
            // incoming value.
            if (windowsTreeService != null)
            {
                e.Cancel = !windowsTreeService.TryCloseWindows(closeMode, closeReason, closeOriginator, e.CloseReason.ToString(), String.Empty, String.Empty);
            }
            if (e.Cancel) return;

            // Each closing subscriber among the work item's items gets the reason, the originator
            // and the same event args. On an exception the handling result decides: a wrapped
            // result throws the wrapper, an unhandled one rethrows the original, and a handled one
            // lets the loop go on. A thrown exception leaves FormClosing before closing is set.
            IEnumerable<IUnifiedClientApplicationClosingSubscriber> subscribers = workItem.Items.FindByType<IUnifiedClientApplicationClosingSubscriber>();
            foreach (IUnifiedClientApplicationClosingSubscriber subscriber in subscribers)
            {
                try
                {
                    subscriber.ApplicationClosing(closeReason, closeOriginator, e);
                }
                catch (Exception exception)
                {
                    IExceptionHandlingContext handlingContext = ExceptionHandlingHelper.HandleException(exceptionHandlingService,
                                                                                                        new
                                                                                                        UcUnhandledException(
                                                                                                        "Ошибка завершения работы компоненты ЕКП.", exception),
                                                                                                        "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/Internal",
                                                                                                        (IReadOnlyServiceCollection) null,
                                                                                                        "ExceptionEventName: UnifiedClient.CloseShellWindow",
                                                                                                        "Ошибка завершения работы компоненты ЕКП.",
                                                                                                        (IProfilingEntry) null);
                    if (handlingContext.IsWrapped) throw handlingContext.WrapExceptionInstance;
                    if (!handlingContext.IsHandled) throw;
                }
            }

            // The maximized flag is recorded only here, because the resize handler writes position
            // and size alone.
            if (options != null && options.GetOptionValue<bool>(OptionUseLastSaveStateName))
            {
                options.SetOptionValue(OptionFormWindowStateMaximizedName, WindowState == FormWindowState.Maximized);
            }
            options = null;//для выключения сохранения параметров при закрытии
            // The parameterless Save is called and any failure is swallowed, so shutdown
            // continues.
            try
            {
                optionsService.Save();
            }
            catch
            {
            }

            // Search providers found from this work item upward are unregistered under Guid.Empty,
            // but only where the search service holds them.
            var searchService = workItem.Services.Get<ISearchInternalService>();
            foreach (ISearchProvider item in workItem.Providers.GetProviders<ISearchProvider>(SearchMode.Up))
            {
                if (searchService.Contains(Guid.Empty, item))
                {
                    searchService.UnRegister(Guid.Empty, item);
                }
            }

            // Each navigation tree provider found upward unregisters itself.
            IEnumerable<INavigationTreeProvider> navTreeProviders = workItem.Providers.GetProviders<INavigationTreeProvider>(SearchMode.Up);
            foreach (INavigationTreeProvider navTreeProvider in navTreeProviders)
                navTreeProvider.UnRegister();

            // The first pass always ends by cancelling this close; the real close comes later from
            // DeinitializeSubsystems through BeginInvoke. closing is set before the task starts.
            closing = true;
            e.Cancel = true;

            // The disabled form takes no user input while subsystems shut down in the background.
            Enabled = false;

            Task.Run((Action) DeinitializeSubsystems);
        }

        #endregion Конструкторы

        #region Методы

        /// <summary>
        /// Wired to Shown in InitializeComponent.
        /// </summary>
        private void ShellFormShown(object sender, EventArgs e)
        {
            RaiseStartedEvent();
        }

        /// <summary>
        /// The first step runs on the thread pool. The await then resumes on the UI thread through
        /// the Windows Forms synchronization context, so FinalizeInitializingSubsystems runs there,
        /// and only if the first step returned true. A false result from either step, or an
        /// exception, raises an error alert. Example: initialize true, finalize false, so the alert
        /// is shown.
        /// </summary>
        async private Task InitializeSubsystems()
        {
            ISubsystemManagerService sms = rootWorkItem.Services.Get<ISubsystemManagerService>();

            bool success = false;

            try
            {
                await Task.Run(() =>
                               success = sms.InitializeSubsystems());

                if (success)
                {
                    success = sms.FinalizeInitializingSubsystems();
                }
            }
            catch (Exception)
            {
                // The task is not awaited by its caller, so a failure is reported here as the alert.
                success = false;
            }

            if (!success)
            {
                new AlertService(rootWorkItem.Services)
                    .SetAlert(TraceEventType.Error, "Ошибка загрузки подсистем", 
                              "Не удалось загрузить прикладные подсистемы. Попробуйте перезапустить ЕКП.", 
                              false, 
                              true, 
                              false, 
                              null);
            }
        }

        /// <summary>
        /// InitializeSubsystems hands control back at its first await, so the Uc.Started strategy
        /// event is applied while subsystem initialization may still be running. The event gets a
        /// null first argument, the root services wrapped as a collection, a new policy container
        /// and the application host.
        /// </summary>
        private void RaiseStartedEvent()
        {
            //работу формы заканчиваем, начинаем обработку контроллерами прикладного кода

            InitializeSubsystems();

            IApplicationHost applicationHost = rootWorkItem.Services.Get<IApplicationHost>();

            IStrategyEventService strategyEventService = rootWorkItem.Services.Get<IStrategyEventService>();
            IPolicyContainer policyContainer = strategyEventService.CreatePolicyContainer();
            IServiceCollection serviceCollection = rootWorkItem.Services.WrapIntoServiceCollection(false);

            strategyEventService.ApplyStrategyEvent(null, serviceCollection, "Uc.Started", policyContainer, applicationHost);
        }

        /// <summary>
        /// After the base OnLoad, the splash object stored in the app domain data under
        /// "splashManager" is disposed if present; any failure is ignored so the form still loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var splashManager = AppDomain.CurrentDomain.GetData("splashManager") as IDisposable;
                if (splashManager == null) return;
                splashManager.Dispose();
            }
            catch
            {
            }
        }
        #endregion Методы

        #region Форма

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only on an explicit dispose, not when called with
            // false.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Код, автоматически созданный конструктором форм Windows
        
        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this._layoutWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this.SuspendLayout();
            // 
            // _layoutWorkspace
            // 
            this._layoutWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this._layoutWorkspace.Location = new System.Drawing.Point(0, 0);
            this._layoutWorkspace.Name = "_layoutWorkspace";
            this._layoutWorkspace.Size = new System.Drawing.Size(698, 516);
            this._layoutWorkspace.TabIndex = 0;
            this._layoutWorkspace.Text = "_layoutWorkspace";
            // 
            // ShellForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(698, 516);
            this.Controls.Add(this._layoutWorkspace);
            this.KeyPreview = true;
            this.Name = "ShellForm";
            this.Text = "ShellForm";
            this.Shown += new System.EventHandler(this.ShellFormShown);
            this.ResumeLayout(false);

        }

        #endregion

        #region Components

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Deck workspace docked to fill the form; the constructor renames it after
        /// InitializeComponent.
        /// </summary>
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace _layoutWorkspace;

        #endregion
        #endregion
    }
}
