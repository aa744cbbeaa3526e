/*
 * Makes a dock manager act as a composable workspace, where each shown smart part becomes a
 * dockable control pane. The public workspace calls go to a WorkspaceComposer. The composer calls
 * back through the explicit interface methods into the protected virtual On* methods, which
 * create, retitle, activate, hide and close panes. The panes dictionary and the hidden set record
 * which pane belongs to which smart part and which panes Hide has closed. The activating flag
 * keeps composer-driven activation and the dock manager's pane-activate event from triggering each
 * other. A pane's close button goes through composer.Close, so SmartPartClosing handlers can keep
 * the pane open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Infragistics.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// A dock manager that is a workspace: every smart part shown is a dockable control pane of
    /// the host control. Closing a pane with its close button closes the smart part (unless a
    /// SmartPartClosing handler cancels); selecting a pane activates its smart part.
    /// </summary>
    public class UltraDockWorkspace : UltraDockManager, IComposableWorkspace<Control, UltraDockSmartPartInfo>
    {
        /// <summary>
        /// Built with this workspace as its callback target; it tracks the smart parts, the active
        /// one and the closing events.
        /// </summary>
        private readonly WorkspaceComposer<Control, UltraDockSmartPartInfo> composer;
        /// <summary>
        /// One pane per shown smart part. Closing removes the entry, while hiding leaves it in
        /// place.
        /// </summary>
        private readonly Dictionary<Control, DockableControlPane> panes = new Dictionary<Control, DockableControlPane>();
        /// <summary>
        /// Smart parts whose pane Hide closed but which still belong to the workspace. OnActivate
        /// docks them again, and OnClose skips closing them a second time.
        /// </summary>
        private readonly HashSet<Control> hidden = new HashSet<Control>();
        /// <summary>
        /// While true, OnPaneActivate does not forward to the composer, which stops activation from
        /// looping back.
        /// </summary>
        private bool activating;

        public UltraDockWorkspace()
            : this(null)
        {
        }

        public UltraDockWorkspace(IContainer container)
            : base(container)
        {
            // Created after the base constructor, so it is ready before any workspace call.
            composer = new WorkspaceComposer<Control, UltraDockSmartPartInfo>(this);
        }

        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        /// <summary>
        /// The name the workspace is registered under in the work item's Workspaces.
        /// </summary>
        [Category("CompositeUI")]
        [DefaultValue("")]
        public string WorkspaceName { get; set; }

        [Browsable(false)]
        public ReadOnlyCollection<object> SmartParts
        {
            get { return composer.SmartParts; }
        }

        [Browsable(false)]
        public object ActiveSmartPart
        {
            get { return composer.ActiveSmartPart; }
        }

        public void Activate(object smartPart) { composer.Activate(smartPart); }
        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo) { composer.ApplySmartPartInfo(smartPart, smartPartInfo); }
        public void Close(object smartPart) { composer.Close(smartPart); }
        public void Hide(object smartPart) { composer.Hide(smartPart); }
        public void Show(object smartPart) { composer.Show(smartPart); }
        public void Show(object smartPart, ISmartPartInfo smartPartInfo) { composer.Show(smartPart, smartPartInfo); }

        /// <summary>
        /// The pane showing the smart part, or null.
        /// </summary>
        public DockableControlPane GetPane(Control smartPart)
        {
            DockableControlPane pane;
            // A null smart part returns null without a lookup, because Dictionary rejects null
            // keys.
            return smartPart != null && panes.TryGetValue(smartPart, out pane) ? pane : null;
        }

        protected virtual UltraDockSmartPartInfo OnConvertFrom(ISmartPartInfo source)
        {
            return UltraDockSmartPartInfo.From(source);
        }

        /// <summary>
        /// Makes the pane for a smart part: a new key, the info's title and description.
        /// </summary>
        protected virtual DockableControlPane CreatePane(Control smartPart, UltraDockSmartPartInfo smartPartInfo)
        {
            // A new Guid string as the key keeps every pane key unique, even when two panes share
            // a title.
            DockableControlPane pane = new DockableControlPane(Guid.NewGuid().ToString(), smartPartInfo.Title, smartPart);
            pane.ToolTipCaption = smartPartInfo.Description;
            return pane;
        }

        protected virtual void OnShow(Control smartPart, UltraDockSmartPartInfo smartPartInfo)
        {
            DockableControlPane pane = CreatePane(smartPart, smartPartInfo);
            // The indexer replaces any earlier entry for the same control instead of throwing.
            panes[smartPart] = pane;
            DockControlPane(pane);
        }

        protected virtual void OnApplySmartPartInfo(Control smartPart, UltraDockSmartPartInfo smartPartInfo)
        {
            DockableControlPane pane = GetPane(smartPart);
            if (pane == null)
                return;
            pane.Text = smartPartInfo.Title;
            pane.ToolTipCaption = smartPartInfo.Description;
            RefreshPane(pane);
        }

        protected virtual void OnActivate(Control smartPart)
        {
            DockableControlPane pane = GetPane(smartPart);
            if (pane == null)
                return;
            // Remove returns true only for a hidden part, whose pane is then docked again before
            // it is activated.
            if (hidden.Remove(smartPart))
                DockControlPane(pane);
            // Restores the previous value rather than clearing it, so a nested call keeps an outer
            // caller's true.
            bool wasActivating = activating;
            activating = true;
            try
            {
                pane.Activate();
            }
            finally
            {
                activating = wasActivating;
            }
        }

        protected virtual void OnHide(Control smartPart)
        {
            DockableControlPane pane = GetPane(smartPart);
            // Hiding an unknown part or an already hidden one does nothing, so the pane is closed
            // only once.
            if (pane == null || hidden.Contains(smartPart))
                return;
            hidden.Add(smartPart);
            pane.Close();
        }

        protected virtual void OnClose(Control smartPart)
        {
            DockableControlPane pane = GetPane(smartPart);
            // The entry is removed first. A pane that was hidden was already closed by OnHide and
            // is not closed again.
            panes.Remove(smartPart);
            bool wasHidden = hidden.Remove(smartPart);
            if (pane != null && !wasHidden)
                pane.Close();
        }

        /// <summary>
        /// The close button of a pane closes its smart part through the workspace, so the
        /// SmartPartClosing handlers can keep it open.
        /// </summary>
        protected override void OnBeforePaneButtonClick(CancelablePaneButtonEventArgs e)
        {
            base.OnBeforePaneButtonClick(e);
            // Only the Close button matters here, and only when no earlier handler has cancelled
            // the click.
            if (e.Cancel || e.Button != PaneButton.Close)
                return;
            Control smartPart = FindSmartPart(e.Pane as DockableControlPane);
            // Panes that do not belong to this workspace's smart parts keep the dock manager's own
            // close behaviour.
            if (smartPart == null || !composer.Contains(smartPart))
                return;
            composer.Close(smartPart);
            // If the part is still in the composer, a SmartPartClosing handler cancelled the
            // close. The button click is then cancelled too, so the pane stays open.
            if (composer.Contains(smartPart))
                e.Cancel = true;
        }

        /// <summary>
        /// A pane the user selects makes its smart part the active one.
        /// </summary>
        protected override void OnPaneActivate(ControlPaneEventArgs e)
        {
            base.OnPaneActivate(e);
            if (activating)
                return;
            Control smartPart = FindSmartPart(e.Pane);
            // Unknown panes, and panes whose part is already active, are ignored to avoid a
            // redundant activation.
            if (smartPart == null || !composer.Contains(smartPart) || ReferenceEquals(composer.ActiveSmartPart, smartPart))
                return;
            activating = true;
            try
            {
                composer.Activate(smartPart);
            }
            finally
            {
                // Reset to false, unlike OnActivate: this path runs only when the flag was false
                // on entry.
                activating = false;
            }
        }

        private Control FindSmartPart(DockableControlPane pane)
        {
            if (pane == null)
                return null;
            // A linear search by reference through all panes, so its cost grows with the number of
            // shown smart parts.
            foreach (KeyValuePair<Control, DockableControlPane> pair in panes)
                if (ReferenceEquals(pair.Value, pane))
                    return pair.Key;
            return null;
        }

        /// <summary>
        /// The composer's callbacks go to the protected virtual methods, so subclasses can override
        /// pane handling.
        /// </summary>
        void IComposableWorkspace<Control, UltraDockSmartPartInfo>.OnActivate(Control smartPart) { OnActivate(smartPart); }
        void IComposableWorkspace<Control, UltraDockSmartPartInfo>.OnApplySmartPartInfo(Control smartPart, UltraDockSmartPartInfo smartPartInfo) { OnApplySmartPartInfo(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, UltraDockSmartPartInfo>.OnShow(Control smartPart, UltraDockSmartPartInfo smartPartInfo) { OnShow(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, UltraDockSmartPartInfo>.OnHide(Control smartPart) { OnHide(smartPart); }
        void IComposableWorkspace<Control, UltraDockSmartPartInfo>.OnClose(Control smartPart) { OnClose(smartPart); }
        UltraDockSmartPartInfo IComposableWorkspace<Control, UltraDockSmartPartInfo>.ConvertFrom(ISmartPartInfo source) { return OnConvertFrom(source); }

        void IComposableWorkspace<Control, UltraDockSmartPartInfo>.RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
            // The delegate is copied to a local, so an unsubscribe between the null check and the
            // call cannot cause a null call.
            EventHandler<WorkspaceEventArgs> handler = SmartPartActivated;
            if (handler != null)
                handler(this, e);
        }

        void IComposableWorkspace<Control, UltraDockSmartPartInfo>.RaiseSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            // Handlers can set Cancel on the shared arguments; the composer reads it after this
            // returns.
            EventHandler<WorkspaceCancelEventArgs> handler = SmartPartClosing;
            if (handler != null)
                handler(this, e);
        }
    }
}
