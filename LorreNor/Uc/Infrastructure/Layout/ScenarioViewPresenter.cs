/*
 * Builds and refreshes three navigation trees (scenario, favorite and help) and turns user actions
 * on them into subsystem navigation. The constructor registers a search provider and starts a
 * background loop. That loop waits until all three views have window handles, shows progress until
 * subsystems finish initializing, and then rebuilds the trees whenever refreshTreeEvent is set or
 * fifteen minutes pass. Tree contents come from each subsystem's task tree provider. Launching a
 * node first switches the active subsystem's presentation context, then runs the provider's
 * navigate handler on the thread pool. While that runs, the node shows an hourglass and its key is
 * held in nodesWithWaitingMark, so a repeated launch of the same node is ignored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

using Microsoft.Practices.CompositeUI;

using LorreNor.AsyncEx;
using LorreNor.CorLib.Uc;
using LorreNor.CorLib.Uc.Infrastructure.Interface.Services;
using LorreNor.CorLib.Uc.Infrastructure.Layout;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;
using LorreNor.Security.Authorization;
using LorreNor.Shared;
using LorreNor.Uc;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Layout;
using LorreNor.Uc.Infrastructure.Layout.Providers;
using LorreNor.Uc.Infrastructure.Library.Providers;
using LorreNor.Alerting;
using LorreNor.SecurityAudit;

using Debug = System.Diagnostics.Debug;
using Task = System.Threading.Tasks.Task;
using LorreNor.Uc.Infrastructure.Layout;
using LorreNor.Instrumentation.Sdk;

namespace LorreNor.Uc.Infrastructure.Layout
{
	/// <summary>
	/// Presenter for Scenario View
	/// </summary>
	internal class ScenarioViewPresenter
	{
		#region Fields

		/// <summary>
		/// Имя дерева сценариев (использовать для создания горячих клавиш)
		/// </summary>
		private const string ScenarioTreeName = "scenarioTree";

		/// <summary>
		/// Имя дерева "Мне"(использовать для создания горячих клавиш)
		/// </summary>
		private const string FavoriteTreeName = "favoriteTree";

		/// <summary>
		/// Supplies every service and provider the presenter resolves, and is also the service
		/// source for alerts and audit entries.
		/// </summary>
		private readonly WorkItem rootWorkItem;
		private readonly ResourceManager resourceManager;
		private readonly ISubsystemManagerService subsystemManagerService;
		private readonly ISubsystemsRuntimeInfoService subsystemMetadataService;
		private readonly ISubsystemNavigationInternalService subsystemNavigationInternalService;
		private readonly IUcVisualStateInternalService visualStateService;
		private readonly IWindowsTreeService windowsTreeService;
		private readonly IInstrumentationService instrumentationService;
		private readonly IUcNavigationTreeService navigationTreeService;
		private readonly IInternalAuthorizationService internalAuthorizationService;

		/// <summary>
		/// Обновление деревьев
		/// </summary>
		private readonly AsyncManualResetEvent refreshTreeEvent = new AsyncManualResetEvent(false);

		/// <summary>
		/// Интервал автоматического обновления дерева.
		/// </summary>
		private readonly TimeSpan treeRefreshInterval = TimeSpan.FromMinutes(15);

		/// <summary>
		/// Volatile because PlaceRefreshRequest(true) may set it from another thread while the loop
		/// reads it. Once set, nothing clears it, and the loop returns at its next check.
		/// </summary>
		private volatile bool stopping;

		/// <summary>
		/// Task of the refresh loop that the constructor starts.
		/// </summary>
		private readonly Task refreshingTask;


		/// <summary>
		/// Alt+L arms this for exactly one following key press; the finally block in ProcessHotKey
		/// clears it after every key other than the arming key itself.
		/// </summary>
		private bool waitHotKeyMode;

		/// <summary>
		/// Keys of nodes whose navigation is still running. Comparison is ordinal, so nodes in
		/// different trees that share a Key also share one entry.
		/// </summary>
		private readonly HashSet<string> nodesWithWaitingMark = new HashSet<string>(StringComparer.Ordinal);

		#endregion

		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="ScenarioViewPresenter"/>.
		/// </summary>
		/// <param name="rootWorkItem"><see cref="rootWorkItem"/></param>
		public ScenarioViewPresenter(WorkItem rootWorkItem,
			ISubsystemManagerService pSubsystemManagerService,
			IUcResourceManagersService pResourceManagersService,
			ISubsystemNavigationInternalService pSubsystemNavigationInternalService,
			IUcVisualStateInternalService pVisualStateService,
			IWindowsTreeService pWindowsTreeService,
			ISubsystemsRuntimeInfoService pSubsystemMetadataService)
		{
			this.rootWorkItem = rootWorkItem;
			this.subsystemManagerService = pSubsystemManagerService;
			this.subsystemNavigationInternalService = pSubsystemNavigationInternalService;
			this.visualStateService = pVisualStateService;
			this.windowsTreeService = pWindowsTreeService;
			this.subsystemMetadataService = pSubsystemMetadataService;

			// If the named resource manager is not registered, the out value stays null and the
			// shared library resource manager is used, so GetResource always has a manager.
			pResourceManagersService.TryGet("RecourceManager: LorreNor.Uc.Infrastructure.Resources", out resourceManager);
			if (resourceManager == null)
				resourceManager = LorreNor.CorLib.Uc.Properties.Resources.ResourceManager;

			// The same search provider object goes both into the work item's provider list and
			// into the internal search service under Guid.Empty.
			var p = new UcSearchProvider(this.rootWorkItem, this);

			this.rootWorkItem.Providers.Add<ISearchProvider>(p);
			this.rootWorkItem.Services.Get<ISearchInternalService>().Register(Guid.Empty, p);

			instrumentationService = rootWorkItem.Services.Get<IInstrumentationService>();
			// The true flag makes a missing navigation tree service an error at construction
			// rather than a null field.
			navigationTreeService = rootWorkItem.Services.Get<IUcNavigationTreeService>(true);
			// The as-cast leaves this field null when the authorization service does not implement
			// the internal interface. The no-permission alert in the loop checks for that null.
			internalAuthorizationService = rootWorkItem.Services.Get<IAuthorizationService>(true) as IInternalAuthorizationService;

			FavoriteProvider = new FavoriteTreeProvider(this.rootWorkItem);
			// Started last, after FavoriteProvider is set. Its first await yields, so the
			// constructor returns before the loop touches any view. The three view properties must
			// be assigned by then, because the loop dereferences them.
			refreshingTask = RefreshingTask();
		}

		#endregion

		internal ScenarioView ScenarioView { get; set; }
		internal FavoriteView FavoriteView { get; set; }

		internal ScenarioView HelpView { get; set; }

		public IFavoriteTreeProvider FavoriteProvider { get; }

		#region Private Methods

		/// <summary>
		/// Builds the message type from the class name, the calling member and an optional subject.
		/// When profiling is off for that level, it returns the shared null entry, so callers can
		/// always chain AddMonitoringItem and Write.
		/// </summary>
		private IProfilingEntry CreateProfilingEntry(int level = 2, TraceEventType traceEventType = TraceEventType.Information, string subject = null, [CallerMemberName] string caller = null)
		{
			var service = (IInternalInstrumentationService)instrumentationService;
			var messageType = Profiling.MadeMessageType("Csc-Core", new[] { nameof(ScenarioViewPresenter), caller, subject });

			if (!service.ShouldProfile(level, (int)Subtype.None, messageType))
				return NullProfilingEntry.NullEntry;

			return instrumentationService.CreateProfilingEntry(traceEventType, level, messageType);
		}

		/// <summary>
		/// Placing a request to refresh the trees. 
		/// </summary>
		public void PlaceRefreshRequest(bool setStopping = false)
		{
			// Stopping is set before the event so that the woken loop sees the flag and returns
			// instead of refreshing.
			if (setStopping)
				stopping = true;

			// Wakes the loop's wait at once. Several calls before the loop resets the event still
			// produce one refresh.
			refreshTreeEvent.Set();
		}

		internal void SetActiveNodeNameAndPath(string nodeName, string nodePath, bool isTerminalNode, UcTreeKind mainTask)
		{
			navigationTreeService.SetActiveNodeNameAndPath(nodeName, nodePath, isTerminalNode, mainTask);
		}
		
		
		
		#region Refreshing Tasks

		private async Task RefreshingTask()
		{
			// Makes the caller (the constructor) return before any polling starts.
			await Task.Yield();

			// Polls every 200 ms until all three views have created handles, or until stopping is
			// requested.
			while (!stopping)
			{
				if (this.ScenarioView.IsHandleCreated &&
					this.FavoriteView.IsHandleCreated &&
					this.HelpView.IsHandleCreated)
				{
					break;
				}

				await Task.Delay(200);
			}

			if (stopping)
				return;

			// Progress indicators stay up only while waiting for subsystem initialization, not
			// during the tree refreshes that follow.
			this.ScenarioView.ShowProgressIndicator();
			this.FavoriteView.ShowProgressIndicator();
			this.HelpView.ShowProgressIndicator();

			this.ScenarioView.OnBeginRefreshing();
			this.FavoriteView.OnBeginRefreshing();
			this.HelpView.OnBeginRefreshing();

			while (!stopping)
			{
				// Repeated short waits with 10 ms pauses keep the UI thread responsive and let a
				// stop request end the wait.
				if (subsystemManagerService.WaitSubsystemsInitialized(100))
				{
					break;
				}

				await Task.Delay(10);
			}

			if (stopping)
				return;

			this.ScenarioView.HideProgressIndicator();
			this.FavoriteView.HideProgressIndicator();
			this.HelpView.HideProgressIndicator();

			this.ScenarioView.OnEndRefreshing();
			this.FavoriteView.OnEndRefreshing();
			this.HelpView.OnEndRefreshing();

			//Без этой задержки сложно разделять секции в ETW.
			await Task.Yield();

			if (stopping)
				return;

			// Pre-sets the event so the first tree build runs immediately instead of after the
			// fifteen-minute interval.
			refreshTreeEvent.Set();

			// Local to this loop run, so the no-permission alert appears at most once for the
			// presenter's lifetime.
			var noAuthorizationAlertDisplayed = false;
			while (!stopping)
			{
				// The token source cancels after treeRefreshInterval. The swallowed
				// OperationCanceledException turns that timeout into a periodic refresh, e.g. with
				// no requests the trees rebuild every 15 minutes.
				using (var cts = new CancellationTokenSource(treeRefreshInterval))
					try
					{
						await refreshTreeEvent.WaitAsync(cts.Token);
					}
					catch (OperationCanceledException)
					{
						// ignore
					}

				if (stopping)
					return;


				// Reset comes before the refresh, so a request that arrives mid-refresh sets the
				// event again. The IsSet checks below then restart the cycle, and because the
				// event is still set, the next wait returns at once.
				refreshTreeEvent.Reset();
				// Cleared if either the scenario or help refresh throws, which suppresses the
				// no-permission alert for this cycle.
				var scenarioViewsSuccessful = true;
				var userTaskMetadataExists = false;

				// Не делаем параллельный запуск, так как шаблоны динамически создаются при первом обращении, поэтому возникает Exception.
				try
				{
					// The result is ORed in, so metadata reported by either the task source or the
					// help source counts.
					userTaskMetadataExists |= await RefreshTreeAsync("NavigationNodeSource: LorreNor.UnifiedClient.TaskSource", ScenarioView);
				}
				catch (Exception ex)
				{
					scenarioViewsSuccessful = false;
					CreateProfilingEntry(traceEventType: TraceEventType.Error, subject: "Scenario-Error")
						.AddMonitoringItem("Exception", ex)
						.Write();
				}

				if (stopping)
					return;
				// A newer refresh request skips the help and favorites trees and restarts from the
				// scenario tree.
				if (refreshTreeEvent.IsSet)
					continue;
				try
				{
					userTaskMetadataExists |= await RefreshTreeAsync("NavigationNodeSource: LorreNor.UnifiedClient.HelpSource", HelpView);
				}
				catch (Exception ex)
				{
					scenarioViewsSuccessful = false;
					CreateProfilingEntry(traceEventType: TraceEventType.Error, subject: "Help-Error")
						.AddMonitoringItem("Exception", ex)
						.Write();
				}

				if (stopping)
					return;
				if (refreshTreeEvent.IsSet)
					continue;
				try
				{
					// A favorites failure is only logged and does not affect
					// scenarioViewsSuccessful.
					await RefreshFavoritesAsync();
				}
				catch (Exception ex)
				{
					CreateProfilingEntry(traceEventType: TraceEventType.Error, subject: "Favorites-Error")
						.AddMonitoringItem("Exception", ex)
						.Write();
				}

				try
				{
					// Shows the alert only when providers reported user-task metadata, both
					// refreshes succeeded, both trees are still empty, and the authorization
					// service reports no permission. For example, metadata exists but every node
					// is filtered out for lack of rights. The first three operands use
					// non-short-circuit &.
					if (!noAuthorizationAlertDisplayed &
						userTaskMetadataExists &
						scenarioViewsSuccessful &&
						this.ScenarioView.IsEmptyTree() &&
						this.HelpView.IsEmptyTree() &&
						(internalAuthorizationService != null) &&
						!internalAuthorizationService.HasAnyPermission())
					{
						noAuthorizationAlertDisplayed = true;
						new AlertService(rootWorkItem.Services)
							.SetAlert(TraceEventType.Error,
							"Пользователю не назначены права на работу в ЕКП. Убедитесь в наличии прав и перезапустите ЕКП.",
							string.Empty, false, false, true, null);
					}
				}
				catch (Exception ex)
				{
					CreateProfilingEntry(traceEventType: TraceEventType.Error, subject: "Alert-Error")
						.AddMonitoringItem("Exception", ex)
						.Write();
				}
			}
		}

		/// <summary>
		/// Обновление дерева задач
		/// </summary>
		private async Task<bool> RefreshTreeAsync(string sourceName, ITreeContainer treeContainer)
		{
			// Collects root nodes for one source from every subsystem and returns whether any
			// provider reported user-task metadata.
			var subsystems = subsystemMetadataService.GetSubsystems();
			var currentNodes = new List<NavigationNodeContext>();
			var glossaryNodes = new List<TreeNodeDescType>();
			bool userTaskMetadataExists = false;
			foreach (var subsystem in subsystems)
			{
				var nodeProvider = subsystem.Provider.TaskTreeProvider;
				var supportedNodeSources = nodeProvider.GetSupportedNavigationNodeSources();

				// Subsystems whose provider does not list this source name contribute nothing.
				if (!supportedNodeSources.Contains(sourceName))
					continue;

				// Each provider appends to the shared currentNodes and glossaryNodes lists on the
				// thread pool. The awaits run one after another, so no two providers fill the
				// lists at the same time.
				userTaskMetadataExists |= await Task.Run(() => nodeProvider.GetRootNavigationNodes(sourceName, currentNodes, glossaryNodes));
			}

			// Nodes from all subsystems are merged into one order with
			// NavigationNodeContext.Compare before display.
			currentNodes.Sort(NavigationNodeContext.Compare);

			Debug.Assert(ScenarioView != null);

			try
			{
				// Only the task source feeds the glossary. Help nodes are never registered there.
				if (sourceName == "NavigationNodeSource: LorreNor.UnifiedClient.TaskSource")
				{
					// передаем во вкапывание глоссария информацию о метаданных UserTask
					var ucGlossaryService = rootWorkItem.Services.Get<IUcGlossaryIntegrationService>(true);
					ucGlossaryService.RegisterTreeNodeDescriptionList("UserTaskTree", glossaryNodes);
				}
			}
			catch (Exception ex)
			{
				CreateProfilingEntry(traceEventType: TraceEventType.Error, subject: "Glossary-Error")
					.AddMonitoringItem("Exception", ex)
					.Write();
				// ignored - для совместимости, пока подсистема глоссария не будет добавлена везде
			}

			// Hands the sorted nodes to the container together with the shared refresh event.
			await treeContainer.RefreshTreeNodes(currentNodes, refreshTreeEvent);
			return userTaskMetadataExists;
		}

		private async Task RefreshFavoritesAsync()
		{
			// The favorites view builds its nodes itself and receives only the refresh event.
			await this.FavoriteView.RefreshTreeNodes(refreshTreeEvent);
		}

		#endregion

		/// <summary>
		/// Сценарий выбран
		/// </summary>
		/// <param name="navigationNodeContext">Контекст узла</param>
		internal void SelectScenario(NavigationNodeContext navigationNodeContext)
		{
			// Only switches the presentation context; it starts no navigation.
			UpdateSubsystemPresentationContext(navigationNodeContext.InstanceProvider);
		}

		/// <summary>
		/// Has two paths. If the subsystem is already active, its visual contexts are
		/// re-prioritized. Otherwise the active window is deactivated and the subsystem is made
		/// active.
		/// </summary>
		private void UpdateSubsystemPresentationContext(ISubsystemInstanceProvider instanceProvider)
		{
			// информация о инстансе подсистемы
			PrivateSubsystemInstanceInfo instanceInfo = subsystemManagerService.GetInfo(instanceProvider);

			// если текущий контекст является контекстом сценария, то применяем для него новый контекст отображения
			if (subsystemNavigationInternalService.IsActive(instanceInfo.PrivateId))
			{
				// When re-prioritizing reports false, the state is refreshed explicitly with the
				// subsystem's private id and presentation context id, so that the active context
				// still gets applied.
				if (!visualStateService.RePrioritizeContexts(VisualStateContextType.Subsystem, VisualStateContextType.Window, VisualStateContextType.UnifiedClient))
				{
					// Пока бы не будет использован Prioritize контекста без 
					// переключения окна вынуждены переустановить состояние вручную,
					// чтобы установился активный контекст.
					visualStateService.Refresh(instanceInfo.PrivateId, instanceInfo.Info.PresentationContext.Id);
				}
			}
			// иначе мы имеем дело с сервисным сценарием, которому нужно передать управление
			else
			{
				// деактивируем активное окно
				IWindowInfo window;
				// If activation fails, the window stays deactivated and no context is set.
				if (windowsTreeService.TryGetActiveWindow(out window))
					windowsTreeService.DeactivateWindow(window);

				// пытаемся активировать подсистему
				if (subsystemNavigationInternalService.TrySetActiveSubsystem(instanceInfo.PrivateId, out instanceInfo))
				{
					// для только что активированной подсистемы устанавливаем контекст отображения явным образом
					visualStateService.SetSubsystemPresentationContext(instanceInfo.Info.PresentationContext);
					// TrySetActiveSubsystem replaced instanceInfo through its out parameter, so
					// the context set above comes from the newly activated instance.
					visualStateService.RePrioritizeContexts(VisualStateContextType.Subsystem, VisualStateContextType.Window, VisualStateContextType.UnifiedClient);
				}
			}
		}

		/// <summary>
		/// Инициализация сценария
		/// </summary>
		/// <param name="node">UI элемент дерева</param>
		/// <param name="navigationNodeContext">Контекст узла</param>
		internal void TryLaunchScenario(UltraTreeNode node, NavigationNodeContext navigationNodeContext)
		{
			// Returns quietly when the node does not handle navigation, or when the same node's
			// launch is still running (for example a second Enter press).
			if (navigationNodeContext == null)
				throw new ArgumentNullException(nameof(navigationNodeContext));

			if (!navigationNodeContext.HandleNavigate)
				return;

			if (IsNodeWaiting(node))
				return;

			var instanceProvider = navigationNodeContext.InstanceProvider;

			// контекст вызова сценария
			IDataContext callContext = new DataContext();

			// сделать контекст сценария текущим
			UpdateSubsystemPresentationContext(instanceProvider);

			// NavigateAsync's task is not awaited, so this method returns once navigation has
			// started, and navigation failures are logged inside NavigateAsync. This catch sees
			// errors from starting it and from writing the audit entry.
			try
			{
				var navigationProvider = instanceProvider.TaskTreeProvider;
				// передача сценарию управления
				NavigateAsync(node, navigationProvider, navigationNodeContext, callContext);
				AuditService.CreateEntry<ScenarioViewPresenter>("Запуск пользовательской задачи", nameof(TryLaunchScenario))
					.AddEventData("NavigationNodePath", CreateNavigationNodePath(navigationNodeContext))
					.AddEventData("Success", "True")
					.Write(rootWorkItem.Services);

			}
			catch (Exception ex)
			{
				// The wrapper carries the subsystem instance and the node's name for the log only;
				// the bare throw rethrows the original exception with its stack.
				UcSubsystemUnhandledException unhandledException =
					new UcSubsystemUnhandledException(instanceProvider.InstanceInfo,
						"ExceptionEventName: UnifiedClient.TryLaunchScenario",
						"Возникла ошибка при запуске пользовательской задачи '" + navigationNodeContext.UfName + "'", ex);
				CreateProfilingEntry(traceEventType: TraceEventType.Error, subject: "Error")
					.AddMonitoringItem("Exception", unhandledException)
					.Write();

				throw;
			}
		}

		private async Task NavigateAsync(UltraTreeNode node, ISubsystemNavigationNodesProvider navigationProvider, NavigationNodeContext navigationNodeContext, IDataContext callContext)
		{
			// Runs synchronously before the first await, so the node is already marked as waiting
			// when TryLaunchScenario returns.
			var savedState = SetNodeWaiting(node);
			try
			{
				// The 3000 ms token is passed to Task.Run, which checks it only before the
				// delegate starts. A handler that is already running is not stopped, and the await
				// waits until it returns.
				using (var timeoutCts = new CancellationTokenSource(3000))
					try
					{
						// The rating notification and the provider's navigate handler run on the
						// thread pool; the handler's return value is discarded.
						await Task.Run(() =>
						{
							SendRatingNotification(navigationNodeContext);
							return navigationProvider.NavigateEventHandler(navigationNodeContext, callContext);
						}, timeoutCts.Token);
					}
					catch (OperationCanceledException)
					{
						// ignored
					}
			}
			catch (Exception ex)
			{
				CreateProfilingEntry(traceEventType: TraceEventType.Error)
					.SetMessage("Ошибка при запуске узла")
					.AddMonitoringItem("Exception", ex)
					.Write();
			}
			finally
			{
				// Runs after success, failure or cancellation, so the hourglass and waiting mark
				// never outlive the navigation. When started on the UI thread, the await resumes
				// there and the node is restored on that thread.
				SetNodeDefault(node, savedState);
			}
		}

		/// <summary>
		/// Acts only on nodes whose unit is a GenericUserTaskNode. It uses a slash-separated path,
		/// unlike the backslash path used for audit, and swallows every exception so that rating
		/// cannot block navigation.
		/// </summary>
		internal void SendRatingNotification(NavigationNodeContext nodeContext)
		{
			try
			{
				var node = nodeContext.Unit as GenericUserTaskNode;
				if (node == null) return;
				var path = nodeContext.GetPath("/");
				var domainName = node.DomainName;
				var svc = rootWorkItem.Services.Get<IUcRatingIntegrationService>();
				var info = new ExecuteNodeInfo
				{
					NodePath = path,
					DomainName = domainName
				};
				svc.OnExecuteNode(info);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The refresh request rebuilds the favorites tree on the loop's next cycle.
		/// </summary>
		internal void TryAddFavorite(NavigationNodeContext node)
		{
			FavoriteProvider.Add(node);
			PlaceRefreshRequest();
		}

		internal object GetResource(string p)
		{
			// ResourceManager.GetObject returns null when no resource has this name.
			return resourceManager.GetObject(p);

		}

		internal void Search()
		{
		}


		internal void SearchInTasks(NavigationNodeContext context)
		{
			// Asks the navigation tree service to show the given node in its source tree.
			rootWorkItem.Services.Get<INavigationTreeService>().ShowSourceTree(context);
		}

		internal void CopyPath(NavigationNodeContext context)
		{
			// A null context is ignored, so a hot key with no valid node does nothing.
			if (context == null)
				return;

			var path = CreateNavigationNodePath(context);
			// Clipboard calls need the STA UI thread, which is where key handling runs.
			Clipboard.Clear();
			Clipboard.SetText(path);
		}

		/// <summary>
		/// Генерирует строку-путь для передачи в зонд из контекста
		/// </summary>
		private string CreateNavigationNodePath(NavigationNodeContext context)
		{
			// Backslash-separated path shared by the audit entry and the clipboard copy.
			return context.GetPath(@"\");
		}

		/// <summary>
		/// Carries a node's previous image from SetNodeWaiting to SetNodeDefault.
		/// </summary>
		private class NodeSavedState
		{
			public object PrevImage;
		}

		private static UltraTreeNode GetNavigationNodeContextOwner(UltraTree tree, NavigationNodeContext context)
		{
			return GetNavigationNodeContextOwner(tree, context, false);
		}

		/// <summary>
		/// Depth-first search over the tree by context.Address that returns the first match, or
		/// null. With findRootInFavorites true, only root-level nodes can match; the walk still
		/// goes deeper but never accepts a child.
		/// </summary>
		internal static UltraTreeNode GetNavigationNodeContextOwner(UltraTree tree, NavigationNodeContext context, bool findRootInFavorites)
		{
			if (tree.Nodes != null)
				foreach (var n in tree.Nodes)
				{
					UltraTreeNode foundNode;
					if (FindNode(n, context.Address, out foundNode, findRootInFavorites))
						return foundNode;
				}

			return null;
		}

		private static bool FindNode(UltraTreeNode node, string nodeAddress, out UltraTreeNode searchedNode, bool findRootInFavorites)
		{
			// Nodes that are not NavigationTreeNode are never matched, but their children are
			// still searched.
			searchedNode = null;

			var unifiedClientTreeNode = node as NavigationTreeNode;
			if (unifiedClientTreeNode != null)
				if (unifiedClientTreeNode.NodeContext.Address == nodeAddress)
					if (!findRootInFavorites || node.IsRootLevelNode)
					{
						searchedNode = node;
						return true;
					}

			if (node.HasNodes)
				foreach (var child in node.Nodes)
				{
					// The first match found in a child ends the walk; later siblings are not
					// visited.
					var childFound = FindNode(child, nodeAddress, out searchedNode, findRootInFavorites);
					if (childFound)
					{
						return true;
					}
				}

			return false;
		}

		/// <summary>
		/// Выбрать узел в дереве сценариев
		/// </summary>
		/// <param name="context">Контекст навигации</param>
		internal void SelectScenarioTreeNode(NavigationNodeContext context)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));

			// BeginInvoke queues the selection on the tree's UI thread, so callers on any thread
			// can use these methods. The tree needs a created handle.
			BeginSelectTreeNode(this.ScenarioView.scenarioTree, context);
		}

		/// <summary>
		/// Выбрать узел в дереве "Мои задачи"
		/// </summary>
		/// <param name="context">Контекст навигации</param>
		internal void SelectFavoriteTreeNode(NavigationNodeContext context)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));

			BeginSelectTreeNode(this.FavoriteView.favoriteTree, context);
		}

		/// <summary>
		/// Выбрать узел в дереве сценариев
		/// </summary>
		/// <param name="context">Контекст навигации</param>
		internal void SelectHelpTreeNode(NavigationNodeContext context)
		{
			if (context == null)
				throw new ArgumentNullException(nameof(context));

			BeginSelectTreeNode(this.HelpView.scenarioTree, context);
		}

		private void BeginSelectTreeNode(UltraTree tree, NavigationNodeContext context)
		{
			// The delegate wrapper lets BeginInvoke pass the tree and context through as
			// arguments.
			tree.BeginInvoke(new SelectTreeNodeDelegate(SelectTreeNode), tree, context);
		}

		private delegate void SelectTreeNodeDelegate(UltraTree tree, NavigationNodeContext context);

		private void SelectTreeNode(UltraTree tree, NavigationNodeContext context)
		{
			// If no node has the context's address, the selection is left unchanged.
			UltraTreeNode node = GetNavigationNodeContextOwner(tree, context);
			if (node != null)
			{
				tree.SelectedNodes.AddRange(new UltraTreeNode[] { node }, true);
				tree.ActiveNode = node;
				node.Selected = true;
				tree.Refresh();
			}
		}


		private NodeSavedState SetNodeWaiting(UltraTreeNode node)
		{
			var result = new NodeSavedState
			{
				PrevImage = node.Override.NodeAppearance.Image
			};

			// The hourglass image and the waiting key mark the node together; SetNodeDefault
			// undoes both.
			node.Override.NodeAppearance.Image = LorreNor.CorLib.Uc.Properties.Resources.hourglass1;
			nodesWithWaitingMark.Add(node.Key);

			//Если дерево заполняется после вызова метода ClearHandlers формы, обработка Application.DoEvents срабатывает неадекватно(ловит не ивенты текущей формы, а формы выше по стеку)
			Application.DoEvents();

			// Set after DoEvents, so the hourglass repaint happens first.
			Cursor.Current = Cursors.WaitCursor;

			return result;
		}

		private bool IsNodeWaiting(UltraTreeNode node)
		{
			return nodesWithWaitingMark.Contains(node.Key);
		}

		private void SetNodeDefault(UltraTreeNode node, NodeSavedState previousState)
		{
			node.Override.NodeAppearance.Image = previousState.PrevImage;
			nodesWithWaitingMark.Remove(node.Key);
			// Always resets to the default cursor, not to whatever cursor was showing before.
			Cursor.Current = Cursors.Default;
		}

		private bool TryGetNodeContext(UltraTreeNode treeNode, out NavigationNodeContext context)
		{
			// The null check is outside the try, so it throws to the caller instead of being
			// logged.
			if (treeNode == null) throw new ArgumentNullException(nameof(treeNode));

			try
			{
				// Nodes that do not implement INavigationNode throw InvalidCastException here,
				// which is logged; the method then returns false with a null context.
				var treeNodeWithContext = (INavigationNode)treeNode;
				context = treeNodeWithContext.NodeContext;
				return true;
			}
			catch (Exception ex)
			{
				CreateProfilingEntry(traceEventType: TraceEventType.Error)
					.SetMessage("Не удалось получить контекст узла дерева задач.")
					.AddMonitoringItem("TreeNode", treeNode)
					.AddMonitoringItem("Exception", ex)
					.Write();
			}

			context = null;
			return false;
		}

		#endregion

		/// <summary>
		/// Обработка горячих клавиш для дерева задач
		/// </summary>
		/// <param name="sender">Дерево задач</param>
		/// <param name="e">Параметры события нажатия клавиши</param>
		internal void ProcessHotKey(UltraTree sender, KeyEventArgs e)
		{
			// Every command acts on the current selection; most use only its first node.
			var nodes = sender.SelectedNodes;

			try
			{
				// Arms the prefix mode and returns; the finally leaves the flag set for the arming
				// key, so it is read on the next key event.
				if (e.KeyCode == Keys.L && e.Alt)
				{
					waitHotKeyMode = true;
					return;
				}

				// Outside prefix mode, Enter toggles expansion for a branch and launches a leaf.
				if (!waitHotKeyMode && e.KeyCode == Keys.Return)
				{
					if (nodes.Count > 0)
					{
						var node = nodes[0];
						NavigationNodeContext context;
						if (TryGetNodeContext(node, out context))
						{
							if (context.CanExpand)
							{
								// Open/close branch
								node.Expanded = !node.Expanded;
							}
							else
							{
								// Launch the scenario
								TryLaunchScenario(node, context);
							}
						}
					}
				}
				else if (!waitHotKeyMode && e.Control && e.KeyCode == Keys.C)
				{
					if (nodes.Count > 0)
					{
						var node = nodes[0];
						NavigationNodeContext context;
						if (TryGetNodeContext(node, out context))
						{
							CopyPath(context);
						}
					}
				}

				// Prefix commands are read on the key after Alt+L. For example, Alt+L sets the
				// flag and returns, and the finally keeps it. Then J arrives, the Enter and Ctrl+C
				// branches are skipped, the switch handles J, and the finally clears the flag. Any
				// key not listed just ends the mode.
				if (waitHotKeyMode)
				{
					switch (e.KeyCode)
					{
						case Keys.F5:
							// Force refresh
							PlaceRefreshRequest();
							break;
						case Keys.G:
							// Search
							Search();
							break;
						case Keys.J:
							// Unlike Enter, J only expands a branch and never collapses it.
							if (nodes.Count > 0)
							{
								// Launch the scenario
								var node = nodes[0];
								NavigationNodeContext context;
								if (TryGetNodeContext(node, out context))
								{
									if (context.CanExpand)
									{
										node.Expanded = true;
									}
									else
									{
										TryLaunchScenario(node, context);
									}
								}
							}
							break;
						case Keys.M:
							// Create my tasks record
							if (sender.Name == ScenarioTreeName)
							{
								// Every selected node is added, and each one places a refresh
								// request. The requests coalesce into one cycle because the event
								// just stays set.
								foreach (var node in nodes)
								{
									NavigationNodeContext context;
									if (TryGetNodeContext(node, out context))
										TryAddFavorite(context);
								}
							}
							break;
						case Keys.E:
							// Delete my tasks record 

							if (sender.Name == FavoriteTreeName)
							{
							}
							break;
						case Keys.Y:
							// Search in tasks
							if (sender.Name == FavoriteTreeName)
							{
								// Allowed only from the favorites tree, and uses its first
								// selected node.
								if (nodes.Count > 0)
								{
									var node = nodes[0];
									NavigationNodeContext context;
									if (TryGetNodeContext(node, out context))
										SearchInTasks(context);
								}
							}
							break;
						case Keys.H:
							// Add a comment
							if (nodes.Count > 0)
							{
								// Opens the note panel in the favorites view whichever tree
								// received the key.
								FavoriteView.ShowNotePanelPopup();
							}
							break;
						case Keys.V:
							// Delete a comment
							if (nodes.Count > 0)
							{
							}
							break;
					}
				}
			}
			catch (Exception ex)
			{
				// Logs the key and the exception without rethrowing, so errors rethrown by
				// TryLaunchScenario stop here.
				CreateProfilingEntry(traceEventType: TraceEventType.Error)
					.SetMessage("Не удалось обработать команду дерева задач.")
					.AddMonitoringItem("KeyCode", e.KeyCode.ToString())
					.AddMonitoringItem("Exception", ex)
					.Write();
			}
			finally
			{
				// Clears the mode after every key except Alt+L itself, so pressing Alt+L twice
				// keeps the mode armed.
				if (!(e.KeyCode == Keys.L && e.Alt))
					waitHotKeyMode = false;
			}
		}

		/// <summary>
		/// Изменение размера шрифта панели дерева задач
		/// </summary>
		/// <param name="fontSize"></param>
		internal void SetPanelTreeFontSize(float fontSize)
		{
			// Applies one size to all three trees, so every view must already be assigned.
			ScenarioView.scenarioTree.Override.NodeAppearance.FontData.SizeInPoints = fontSize;
			FavoriteView.favoriteTree.Override.NodeAppearance.FontData.SizeInPoints = fontSize;
			HelpView.scenarioTree.Override.NodeAppearance.FontData.SizeInPoints = fontSize;
		}

		/// <summary>
		/// Values equal the Keys codes used in ProcessHotKey. Modifier keys are not part of the
		/// values, which is why Alt and Ctrl appear only in comments.
		/// </summary>
		internal enum HotKeys
		{
			WaitHotKeyModeKey = (int)Keys.L, // + Alt
			SearchKey = (int)Keys.G,
			RefreshKey = (int)Keys.F5,
			OpenKey = (int)Keys.J,
			AddToFavoriteKey = (int)Keys.M,
			RemoveFromFavorite = (int)Keys.E,
			AddNoteKey = (int)Keys.H,
			RemoveNoteKey = (int)Keys.V,
			FindInTasksKey = (int)Keys.Y,
			CopyPathKey = (int)Keys.C , // + Ctrl
		}
	}
}
