/*
 * Opens a published navigation node of a running subsystem at the request of the management layer.
 * The list-based TryExecuteCommand reads the subsystem name and node key from the first two input
 * entries. It finds the subsystem through the runtime info service, gets its provider info from
 * the subsystem manager, and then matches the node by public name. The remaining entries become a
 * data context for the provider's navigation handler, whose results are filtered back into the
 * caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.CompositeUI;
using LorreNor.Shared;
using LorreNor.Management;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    sealed class StartNavigationNodeCommand : IPreparedManagementCommand, IManagementCommand
    {
        readonly ISubsystemsRuntimeInfoService subsystemsRuntimeInfoService;
        readonly IManagementService managementService;
        readonly ISubsystemManagerService subsystemManagerService;
        public StartNavigationNodeCommand(IManagementService managementService,
            WorkItem environment, ISubsystemManagerService subsystemManagerService)
        {
            if (environment == null)
                throw new ArgumentNullException("environment");

            this.managementService = managementService ?? throw new ArgumentNullException("managementService");
            this.subsystemManagerService = subsystemManagerService ??
                                           throw new ArgumentNullException("subsystemManagerService");
            // The environment work item is used only here; passing true asks the service
            // collection to require the service, so a missing service shows up at construction.
            subsystemsRuntimeInfoService = environment.Services.Get<ISubsystemsRuntimeInfoService>(true);
        }

        #region IManagementCommand Members
        /// <summary>
        /// Идентификатор команд управления.
        /// </summary>
        public string CommandName
        {
            get { return "start-ucnavigationnode"; }
        }

        /// <summary>
        /// Выполнение команд управления.
        /// </summary>
        public bool TryExecuteCommand(XElement context, out XElement outContext)
        {
            outContext = new XElement("Context");
            return true;
        }

        public bool TryExecuteCommand(List<KeyValuePair<string, object>> inContext,
            List<KeyValuePair<string, object>> outContext)
        {
            // Parameters are positional: entry 0 must have the key SubsystemName and entry 1 the
            // key SubsystemNodeKey, each with a non-empty string value. Keys are compared exactly,
            // and any other order is rejected.
            if (inContext.Count == 0)
                throw new ArgumentException("Обязательный параметр с именем подсистемы не задан.");
            if (inContext[0].Key != "SubsystemName" ||
                String.IsNullOrEmpty(inContext[0].Value as String))
                throw new ArgumentException("Обязательный параметр с именем подсистемы не задан.");
            string subsystemName = (string)inContext[0].Value;

            if (inContext.Count == 1)
                throw new ArgumentException("Обязательный параметр с именем подсистемы не задан.");
            if (inContext[1].Key != "SubsystemNodeKey" ||
                String.IsNullOrEmpty(inContext[1].Value as String))
                throw new ArgumentException("Обязательный параметр с именем подсистемы не задан.");
            string nodeKey = (string)inContext[1].Value;

            SubsystemRuntimeInfo srinfo;
            // Only subsystems known to the runtime info service can be targeted; their provider
            // then yields the info that is checked for IsRealSubsystem.
            if (!subsystemsRuntimeInfoService.TryGetSubsystem(subsystemName, out srinfo))
                throw new KeyNotFoundException("Вызываемая подсистема '" + subsystemName + "' не найдена");

            var pinfo = subsystemManagerService.GetInfo(srinfo.Provider);
            if (!pinfo.IsRealSubsystem)
                throw new InvalidOperationException("Подсистема '" + subsystemName + "' не является доступной для вызова");

            // Nodes without publish info are skipped and the key is compared ignoring case, so
            // "orders" matches a public name "Orders"; the first match wins.
            var ncontext = pinfo.PublishedNodes.FirstOrDefault(nnc => nnc.PublishInfo != null && String.Equals(nnc.PublishInfo.PublicName, nodeKey, StringComparison.OrdinalIgnoreCase));
            if (ncontext == null || ncontext.PublishInfo == null)
                throw new KeyNotFoundException("Вызываемый узел '" + nodeKey + "' подсистемы '" + subsystemName + "' не найден");
            IDataContext ndata = new DataContext();
            // Entries after the first two are passed on under their own keys, each typed by its
            // value's runtime type, so these values must be non-null.
            foreach (var item in inContext.Skip(2))
            {
                var pitem = ndata.Acquire(item.Key, item.Value.GetType());
                pitem.ItemValue = item.Value;
            }
            IDataContext ncdata = pinfo.Provider.TaskTreeProvider.NavigateEventHandler(ncontext, ndata);
            // Results are appended to the caller's list without clearing it. An item is kept only
            // if its type is among the management service's supported context types and its value
            // is not null.
            outContext.AddRange(ncdata.Where(
                item => managementService.SupportedContextTypes.Contains(item.ItemType) && item.ItemValue != null).
                Select(item => new KeyValuePair<string, object>(item.Name, item.ItemValue)));
            return true;
        }
        #endregion
    }
}
