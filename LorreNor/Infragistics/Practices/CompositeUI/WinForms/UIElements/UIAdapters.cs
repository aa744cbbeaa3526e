/*
 * Lets composite UI extension sites be Infragistics toolbars managers, popup menu tools or
 * explorer bars. Each factory's Supports says which elements it accepts, and its GetAdapter wraps
 * that element in an adapter over the collection it should fill. The framework then passes UI
 * elements to the adapter's Add and Remove. For toolbars, manager.Tools holds the root tools,
 * keyed by Key; any other tools collection receives an instance placed by key.
 */
using System;
using System.Globalization;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.Utility;

namespace Infragistics.Practices.CompositeUI.WinForms.UIElements
{
    /// <summary>
    /// Adds tools to a tools collection of a toolbars manager (its root tools or a popup menu's
    /// tools): the tool becomes a root tool of the manager when it is not one yet, and its placed
    /// copy goes into the collection.
    /// </summary>
    public class ToolsCollectionUIAdapter : UIElementAdapter<ToolBase>
    {
        private readonly ToolsCollection tools;
        private readonly UltraToolbarsManager manager;

        public ToolsCollectionUIAdapter(ToolsCollection tools, UltraToolbarsManager manager)
        {
            Guard.ArgumentNotNull(tools, "tools");
            Guard.ArgumentNotNull(manager, "manager");
            this.tools = tools;
            this.manager = manager;
        }

        protected override ToolBase Add(ToolBase uiElement)
        {
            // When the target is the manager's own root tools, the element itself is stored only
            // if no root tool has its key yet. It is returned either way, so with a duplicate key
            // the caller gets back an element that was never added.
            if (ReferenceEquals(tools, manager.Tools))
            {
                if (!manager.Tools.Exists(uiElement.Key))
                    manager.Tools.Add(uiElement);
                return uiElement;
            }
            // The root tool is registered before AddTool places it by key, and the instance
            // AddTool returns, not uiElement, is what the caller gets and later passes to Remove.
            if (!manager.Tools.Exists(uiElement.Key))
                manager.Tools.Add(uiElement);
            return tools.AddTool(uiElement.Key);
        }

        protected override void Remove(ToolBase uiElement)
        {
            // Removes the element from whichever collection holds it, so it works the same for
            // root tools and menu tools; an element with no parent collection is left alone.
            if (uiElement.ParentCollection != null)
                uiElement.ParentCollection.Remove(uiElement);
        }
    }

    /// <summary>
    /// Makes adapters for the elements of a toolbars manager: a popup menu tool of a manager (its
    /// tools) or the manager itself (its root tools).
    /// </summary>
    public class UltraToolbarsUIAdapterFactory : IUIElementAdapterFactory
    {
        public IUIElementAdapter GetAdapter(object uiElement)
        {
            Guard.ArgumentNotNull(uiElement, "uiElement");
            UltraToolbarsManager manager = uiElement as UltraToolbarsManager;
            if (manager != null)
                return new ToolsCollectionUIAdapter(manager.Tools, manager);
            PopupMenuTool menu = uiElement as PopupMenuTool;
            // A popup menu with no manager is rejected, because the adapter needs a manager whose
            // root tools it can register into.
            if (menu != null && menu.Manager != null)
                return new ToolsCollectionUIAdapter(menu.Tools, menu.Manager);
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                "No toolbars adapter can be made for {0}.", uiElement.GetType()), "uiElement");
        }

        public bool Supports(object uiElement)
        {
            // Mirrors the checks in GetAdapter, so GetAdapter throws only for elements this
            // returns false for.
            return uiElement is UltraToolbarsManager
                || (uiElement is PopupMenuTool && ((PopupMenuTool)uiElement).Manager != null);
        }
    }

    /// <summary>
    /// Adds groups to an explorer bar.
    /// </summary>
    public class UltraExplorerBarGroupsUIAdapter : UIElementAdapter<UltraExplorerBarGroup>
    {
        private readonly UltraExplorerBar explorerBar;

        public UltraExplorerBarGroupsUIAdapter(UltraExplorerBar explorerBar)
        {
            Guard.ArgumentNotNull(explorerBar, "explorerBar");
            this.explorerBar = explorerBar;
        }

        protected override UltraExplorerBarGroup Add(UltraExplorerBarGroup uiElement)
        {
            return explorerBar.Groups.Add(uiElement);
        }

        protected override void Remove(UltraExplorerBarGroup uiElement)
        {
            explorerBar.Groups.Remove(uiElement);
        }
    }

    public class UltraExplorerBarUIAdapterFactory : IUIElementAdapterFactory
    {
        public IUIElementAdapter GetAdapter(object uiElement)
        {
            Guard.ArgumentNotNull(uiElement, "uiElement");
            UltraExplorerBar explorerBar = uiElement as UltraExplorerBar;
            if (explorerBar == null)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    "No explorer bar adapter can be made for {0}.", uiElement.GetType()), "uiElement");
            return new UltraExplorerBarGroupsUIAdapter(explorerBar);
        }

        public bool Supports(object uiElement)
        {
            return uiElement is UltraExplorerBar;
        }
    }
}
