/*
 * Exposes the window manager for one virtual subsystem by binding a fixed subsystem id to a shared
 * IWindowsManagerInternalService. Every smart part, close, activate and show call is forwarded to
 * the internal manager with that id as its first argument, so each call is made on behalf of that
 * subsystem. InvokeRequired and UiInvoke pass through with no id. The class holds no other state,
 * and its results and out values come straight from the internal manager. Unlike
 * WindowsManagerService, Show and ShowAsync here return as soon as the internal manager does and
 * never wait for the window to close.
 */
namespace LorreNor.Uc.Infrastructure.Library.Services
{
    using System;

    using Microsoft.Practices.CompositeUI;

    using LorreNor.Uc.Infrastructure.Interface.Contexts;
    using LorreNor.Uc.Infrastructure.Interface.Services;

    internal class WindowsManagerPrivateService 
        : IWindowsManagerPrivateService
    {
        private readonly IWindowsManagerInternalService internalManager;
        /// <summary>
        /// Fixed for the life of the instance and passed to every scoped internal call.
        /// </summary>
        private readonly Guid virtualSubsystemId;

        public WindowsManagerPrivateService(Guid virtualSubsystemId, IWindowsManagerInternalService internalManager)
        {
            // Neither argument is checked for null, so a null internalManager shows up as a
            // NullReferenceException on the first forwarded call.
            this.internalManager = internalManager;
            this.virtualSubsystemId = virtualSubsystemId;
        }

        #region IWindowsManagerService Members

        public bool IsInaccessibleState()
        {
            return internalManager.IsInaccessibleState(virtualSubsystemId);
        }

        #endregion

        #region IWindowsManagerThreadingService Members

        /// <summary>
        /// No subsystem id is passed here; this reads the internal manager's own value.
        /// </summary>
        public bool InvokeRequired
        {
            get { return internalManager.InvokeRequired; }
        }

        public void UiInvoke(Action action)
        {
            internalManager.UiInvoke(action);
        }

        #endregion IWindowsManagerThreadingService Members

        #region ISmartPartManager Members

        /// <summary>
        /// parameters is passed on as the same array, so the internal manager receives exactly the
        /// caller's params values.
        /// </summary>
        public object AddNewSmartPart(WorkItem workItem, Type smartPartType, string smartPartId, params object[] parameters)
        {
            return internalManager.AddNewSmartPart(virtualSubsystemId, workItem, smartPartType, smartPartId, parameters);
        }

        public TSmartPart AddNewSmartPart<TSmartPart>(WorkItem workItem, string smartPartId, params object[] parameters)
        {
            return internalManager.AddNewSmartPart<TSmartPart>(virtualSubsystemId, workItem, smartPartId, parameters);
        }

        /// <summary>
        /// The two TryGetActive overloads differ only in the type of the out parameter, so the
        /// declared type of the caller's variable decides whether the id or the smart part object
        /// comes back.
        /// </summary>
        public bool TryGetActive(out Guid smartPartId)
        {
            return internalManager.TryGetActive(virtualSubsystemId, out smartPartId);
        }

        public bool TryGetActive(out Object smartPart)
        {
            return internalManager.TryGetActive(virtualSubsystemId, out smartPart);
        }

        public bool TryGetSmartPartId(object smartPart, out Guid smartPartId)
        {
            return internalManager.TryGetSmartPartId(virtualSubsystemId, smartPart, out smartPartId);
        }

        public bool TryGetSmartPart(Guid smartPartId, out Object smartPart)
        {
            return internalManager.TryGetSmartPart(virtualSubsystemId, smartPartId, out smartPart);
        }

        public bool Contains(Guid id)
        {
            return internalManager.Contains(virtualSubsystemId, id);
        }
        #endregion ISmartPartManager Members

        #region IWindowManager Members

        public bool TryCloseActive()
        {
            return internalManager.TryCloseActive(virtualSubsystemId);
        }

        public bool TryCloseActive(WindowCloseContextBase closeContext)
        {
            return internalManager.TryCloseActive(virtualSubsystemId, closeContext);
        }

        public bool TryCloseActive(WindowCloseContextBase closeContext, Guid nextActiveSmartPatId)
        {
            return internalManager.TryCloseActive(virtualSubsystemId, closeContext, nextActiveSmartPatId);
        }

        public bool TryClose(Guid smartPartId)
        {
            return internalManager.TryClose(virtualSubsystemId, smartPartId);
        }

        public bool TryClose(Guid smartPartId, WindowCloseContextBase closeContext)
        {
            return internalManager.TryClose(virtualSubsystemId, smartPartId, closeContext);
        }

        public bool TryClose(Guid smartPartId, WindowCloseContextBase closeContext, Guid nextActiveSmartPatId)
        {
            return internalManager.TryClose(virtualSubsystemId, smartPartId, closeContext, nextActiveSmartPatId);
        }

        public bool HasChildren(Guid smartPartId)
        {
            return internalManager.HasChildren(virtualSubsystemId, smartPartId);
        }

        public void Activate(Guid smartPartId)
        {
            // The bool from TryActivate is not returned, so this method only makes the call.
            internalManager.TryActivate(virtualSubsystemId, smartPartId);
        }

        public Guid Activate(NavigationDirection navigateDirection)
        {
            Guid chiildId;
            // Returns the id the internal manager wrote to its out parameter; the bool result of
            // TryActivate is dropped.
            internalManager.TryActivate(virtualSubsystemId, navigateDirection, out chiildId);
            return chiildId;
        }

        public IUcWindowInfo Show(PresentationContext presentationContext, WorkItem workItem, object smartPart)
        {
            return internalManager.Show(virtualSubsystemId, presentationContext, workItem, smartPart);
        }

        public IUcWindowInfo Show(PresentationContext presentationContext, WorkItem workItem, object smartPart, string workspaceName)
        {
            return internalManager.Show(virtualSubsystemId, presentationContext, workItem, smartPart, workspaceName);
        }

        /// <summary>
        /// Calls the same internalManager.Show overload as the three-argument Show above, so in
        /// this class the two behave alike.
        /// </summary>
        public IUcWindowInfo ShowAsync(PresentationContext presentationContext, WorkItem workItem, object smartPart)
        {
            return internalManager.Show(virtualSubsystemId, presentationContext, workItem, smartPart);
        }

        /// <summary>
        /// Calls the same overload as the four-argument Show, with workspaceName forwarded
        /// unchanged.
        /// </summary>
        public IUcWindowInfo ShowAsync(PresentationContext presentationContext, WorkItem workItem, object smartPart, string workspaceName)
        {
            return internalManager.Show(virtualSubsystemId, presentationContext, workItem, smartPart, workspaceName);
        }

        #endregion IWindowManager Members
    }
}
