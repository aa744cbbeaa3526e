/*
 * Builds the generic subsystem's task tree and runs its tasks. Initialize, when given an
 * environment, searches that environment's catalog for task controller factories and creates each
 * controller. Each controller registers its folders and tasks, and its lifetime context is kept.
 * The shell then asks for root navigation nodes of the task source. The tree is built from the
 * published root folder, hiding invisible tasks and folders left without content. Selecting a task
 * node calls NavigateEventHandler, which runs the task with the environment's services. Connection
 * is only a flag, and TryConnect always succeeds with a new empty data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Catalog;
using LorreNor.CorLib.Uc.Infrastructure.Interface.Services;
using LorreNor.GenericHost;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Constants;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Library.Providers
{
	/// <summary>
	/// Поставщик общей подсистемы: в окружении подсистемы находит в каталоге контроллеры пользовательских задач
	/// (юниты <see cref="GenericUserTaskControllerAttribute"/>), дает им зарегистрировать папки и задачи и отдает
	/// оболочке дерево задач (источник <see cref="NavigationNodeSourceNames.TaskSource"/>); выбор задачи запускает ее обработчик.
	/// </summary>
	internal sealed class GenericSubsystemInstanceProvider : IGenericSubsystemInstanceProvider, ISubsystemNavigationNodesProvider
	{
		/// <summary>
		/// The only navigation node source served here; GetRootNavigationNodes throws
		/// NotSupportedException for any other source name.
		/// </summary>
		private static readonly string[] SupportedNavigationNodeSources = { NavigationNodeSourceNames.TaskSource };

		private readonly SubsystemInstanceInfoContext instanceInfo;
		/// <summary>
		/// One lifetime context per controller that registered its nodes, appended by the
		/// environment overload of Initialize in catalog search order.
		/// </summary>
		private readonly List<GenericUserTaskNodesLifetimeContext> controllers = new List<GenericUserTaskNodesLifetimeContext>();
		/// <summary>
		/// Stays null until Initialize receives an environment; until then NavigateEventHandler
		/// runs tasks with the empty read-only service collection.
		/// </summary>
		private EnvironmentShell environment;
		private bool isConnected;

		public GenericSubsystemInstanceProvider(SubsystemInstanceInfoContext instanceInfo)
		{
			this.instanceInfo = instanceInfo ?? throw new ArgumentNullException(nameof(instanceInfo));
		}

		public SubsystemInstanceInfoContext InstanceInfo => this.instanceInfo;

		public Type RootWorkItemType => typeof(SubsystemWorkItem);

		public SubsystemWorkItem CreateRootWorkItem() => new SubsystemWorkItem();

		public void Initialize(WorkItem pSubsystemWorkItem)
		{
		}

		/// <summary>
		/// Регистрирует задачи контроллеров, найденных в каталоге окружения подсистемы.
		/// </summary>
		public void Initialize(SubsystemWorkItem subsystemWorkItem, EnvironmentShell environment)
		{
			// Stored before the catalog lookup, so tasks get the environment's services even when
			// the environment has no catalog service and no controllers were registered.
			this.environment = environment ?? throw new ArgumentNullException(nameof(environment));
			var catalogService = (ICatalogService)environment.ServiceCollection.GetService(typeof(ICatalogService));
			if (catalogService == null)
				return;

			// A logical catalog address holding only the task controller type name, so the search
			// returns the factory of every unit published under that type.
			var address = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog, null, null, GenericUserTaskControllerAttribute.TypeName, null);
			foreach (var factory in catalogService.SearchFactories(address))
			{
				// A factory whose product is not a GenericUserTaskNodesController is skipped, and
				// nothing is registered for it.
				var controller = factory.Create<GenericUserTaskController>((IServiceProvider)environment.ServiceCollection) as GenericUserTaskNodesController;
				if (controller == null)
					continue;
				controller.Address = factory.GetAddress();
				var lifetime = new GenericUserTaskNodesLifetimeContext(controller.Address, controller, new GenericFactoryParameters());
				// The registration environment is disposed as soon as this controller has
				// registered its nodes, before the next factory is handled.
				using (var registration = new GenericUserTaskRegisterEnvironment(lifetime))
					controller.RegisterNodesInternal(registration);
				this.controllers.Add(lifetime);
			}
		}

		public bool TryConnect(IDataContext loginContext, out IDataContext connectionContext)
		{
			// No login data is needed: a fresh empty context is returned and the provider counts
			// as connected until Disconnect clears the flag.
			connectionContext = new DataContext();
			this.isConnected = true;
			return true;
		}

		public void Disconnect(IDataContext connectionContext)
		{
			this.isConnected = false;
		}

		public bool IsConnected => this.isConnected;

		public SubsystemUserInfoContext GetUserInfo(IDataContext connectionContext) => new SubsystemUserInfoContext();

		public ISubsystemNavigationNodesProvider TaskTreeProvider => this;

		/// <summary>
		/// Succeeds only for types this class itself implements, such as
		/// ISubsystemNavigationNodesProvider; for any other type provider is null and the result is
		/// false.
		/// </summary>
		public bool TryGetSubsystemProvider<TProvider>(out TProvider provider) where TProvider : class
		{
			provider = this as TProvider;
			return provider != null;
		}

		#region ISubsystemNavigationNodesProvider

		public string[] GetSupportedNavigationNodeSources() => SupportedNavigationNodeSources;

		/// <summary>
		/// Дерево опубликованных папок и видимых задач; возвращает, есть ли в нем хоть одна задача.
		/// </summary>
		public bool GetRootNavigationNodes(string source, List<NavigationNodeContext> treeNodes, List<TreeNodeDescType> glossaryNodes)
		{
			if (source != NavigationNodeSourceNames.TaskSource)
				throw new NotSupportedException("Источник узлов навигации [" + source + "] не поддерживается общей подсистемой.");

			// The tree comes from the published folders, not from the controllers list. Root
			// folders come first, then the visible tasks placed directly in the root.
			var root = (GenericUserTaskFolderInternal)PublishedTaskFolders.Root;
			var hasTasks = false;
			foreach (var folder in root.GetChildFolders())
			{
				// hasTasks is passed by ref, so a visible task at any depth marks the whole tree
				// as non-empty.
				var node = this.CreateFolderNode(folder, null, glossaryNodes, ref hasTasks);
				if (node != null)
					treeNodes.Add(node);
			}

			// Only Invisible tasks are hidden. Visible but unavailable tasks are shown, and
			// NavigateEventHandler refuses to run them.
			foreach (var task in root.GetChildTasks().Where(t => t.AvailabilityStatus != GenericUserTaskAvailabilityStatus.Invisible))
			{
				treeNodes.Add(this.CreateTaskNode(task, null, glossaryNodes));
				hasTasks = true;
			}

			return hasTasks;
		}

		/// <summary>
		/// Builds a folder node depth-first. It returns null when no subfolder or visible task
		/// yields a child, so an empty branch vanishes up the chain. Example: if folder A holds
		/// only an empty folder B, B gives null, A then has no nodes and is null too.
		/// </summary>
		private NavigationNodeContext CreateFolderNode(GenericUserTaskFolderInternal folder, NavigationNodeContext parent, List<TreeNodeDescType> glossaryNodes, ref bool hasTasks)
		{
			var node = new NavigationNodeContext(folder.DisplayName, folder, parent, this);
			foreach (var child in folder.GetChildFolders())
			{
				var childNode = this.CreateFolderNode(child, node, glossaryNodes, ref hasTasks);
				if (childNode != null)
					node.Nodes.Add(childNode);
			}

			foreach (var task in folder.GetChildTasks().Where(t => t.AvailabilityStatus != GenericUserTaskAvailabilityStatus.Invisible))
			{
				node.Nodes.Add(this.CreateTaskNode(task, node, glossaryNodes));
				hasTasks = true;
			}

			// Папки без задач не показываются.
			return node.Nodes.Count == 0 ? null : node;
		}

		private NavigationNodeContext CreateTaskNode(GenericUserTaskNodeInternal task, NavigationNodeContext parent, List<TreeNodeDescType> glossaryNodes)
		{
			var node = new NavigationNodeContext(task.DisplayName, task, parent, this);
			// Each task also gets a glossary entry with its backslash-separated path through its
			// parent nodes. When glossaryNodes is null, no entries are collected.
			glossaryNodes?.Add(new TreeNodeDescType(task.DisplayName, node.GetPath("\\"), task.DomainName));
			return node;
		}

		/// <summary>
		/// Запускает задачу узла в окружении подсистемы.
		/// </summary>
		public IDataContext NavigateEventHandler(NavigationNodeContext context, IDataContext callContext)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));
			var task = context.Unit as GenericUserTaskNodeInternal;
			if (task == null)
				throw new NotSupportedException("Узел [" + context.UfName + "] не является задачей.");
			if (task.AvailabilityStatus != GenericUserTaskAvailabilityStatus.Available)
				throw new InvalidOperationException("Задача [" + context.UfName + "] недоступна.");

			// Before the environment is set, the task runs with the empty read-only service
			// collection.
			var services = this.environment != null ? (IReadOnlyServiceCollection)this.environment.ServiceCollection : NullReadOnlyServiceCollection.ServiceCollection;
			// A failed run throws the exception the task reported, or a generic one if it reported
			// none. On success the caller's own context object is returned.
			if (!task.TryExecute(NullProfilingEntry.NullEntry, services, null, callContext, new GenericFactoryParameters(), out var exception))
				throw exception ?? new InvalidOperationException("Задача [" + context.UfName + "] не выполнена.");
			return callContext;
		}

		#endregion
	}
}
