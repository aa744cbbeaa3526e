using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Markup;
using LorreNor.Instrumentation;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Контейнер для встроемого в WPF приложение Windows Form UI. 
    /// Взможность повторного создания содержимого после вызова Dispose не поддерживается.
    /// </summary>
    public partial class WpfUiUnitContainer : UserControl, IDisposable, IGenericContentControl
    {
        /// <summary>
        /// Связка содержимого генерика
        /// </summary>
        private UiUnitBridge bridge = null;
        /// <summary>
        /// Объект группирующий все, что относится к отображаемому UI
        /// </summary>
        private GenericControlGuardian genericControlContainer = null;
        /// <summary>
        /// Сервис-локатор 
        /// </summary>
        private IServiceProvider serviceProvider = null;
        /// <summary>
        /// Сервис журнализации
        /// </summary>
        IInstrumentationService instrumentationService = null;
        /// <summary>
        /// Сервис порождения UI unit-ов
        /// </summary>
        IControlUiUnitService controlUiUnitService = null;
        /// <summary>
        /// Флаг того, что объект исвобожден.
        /// </summary>
        private int isDisposed = 0; //false
        /// <summary>
        /// Флаг того, что содержимое освобождено при выгрузке и должно быть создано при загрузке.
        /// </summary>
        private bool contentReleasedOnUnload = false;
        /// <summary>
        /// Тип сообщений профилирования
        /// </summary>
        private const string ProfilingMessageType = "CorLibUc-WpfUiUnitContainer";


        #region Constructors & Destructor
        /// <summary>
        /// Конструктор
        /// </summary>
        public WpfUiUnitContainer()
        {
            //Создаем User Interface
            InitializeComponent();

            //
            //Регистрируем на слушание сообщений фреймворка
            //

            Unloaded += new RoutedEventHandler(OnUnloaded);
            Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// Обработчик события вызываемого при загрузке юзер-контрола
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Данные сообщения</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!contentReleasedOnUnload)
                return;

            contentReleasedOnUnload = false;
            if (this.isDisposed == 0)
                CreateContent();
        }

        /// <summary>
        /// Обработчик события вызываемого при выгрузке юзер-контрола
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Данные сообщения</param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded fires every time the control leaves the visual tree, not only at the end of
            // its life. The hosted unit is released here and created again on the next Loaded.
            DisposeCurrentControlContainer();
            contentReleasedOnUnload = true;
        }
        #endregion

        #region Properties

        #region Context
        /// <summary>
        /// Each new Context value re-reads the services from its ServiceProvider and rebuilds the
        /// content. OnContextChanged reads Context.ServiceProvider without a null check, so Context
        /// must not be set to null.
        /// </summary>
        public static readonly DependencyProperty ContextProperty =
            DependencyProperty.Register(
            "Context",
            typeof(UiUnitContext),
            typeof(WpfUiUnitContainer),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.AffectsArrange,
                OnContextPropertyChanged));

        public UiUnitContext Context
        {
            get
            {
                return (UiUnitContext)GetValue(ContextProperty);
            }
            set
            {
                SetValue(ContextProperty, value);
            }
        }

        /// <summary>
        /// Null until CreateContent has built a bridge. It is reset to null on every rebuild, on a
        /// failed build and on Dispose.
        /// </summary>
        public UiUnitBridge Bridge
        {
            get { return bridge; }
        }
        #endregion

        #region ControlName
        /// <summary>
        /// Each new value rebuilds the content. If Context is not set yet, the service is missing
        /// and nothing is shown until Context arrives.
        /// </summary>
        public static readonly DependencyProperty ControlNameProperty =
            DependencyProperty.Register(
            "ControlName",
            typeof(string),
            typeof(WpfUiUnitContainer),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.AffectsArrange,
                OnControlNamePropertyChanged));

        public string ControlName
        {
            get 
            {
                object obj = GetValue(ControlNameProperty);
                // An unset value reads as an empty string, which CreateContent treats as nothing
                // to show.
                return obj == null ? string.Empty : obj.ToString(); 
            }
            set 
            { 
                SetValue(ControlNameProperty, value);
            }
        }
        #endregion
        #endregion


        #region Events

        #region BuildBridge
        /// <summary>
        /// Имя события BuildBridge
        /// </summary>
        public static readonly RoutedEvent BuildBridgeEvent =
            EventManager.RegisterRoutedEvent("BuildBridge", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WpfUiUnitContainer));

        /// <summary>
        /// Событие выбрасывается для настройки связки, когда она уже создана, но до того ,как начать создавать содержимое на основе связки.
        /// </summary>
        public event RoutedEventHandler BuildBridge
        {
            // This is a bubbling routed event, so handlers on ancestor elements receive it as
            // well.
            add { AddHandler(BuildBridgeEvent, value); }
            remove { RemoveHandler(BuildBridgeEvent, value); }
        }

        /// <summary>
        /// Вызвать событие BuildBridge
        /// </summary>
        void RaiseBuildBridgeEvent()
        {
            // Raised after the new bridge is stored in the field, so handlers can reach it through
            // Bridge before the guardian is created.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(WpfUiUnitContainer.BuildBridgeEvent);
            RaiseEvent(newEventArgs);
        }
        #endregion

        #region ChangingContainedControl
        /// <summary>
        /// Raised at the start of CreateContent, before the current unit is torn down.
        /// </summary>
        public static readonly RoutedEvent ChangingContainedControlEvent =
            EventManager.RegisterRoutedEvent("ChangingContainedControl", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WpfUiUnitContainer));

        public event RoutedEventHandler ChangingContainedControl
        {
            add { AddHandler(ChangingContainedControlEvent, value); }
            remove { RemoveHandler(ChangingContainedControlEvent, value); }
        }

        void RaiseChangingContainedControlEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(WpfUiUnitContainer.ChangingContainedControlEvent);
            RaiseEvent(newEventArgs);
        }
        #endregion

        #region ChangedContainedControl
        /// <summary>
        /// Raised after CreateContent has shown a unit, shown the error panel, or left the area
        /// empty.
        /// </summary>
        public static readonly RoutedEvent ChangedContainedControlEvent =
            EventManager.RegisterRoutedEvent("ChangedContainedControl", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WpfUiUnitContainer));

        public event RoutedEventHandler ChangedContainedControl
        {
            add { AddHandler(ChangedContainedControlEvent, value); }
            remove { RemoveHandler(ChangedContainedControlEvent, value); }
        }

        void RaiseChangedContainedControlEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(WpfUiUnitContainer.ChangedContainedControlEvent);
            RaiseEvent(newEventArgs);
        }
        #endregion

        #endregion

        #region Private Methods

        #region OnContextPropertyChanged
        static private void OnContextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((WpfUiUnitContainer)d).OnContextChanged(args);
        }

        /// <summary>
        /// The services are fetched before CreateContent so that the rebuild uses the new provider.
        /// </summary>
        private void OnContextChanged(DependencyPropertyChangedEventArgs args)
        {
            //получаем нужные сервисы 
            serviceProvider = Context.ServiceProvider;
            // If the service is missing or of another type, the result is null and CreateContent
            // shows nothing and logs nothing.
            controlUiUnitService = serviceProvider.GetService(typeof(IControlUiUnitService)) as IControlUiUnitService;
            instrumentationService = serviceProvider.GetService(typeof(IInstrumentationService)) as IInstrumentationService;
             
            CreateContent();
        }
        #endregion

        #region OnControlNamePropertyChanged
        static private void OnControlNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((WpfUiUnitContainer)d).OnControlNamePropertyChanged(args);
        }

        private void OnControlNamePropertyChanged(DependencyPropertyChangedEventArgs args)
        {
            // When both Context and ControlName are set, CreateContent runs once for each of them.
            CreateContent();
        }
        #endregion

        #region CreateContent
        /// <summary>
        /// Создание отображаемого пользовательского интерфейса
        /// </summary>
        void CreateContent()
        {
            //
            // Подготовка
            //

            string controlName = this.ControlName;

            //прочищаем интерфейс
            RaiseChangingContainedControlEvent();
            // All three children share one Grid cell and overlap. Each path below makes at most
            // one of them visible.
            this.UiUnitControl.Visibility = Visibility.Hidden;
            this.WinFormsHost.Visibility = Visibility.Hidden;
            this.UiMsgControl.Visibility = Visibility.Hidden;

            // The old guardian is disposed and the bridge cleared before anything new is created.
            DisposeCurrentControlContainer();

            //если имя элемента(декларация элемента) не задано и
            //сервис порождения UI unit-ов не найден,
            //то UI не порождаем
            if ((this.controlUiUnitService == null) || (string.IsNullOrEmpty(controlName)))
            {
                //оповещаем
                RaiseChangedContainedControlEvent();
                // An empty name or a missing service is not an error, so the error panel stays
                // hidden.
                return;
            }



            //
            // Создаем элемент UI
            //

            GenericControlGuardian controlContainer;
            // The bridge is assigned to the field before BuildBridge is raised, so handlers see
            // it.
            try
            {
                //создаем связку содержимого
                UiUnitBridge createdBridge = this.bridge = new WpfUiUnitBridge(this);

                //прокачиваем процесс настройки связки содержимого
                RaiseBuildBridgeEvent();

                    
                // The guardian is stored in the field only after AddService succeeds. If an
                // earlier step throws, the field stays null.
                GenericControlContext context = new GenericControlContext(controlName);
                controlContainer = controlUiUnitService.CreateControlGuardian(context);

                //добавляем найденный мост
                controlContainer.AddService<UiUnitBridge>(createdBridge, true);

                //сохраняем контейнер в переменной до успешного добавления элемента на экран
                this.genericControlContainer = controlContainer;
            }
            catch(Exception ex)
            {
                Dictionary<string, object> monitoringItems = new Dictionary<string, object>() { { "СontrolName", controlName } };
                LogException(ex, "CreateContent", "Ошибка создания встраиваемого элемента пользовательского интерфейса", monitoringItems);

                // Clearing the bridge keeps Bridge from exposing a bridge whose unit was never
                // created.
                this.bridge = null; //удаляем мост
                this.UiUnitControl.Visibility = Visibility.Hidden;
                this.WinFormsHost.Visibility = Visibility.Hidden;
                this.UiMsgControl.Visibility = Visibility.Visible;
                RaiseChangedContainedControlEvent();

                return;
            }

            //
            // Добавляем UI unit имеющий полдержку  windows.forms к встраиваемому
            //

            try
            {
                //если верстка элемента имеет Windows Form компонент ...
                System.Windows.Forms.UserControl wfUiUnit = controlContainer.Control as System.Windows.Forms.UserControl;
                // A Windows Forms UserControl is hosted through WindowsFormsHost. A WPF
                // UserControl goes into the ContentControl below.
                if (wfUiUnit != null)
                {
                    //то его добавлем на экран
                    this.WinFormsHost.Child = wfUiUnit;
                    this.UiUnitControl.Visibility = Visibility.Hidden;
                    this.WinFormsHost.Visibility = Visibility.Visible;
                    this.UiMsgControl.Visibility = Visibility.Hidden;
                    RaiseChangedContainedControlEvent();
                    return;
                }


                //
                // Добавляем чистый WPF UI unit к виджету
                //

                //если верстка элемента имеет чистый WPF компонент ...
                UserControl wpfUiUnit = controlContainer.Control as UserControl;
                if (wpfUiUnit != null)
                {
                    //то его добавлем на экран
                    this.UiUnitControl.Content = wpfUiUnit;
                    this.UiUnitControl.Visibility = Visibility.Visible;
                    this.WinFormsHost.Visibility = Visibility.Hidden;
                    this.UiMsgControl.Visibility = Visibility.Hidden;
                    RaiseChangedContainedControlEvent();
                    return;
                }

                //
                // В противном случае композицию не производим
                // 
                Dictionary<string, object> monitoringItems = new Dictionary<string, object>() { { "СontrolName", controlName }, { "СontrolType", controlContainer.Control.GetType() } };
                // Any other Control type is logged as a NotSupportedException but not thrown. If
                // Control is null, GetType throws and the catch below handles it.
                LogException(new NotSupportedException("Элемент с заданным типом не поддерживается"), "CreateContent", "Ошибка создания встраиваемого элемента пользовательского интерфейса", monitoringItems);

                // The guardian is disposed because its unit will not be shown.
                DisposeCurrentControlContainer();
                   
                this.UiUnitControl.Visibility = Visibility.Hidden;
                this.WinFormsHost.Visibility = Visibility.Hidden;
                this.UiMsgControl.Visibility = Visibility.Visible;
                RaiseChangedContainedControlEvent();

            }
            catch (Exception ex)
            {
                // This catch only logs. The visibility and the stored guardian stay as they were
                // when the exception was thrown.
                Dictionary<string, object> monitoringItems = new Dictionary<string, object>() { { "СontrolName", controlName } };
                LogException(ex, "CreateContent", "Ошибка создания встраиваемого элемента пользовательского интерфейса", monitoringItems);
            }
        }

        /// <summary>
        /// Освобождение создаваемых представлением ресурсов.
        /// </summary>
        private void DisposeCurrentControlContainer()
        {
            try
            {
                // The hosted controls are detached before the guardian is disposed. Failures are
                // ignored so that disposal still runs.
                this.UiUnitControl.Content = null;
                this.WinFormsHost.Child = null;
            }
            catch (Exception)
            {
            }


            try
            {
                this.bridge = null;

                // Exchange takes the guardian and nulls the field in one step, so only one caller
                // disposes a given guardian.
                GenericControlGuardian container = Interlocked.Exchange<GenericControlGuardian>(ref this.genericControlContainer, null);
                if (container != null)
                    container.Dispose();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #endregion

        #region Finalizer and Dispose
        /// <summary>
        /// Финалайзер
        /// </summary>
        ~WpfUiUnitContainer()
        {
            Dispose();
        }

        /// <summary>
        /// Освобождает используемые объектом ресурсы
        /// </summary>
        public void Dispose()
        {
            // Flips isDisposed from 0 to 1 only once. Repeated calls and the finalizer
            // then return here.
            if (Interlocked.CompareExchange(ref this.isDisposed, 1, 0) != 0)
                return;

            DisposeCurrentControlContainer(); //освобождаем связанные ресурсы

            //освобождаем ссылставченные на внешние интерфейсы
            controlUiUnitService = null;
            // instrumentationService is kept, so LogException can still write after Dispose.
            serviceProvider = null;

            //говорим сборщику мусора, что объект больше не требует вызова финализатора
            GC.SuppressFinalize(this);
        }
        #endregion

        #region LogException
        /// <summary>
        /// Залогировать исключение
        /// </summary>
        /// <param name="ex">Исключение, которое необходимо залогировать</param>
        private void LogException(Exception ex, string methodName, string profilingEntryMessage, Dictionary<string, object> monitoringItems = null)
        {
            // Without the logging service the exception is dropped. The entry type is the prefix
            // plus the method name, for example "CorLibUc-WpfUiUnitContainer-CreateContent".
            if (this.instrumentationService == null)
                return;

            //
            //выделяем запись профилирования
            //
            IProfilingEntry profilingEntry = instrumentationService.CreateProfilingEntry(TraceEventType.Error, 1, ProfilingMessageType + "-" + methodName, 0);

            //
            //заполняем данные профилирования
            //
            ProfilingEntryHelper.SetMessage(profilingEntry, profilingEntryMessage);

            //
            //заполняем данные для мониторинга
            //
            if (monitoringItems != null && monitoringItems.Count > 0)
            {
                // Monitoring items are added before the exception item, and the entry is written
                // once.
                foreach (KeyValuePair<string, object> i in monitoringItems)
                    ProfilingEntryHelper.AddMonitoringItem(profilingEntry, i.Key, i.Value);
            }

            //дополнительно добавляем все исключение
            ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Exception", ex);

            //пишем данные
            this.instrumentationService.Write(profilingEntry);
        }
        #endregion


        #region Inner types
        /// <summary>
        /// Мост для WPF unit.
        /// </summary>
        sealed internal class WpfUiUnitBridge : UiUnitBridge
        {
            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="owner">Владелец WPF контейнера. Не может быть равно null.</param>
            public WpfUiUnitBridge(IGenericContentControl owner)
                : base(owner)
            {
            }
        }
        #endregion

    }
}
