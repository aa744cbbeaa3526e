/*
 * Finds other subsystems and their published navigation nodes on behalf of a calling subsystem,
 * and runs such nodes. The caller's integration name is first mapped through the caller's
 * `SubsystemIntegration` references to a real subsystem name. The node name is then mapped through
 * the matching reference's node map. The node is found among the target's `PublishedNodes` by
 * public name, ignoring case. Running a node copies the declared input parameters into a fresh
 * context through a binary serialization round trip, calls the target's `NavigateEventHandler`,
 * and copies the declared outputs back. The outcome goes into the execution pack, and failures are
 * written to the event log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
	internal class UcSubsystemIntegrationInternalService : IUcSubsystemIntegrationInternalService
	{
		/// <summary>
		/// Carries results between the lookup steps: `SubsystemReference` stays null when no
		/// mapping matched, and `NavigationNode` is set only by `TryGetNavigationNode`.
		/// </summary>
		private class IntegrationInfo
		{
			public PrivateSubsystemInstanceInfoView SubsystemInfo { get; set; }
			public SubsystemReference SubsystemReference { get; set; }
			public NavigationNodeContext NavigationNode { get; set; }
		}

		private readonly ISubsystemManagerService subsystemManagerService;
		private readonly IWindowsTreeService windowsTreeService;
		private readonly IUcEventLogInternalService ucEventLogInternalService;

		public UcSubsystemIntegrationInternalService(ISubsystemManagerService subsystemManagerService, IWindowsTreeService windowsTreeService, IUcEventLogInternalService ucEventLogInternalService)
		{
			this.subsystemManagerService = subsystemManagerService;
			this.windowsTreeService = windowsTreeService;
			this.ucEventLogInternalService = ucEventLogInternalService;
		}

		private bool TryGetIntegrationSubsystem(Guid privateSubsystemId,
			string subsystemIntegrationName, out IntegrationInfo integrationInfo)
		{
			integrationInfo = new IntegrationInfo();
			// Without a matching reference the integration name is used as the real subsystem
			// name. Example: a reference with `Name` "Billing" and `Reference` "Acc2" makes the
			// lookup use "Acc2"; with no such reference, "Billing" itself is used.
			string currentSubsystemReferenceName = subsystemIntegrationName;
			// Information about the calling subsystem, whose integration settings may be absent.
			PrivateSubsystemInstanceInfo currentPrivateSubsystemInstanceInfo = subsystemManagerService.GetInfo(privateSubsystemId);
			//ищем интегрируемую подсистему
			SubsystemIntegration currentSubsystemIntegration = currentPrivateSubsystemInstanceInfo.Info.SubsystemIntegration;
			if (currentSubsystemIntegration != null)
				foreach (SubsystemReference subsystemReference in currentSubsystemIntegration.SubsystemReferenceCollection)
				{
					if (subsystemReference.Name != subsystemIntegrationName) continue;
					currentSubsystemReferenceName = subsystemReference.Reference;
					integrationInfo.SubsystemReference = subsystemReference;
					// The first reference with the requested `Name` wins.
					break;
				}
			PrivateSubsystemInstanceInfoView subsystemInfo;
			bool successed = subsystemManagerService.TryGetInfo(privateSubsystemId, currentSubsystemReferenceName, out subsystemInfo);
			// `SubsystemInfo` is stored even when `TryGetInfo` fails; callers go on only when it
			// returns true.
			integrationInfo.SubsystemInfo = subsystemInfo;
			return successed;
		}

		private bool TryGetNavigationNode(Guid privateSubsystemId, string subsystemIntegrationName, string nodePublicName,
			out IntegrationInfo integrationInfo)
		{
			// Steps after this rely on `SubsystemInfo` having been found.
			if (!TryGetIntegrationSubsystem(privateSubsystemId, subsystemIntegrationName, out integrationInfo))
				return false;
			//если нашли возможную интеграционную ссылку на опубликованный узел - преобразовываем имя опубликованного узла 
			if (integrationInfo.SubsystemReference != null)
				foreach (NavigationNodeReference nodeRef in integrationInfo.SubsystemReference.NavigationNodeReferenceCollection)
				{
					// Example: a node reference with `Node` "Open" and `PublicName` "OpenInvoice"
					// turns a request for "Open" into "OpenInvoice"; unmapped names pass through
					// unchanged.
					if (nodeRef.Node != nodePublicName) continue;
					nodePublicName = nodeRef.PublicName;
					break;
				}
			var publishedNodes = integrationInfo.SubsystemInfo.PublishedNodes;
			// A subsystem with no published nodes cannot satisfy any request.
			if (publishedNodes == null || publishedNodes.Count == 0)
				return false;
			// The first node whose public name matches, ignoring case, is returned; "openinvoice"
			// matches "OpenInvoice".
			foreach (var navigationNode in
				publishedNodes.Where(
					navigationNode => String.Equals(navigationNode.PublishInfo.PublicName, nodePublicName, StringComparison.OrdinalIgnoreCase)))
			{
				integrationInfo.NavigationNode = navigationNode;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Deep-copies a value by serializing and deserializing it, so the target context receives
		/// its own instance; the value must be serializable or a `SerializationException` is
		/// thrown.
		/// </summary>
		private static object CopyData(object data)
		{
			if (data == null)
				return null;
			// 3 KB is only the starting capacity; the stream grows for larger data.
			using (MemoryStream buffer = new MemoryStream(3 * 1024))
			{
				//копируем данные так как это будут крос-доменные контексты и выполнится ассоциирование.
				var bf = new BinaryFormatter();
				//При сериализации убивается контекст у интерфейсов.
				bf.Serialize(buffer, data);
				// Rewinding is needed because after `Serialize` the position sits at the end of
				// the written data.
				buffer.Position = 0;
				return bf.Deserialize(buffer);
			}
		}

		/// <summary>
		/// True when the referenced subsystem is found; its nodes are not checked.
		/// </summary>
		public bool HasSubsystem(Guid privateSubsystemId, string subsystemIntegrationName)
		{
			if (string.IsNullOrEmpty(subsystemIntegrationName))
				throw new ArgumentNullException("subsystemIntegrationName");
			IntegrationInfo integrationInfo;
			return TryGetIntegrationSubsystem(privateSubsystemId, subsystemIntegrationName, out integrationInfo);
		}

		public bool HasPublishedNavigationNode(Guid privateSubsystemId, string subsystemIntegrationName, string nodePublicName)
		{
			if (string.IsNullOrEmpty(subsystemIntegrationName))
				throw new ArgumentNullException("subsystemIntegrationName");
			if (string.IsNullOrEmpty(nodePublicName))
				throw new ArgumentNullException("nodePublicName");
			IntegrationInfo integrationInfo;
			return TryGetNavigationNode(privateSubsystemId, subsystemIntegrationName, nodePublicName, out integrationInfo);
		}

		public bool TryGetPublishedNavigationNode(Guid privateSubsystemId, string subsystemIntegrationName, string nodePublicName,
			out NavigationNodePublishInfo node)
		{
			if (string.IsNullOrEmpty(subsystemIntegrationName))
				throw new ArgumentNullException("subsystemIntegrationName");
			if (string.IsNullOrEmpty(nodePublicName))
				throw new ArgumentNullException("nodePublicName");
			node = null;
			IntegrationInfo integrationInfo;
			if (!TryGetNavigationNode(privateSubsystemId, subsystemIntegrationName, nodePublicName, out integrationInfo)) return false;
			// Safe to dereference because a true result from `TryGetNavigationNode` always sets
			// `NavigationNode`.
			node = integrationInfo.NavigationNode.PublishInfo;
			return true;
		}

		/// <summary>
		/// Copies only the parameters listed in `parameterInfos`. A missing optional parameter is
		/// skipped, and a missing required one throws `KeyNotFoundException`. Each value is
		/// deep-copied and keeps its item type. If an exception occurs, parameters copied before it
		/// remain in `target`.
		/// </summary>
		public void CopyContext(PublicNodeParameterInfoCollection parameterInfos, IDataContext source, IDataContext target)
		{
			if (parameterInfos == null) throw new ArgumentNullException("parameterInfos");
			if (source == null) throw new ArgumentNullException("source");
			if (target == null) throw new ArgumentNullException("target");
			DataContextHelper targetHelper = new DataContextHelper(target);
			foreach (PublicNodeParameterInfo parameterInfo in parameterInfos)
			{
				IDataContextItem contextItem;
				if (!source.TryGetItem(parameterInfo.Name, out contextItem))
				{
					if (parameterInfo.Required)
						throw new KeyNotFoundException(string.Format("The required parameter with name [{0}] not found in The Data Context [{1}].",
							parameterInfo.Name, source.Name));
					continue;
				}
				try
				{
					object copyObject = CopyData(contextItem.ItemValue);
					targetHelper.Add(parameterInfo.Name, contextItem.ItemType, copyObject);
				}
				catch (System.Runtime.Serialization.SerializationException ex)
				{
					// Rethrows with the parameter name, type and source context name, keeping the
					// original as inner exception.
					throw new System.Runtime.Serialization.SerializationException(
						string.Format("Serialization exception when copy parameter with name [{0}] and type [{1}] from Data Context [{2}].",
							parameterInfo.Name, contextItem.ItemType, source.Name), ex);
				}
			}
		}

		public bool TryExecuteNavigationNode(Guid privateSubsystemId, NavigationNodeExecutingPack executionPack)
		{
			if (executionPack == null) throw new ArgumentNullException("executionPack");
			if (string.IsNullOrEmpty(executionPack.NodePublicName)) throw new ArgumentException("executionPack.NodePublicName");
			if (string.IsNullOrEmpty(executionPack.SubsystemIntegrationName)) throw new ArgumentException("executionPack.SubsystemIntegrationName");
			if (executionPack.ExecutionContext == null) throw new ArgumentException("executionPack.ExecutionContext");
			if (executionPack.ResultContext == null) throw new ArgumentException("executionPack.ResultContext");
			// Marks the pack as failed before any work, so returning early when the node is not
			// found reports false.
			executionPack.UpdateResult(null, false);
			IntegrationInfo integrationInfo;
			if (TryGetNavigationNode(privateSubsystemId, executionPack.SubsystemIntegrationName, executionPack.NodePublicName, out integrationInfo))
			{
				string parentWindowName = null;
				// Запуск приложения в другой подсистеме
				try
				{
					// A fresh context ensures only the declared input parameters reach the target
					// subsystem.
					IDataContext executionContext = new DataContext();
					IDataContext prerocessExecutionContext = executionPack.ExecutionContext;
					IDataContext resultContext = executionPack.ResultContext;
					CopyContext(integrationInfo.NavigationNode.PublishInfo.InParameterInfos, prerocessExecutionContext,
						executionContext);
					// A parent window ticket is created only when the caller names a parent
					// window; the target receives it under the key
					// "IntersystemParentWindowTicketId".
					if (executionPack.ParentSmartPartId != Guid.Empty)
					{
						var parentWindowsTreeItem = windowsTreeService.GetWindow(executionPack.ParentSmartPartId);
						// Captured so that the log entry written on failure can name the caller's
						// window.
						parentWindowName = parentWindowsTreeItem.WindowTitle;
						Guid ticketId = windowsTreeService.CreateIntersystemParentWindowTicketId(executionPack.ParentSmartPartId, integrationInfo.NavigationNode.PublishInfo);
						executionContext.Add(new TypedDataContextItem<Guid>("IntersystemParentWindowTicketId", ticketId));
					}
					// Runs the node in the target subsystem; the context it returns is the source
					// for the output parameters.
					IDataContext postprocessResultContext = integrationInfo.SubsystemInfo.Provider.TaskTreeProvider.NavigateEventHandler(
						integrationInfo.NavigationNode, executionContext);
					// Outputs go into the caller's `ResultContext` only after navigation returned
					// without an exception.
					CopyContext(integrationInfo.NavigationNode.PublishInfo.OutParameterInfos, postprocessResultContext, resultContext);
					executionPack.UpdateResult(null, true);
					return true;
				}
				catch (Exception ex)
				{
					// Any exception, including a missing required parameter or a serialization
					// error, is logged with a message to the user, and not rethrown.
					ucEventLogInternalService.RegisterEntry(privateSubsystemId, new UcEventLogEntry
						{
							ShowMessage = true,
							WindowName = parentWindowName,
							ApplicationFunction = "Запуск интеграционного узла.",
							Category = "System",
							EntryLevel = EventLogEntryLevel.Administrator,
							EntryType = System.Diagnostics.EventLogEntryType.Error,
							Description = string.Format("Ошибка запуска интеграционного узла.{0} Имя интегрируемой подсистемы [{1}] имя узла [{2}].",
										  Environment.NewLine, executionPack.SubsystemIntegrationName, executionPack.NodePublicName)
						});
					// The exception is kept in the pack for the caller to inspect.
					executionPack.UpdateResult(ex, false);
				}
			}
			// False when the node was not found or the run failed; true only after the success
			// update.
			return executionPack.Successed;
		}
	}
}
