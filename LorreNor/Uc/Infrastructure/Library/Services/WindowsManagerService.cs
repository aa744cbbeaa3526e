/*
 * Gives a subsystem its window manager by binding a fixed private subsystem id to the shared
 * IWindowsManagerInternalService and forwarding each call with that id first. Most members pass
 * straight through, and InvokeRequired and UiInvoke take no id. The two Show overloads and the two
 * ShowAsync overloads add a thread rule based on the internal manager's UiThreadId. Show holds a
 * non-UI caller until the window closes but returns at once on the UI thread. ShowAsync refuses
 * the UI thread and returns without waiting.
 */
namespace LorreNor.Uc.Infrastructure.Library.Services
{
    using System;
    using System.Threading;

    using Microsoft.Practices.CompositeUI;

    using LorreNor.Uc.Infrastructure.Interface.Contexts;
    using LorreNor.Uc.Infrastructure.Interface.Services;

    internal class WindowsManagerService : IWindowsManagerService
    {
        /// <summary>
        /// Fixed for the life of the instance and passed as the first argument of every scoped
        /// internal call.
        /// </summary>
        private readonly Guid subsystemPrivateId;
        private readonly IWindowsManagerInternalService internalManager;

        /// <summary>
        /// Being internal, only code in this assembly, or assemblies it grants access to, can
        /// create instances. Neither argument is checked for null.
        /// </summary>
        internal WindowsManagerService(Guid subsystemPrivateId, IWindowsManagerInternalService internalManager)
        {
            this.subsystemPrivateId = subsystemPrivateId;
            this.internalManager = internalManager;
        }

        #region IWindowsManagerService Members

        public bool IsInaccessibleState()
        {
            return internalManager.IsInaccessibleState(subsystemPrivateId);
        }

        #endregion

        #region IWindowsManagerThreadingService Members

        /// <summary>
        /// No subsystem id is passed; this reads the internal manager's own value.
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

        public object AddNewSmartPart(WorkItem workItem, Type smartPartType, string smartPartId, params object[] parameters)
        {
            return internalManager.AddNewSmartPart(subsystemPrivateId, workItem, smartPartType, smartPartId, parameters);
        }

        public TSmartPart AddNewSmartPart<TSmartPart>(WorkItem workItem, string smartPartId, params object[] parameters)
        {
            return internalManager.AddNewSmartPart<TSmartPart>(subsystemPrivateId, workItem, smartPartId, parameters);
        }

        /// <summary>
        /// The overloads differ only in the out parameter's type, so the caller's variable type
        /// picks the id or the smart part object.
        /// </summary>
        public bool TryGetActive(out Guid smartPartId)
        {
            return internalManager.TryGetActive(subsystemPrivateId, out smartPartId);
        }

        public bool TryGetActive(out Object smartPart)
        {
            return internalManager.TryGetActive(subsystemPrivateId, out smartPart);
        }

        public bool TryGetSmartPartId(object smartPart, out Guid smartPartId)
        {
            return internalManager.TryGetSmartPartId(subsystemPrivateId, smartPart, out smartPartId);
        }

        public bool TryGetSmartPart(Guid smartPartId, out Object smartPart)
        {
            return internalManager.TryGetSmartPart(subsystemPrivateId, smartPartId, out smartPart);
        }

        public bool Contains(Guid id)
        {
            return internalManager.Contains(subsystemPrivateId, id);
        }
        #endregion ISmartPartManager Members

        #region IWindowManager Members

        public bool TryCloseActive()
        {
            return internalManager.TryCloseActive(subsystemPrivateId);
        }

        public bool TryCloseActive(WindowCloseContextBase closeContext)
        {
            return internalManager.TryCloseActive(subsystemPrivateId, closeContext);
        }

        public bool TryCloseActive(WindowCloseContextBase closeContext, Guid nextActiveSmartPatId)
        {
            return internalManager.TryCloseActive(subsystemPrivateId, closeContext, nextActiveSmartPatId);
        }

        public bool TryClose(Guid smartPartId)
        {
            return internalManager.TryClose(subsystemPrivateId, smartPartId);
        }

