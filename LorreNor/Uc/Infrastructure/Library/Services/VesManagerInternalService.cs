/*
 * Keeps groups of visualization controllers, each stored under a key built from a subsystem Guid
 * and a set name, and reacts to visual-state refresh requests as an IUcVisualStateUpdateProvider
 * that registers itself when constructed. Refresh runs up to three blocks in order: unified client
 * context, active subsystem context and active window. Each block finds or creates its controller
 * group, rebuilds the controllers from the context's visualization elements, then hides or shows
 * the group. A change-specific reason returns after its own block, while ManualRefresh and
 * AutoRefresh move through all three unless a block returns early.
 */
namespace LorreNor.Uc.Infrastructure.Library.Services {
    using System;
    using System.Collections.Generic;
    using LorreNor.Uc.Cab.Extension;
    using LorreNor.Uc.Infrastructure.Interface.Commands;
    using LorreNor.Uc.Infrastructure.Interface.Contexts;
    using LorreNor.Uc.Infrastructure.Interface.Providers;
    using LorreNor.Uc.Infrastructure.Interface.Services;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.ObjectBuilder;

    /// <summary>
    /// The class serves both as the internal manager of controller groups and as the update
    /// provider that drives them from Refresh.
    /// </summary>
    internal class VesManagerInternalService : IVesManagerInternalService, IUcVisualStateUpdateProvider {
        private readonly Dictionary<NodeLocatorKey, VisualizationControllerCollection> nodesDictionary;
        private readonly ISubsystemManagerService subsystemManagerService;
        private readonly IUcVisualStateInternalService visualStateInternalService;
        private readonly WorkItem workItem;
        /// <summary>
        /// Not set by the constructor; it is fetched the first time the window block of Refresh
        /// needs it and kept after that.
        /// </summary>
        private IWindowsTreeService windowTreeService;

        /// <summary>
        /// Создает новый экземпляр <see cref="VesManagerInternalService"/>.
        /// </summary>
        [InjectionConstructor]
        public VesManagerInternalService(
            WorkItem workItem,
            IUcVisualStateInternalService usVsiService,
            ISubsystemManagerService subsystemManagerService)
        {
            this.workItem = workItem;
            this.visualStateInternalService = usVsiService;
            this.subsystemManagerService = subsystemManagerService;
            // All fields are assigned before the instance hands itself to the root work item's
            // providers, so it is fully built when it becomes reachable there.
            nodesDictionary = new Dictionary<NodeLocatorKey, VisualizationControllerCollection>();
            // Add a provider that retrieves the refresh, which handles the state change.
            this.workItem.RootWorkItem.Providers.Add<IUcVisualStateUpdateProvider>(this, GetType().FullName);
        }

        #region Implementation of IUcVisualStateUpdateProvider

        public int Priority {
            //Работы внутренних провайдеров
            get { return 1; }
        }

