/*
 * Shows smart parts as control container tools of a toolbars manager, placed in a ribbon group, in
 * a named toolbar or in the first toolbar. The public workspace members forward to a
 * WorkspaceComposer built over this manager, and the explicit interface members route its
 * callbacks to the protected virtual hooks. Each shown part gets a root tool in the manager's
 * Tools plus an instance in the target collection. A Placement records both of them, the
 * collection and any ribbon tab, so that activation and closing can find them again. Hiding only
 * makes the tool invisible, so the placement survives until Close removes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Infragistics.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// A toolbars manager that is a workspace: a smart part shown is a control tool placed in the
    /// ribbon group or toolbar its info names (else in the first toolbar). Hiding hides the tool,
    /// activating shows it and selects its ribbon tab, closing removes it.
    /// </summary>
    public class UltraToolbarsManagerWorkspace : UltraToolbarsManager, IComposableWorkspace<Control, UltraToolbarsSmartPartInfo>
    {
        private readonly WorkspaceComposer<Control, UltraToolbarsSmartPartInfo> composer;
        /// <summary>
        /// One Placement per shown control; OnShow adds or replaces it and only OnClose removes it.
        /// </summary>
        private readonly Dictionary<Control, Placement> placements = new Dictionary<Control, Placement>();

        public UltraToolbarsManagerWorkspace()
            : this(null)
        {
        }

        /// <summary>
        /// Passes the container to the base component constructor; the parameterless constructor
        /// passes null.
        /// </summary>
        public UltraToolbarsManagerWorkspace(IContainer container)
            : base(container)
        {
            composer = new WorkspaceComposer<Control, UltraToolbarsSmartPartInfo>(this);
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
        /// The tool showing the smart part, or null.
        /// </summary>
        public ControlContainerTool GetTool(Control smartPart)
        {
            Placement placement;
            // Returns the root tool in the manager's Tools, not the instance placed in the toolbar
            // or ribbon group. A null control returns null before the lookup, which would
            // otherwise throw on a null key.
            return smartPart != null && placements.TryGetValue(smartPart, out placement) ? placement.RootTool : null;
        }

        protected virtual UltraToolbarsSmartPartInfo OnConvertFrom(ISmartPartInfo source)
        {
            return UltraToolbarsSmartPartInfo.From(source);
        }

        protected virtual void OnShow(Control smartPart, UltraToolbarsSmartPartInfo smartPartInfo)
        {
            RibbonTab tab;
            // The target is resolved first, so an unknown key or an empty manager throws before
            // any tool is created or registered.
            ToolsCollection target = FindTarget(smartPartInfo, out tab);
            // A fresh GUID key keeps every tool key unique, even for a control shown twice.
            ControlContainerTool tool = new ControlContainerTool(Guid.NewGuid().ToString());
            // AddTool below finds the tool by its key, so the tool is added to Tools first.
            Tools.Add(tool);
            tool.Control = smartPart;
            ApplyInfo(tool, smartPartInfo);
            ToolBase instance = target.AddTool(tool.Key);
            // Showing the same control again replaces its earlier placement.
            placements[smartPart] = new Placement(tool, instance, target, tab);
        }

        protected virtual void OnApplySmartPartInfo(Control smartPart, UltraToolbarsSmartPartInfo smartPartInfo)
        {
            ControlContainerTool tool = GetTool(smartPart);
            if (tool != null)
                ApplyInfo(tool, smartPartInfo);
        }

        protected virtual void OnActivate(Control smartPart)
        {
            Placement placement;
            if (!placements.TryGetValue(smartPart, out placement))
                return;
            // Visibility is set on SharedProps, which all instances of the root tool share; this
            // undoes OnHide.
            placement.RootTool.SharedProps.Visible = true;
            // Only parts placed in a ribbon group have a tab, so toolbar placements skip tab
            // selection.
            if (placement.Tab != null && !ReferenceEquals(Ribbon.SelectedTab, placement.Tab))
                Ribbon.SelectedTab = placement.Tab;
            // Focus is requested only when the control can take it, for example when it is visible
            // and enabled.
            if (smartPart.CanFocus)
                smartPart.Focus();
        }

        protected virtual void OnHide(Control smartPart)
        {
            ControlContainerTool tool = GetTool(smartPart);
            // Hiding keeps the tool and its placement, so Activate can show it again.
            if (tool != null)
                tool.SharedProps.Visible = false;
        }

        protected virtual void OnClose(Control smartPart)
        {
            Placement placement;
            if (!placements.TryGetValue(smartPart, out placement))
                return;
            // The placement is removed first, so GetTool returns null for this part from here on.
            placements.Remove(smartPart);
            placement.Collection.Remove(placement.Instance);
            Tools.Remove(placement.RootTool);
            // Setting Control to null detaches the smart part from the removed tool; the smart
            // part is not disposed here.
            placement.RootTool.Control = null;
        }

        /// <summary>
        /// The order of precedence is the ribbon group key, then the toolbar key, then the first
        /// toolbar. An info with both keys goes into the ribbon group and its ToolbarKey is
        /// ignored. A named key that matches nothing throws instead of falling back, and the out
        /// tab is set only for ribbon placements.
        /// </summary>
        private ToolsCollection FindTarget(UltraToolbarsSmartPartInfo info, out RibbonTab tab)
        {
            tab = null;
            if (!string.IsNullOrEmpty(info.RibbonGroupKey))
            {
                // The first tab that has a group with this key wins, so a key repeated on two tabs
                // resolves to the earlier tab.
                foreach (RibbonTab ribbonTab in Ribbon.Tabs)
                {
                    if (ribbonTab.Groups.Exists(info.RibbonGroupKey))
                    {
                        tab = ribbonTab;
                        return ribbonTab.Groups[info.RibbonGroupKey].Tools;
                    }
                }
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    "The ribbon has no group '{0}' to show the smart part in.", info.RibbonGroupKey), "info");
            }
            if (!string.IsNullOrEmpty(info.ToolbarKey))
            {
                // Toolbar keys are compared with ==, which is an ordinal, case-sensitive match.
                foreach (UltraToolbar toolbar in Toolbars)
                    if (toolbar.Key == info.ToolbarKey)
                        return toolbar.Tools;
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    "The manager has no toolbar '{0}' to show the smart part in.", info.ToolbarKey), "info");
            }
            // With neither key set, the first toolbar is used; a manager with a ribbon but no
            // toolbars throws below.
            if (Toolbars.Count > 0)
                return Toolbars[0].Tools;
            throw new InvalidOperationException("The toolbars manager has no toolbar or ribbon group to show the smart part in.");
        }

        private static void ApplyInfo(ControlContainerTool tool, UltraToolbarsSmartPartInfo info)
        {
            tool.SharedProps.Caption = info.Title;
            tool.SharedProps.ToolTipText = info.Description;
            // A null image keeps whatever image the tool already had.
            if (info.Image != null)
                tool.SharedProps.AppearancesSmall.Appearance.Image = info.Image;
        }

        /// <summary>
        /// These explicit members route the composer's callbacks to the protected virtual hooks, so
        /// overriding a hook changes what the workspace does.
        /// </summary>
        void IComposableWorkspace<Control, UltraToolbarsSmartPartInfo>.OnActivate(Control smartPart) { OnActivate(smartPart); }
        void IComposableWorkspace<Control, UltraToolbarsSmartPartInfo>.OnApplySmartPartInfo(Control smartPart, UltraToolbarsSmartPartInfo smartPartInfo) { OnApplySmartPartInfo(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, UltraToolbarsSmartPartInfo>.OnShow(Control smartPart, UltraToolbarsSmartPartInfo smartPartInfo) { OnShow(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, UltraToolbarsSmartPartInfo>.OnHide(Control smartPart) { OnHide(smartPart); }
        void IComposableWorkspace<Control, UltraToolbarsSmartPartInfo>.OnClose(Control smartPart) { OnClose(smartPart); }
        UltraToolbarsSmartPartInfo IComposableWorkspace<Control, UltraToolbarsSmartPartInfo>.ConvertFrom(ISmartPartInfo source) { return OnConvertFrom(source); }

        void IComposableWorkspace<Control, UltraToolbarsSmartPartInfo>.RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the check and the call cannot leave a null delegate to invoke.
            EventHandler<WorkspaceEventArgs> handler = SmartPartActivated;
            if (handler != null)
                handler(this, e);
        }

        void IComposableWorkspace<Control, UltraToolbarsSmartPartInfo>.RaiseSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            EventHandler<WorkspaceCancelEventArgs> handler = SmartPartClosing;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Holds what OnActivate and OnClose need to undo a show: the root tool, the instance
        /// placed in the target, the collection holding that instance, and the ribbon tab, which is
        /// null for toolbar placements.
        /// </summary>
        private sealed class Placement
        {
            public Placement(ControlContainerTool rootTool, ToolBase instance, ToolsCollection collection, RibbonTab tab)
            {
                RootTool = rootTool;
                Instance = instance;
                Collection = collection;
                Tab = tab;
            }

            public ControlContainerTool RootTool { get; private set; }
            public ToolBase Instance { get; private set; }
            public ToolsCollection Collection { get; private set; }
            public RibbonTab Tab { get; private set; }
        }
    }
}