        public bool TryClose(Guid smartPartId, WindowCloseContextBase closeContext)
        {
            return internalManager.TryClose(subsystemPrivateId, smartPartId, closeContext);
        }

        public bool TryClose(Guid smartPartId, WindowCloseContextBase closeContext, Guid nextActiveSmartPatId)
        {
            return internalManager.TryClose(subsystemPrivateId, smartPartId, closeContext, nextActiveSmartPatId);
        }

        public bool HasChildren(Guid smartPartId)
        {
            return internalManager.HasChildren(subsystemPrivateId, smartPartId);
        }

        public void Activate(Guid smartPartId)
        {
            // The bool from TryActivate is not returned, so callers learn nothing about whether
            // activation took place.
            internalManager.TryActivate(subsystemPrivateId, smartPartId);
        }

        public Guid Activate(NavigationDirection navigateDirection)
        {
            Guid chiildId;
            // Returns the id written to the out parameter, with the bool result of TryActivate
            // dropped.
            internalManager.TryActivate(subsystemPrivateId, navigateDirection, out chiildId);
            return chiildId;
        }

        public IUcWindowInfo Show(PresentationContext presentationContext, WorkItem workItem, object smartPart)
        {
            // The internal Show is called first on any thread; the wait below only decides whether
            // this method returns before the window is closed.
            IUcWindowInfo window = internalManager.Show(subsystemPrivateId, presentationContext, workItem, smartPart);

            // Чтобы дождаться закрытия модального окна с вызовом Windows.Close()
            // применяем цикл вместо метода window.WaitClose()
            // WaitClose() не гарантирует что параллельный цикл сообщений запустится
            if (internalManager.UiThreadId != Thread.CurrentThread.ManagedThreadId)
                while (window.WaitClose(5000) == false) { }

            // On the UI thread this returns right after showing. From any other thread, the loop
            // above calls WaitClose with an argument of 5000 and retries each time it returns
            // false, so the caller is held, with no upper bound, until the window reports closed.
            return window;
        }

        public IUcWindowInfo Show(PresentationContext presentationContext, WorkItem workItem, object smartPart, string workspaceName)
        {
            // Same flow as the overload above, with workspaceName forwarded unchanged.
            IUcWindowInfo window = internalManager.Show(subsystemPrivateId, presentationContext, workItem, smartPart, workspaceName);

            // Чтобы дождаться закрытия модального окна с вызовом Windows.Close()
            // применяем цикл вместо метода window.WaitClose()
            // WaitClose() не гарантирует что параллельный цикл сообщений запустится
            if (internalManager.UiThreadId != Thread.CurrentThread.ManagedThreadId)
                while (window.WaitClose(5000) == false) { }


            // Reached on a non-UI thread only after WaitClose has returned true; on the UI thread
            // it is reached without waiting.
            return window;
        }

        public IUcWindowInfo ShowAsync(PresentationContext presentationContext, WorkItem workItem, object smartPart)
        {
            // Comparing managed thread ids detects a call made on the UI thread, and such a call
            // throws InvalidOperationException before anything is shown.
            if (internalManager.UiThreadId == Thread.CurrentThread.ManagedThreadId)
                throw new InvalidOperationException("Вызов асинхронного показа окна в потоке пользовательского интерфейса запрещен");
            // Off the UI thread the window info is returned straight away, without waiting for the
            // window to close; callers may wait on it later through WaitClose.
            return internalManager.Show(subsystemPrivateId, presentationContext, workItem, smartPart);
        }

        public IUcWindowInfo ShowAsync(PresentationContext presentationContext, WorkItem workItem, object smartPart, string workspaceName)
        {
            // Same UI-thread check as the overload above, so nothing is shown when it throws.
            if (internalManager.UiThreadId == Thread.CurrentThread.ManagedThreadId)
                throw new InvalidOperationException("Вызов асинхронного показа окна в потоке пользовательского интерфейса запрещен");

            return internalManager.Show(subsystemPrivateId, presentationContext, workItem, smartPart, workspaceName);
        }

        #endregion IWindowManager Members
    }
}
