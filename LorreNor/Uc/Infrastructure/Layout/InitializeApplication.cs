/*
 * Bootstraps the client shell. Load runs a fixed sequence: it loads an Infragistics style library
 * and localization strings, creates the layout view and workspaces, and registers services and
 * providers. It then builds the presentation context with its ribbon buttons, tab and groups, and
 * finally creates the tool windows and task pane views. Later steps fetch services registered by
 * earlier ones, so the order inside Load matters, and ShellForm must be assigned before Load. Each
 * step adds checkpoints to one profiling entry that Load writes at the end, and failures in the
 * file-based steps go through the exception handling service, which decides whether to rethrow or
 * continue.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using LorreNor.CorLib.Uc.Infrastructure.Interface.Services;
using LorreNor.CorLib.Uc.Infrastructure.Layout;
using LorreNor.CorLib.Uc.Properties;
using LorreNor.ExceptionHandling;
using LorreNor.Factory;
using LorreNor.Instrumentation;
using LorreNor.Uc.Configuration;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.UI;
using LorreNor.Uc.Infrastructure.Layout.Find;
using LorreNor.Uc.Infrastructure.Layout.Providers;
using LorreNor.Uc.Infrastructure.Layout.UI;
using LorreNor.Uc.Infrastructure.Library.Services.WMS;
using LorreNor.Uc.Infrastructure.Library.UI;
using Infragistics.Practices.CompositeUI.WinForms;
using Infragistics.Shared;
using Infragistics.Win.AppStyling;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;
using LanneTra.Configuration;


namespace LorreNor.Uc.Infrastructure.Layout
{
	// Инициализирует рабочие области, сервисы, контекст представления и панели приложения.
	internal class InitializeApplication
	{
		/// <summary>
		/// Корневая рабочая область приложения.
		/// </summary>
		private readonly WorkItem rootWorkItem;

		/// <summary>
		/// Decides, for the style and localization steps, whether a caught failure is rethrown,
		/// replaced by a wrapper, or swallowed.
		/// </summary>
		private readonly IExceptionHandlingService exceptionHandlingService;
		/// <summary>
		/// Creates the single profiling entry that Load fills with checkpoints and writes once in
		/// its finally block.
		/// </summary>
		private readonly IInstrumentationService instrumentationService;

		/// <summary>
		/// Supplies the feature context used when the presentation context is created.
		/// </summary>
		private readonly ISubsystemManagerService subsystemManagerService;

		/// <summary>
		/// Parsed localization document shared with the assembly load handler; it stays null until
		/// the file has loaded, so the handler does nothing before that or after a parse failure.
		/// </summary>
		private XmlDocument localizationXml;

		/// <summary>
		/// Конструктор, используемый для получения экземпляра объекта из фабрики.
		/// </summary>
		/// <param name="rootWorkItem"></param>
		[InjectionConstructor]
		public InitializeApplication([ServiceDependency] WorkItem rootWorkItem)
		{
			this.rootWorkItem = rootWorkItem;
			// Each Get passes true, so construction fails if any of these three services is not
			// already registered in the root work item.
			subsystemManagerService = this.rootWorkItem.Services.Get<ISubsystemManagerService>(true);
			exceptionHandlingService = this.rootWorkItem.Services.Get<IExceptionHandlingService>(true);
			instrumentationService = this.rootWorkItem.Services.Get<IInstrumentationService>(true);
		}

		/// <summary>
		/// Main window, which must be set before Load, because InitToolWindows passes it to every
		/// floating window it creates and to the rating UI.
		/// </summary>
		internal Form ShellForm
		{
			get;
			set;
		}

		#region Initialize

		/// <summary>
		/// Метод инициализации модуля навигации.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void Load()
		{
			// Создаем новый блок профилирования
			var pe = instrumentationService.CreateProfilingEntry(
				TraceEventType.Information, 0, "Csc-Core-UC-InitializeApplication", 0);

			pe.SetMessage("Загрузка и инициализация инфраструктуры ЕКП");

			try
			{
				// Style and localization run before any view is created; localization also hooks
				// assembly loading so Infragistics assemblies loaded later still receive their
				// strings.
				LoadInfragisticsStyleLibrary(pe);
				InitInfragisticsLocalization(pe);
				InitWorkSpaces(pe);
				// Must precede InitTaskPane and InitToolWindows, which fetch the
				// ScenarioViewPresenter and rating service registered here.
				InitServicesAndProviders(pe);
				InitUcPresentationContext(pe);
				InitToolWindows(pe);
				InitTaskPane(pe);
				pe.ChangeEventType(TraceEventType.Information);
			}
			catch (Exception ex)
			{
				// Any exception that escapes a step, including ones rethrown by the exception
				// handling service, marks the entry as an error and attaches the exception; the
				// bare throw keeps the original stack trace.
				pe.ChangeEventType(TraceEventType.Error);
				pe.AddMonitoringItem("Exception", ex);
				throw;
			}
			finally
			{
				// Runs on success and failure alike, so the entry is always recorded.
				instrumentationService.Write(pe);
			}
		} // Load

		#endregion

		#region DropDownMenu button

		#region Work spaces

		/// <summary>
		/// Performs initialization procedures for workspaces.
		/// </summary>
		/// <param name="pe"></param>
		private void InitWorkSpaces(IProfilingEntry pe)
		{
			// Создаем ShellLayoutView и показываем его в рабочей области "LayoutWorkspace".
			ShellLayoutView workspaceView = rootWorkItem.Items.AddNew<ShellLayoutView>();

			// The layout view is shown in LayoutWorkspace and then registered as IUcLayoutService,
			// so other components reach the layout through the service rather than the view.
			rootWorkItem.Workspaces["LayoutWorkspace"].Show(workspaceView);

			// Регистрируем представление как сервис IUcLayoutService.
			rootWorkItem.Services.Add<IUcLayoutService>(workspaceView);

			// Adds a second workspace, named WindowWorkspace, bound to the form that hosts the
			// layout view.
			rootWorkItem.Workspaces.Add(
				new Microsoft.Practices.CompositeUI.WinForms.WindowWorkspace(workspaceView.ParentForm), "WindowWorkspace");

			// The checkpoint is named after the current method through reflection; the
			// null-conditional gives a null name if no method info is returned.
			pe.CreateCheckpoint(
				MethodBase.GetCurrentMethod()?.Name, string.Empty);
		} // InitWorkSpaces

		#endregion

		#region Services

		/// <summary>
		/// Регистрирует сервисы и провайдеры приложения.
		/// </summary>
		/// <param name="pe"></param>
		private void InitServicesAndProviders(IProfilingEntry pe)
		{
			// Регистрация провайдеров и сервисов.
			rootWorkItem.Providers.AddNew<UcMessageProvider, IUcMessageProvider>();
			rootWorkItem.Services
				.AddNew<UcNavigationTreeService, IUcNavigationTreeService>();

			// Registered under its own type; InitTaskPane fetches this one instance and shares it
			// between the scenario and help views.
			rootWorkItem.Services.AddNew<ScenarioViewPresenter>();

			rootWorkItem.Providers.AddNew<NavigationTreeProvider, INavigationTreeProvider>();
			rootWorkItem.Services
				.AddNew<NavigationTreeService, INavigationTreeService>();

			// Регистрируем UcGlossaryIntegrationService.
			IUcGlossaryIntegrationService glossaryIntegrationService =
				FactoryServiceHelpers.CreateInstance<IUcGlossaryIntegrationService>(
					FactoryService.Default, rootWorkItem.Services);
			// The glossary service is built by the factory from the services collection, while the
			// rating service below receives the whole root work item; both are then registered
			// under their interfaces.
			rootWorkItem.Services.Add<IUcGlossaryIntegrationService>(glossaryIntegrationService);

			IUcRatingIntegrationService ratingIntegrationService =
				FactoryServiceHelpers.CreateInstance<IUcRatingIntegrationService>(FactoryService.Default, rootWorkItem);
			rootWorkItem.Services.Add<IUcRatingIntegrationService>(ratingIntegrationService);

			pe.CreateCheckpoint(
				MethodBase.GetCurrentMethod()?.Name, string.Empty);
		} // InitServicesAndProviders

		#endregion

		#region Presentation Context

		/// <summary>
		/// Инициализирует контекст представления ЕКП.
		/// </summary>
		/// 
		/// <param name="pe"></param>
		private void InitUcPresentationContext(IProfilingEntry pe)
		{
			// Создаем и настраиваем контекст представления.
			var context = new UcPresentationContext(Guid.NewGuid(),
				subsystemManagerService.UnifiedClientInfo.FeatureContext)
			{
				ResourceManagerName =
					"RecourceManager: LorreNor.Uc.Infrastructure.Resources",
			};
			// Sub-step checkpoints show how far context setup got if a later call fails.
			pe.CreateCheckpoint("InitUcPresentationContext.Created", string.Empty);
			// Both services are fetched with the required flag and are registered outside this
			// class, so a missing one stops Load here.
			IUcVisualStateInternalService visualStateInternalService =
				rootWorkItem.Services.Get<IUcVisualStateInternalService>(true);
			// Обновляем состояние команд навигации по окнам.
			IWindowsTreeService windowsTreeService = rootWorkItem.Services.Get<IWindowsTreeService>(true);
			windowsTreeService.ModifyNavigationCommandsState();

			pe.CreateCheckpoint(
				"InitUcPresentationContext.MNCS", string.Empty);

			// The context is filled with title, buttons, tab and groups before it is handed to the
			// visual state service, so that service receives it complete.
			UpdateUcPresentationContext(context);

			// Устанавливаем контекст представления.
			visualStateInternalService.SetUnifiedClientPresentationContext(context);
			pe.CreateCheckpoint("InitUcPresentationContext.SetUcPc", string.Empty);
		}// InitUcPresentationContext

		#endregion

		#region Tool windows

		/// <summary>
		/// Создает всплывающие окна приложения и добавляет их в rootWorkItem.
		/// </summary>
		/// <param name="pe"></param>
		private void InitToolWindows(IProfilingEntry pe)
		{
			// Each floating window gets ShellForm and is kept in the root work item's Items.
			rootWorkItem.Items.Add(new TooltipFloatingWindows(ShellForm));

			IUcRatingIntegrationService ratingIntegrationService =
				rootWorkItem.Services.Get<IUcRatingIntegrationService>(true);
			// Uses the rating service registered in InitServicesAndProviders to build its UI on
			// the shell form.
			ratingIntegrationService.InitializeUi(rootWorkItem, ShellForm);

			rootWorkItem.Items.Add(new AboutFloatingWindows(ShellForm));
			rootWorkItem.Items.Add(new FindWindows(ShellForm));
			pe.CreateCheckpoint("InitToolWindows", string.Empty);
		} // InitToolWindows

		#endregion

		#region Task panes

		/// <summary>
		/// Инициализирует элементы панели задач (сценарии, избранное, справка).
		/// </summary>
		/// <param name="pe"></param>
		private void InitTaskPane(IProfilingEntry pe)
		{
			// Task pane options are initialized before any task pane view is created.
			InitializeTaskPanesOptions();

			// One presenter instance drives both the scenario view and the help view, which differ
			// only in their Mode.
			var svp = rootWorkItem.Services.Get<ScenarioViewPresenter>(true);


			// Add to RootWorkItem.SmartParts ScenarioView
			var scenarioView = new ScenarioView(svp, rootWorkItem, ScenarioView.Mode.Scenario);
			rootWorkItem.SmartParts.Add(scenarioView, "scenarioView");

			// Add to RootWorkItem.SmartParts FavoriteView
			FavoriteView favoritesView = rootWorkItem.SmartParts.AddNew<FavoriteView>();

			var helpView = new ScenarioView(svp, rootWorkItem, ScenarioView.Mode.Help);
			rootWorkItem.SmartParts.Add(helpView, "helpView");
			pe.CreateCheckpoint("InitTaskPane.ViewCreated", string.Empty);

			// Each of the three views is shown in TaskpaneWorkspace with the
			// UltraExplorerBarSmartPartInfo it provides.
			rootWorkItem.Workspaces["TaskpaneWorkspace"]
				.Show(scenarioView, scenarioView.GetSmartPartInfo(
					typeof(UltraExplorerBarSmartPartInfo)));
			rootWorkItem.Workspaces["TaskpaneWorkspace"]
				.Show(favoritesView, favoritesView.GetSmartPartInfo(
					typeof(UltraExplorerBarSmartPartInfo)));
			rootWorkItem.Workspaces["TaskpaneWorkspace"]
				.Show(helpView, helpView.GetSmartPartInfo(
					typeof(UltraExplorerBarSmartPartInfo)));

			// Запрашиваем обновление панелей у презентера
			svp.PlaceRefreshRequest(false);
			// The refresh is requested only after all three views are shown.
			pe.CreateCheckpoint("InitTaskPane.ViewShowed", string.Empty);
		} // InitTaskPane

		/// <summary>
		/// Метод инициализации настроек панели задач.
		/// </summary>
		private void InitializeTaskPanesOptions()
		{
			// Get without the required flag; the assert checks that the service exists only in
			// debug builds.
			IUcOptionsPrivateService optionsService = rootWorkItem.Services.Get<IUcOptionsPrivateService>();
			Debug.Assert(optionsService != null, "Не удалось получить сервис работы с настройками.");

			TaskPanesOptions.InitializeOptions(optionsService);
		} // InitializeTaskPanesOptions

		#endregion

		#region Infragistics

		#region LoadInfragisticsStyleLibrary

		/// <summary>
		/// Метод инициализации библиотеки стилей Infragistics.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void LoadInfragisticsStyleLibrary(IProfilingEntry pe)
		{
			// A bare file name, resolved by GetFilePath against the directory of this class's
			// assembly.
			string stylePath = "winshell_style.isl";
			stylePath = GetFilePath(stylePath);

			// A missing style file is skipped silently, with no checkpoint, and Load continues.
			if (!File.Exists(stylePath))
				return;
			try
			{
				StyleManager.Load(stylePath, false);
				pe.CreateCheckpoint("LoadInfragisticsStyleLibrary", string.Empty);
			}
			catch (Exception ex)
			{
				// Records an error checkpoint naming the file, then passes a UcUnhandledException
				// wrapping the cause to the exception handling service.
				pe.CreateCheckpoint("LoadInfragisticsStyleLibrary", TraceEventType.Error,
					"Не удалось загрузить библиотеку стилей из файла " + stylePath);
				IExceptionHandlingContext exceptionHandlingContext = ExceptionHandlingHelper.HandleException(
					exceptionHandlingService,
					new UcUnhandledException("Не удалось загрузить библиотеку стилей из файла " + stylePath, ex),
					"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/Internal", null,
					"ExceptionEventName: UnifiedClient.LoadStyleLibrary",
					"Не удалось загрузить библиотеку визуальных стилей ЕКП из файла.", null);
				// If the handler wrapped the exception the wrapper is thrown; if it did not handle
				// it the original is rethrown; if it was handled the failure is swallowed and Load
				// moves on to the next step.
				if (exceptionHandlingContext.IsWrapped) throw exceptionHandlingContext.WrapExceptionInstance;
				if (!exceptionHandlingContext.IsHandled) throw;
			}
		}

		/// <summary>
		/// Инициализирует путь до файла.
		/// </summary>
		/// <param name="path">Путь до файла или его наименование.</param>
		/// <returns>Полный путь до файла.</returns>
		private string GetFilePath(string path)
		{
			// Example: "winshell_style.isl" is not rooted, so it becomes the assembly's directory
			// joined with that name; a rooted path skips this block.
			if (!Path.IsPathRooted(path))
			{
				string directory = Path.GetDirectoryName(GetType().Assembly.Location);
				Debug.Assert(directory != null, "directory != null");
				path = Path.Combine(directory, path);
			}

			// GetFullPath normalizes the result, for instance resolving relative segments such as
			// "..".
			return Path.GetFullPath(path);
		}

		#endregion

		#region UpdateUcPresentationContext

		/// <summary>
		/// Обновление контекста представления для добавления элементов навигации.
		/// </summary>
		/// <param name="context">
		/// Контекст представления, который надо обновить.
		/// </param>
		private void UpdateUcPresentationContext(UcPresentationContext context)
		{
			// The window title's application name becomes the client title.
			context.UcTitle = context.UcFeatureContext.WindowTitleInfo.ApplicationName;
			context.ApplicationMenuButtonImageName = "Internet24";
			UcRibbonButtonToolContext previousToolItem = new UcRibbonButtonToolContext(
				context,
				"ucNavigationBackButton",
				"command: UnifiedClient.CAI.Interface.WindowNavigationBack")
			{
				Text = "Назад",
				Visible = true,
				LargeImageName = "ArrowBlueLeft32",
				SmallImageName = "ArrowBlueLeft16",
				Order = 1
			};
			// Back and forward are published to both the quick access toolbar and its context
			// menu.
			previousToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBar");
			previousToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBarContextMenu");

			UcRibbonButtonToolContext nextToolItem = new UcRibbonButtonToolContext(
				context,
				"ucNavigationForwardButton",
				"command: UnifiedClient.CAI.Interface.NavigationForward")
			{
				Text = "Вперед",
				Visible = true,
				LargeImageName = "ArrowBlueRight32",
				SmallImageName = "ArrowBlueRight16",
				Order = 2
			};
			nextToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBar");
			nextToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBarContextMenu");

			UcRibbonButtonToolContext upToolItem = new UcRibbonButtonToolContext(
				context,
				"ucNavigationUpButton",
				"command: UnifiedClient.CAI.Interface.NavigationUp")
			{
				Text = "Вверх",
				Visible = true,
				LargeImageName = "ArrowBlueUp32",
				SmallImageName = "ArrowBlueUp16",
				Order = 3
			};
			// Up is published only to the quick access toolbar, not to its context menu.
			upToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBar");

			UcRibbonButtonToolContext showTooltipToolItem = new UcRibbonButtonToolContext(
				context,
				"ucShowTooltipButton",
				"command: UnifiedClient.CAI.Interface.UcToggleTooltipButton")
			{
				Text = "Подсказка",
				Visible = true,
				LargeImageName = "Help24v",
				SmallImageName = "Help12v",
				Order = 12
			};
			showTooltipToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBar");
			showTooltipToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBarContextMenu");

			UcRibbonButtonToolContext findToolItem = new UcRibbonButtonToolContext(
				context,
				"ucFindButton",
				"command: UnifiedClient.CAI.Interface.UcFindCommand")
			{
				Text = "Найти",
				Visible = true,
				LargeImageName = "find24",
				SmallImageName = "find16",
				Order = 21,
				Shortcut = Shortcut.CtrlF
			};
			// Find goes only to the quick access toolbar and carries the Ctrl+F shortcut.
			findToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.QuickAccessToolBar");

			/* ServiceJournal */
			UcRibbonButtonToolContext serviceJournalToolItem = new UcRibbonButtonToolContext(
				context,
				"ucServiceJournalButton",
				"command: UnifiedClient.CAI.Interface.ShowServiceJournal")
			{
				Text = "Журнал",
				Visible = true,
				LargeImageName = "Journal24",
				SmallImageName = "Journal14",
				Order = 10
			};

			/* ReportRequests */
			UcRibbonButtonToolContext reportRequestsToolItem = new UcRibbonButtonToolContext(
				context,
				"ucReportRequestsButton",
				"command: UnifiedClient.CAI.Interface.ShowReportRequests")
			{
				Text = "Отчеты",
				Visible = true,
				LargeImageName = "ReportRequests_32",
				SmallImageName = "ReportRequests_16",
				Order = 22,
				ToolTipText = "Просмотр списка заявок отчетной системы"
			};

			// Stays null unless rating is enabled; the Where filter at the end drops it from the
			// collection.
			UcRibbonButtonToolContext rateToolItem = null;

			// The rating flag is read from configuration each time the context is built.
			var ucConfig = ConfigurationDeclaration.Take<CorLibUcConfiguration>();

			if (ucConfig.RatingEnabled)
			{
				rateToolItem = new UcRibbonButtonToolContext(
					context,
					"ucRateButton",
					"command: UnifiedClient.CAI.Interface.UcRateButton",
					CommandHandlerLookupFlag.Global)
				{
					Text = "Оцените работу режимов ЕКП",
					Visible = true,
					LargeImageName = "Favorite32",
					SmallImageName = "Favorite16",
					Order = 13
				};
				// When enabled, the rate button goes to the tab item toolbar and looks up its
				// command handler globally.
				rateToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.TabItemToolBar");
			}

			UcRibbonButtonToolContext aboutToolItem = new UcRibbonButtonToolContext(
				context,
				"ucAboutButton",
				"command: UnifiedClient.CAI.Interface.UcShowAboutButton")
			{
				Text = "О программе",
				Visible = true,
				LargeImageName = "Help24v",
				SmallImageName = "Help12v",
				Order = 14
			};
			aboutToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.TabItemToolBar");

			UcRibbonButtonToolContext serviceProfileToolItem = new UcRibbonButtonToolContext(
				context,
				"ucServiceProfileButton",
				"command: UnifiedClient.CAI.Interface.ShowServiceProfile")
			{
				Text = "Настройки",
				Visible = true,
				LargeImageName = "Options32",
				SmallImageName = "Options16",
				Order = 11
			};

			UcRibbonButtonToolContext exitToolItem = new UcRibbonButtonToolContext(
				context,
				"ucApplicationExitButton",
				"command: UnifiedClient.CAI.Interface.ApplicationExit")
			{
				Text = "Выход",
				Visible = true,
				Order = 1
			};
			// Publish returns an object whose DisplayStyle is set so the exit item shows text only
			// in the application menu footer.
			exitToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.ApplicationMenuFooter").DisplayStyle =
				UcRibbonToolDisplayStyle.TextOnlyAlways;

			// A popup tool with a standard drop-down arrow for the history of open windows.
			UcRibbonPopupToolContext windowsToolItem = new UcRibbonPopupToolContext(context, "ucWindowsButton",
				"command: UnifiedClient.CAI.Interface.UcShowWindowsListWindow")
			{
				Text = "История открытых окон",
				Visible = true,
				LargeImageName = "Windows24",
				SmallImageName = "Windows12",
				DropDownArrowStyle = UcRibbonDropDownArrowStyle.Standard,
				Order = 20
			};
			windowsToolItem.Publish("UcRibbonToolsContainer: LorreNor.UnifiedClient.TabItemToolBar");

			UcRibbonButtonToolContext glossaryToolItem = new UcRibbonButtonToolContext(
				context,
				"ucGlossaryButton",
				"command: UnifiedClient.CAI.Interface.ShowGlossary",
				CommandHandlerLookupFlag.Global)
			{
				Text = "Глоссарий",
				Visible = true,
				LargeImageName = "webPage_32",
				SmallImageName = "webPage_16",
				Order = 13,
				ToolTipText = "Открыть Глоссарий"
			};

			// Групы и вкладки одним блоком.
			var serviceTab = new UcRibbonTabContext(context, "ucServiceTab") { Text = "Сервис", Visible = true, Order = 11 };

			// Groups reference tools by ItemName; the journal, reports, settings and glossary
			// buttons are not published in this method and reach the ribbon only through these
			// groups.
			UcRibbonGroupContext navigationGroup =
				serviceTab.AddGroup("ucNavigationTab.NavigationGroup");
			navigationGroup.Text = "Навигация по окнам";
			navigationGroup.PreferredToolSize = UcRibbonToolSize.Large;
			navigationGroup.ToolList.AddRange(new[]
				{
					new UcRibbonToolInstanceSettings(previousToolItem.ItemName),
					new UcRibbonToolInstanceSettings(nextToolItem.ItemName),
					new UcRibbonToolInstanceSettings(upToolItem.ItemName)
				}
			);

			UcRibbonGroupContext vgroup = serviceTab.AddGroup("ucNavigationTab.UcUIAdditionsGroup");
			vgroup.Text = "Дополнительно";
			vgroup.PreferredToolSize = UcRibbonToolSize.Large;
			vgroup.ToolList.AddRange(new[]
					{
							new UcRibbonToolInstanceSettings(showTooltipToolItem.ItemName),
							new UcRibbonToolInstanceSettings(findToolItem),
							new UcRibbonToolInstanceSettings(reportRequestsToolItem.ItemName)
						}
			);

			UcRibbonGroupContext serviceGroup = serviceTab.AddGroup("ucServiceTab.ServiceGroup");
			serviceGroup.Text = "Служебные";
			serviceGroup.PreferredToolSize = UcRibbonToolSize.Large;
			serviceGroup.ToolList.AddRange(new[]
					{
							new UcRibbonToolInstanceSettings(serviceProfileToolItem.ItemName),
							new UcRibbonToolInstanceSettings(serviceJournalToolItem.ItemName),
							new UcRibbonToolInstanceSettings(glossaryToolItem.ItemName)
						}
			);


			// Registers the tools and the tab with the context; with rating enabled there are 14
			// elements, otherwise the null rate item is filtered out, leaving 13.
			context.UiVisualizationCollection.AddRange(new VisualizationElementBase[] {
					previousToolItem, nextToolItem, upToolItem, serviceJournalToolItem, serviceProfileToolItem, rateToolItem,
					aboutToolItem, windowsToolItem, showTooltipToolItem, findToolItem, reportRequestsToolItem, exitToolItem, serviceTab, glossaryToolItem
			}.Where(e => e != null));
		}
		#endregion

		#endregion

		#endregion

		#region Localization
		private void InitInfragisticsLocalization(IProfilingEntry pe)
		{
			// The name is passed through string.Format with the current culture name and then
			// resolved against the assembly directory.
			string localizationFileName = "Infragistics.ru-RU.xml";
			string culture = Thread.CurrentThread.CurrentCulture.Name;
			string localizationFilePath = string.Format(localizationFileName, culture);
			localizationFilePath = GetFilePath(localizationFilePath);

			// A missing file returns before the load handler is subscribed, so no localization
			// happens at all.
			if (!File.Exists(localizationFilePath))
			{
				return;
			}
			// Subscribed before parsing; assemblies that load from here on are localized by the
			// handler once the field is set.
			AppDomain.CurrentDomain.AssemblyLoad += CurrentDomainAssemblyLoad;
			try
			{
				var locallocalizationXml = new XmlDocument();
				locallocalizationXml.Load(localizationFilePath);
				// The field is assigned only after the document loads without error.
				localizationXml = locallocalizationXml;

				// необходимо пробежаться по всем текущим сборкам домена (её же принимает args при ассембли лоад)
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					// Assemblies already loaded are localized once here; assemblies loaded later
					// are handled by CurrentDomainAssemblyLoad.
					LocalizeInfragisticsAssembly(asm, localizationXml);
				}
				pe.CreateCheckpoint("InitInfragisticsLocalization", string.Empty);
			}
			catch (Exception ex)
			{
				pe.CreateCheckpoint("InitInfragisticsLocalization", TraceEventType.Error,
					"Не удалось загрузить файл локализации визуальных компонент ЕКП из файла "
							+ localizationFilePath);
				IExceptionHandlingContext exceptionHandlingContext = ExceptionHandlingHelper.HandleException(
					exceptionHandlingService,
					new UcUnhandledException(
						string.Format(Resources.Str_LocalizationFileNotFound, localizationFilePath), ex),
					"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/Internal", null,
					"ExceptionEventName: UnifiedClient.LoadLocalizationFile",
					"Не удалось загрузить файл локализации визуальных компонент ЕКП.", null);
				if (exceptionHandlingContext.IsWrapped) throw exceptionHandlingContext.WrapExceptionInstance;
				if (!exceptionHandlingContext.IsHandled) throw;
			}
		}

		// Каждой загруженной сборки можно локализовать
		private void CurrentDomainAssemblyLoad(object sender, AssemblyLoadEventArgs args)
		{
			// Skips localization until the document is available.
			if (localizationXml != null)
				LocalizeInfragisticsAssembly(args.LoadedAssembly, localizationXml);
		}

		private void LocalizeInfragisticsAssembly(Assembly asm, XmlDocument locallocalizationXml)
		{
			try
			{
				string asmName = asm.GetName().Name;
				// Assemblies whose names do not start with Infragistics are ignored before any XML
				// lookup.
				if (!asmName.StartsWith(@"Infragistics")) return;

				// Finds the Library element whose name attribute equals the assembly name; if
				// there is none, the assembly has nothing to localize.
				XmlElement lib = (XmlElement)locallocalizationXml.SelectSingleNode($"//Library[@name='{asmName}']");
				if (lib == null) return;

				// The customizer type named in the element is looked up with throwOnError and
				// ignoreCase both true, so an unknown name throws into the catch below.
				var customizerType = asm.GetType(lib.GetAttribute(@"customizerType"), true, true);
				var customizerPropertyInfo = customizerType.GetProperty(@"Customizer") ?? throw new Exception(@"Ошибка с ресурсами");

				// The static Customizer property must exist and return a ResourceCustomizer;
				// otherwise an exception is thrown and handled below.
				var customizer = customizerPropertyInfo.GetValue(null, BindingFlags.GetProperty | BindingFlags.Static, null, null, null) as ResourceCustomizer;
				if (customizer == null) throw new Exception(@"Ошибка с ресурсами");

				var resources = lib.SelectNodes("Resource") ?? throw new Exception(@"Ошибка с ресурсами");
				foreach (XmlElement resource in resources)
				{
					// Each Resource child supplies one name and value pair; a Library with three
					// Resource children sets three customized strings.
					customizer.SetCustomizedString(resource.GetAttribute("name"), resource.GetAttribute("value"));
				}
			}
			catch (Exception ex)
			{
				// Same outcome rules as the other handlers; when the failure is handled, only this
				// assembly stays unlocalized and the loop continues with the rest.
				IExceptionHandlingContext exceptionHandlingContext = ExceptionHandlingHelper.HandleException(
					exceptionHandlingService, new UcUnhandledException(string.Format(Resources.Str_LocalizationError, asm.GetName().Name), ex),
					"logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/Internal", null,
					"ExceptionEventName: UnifiedClient.LoadLocalizationFile",
					"Не удалось загрузить ресурсы локализации визуальных компонент ЕКП.", null);
				if (exceptionHandlingContext.IsWrapped) throw exceptionHandlingContext.WrapExceptionInstance;
				if (!exceptionHandlingContext.IsHandled) throw;
			}
		} // LocalizeInfragisticsAssembly
		#endregion
	} // InitializeApplication
} // namespace