        /// <summary>
        /// Dispatches on info.Reason and info.Stage; a reason that matches none of the three blocks
        /// leaves everything unchanged.
        /// </summary>
        public void Refresh(UcVisualStateRefreshInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // The first block handles the unified client context; ManualRefresh and AutoRefresh
            // also enter it.
            if (info.Reason == VisualStateUpdateEvent.ManualRefresh ||
                info.Reason == VisualStateUpdateEvent.ChangeUnifiedClientContext ||
                info.Reason == VisualStateUpdateEvent.AutoRefresh)
            {
                // A missing context is tolerated only for a context change, where Refresh just
                // stops; for a manual or automatic refresh it raises ArgumentException.
                if (info.UnifiedClientContext == null
                    && info.Reason == VisualStateUpdateEvent.ChangeUnifiedClientContext)
                    return;
                if (info.UnifiedClientContext == null)
                    throw new ArgumentException("info");

                var clientInfo = subsystemManagerService.UnifiedClientInfo;

                VisualizationControllerCollection set;
                // On the first refresh for this client a group is created and registered through
                // AddSet, so later refreshes find and reuse it.
                if (!nodesDictionary.TryGetValue(new NodeLocatorKey(clientInfo.PublicId, clientInfo.Name),
                                                 out set))
                {
                    set = new VisualizationControllerCollection(clientInfo.Name);
                    AddSet(clientInfo.PublicId, set);
                }

                // The controllers are rebuilt on every pass, including the BeforeChange pass that
                // only hides the group.
                UpdateControllerCollection(info.UnifiedClientContext.UiVisualizationCollection,
                                           clientInfo.CommandCallerConstructor, set);

                // For a change, BeforeChange hides and AfterChange shows, any other stage does
                // neither, and Refresh ends; a manual or automatic refresh shows the group and
                // breaks out to the subsystem block.
                switch (info.Reason)
                {
                    case VisualStateUpdateEvent.ChangeUnifiedClientContext:
                        if (info.Stage == VisualStateUpdateStageEvent.BeforeChange)
                            HideSet(clientInfo.PublicId, clientInfo.Name);
                        if (info.Stage == VisualStateUpdateStageEvent.AfterChange)
                            ShowSet(clientInfo.PublicId, clientInfo.Name);
                        return;
                    case VisualStateUpdateEvent.ManualRefresh:
                    case VisualStateUpdateEvent.AutoRefresh:
                        ShowSet(clientInfo.PublicId, clientInfo.Name);
                        break;
                }
            }
            if (info.Reason == VisualStateUpdateEvent.ChageActiveSubsytem ||
                info.Reason == VisualStateUpdateEvent.ManualRefresh ||
                info.Reason == VisualStateUpdateEvent.AutoRefresh)
            {
                // Same null rule as the client block: silent return for a subsystem change,
                // ArgumentException for a manual or automatic refresh.
                if (info.SubsystemContext == null
                    && info.Reason == VisualStateUpdateEvent.ChageActiveSubsytem)
                    return;
                if (info.SubsystemContext == null)
                    throw new ArgumentException("info");
                PrivateSubsystemInstanceInfoView view;
                // If no view is found, Refresh ends here, so on a manual or automatic refresh the
                // window block is skipped as well.
                if (!subsystemManagerService.GetInfoViewByContextId(Guid.Empty,
                                                                    info.SubsystemContext.Id, out view))
                    return;

                VisualizationControllerCollection set;
                // The subsystem group is keyed by the view's PublicId and its Info.Name.
                if (!nodesDictionary.TryGetValue(new NodeLocatorKey(view.PublicId, view.Info.Name),
                                                 out set))
                {
                    set = new VisualizationControllerCollection(view.Info.Name);
                    AddSet(view.PublicId, set);
                }

                UpdateControllerCollection(info.SubsystemContext.UiVisualizationCollection,
                                           view.CommandCallerConstructor, set);

                switch (info.Reason)
                {
                    case VisualStateUpdateEvent.ChageActiveSubsytem:
                        if (info.Stage == VisualStateUpdateStageEvent.BeforeChange)
                            HideSet(view.PublicId, view.Info.Name);
                        if (info.Stage == VisualStateUpdateStageEvent.AfterChange)
                            ShowSet(view.PublicId, view.Info.Name);
                        return;
                    case VisualStateUpdateEvent.ManualRefresh:
                    case VisualStateUpdateEvent.AutoRefresh:
                        ShowSet(view.PublicId, view.Info.Name);
                        break;
                }
            }
            if (info.Reason == VisualStateUpdateEvent.ChageActiveWindow ||
                info.Reason == VisualStateUpdateEvent.ManualRefresh ||
                info.Reason == VisualStateUpdateEvent.AutoRefresh)
            {
                // With no active window there is nothing to update, and Refresh ends.
                PresentationContext window = visualStateInternalService.ActiveWindowPresentationContext;
                if (window == null)
                    return;
                if (windowTreeService == null)
                    windowTreeService = workItem.Services.Get<IWindowsTreeService>(true);
                IWindowInfo view;
                if (!windowTreeService.TryGetWindow(window.Id, out view))
                    return;

                // The cast throws InvalidCastException if the tree service returns another
                // IWindowInfo implementation.
                var winInfo = (WindowInfo) view;
                // The window's group comes from the WindowInfo, not from the dictionary, and is
                // never added here; the HideSet and ShowSet calls below find nothing, and do
                // nothing, unless a group was registered under winInfo.SubsystemId and set.Name.
                VisualizationControllerCollection set = winInfo.UiVisualization;

                UpdateControllerCollection(window.UiVisualizationCollection, winInfo.CommandCallerConstructor, set);

                switch (info.Reason)
                {
                    case VisualStateUpdateEvent.ChageActiveWindow:
                        if (info.Stage == VisualStateUpdateStageEvent.BeforeChange)
                            HideSet(winInfo.SubsystemId, set.Name);
                        if (info.Stage == VisualStateUpdateStageEvent.AfterChange)
                            ShowSet(winInfo.SubsystemId, set.Name);
                        return;
                    case VisualStateUpdateEvent.ManualRefresh:
                    case VisualStateUpdateEvent.AutoRefresh:
                        ShowSet(winInfo.SubsystemId, set.Name);
                        break;
                }
                return;
            }

        }

        #endregion

        /// <summary>
        /// Регистрация требуемой группы контроллеров.
        /// </summary>
        public void AddSet(Guid privateSubsystemId, VisualizationControllerCollection commandsSet)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so a group can be
            // registered under a given id and name only once.
            nodesDictionary.Add(new NodeLocatorKey(privateSubsystemId, commandsSet.Name), commandsSet);
        }

