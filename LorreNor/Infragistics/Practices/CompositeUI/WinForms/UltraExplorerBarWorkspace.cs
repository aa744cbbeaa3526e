/*
 * Hosts each shown smart part in its own explorer bar group and keeps the bar's selection in step
 * with the workspace's active smart part. The public workspace members forward to a
 * WorkspaceComposer built over this control, and the explicit interface members route its
 * callbacks to the protected virtual hooks, so subclasses can change how a part is shown, hidden,
 * activated or closed. The groups dictionary maps each smart part to its group and outlives
 * hiding, which lets a later activation put the same group back. The activating flag stops a
 * selection made in code from being reported back to the composer as a user choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinExplorerBar;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Infragistics.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// An explorer bar that is a workspace: every smart part shown is a group of its own (the
    /// group's Tag is the smart part); activating a smart part selects its group, and a group the
    /// user selects activates its smart part.
    /// </summary>
    public class UltraExplorerBarWorkspace : UltraExplorerBar, IComposableWorkspace<Control, UltraExplorerBarSmartPartInfo>
    {
        /// <summary>
        /// Holds the smart part list and the active part; the read-only properties and public
        /// methods all delegate to it.
        /// </summary>
        private readonly WorkspaceComposer<Control, UltraExplorerBarSmartPartInfo> composer;
        /// <summary>
        /// Keyed by the smart part control. OnShow adds an entry, OnHide keeps it and only OnClose
        /// removes it. Showing the same control again replaces its entry with a new group.
        /// </summary>
        private readonly Dictionary<Control, UltraExplorerBarGroup> groups = new Dictionary<Control, UltraExplorerBarGroup>();
        /// <summary>
        /// True while this class is itself changing the selection or activating through the
        /// composer; OnSelectedGroupChanged returns early while it is set.
        /// </summary>
        private bool activating;

        public UltraExplorerBarWorkspace()
        {
            composer = new WorkspaceComposer<Control, UltraExplorerBarSmartPartInfo>(this);
            // Subscribed once here so that a group the user picks becomes an activation of its
            // smart part.
            SelectedGroupChanged += OnSelectedGroupChanged;
        }

        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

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
        /// The group showing the smart part, or null.
        /// </summary>
        public UltraExplorerBarGroup GetGroup(Control smartPart)
        {
            UltraExplorerBarGroup group;
            // A null smart part returns null before the lookup, because a Dictionary throws on a
            // null key.
            return smartPart != null && groups.TryGetValue(smartPart, out group) ? group : null;
        }

        protected virtual UltraExplorerBarSmartPartInfo OnConvertFrom(ISmartPartInfo source)
        {
            return UltraExplorerBarSmartPartInfo.From(source);
        }

        protected virtual void OnShow(Control smartPart, UltraExplorerBarSmartPartInfo smartPartInfo)
        {
            UltraExplorerBarContainerControl container = new UltraExplorerBarContainerControl();
            // Filling the container makes the smart part take the group's whole content area.
            smartPart.Dock = DockStyle.Fill;
            container.Controls.Add(smartPart);
            // A fresh GUID key keeps group keys unique even when titles repeat or one control is
            // shown again.
            UltraExplorerBarGroup group = new UltraExplorerBarGroup(Guid.NewGuid().ToString());
            // OnSelectedGroupChanged reads this Tag to find the smart part of a selected group.
            group.Tag = smartPart;
            group.Container = container;
            ApplyInfo(group, smartPartInfo);
            groups[smartPart] = group;
            Groups.Add(group);
        }

        protected virtual void OnApplySmartPartInfo(Control smartPart, UltraExplorerBarSmartPartInfo smartPartInfo)
        {
            UltraExplorerBarGroup group = GetGroup(smartPart);
            if (group != null)
                ApplyInfo(group, smartPartInfo);
        }

        protected virtual void OnActivate(Control smartPart)
        {
            UltraExplorerBarGroup group = GetGroup(smartPart);
            if (group == null)
                return;
            // Hiding removes a part's group from Groups but keeps it in the map, so activation
            // puts the group back before expanding and selecting it.
            if (!ContainsGroup(group))
                Groups.Add(group);
            group.Expanded = true;
            // The selection is assigned only when it differs, so activating the already selected
            // part changes nothing.
            if (!ReferenceEquals(SelectedGroup, group))
            {
                // The previous flag value is restored rather than cleared. If OnActivate is
                // reached while the handler's composer.Activate call is running, the flag is
                // already set and must stay set until that handler clears it.
                bool wasActivating = activating;
                activating = true;
                try
                {
                    SelectedGroup = group;
                }
                finally
                {
                    activating = wasActivating;
                }
            }
        }

        protected virtual void OnHide(Control smartPart)
        {
            UltraExplorerBarGroup group = GetGroup(smartPart);
            if (group == null || !ContainsGroup(group))
                return;
            // The selection is cleared before the group leaves Groups, so SelectedGroup never
            // refers to a removed group.
            if (ReferenceEquals(SelectedGroup, group))
                SelectedGroup = null;
            // The map entry stays, so OnActivate can later re-add this same group.
            Groups.Remove(group);
        }

        protected virtual void OnClose(Control smartPart)
        {
            UltraExplorerBarGroup group = GetGroup(smartPart);
            // The mapping is dropped even when no group is found, so GetGroup no longer reaches a
            // closed part.
            groups.Remove(smartPart);
            if (group == null)
                return;
            if (ReferenceEquals(SelectedGroup, group))
                SelectedGroup = null;
            if (ContainsGroup(group))
                Groups.Remove(group);
            if (group.Container != null)
            {
                // The smart part is taken out of the container before the container is disposed.
                // Disposing a WinForms control also disposes its child controls, so the part would
                // otherwise be disposed along with it.
                group.Container.Controls.Remove(smartPart);
                group.Container.Dispose();
            }
        }

        private void OnSelectedGroupChanged(object sender, GroupEventArgs e)
        {
            // Ignores selections this class makes itself, and a cleared selection (null group)
            // such as Hide and Close produce.
            if (activating || e.Group == null)
                return;
            Control smartPart = e.Group.Tag as Control;
            // Skips groups whose Tag is not a control the composer holds, and a part that is
            // already active, so reselecting the active group raises no new activation.
            if (smartPart == null || !composer.Contains(smartPart) || ReferenceEquals(composer.ActiveSmartPart, smartPart))
                return;
            // Guards against re-entering this handler while the composer activates the part.
            activating = true;
            try
            {
                composer.Activate(smartPart);
            }
            finally
            {
                activating = false;
            }
        }

        private bool ContainsGroup(UltraExplorerBarGroup group)
        {
            // Compares by reference, so only this exact group object counts as present.
            foreach (UltraExplorerBarGroup item in Groups)
                if (ReferenceEquals(item, group))
                    return true;
            return false;
        }

        private static void ApplyInfo(UltraExplorerBarGroup group, UltraExplorerBarSmartPartInfo info)
        {
            group.Text = info.Title;
            group.ToolTipText = info.Description;
            // A null image leaves any image set earlier in place rather than clearing it.
            if (info.Image != null)
                group.Settings.AppearancesSmall.HeaderAppearance.Image = info.Image;
        }

        /// <summary>
        /// These explicit members route the composer's callbacks to the protected virtual hooks, so
        /// overriding a hook changes what the workspace does.
        /// </summary>
        void IComposableWorkspace<Control, UltraExplorerBarSmartPartInfo>.OnActivate(Control smartPart) { OnActivate(smartPart); }
        void IComposableWorkspace<Control, UltraExplorerBarSmartPartInfo>.OnApplySmartPartInfo(Control smartPart, UltraExplorerBarSmartPartInfo smartPartInfo) { OnApplySmartPartInfo(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, UltraExplorerBarSmartPartInfo>.OnShow(Control smartPart, UltraExplorerBarSmartPartInfo smartPartInfo) { OnShow(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, UltraExplorerBarSmartPartInfo>.OnHide(Control smartPart) { OnHide(smartPart); }
        void IComposableWorkspace<Control, UltraExplorerBarSmartPartInfo>.OnClose(Control smartPart) { OnClose(smartPart); }
        UltraExplorerBarSmartPartInfo IComposableWorkspace<Control, UltraExplorerBarSmartPartInfo>.ConvertFrom(ISmartPartInfo source) { return OnConvertFrom(source); }

        void IComposableWorkspace<Control, UltraExplorerBarSmartPartInfo>.RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the check and the call cannot leave a null delegate to invoke.
            EventHandler<WorkspaceEventArgs> handler = SmartPartActivated;
            if (handler != null)
                handler(this, e);
        }

        void IComposableWorkspace<Control, UltraExplorerBarSmartPartInfo>.RaiseSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            EventHandler<WorkspaceCancelEventArgs> handler = SmartPartClosing;
            if (handler != null)
                handler(this, e);
        }
    }
}
