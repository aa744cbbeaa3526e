/*
 * Keeps the list of shown smart parts and the active one for a workspace, and drives the workspace
 * through the IComposableWorkspace callbacks. Show adds a part, calls OnShow, then activates it.
 * Activate calls OnActivate and raises SmartPartActivated. Close raises SmartPartClosing and,
 * unless a handler cancels, ForceClose calls OnClose and drops the part. GetInfo turns an info of
 * any type into TSmartPartInfo. Component smart parts are watched, so a part that is disposed
 * while shown is force-closed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>
    /// What a workspace does itself for the <see cref="WorkspaceComposer{TSmartPart,TSmartPartInfo}"/>
    /// that keeps its bookkeeping.
    /// </summary>
    public interface IComposableWorkspace<TSmartPart, TSmartPartInfo> : IWorkspace
        where TSmartPartInfo : ISmartPartInfo, new()
    {
        void OnActivate(TSmartPart smartPart);
        void OnApplySmartPartInfo(TSmartPart smartPart, TSmartPartInfo smartPartInfo);
        void OnShow(TSmartPart smartPart, TSmartPartInfo smartPartInfo);
        void OnHide(TSmartPart smartPart);
        void OnClose(TSmartPart smartPart);
        void RaiseSmartPartActivated(WorkspaceEventArgs e);
        void RaiseSmartPartClosing(WorkspaceCancelEventArgs e);
        /// <summary>
        /// Called only for a non-null info that is not already a TSmartPartInfo.
        /// </summary>
        TSmartPartInfo ConvertFrom(ISmartPartInfo source);
    }

    /// <summary>
    /// The shared logic of the workspaces: which smart parts are shown, which one is active, the
    /// smart-part info conversion and the Activated/Closing events; the workspace only puts the
    /// smart parts on screen.
    /// </summary>
    public class WorkspaceComposer<TSmartPart, TSmartPartInfo>
        where TSmartPartInfo : ISmartPartInfo, new()
    {
        private readonly IComposableWorkspace<TSmartPart, TSmartPartInfo> workspace;
        /// <summary>
        /// Shown smart parts, in the order they were first shown; hidden parts stay in this list.
        /// </summary>
        private readonly List<TSmartPart> smartParts = new List<TSmartPart>();
        /// <summary>
        /// Compared by reference; only Activate sets it, and Hide and ForceClose clear it when they
        /// act on this part.
        /// </summary>
        private object activeSmartPart;

        public WorkspaceComposer(IComposableWorkspace<TSmartPart, TSmartPartInfo> workspace)
        {
            if (workspace == null) throw new ArgumentNullException("workspace");
            this.workspace = workspace;
        }

        public object ActiveSmartPart
        {
            get { return activeSmartPart; }
        }

        public ReadOnlyCollection<object> SmartParts
        {
            // A copy, so later Show or Close calls do not change a collection already handed out.
            get { return new ReadOnlyCollection<object>(smartParts.ConvertAll(sp => (object)sp)); }
        }

        public bool Contains(object smartPart)
        {
            // Returns false for null and for objects of the wrong type, where the other methods
            // throw.
            return smartPart is TSmartPart && smartParts.Contains((TSmartPart)smartPart);
        }

        public void Show(object smartPart)
        {
            Show(smartPart, null);
        }

        /// <summary>
        /// Shows the smart part (or, when it is already shown, applies the info and activates it).
        /// Without an info, the one the smart part provides (<see cref="ISmartPartInfoProvider"/>)
        /// is used, else a default one.
        /// </summary>
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            TSmartPart typed = CheckSmartPart(smartPart);
            TSmartPartInfo info = GetInfo(smartPart, smartPartInfo);
            // A part already shown, including a hidden one, gets OnApplySmartPartInfo instead of a
            // second OnShow, and no second Disposed subscription.
            if (smartParts.Contains(typed))
            {
                workspace.OnApplySmartPartInfo(typed, info);
                Activate(smartPart);
                return;
            }
            // The part is added before OnShow, so a Close or disposal during OnShow passes
            // CheckShown.
            smartParts.Add(typed);
            IComponent component = smartPart as IComponent;
            if (component != null)
                component.Disposed += SmartPartDisposed;
            workspace.OnShow(typed, info);
            // A modal window may already have been closed when OnShow returns.
            if (smartParts.Contains(typed))
                Activate(smartPart);
        }

        public void Activate(object smartPart)
        {
            TSmartPart typed = CheckShown(smartPart);
            // OnActivate runs first; if it throws, the active part and the event stay unchanged.
            workspace.OnActivate(typed);
            activeSmartPart = smartPart;
            workspace.RaiseSmartPartActivated(new WorkspaceEventArgs(smartPart));
        }

        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo)
        {
            TSmartPart typed = CheckShown(smartPart);
            workspace.OnApplySmartPartInfo(typed, GetInfo(smartPart, smartPartInfo));
        }

        public void Hide(object smartPart)
        {
            TSmartPart typed = CheckShown(smartPart);
            workspace.OnHide(typed);
            // Hide leaves the part in the list, so a later Show on it goes through the
            // already-shown branch.
            if (ReferenceEquals(activeSmartPart, smartPart))
                activeSmartPart = null;
        }

        /// <summary>
        /// Closes the smart part unless a SmartPartClosing handler cancels.
        /// </summary>
        public void Close(object smartPart)
        {
            // The part is checked before the event, so SmartPartClosing handlers only hear about
            // shown parts.
            CheckShown(smartPart);
            WorkspaceCancelEventArgs args = new WorkspaceCancelEventArgs(smartPart);
            workspace.RaiseSmartPartClosing(args);
            if (args.Cancel)
                return;
            ForceClose(smartPart);
        }

        public void ForceClose(object smartPart)
        {
            TSmartPart typed = CheckShown(smartPart);
            IComponent component = smartPart as IComponent;
            if (component != null)
                component.Disposed -= SmartPartDisposed;
            workspace.OnClose(typed);
            smartParts.Remove(typed);
            if (ReferenceEquals(activeSmartPart, smartPart))
                activeSmartPart = null;
        }

        private void SmartPartDisposed(object sender, EventArgs e)
        {
            // Contains skips senders that are no longer shown, so the disposal handler never
            // throws.
            if (Contains(sender))
                ForceClose(sender);
        }

        /// <summary>
        /// The info is picked in this order: the one given, else the provider's info for exactly
        /// TSmartPartInfo, else a new default. An info of another type is passed to ConvertFrom;
        /// e.g. if a provider returns an instance of another info class, its title and description
        /// reach the workspace only as ConvertFrom copies them.
        /// </summary>
        private TSmartPartInfo GetInfo(object smartPart, ISmartPartInfo smartPartInfo)
        {
            if (smartPartInfo == null)
            {
                ISmartPartInfoProvider provider = smartPart as ISmartPartInfoProvider;
                if (provider != null)
                    smartPartInfo = provider.GetSmartPartInfo(typeof(TSmartPartInfo));
            }
            if (smartPartInfo == null)
                return new TSmartPartInfo();
            if (smartPartInfo is TSmartPartInfo)
                return (TSmartPartInfo)smartPartInfo;
            return workspace.ConvertFrom(smartPartInfo);
        }

        private static TSmartPart CheckSmartPart(object smartPart)
        {
            if (smartPart == null) throw new ArgumentNullException("smartPart");
            if (!(smartPart is TSmartPart))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    "The smart part {0} is not a {1}.", smartPart.GetType(), typeof(TSmartPart)), "smartPart");
            return (TSmartPart)smartPart;
        }

        /// <summary>
        /// Used by every operation except Show, which accepts parts that are not yet shown.
        /// </summary>
        private TSmartPart CheckShown(object smartPart)
        {
            TSmartPart typed = CheckSmartPart(smartPart);
            if (!smartParts.Contains(typed))
                throw new ArgumentException("The smart part is not shown in this workspace.", "smartPart");
            return typed;
        }
    }
}
