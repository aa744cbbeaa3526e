/*
 * Hosts, inside a WinForms UserControl, an embedded UI element that IControlUiUnitService builds
 * from a name. Setting Context resolves the service provider, the required control service and the
 * optional instrumentation service, then rebuilds the content. Setting ControlName also rebuilds
 * it. CreateContent raises ChangingContainedControl and tears down the previous element. It then
 * creates a WinUiUnitBridge and raises BuildBridge, asks the service for a guardian and registers
 * the bridge on it. Finally it docks the guardian's control, directly when it is a WinForms
 * UserControl or wrapped in an ElementHost when it is a WPF UserControl, and raises
 * ChangedContainedControl on the normal exit paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using LorreNor.Instrumentation;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// The class implements IGenericContentControl, and that is the owner type WinUiUnitBridge
    /// receives when CreateContent passes this container to it.
    /// </summary>
    [Obsolete("Контейнер устарел. Используйте GenericContentControl.")]
    public sealed class WinFormsUiUnitContainer : UserControl, IGenericContentControl
    {
         #region Components
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region Fields

        /// <summary>
        /// Контекст
        /// </summary>
        private UiUnitContext context;

        /// <summary>
        /// Мост
        /// </summary>
        private UiUnitBridge bridge;

        /// <summary>
        /// Имя клиентской части
        /// </summary>
        private string controlName;

        /// <summary>
        /// Сервисный провайдер
        /// </summary>
        private IServiceProvider serviceProvider;

        /// <summary>
        /// Сервис отвечающий за выпуск клиентских систем
        /// </summary>
        private IControlUiUnitService controlUiUnitService;

        /// <summary>
        /// Сервис для управления профайлингом и мониторингом
        /// </summary>
        private IInstrumentationService instrumentationService;

        /// <summary>
        /// Контейнер обвязки UiUnit элемента
        /// </summary>
        private GenericControlGuardian hosted;

        /// <summary>
        /// Контейнер клиентского элемента
        /// </summary>
        private Control controlContainer;

        #endregion

        #region Logging

        /// <summary>
        /// Сообшение использующиеся в профайлинге при логгировании данного контейнера
        /// </summary>
        private const string ProfilingMessageType = "CorLibUc-WinFormsUiUnitContainer";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WinFormsUiUnitContainer"/> class.
        /// </summary>
        public WinFormsUiUnitContainer()
        {
            // Creates the components container, which Dispose releases after the hosted content.
            this.InitializeComponent();
        }

        /// <summary>
        /// Контекст
        /// </summary>
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] 
        public UiUnitContext Context
        {
            get { return this.context; }
            set
            {
                // The field is stored before any check, so a failing lookup below still leaves the
                // new context assigned.
                this.context = value;
                if (value == null)
                {
                    // A null context only clears the service references; the current content, the
                    // bridge and instrumentationService stay until the next rebuild or Dispose.
                    this.serviceProvider = null;
                    this.controlUiUnitService = null;
                    return;
                }

                // A context without a service provider, or a provider without
                // IControlUiUnitService, throws here, before any content is built.
                this.serviceProvider = this.context.ServiceProvider;
                if (this.serviceProvider == null)
                {
                    throw new InvalidOperationException("Сервисный провайдер неопределен");
                }

                this.controlUiUnitService = this.serviceProvider.GetService(typeof(IControlUiUnitService)) as IControlUiUnitService;
                if (this.controlUiUnitService == null)
                {
                    throw new InvalidOperationException("В сервисной коллекции отсутствует сервис управления встраиваемыми элементами пользовательского интерфейса");
                }

                // Instrumentation is optional; when it is null, LogException silently drops
                // errors.
                this.instrumentationService = this.serviceProvider.GetService(typeof(IInstrumentationService)) as IInstrumentationService;

                // Every non-null Context assignment rebuilds the content, even when ControlName is
                // unchanged; an empty name only tears the old content down.
                this.CreateContent();
            }
        }

        /// <summary>
        /// Мост между обвязкой и пользовательским элементом
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UiUnitBridge Bridge
        {
            get { return this.bridge; }
        }

        /// <summary>
        /// Имя клиентской части
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ControlName
        {
            get { return this.controlName; }
            set
            {
                // Assigning the same name again is a no-op, so it causes no rebuild and raises no
                // events.
                if (this.controlName == value)
                {
                    return;
                }

                this.controlName = value;

                // A null name is stored but does not tear down the current element, whereas an
                // empty string reaches CreateContent, which disposes the content and raises both
                // change events.
                if (value == null)
                {
                    return;
                }

                this.CreateContent();
            }
        }
        
        #region Events
        
        /// <summary>
        /// Raised synchronously from CreateContent after Bridge already returns the new bridge and
        /// before the guardian is created, so handlers can prepare the bridge before the element
        /// receives it.
        /// </summary>
        public event EventHandler BuildBridge;

        public event EventHandler ChangingContainedControl;

        public event EventHandler ChangedContainedControl;

        #endregion

        /// <summary>
        /// Освободить используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Hosted content is released before the designer components and before the base
                // control disposes its child controls.
                this.DisposeCurrentControlContainer();

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void DisposeCurrentControlContainer()
        {
            // Every exception during teardown is swallowed, so neither Dispose nor a rebuild is
            // interrupted by a failing old element.
            try
            {
                this.bridge = null;

                var oldControlContainer = this.controlContainer;
                if (oldControlContainer != null)
                {
                    // The old control is detached from Controls before it is disposed, so the
                    // container never keeps a disposed child.
                    this.Controls.Remove(oldControlContainer);
                    this.controlContainer = null;
                }

                (oldControlContainer as IDisposable)?.Dispose();

                var controlGuardian = this.hosted;
                if (controlGuardian != null)
                {
                    this.hosted = null;
                    // The guardian is returned to the service that created it; if the service
                    // reference was cleared by a null Context, the guardian is only dropped.
                    this.controlUiUnitService?.DisposeControl(controlGuardian);
                }
            }
            catch (Exception)
            {

            }
        }

        #region Инициализация и наполнение

        /// <summary>
        /// Создает содержание
        /// </summary>
        private void CreateContent()
        {
            // The name is read once and used both for the guardian context and for the log
            // records.
            var controlName = this.controlName;
            // Raised before teardown, so handlers still see the old Bridge and content.
            this.ChangingContainedControl?.Invoke(this, EventArgs.Empty);

            this.DisposeCurrentControlContainer();

            // Without the control service (for example after a null Context) or with an empty
            // name, the container is left empty and only the change events fire.
            if (this.controlUiUnitService == null || string.IsNullOrEmpty(this.controlName))
            {
                this.ChangedContainedControl?.Invoke(this, EventArgs.Empty);
                return;
            }

            try
            {
                // The bridge is stored in the field before BuildBridge is raised, so handlers can
                // reach it through the Bridge property.
                var bridge = this.bridge = new WinUiUnitBridge(this);
                this.BuildBridge?.Invoke(this, EventArgs.Empty);

                var context = new GenericControlContext(controlName);

                GenericControlGuardian controlGuardian = this.controlUiUnitService.CreateControlGuardian(context);
                controlGuardian.AddService(bridge, true);
                // hosted is assigned only after the guardian has been created and given the
                // bridge.
                this.hosted = controlGuardian;
            }
            catch (Exception exc)
            {
                var records = new Dictionary<string, object>
                              {
                                  {"СontrolName", controlName}
                              };
                this.LogException(exc, "CreateContent", "Ошибка создания встраиваемого элемента пользовательского интерфейса", records);

                // After a creation failure, Bridge returns null and nothing is attached.
                this.bridge = null;
                this.ChangedContainedControl?.Invoke(this, EventArgs.Empty);
                return;
            }
            
            try
            {
                // A WinForms element is added directly and docked to fill the container.
                if (hosted.Control is UserControl winFormsControl)
                {
                    this.Controls.Add(winFormsControl);
                    winFormsControl.Dock = DockStyle.Fill;
                    this.controlContainer = winFormsControl;
                    this.ChangedContainedControl?.Invoke(this, EventArgs.Empty);
                    return;
                }

                // A WPF element is wrapped in an ElementHost, and its stretch alignments make it
                // fill the docked host.
                if (hosted.Control is System.Windows.Controls.UserControl wpfControl)
                {
                    var wpfToWinFormsHost = new System.Windows.Forms.Integration.ElementHost { Child = wpfControl };
                    wpfControl.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                    wpfControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    this.Controls.Add(wpfToWinFormsHost);
                    wpfToWinFormsHost.Dock = DockStyle.Fill;
                    this.controlContainer = wpfToWinFormsHost;
                    this.ChangedContainedControl?.Invoke(this, EventArgs.Empty);
                    return;
                }

                // Any other control type is logged with its runtime type as a
                // NotSupportedException, and its guardian is released.
                var records = new Dictionary<string, object>
                              {
                                  {"СontrolName", controlName},
                                  {"СontrolType", this.hosted.Control.GetType()}
                              };
                this.LogException(new NotSupportedException("Элемент с заданным типом не поддерживается"), "CreateContent", "Ошибка создания встраиваемого элемента пользовательского интерфейса", records);
                this.DisposeCurrentControlContainer();
                this.ChangedContainedControl?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception exc)
            {
                // Failures while attaching are only logged; ChangedContainedControl is not raised
                // here, and whatever state was already assigned remains.
                var records = new Dictionary<string, object>
                              {
                                  {"СontrolName", controlName}
                              };
                this.LogException(exc, "CreateContent", "Ошибка создания встраиваемого элемента пользовательского интерфейса", records);
            }
        }

        #endregion

        #region Инициализация визуальных компонентов

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        #region Утилиты
        
        /// <summary>
        /// Зарегистрировать ошибку
        /// </summary>
        /// <param name="ex">Исключение</param>
        /// <param name="methodName">Имя метода</param>
        /// <param name="profilingEntryMessage">Сообщение профайлинга</param>
        /// <param name="monitoringItems">Дополнительные элементы мониторинга</param>
        private void LogException(Exception ex, string methodName, string profilingEntryMessage, Dictionary<string, object> monitoringItems = null)
        {
            // With no instrumentation service, the error is not recorded anywhere.
            if (this.instrumentationService == null)
            {
                return;
            }

            // The entry is written at Error level under a category made from the constant and the
            // method name, for example CorLibUc-WinFormsUiUnitContainer-CreateContent.
            var profilingEntry = this.instrumentationService.CreateProfilingEntry(System.Diagnostics.TraceEventType.Error, 1, ProfilingMessageType + "-" + methodName);
            profilingEntry.SetMessage(profilingEntryMessage);

            if(monitoringItems != null && monitoringItems.Count != 0)
            {
                foreach(var item in monitoringItems)
                {
                    profilingEntry.AddMonitoringItem(item.Key, item.Value);
                }
            }

            // The exception is attached last, after the caller's monitoring items.
            profilingEntry.AddMonitoringItem("Exception", new Guarded<Exception>(ex));
            this.instrumentationService.Write(profilingEntry);
        }

        #endregion

        #region Bridge

        // ReSharper disable once InconsistentNaming
        internal sealed class WinUiUnitBridge : UiUnitBridge
        {
            /// <summary>
            /// This adds nothing to the base bridge; its constructor only passes the owning
            /// container on.
            /// </summary>
            internal WinUiUnitBridge(IGenericContentControl owner)
                : base(owner)
            {
                ;
            }
        }

        #endregion
    }
}