    /// <summary>
    /// Удаление группы контроллеров.
    /// </summary>
        public void RemoveSet(Guid privateSubsystemId, String setName)
        {
            var key = new NodeLocatorKey(privateSubsystemId, setName);

            // Removing a key that is not present changes nothing.
            nodesDictionary.Remove(key);
        }
    /// <summary>
    /// Удаление группы контроллеров.
    /// </summary>
        public void RemoveSet(Guid privateSubsystemId, VisualizationControllerCollection commandsSet) {
            nodesDictionary.Remove(new NodeLocatorKey(privateSubsystemId, commandsSet.Name));
        }
    /// <summary>
    /// Проверка, существует ли группа контроллеров.
    /// </summary>
        public bool ContainsSet(Guid privateSubsystemId, VisualizationControllerCollection commandsSet) {
            // Presence is tested through the key made from the group's name, not through the
            // instance passed in.
            return nodesDictionary.ContainsKey(new NodeLocatorKey(privateSubsystemId, commandsSet.Name));
        }
    /// <summary>
    /// Перевод группы контроллеров в доступный/включенный состояние. Доступное состояние - это
    /// состояние, когда любой контроллер может быть перевден в доступное состояние.
    /// </summary>
        public void EnableSet(Guid privateSubsystemId, String setName)
        {
            VisualizationControllerCollection set;
            // An unknown id and name pair is ignored without error; the same holds for DisableSet,
            // ShowSet, HideSet and RefreshSet.
            if (!nodesDictionary.TryGetValue(new NodeLocatorKey(privateSubsystemId, setName), out set)) 
                return;
            // Every controller gets the new flag before any of them refreshes, so no Refresh runs
            // while other controllers in the group still hold the old flag.
            foreach (var ctrl in set.GetAllControllers()) ctrl.OnChangeCommandSetEnabled(true);
            foreach (var ctrl in set.GetAllControllers()) ctrl.Refresh();
        }
    /// <summary>
    /// Перевод группы контроллеров в недоступное/выключенное состояние.
    /// </summary>
        public void DisableSet(Guid privateSubsystemId, String setName)
        {
            VisualizationControllerCollection set;
            if (!nodesDictionary.TryGetValue(new NodeLocatorKey(privateSubsystemId, setName), out set))
                return;
            foreach (var ctrl in set.GetAllControllers()) ctrl.OnChangeCommandSetEnabled(false);
            foreach (var ctrl in set.GetAllControllers()) ctrl.Refresh();
        }
    /// <summary>
    /// Перевод группы контроллеров в видимое состояние.
    /// </summary>
        public void ShowSet(Guid privateSubsystemId, String setName)
        {
            VisualizationControllerCollection set;
            if (!nodesDictionary.TryGetValue(new NodeLocatorKey(privateSubsystemId, setName), out set))
                return;
            // Same two passes as EnableSet, but they change visibility instead of availability.
            foreach (var ctrl in set.GetAllControllers()) ctrl.OnChangeCommandSetVisible(true);
            foreach (var ctrl in set.GetAllControllers()) ctrl.Refresh();
        }
    /// <summary>
    /// Перевод группы контроллеров в невидимое состояние.
    /// </summary>
        public void HideSet(Guid privateSubsystemId, String setName)
        {
            VisualizationControllerCollection set;
            if (!nodesDictionary.TryGetValue(new NodeLocatorKey(privateSubsystemId, setName), out set))
                return;
            foreach (var ctrl in set.GetAllControllers()) ctrl.OnChangeCommandSetVisible(false);
            foreach (var ctrl in set.GetAllControllers()) ctrl.Refresh();
        }
        /// <summary>
        /// Only redraws the group's controllers, without changing their availability or visibility
        /// flags.
        /// </summary>
        public void RefreshSet(Guid privateSubsystemId, String setName)
        {
            VisualizationControllerCollection set;
            if (!nodesDictionary.TryGetValue(new NodeLocatorKey(privateSubsystemId, setName), out set))
                return;
            foreach (var ctrl in set.GetAllControllers()) ctrl.Refresh();
        }

    /// <summary>
    /// Обновление коллекции контроллеров.
    /// </summary>
        public void UpdateControllerCollection(
            VisualizationElementCollection elements,
            ICommandCallerConstructor callerConstructor,
            VisualizationControllerCollection controllers) {

            // Providers are looked up with SearchMode.Up and copied into a list once, then reused
            // for every element.
            var providers = new List<IVisualizationElementProvider>(workItem.Providers.GetProviders<IVisualizationElementProvider>(SearchMode.Up));
            // Only the elements returned by UpdateControllersList get new controllers in the loop
            // below.
            var baseElements = controllers.UpdateControllersList(elements);
            foreach (var elem in baseElements) {
                foreach (var provider in providers) {
                    // Each element is offered to every provider; one that does not accept the
                    // element's ProviderName is skipped.
                    if (!provider.CheckSupportProviderName(elem.ProviderName))
                        continue;
                    IVisualizationElementController ctrl = provider.CreateVisualization(callerConstructor, elem);
                    // A provider may return null, and then nothing is added; if several providers
                    // accept the same element, each non-null controller is added.
                    if (ctrl != null) controllers.AddController(elem, ctrl);
                }
            }
        }
    }
}
