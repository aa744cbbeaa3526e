/*
 * Runs while objects are built or torn down, and asks the build context's locator for the work
 * item to use. For a control it walks the child tree. Workspace controls, and component workspaces
 * held in fields, go into Workspaces. Controls whose type carries SmartPartAttribute go into
 * Items, and other controls are descended into. Teardown walks the same tree and removes the
 * controls it finds in Items. A name becomes a key only when it is non-empty and still free;
 * otherwise a null name is passed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// When a control is built in a work item, registers what it contains: workspace controls by
    /// name, workspace components by their WorkspaceName, and [SmartPart] child controls as items
    /// (so they are built up too). Tearing the control down removes them again.
    /// </summary>
    public class ControlSmartPartStrategy : BuilderStrategy
    {
        public override object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            Control control = existing as Control;
            if (control != null)
            {
                // Uses the same key that WorkItem.InitializeFields registers the work item under
                // in its own locator, so a control built inside a work item finds that work item.
                WorkItem workItem = context.Locator.Get<WorkItem>(new DependencyResolutionLocatorKey(typeof(WorkItem), null));
                // Skipped before initialization, because the Items and Workspaces getters of
                // WorkItem throw until then.
                if (workItem != null && workItem.IsInitialized)
                {
                    // The control itself is not registered: only its component workspaces and,
                    // through RegisterControl, its children.
                    RegisterComponents(workItem, control);
                    foreach (Control child in control.Controls)
                        RegisterControl(workItem, child);
                }
            }
            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }

        public override object TearDown(IBuilderContext context, object item)
        {
            Control control = item as Control;
            if (control != null)
            {
                WorkItem workItem = context.Locator.Get<WorkItem>(new DependencyResolutionLocatorKey(typeof(WorkItem), null));
                // Skipped once Status is Terminated, which WorkItem.Dispose sets before it tears
                // down everything the work item owns.
                if (workItem != null && workItem.IsInitialized && workItem.Status != WorkItemStatus.Terminated)
                {
                    foreach (Control child in control.Controls)
                        UnregisterControl(workItem, child);
                }
            }
            return base.TearDown(context, item);
        }

        private static void RegisterControl(WorkItem workItem, Control control)
        {
            // A control already in Items is not visited again, so building the same tree twice
            // does not add it or its children a second time.
            if (workItem.Items.ContainsObject(control))
                return;
            IWorkspace workspace = control as IWorkspace;
            if (workspace != null)
            {
                // Workspaces are matched by reference, so one already registered under any name is
                // not added again. UniqueName passes null when the control's name is empty or
                // already taken.
                if (!ContainsWorkspace(workItem, workspace))
                    workItem.Workspaces.Add(workspace, UniqueName(workItem, control.Name));
                // A workspace control is not looked into: what it shows is registered when shown.
                return;
            }
            // The inherit flag makes subclasses of an attributed control count as smart parts too.
            // The smart part's own children are not walked here.
            if (control.GetType().IsDefined(typeof(SmartPartAttribute), true))
            {
                workItem.Items.Add(control, ItemName(workItem, control.Name));
                return;
            }
            // A plain container: its workspace fields and its children are registered as if they
            // belonged to the outer control.
            RegisterComponents(workItem, control);
            foreach (Control child in control.Controls)
                RegisterControl(workItem, child);
        }

        private static void UnregisterControl(WorkItem workItem, Control control)
        {
            // Removal stops at an item, matching RegisterControl, which never descends below one.
            if (workItem.Items.ContainsObject(control))
            {
                workItem.Items.Remove(control);
                return;
            }
            foreach (Control child in control.Controls)
                UnregisterControl(workItem, child);
        }

        /// <summary>
        /// Workspaces that are components rather than controls (held in the fields of the control,
        /// as designers do) are registered under their WorkspaceName.
        /// </summary>
        private static void RegisterComponents(WorkItem workItem, Control control)
        {
            // Walks from the control's own type up through its base types. Each level reads only
            // the fields it declares (DeclaredOnly), so private fields of base classes are seen
            // too.
            for (Type type = control.GetType(); type != null && type != typeof(Control); type = type.BaseType)
            {
                // Stops at the first type from the Windows Forms assembly. For example, for MyView
                // : UserControl only MyView's fields are read.
                if (type.Assembly == typeof(Control).Assembly)
                    break;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Filters on the declared type before reading any value. A Component-typed
                    // field is still read, because the object in it may implement IWorkspace.
                    if (!typeof(IWorkspace).IsAssignableFrom(field.FieldType) && !typeof(Component).IsAssignableFrom(field.FieldType))
                        continue;
                    IWorkspace workspace = field.GetValue(control) as IWorkspace;
                    // Workspace controls are left to RegisterControl, which reaches them while
                    // walking the control tree.
                    if (workspace == null || workspace is Control || ContainsWorkspace(workItem, workspace))
                        continue;
                    string name = GetWorkspaceName(workspace);
                    // A component workspace with no WorkspaceName property, or with a null or
                    // empty value in it, is not registered at all.
                    if (!string.IsNullOrEmpty(name))
                        workItem.Workspaces.Add(workspace, UniqueName(workItem, name));
                }
            }
        }

        private static string GetWorkspaceName(IWorkspace workspace)
        {
            // Read through TypeDescriptor, so any workspace type with a property named
            // WorkspaceName works. A value that is not a string yields null.
            PropertyDescriptor property = TypeDescriptor.GetProperties(workspace)["WorkspaceName"];
            return property == null ? null : property.GetValue(workspace) as string;
        }

        private static bool ContainsWorkspace(WorkItem workItem, IWorkspace workspace)
        {
            // A linear scan by reference. For example, the same component reached through two
            // fields is added only once.
            foreach (KeyValuePair<string, IWorkspace> pair in workItem.Workspaces)
                if (ReferenceEquals(pair.Value, workspace))
                    return true;
            return false;
        }

        private static string UniqueName(WorkItem workItem, string name)
        {
            // Null tells the caller to add without a name. For example, a second workspace control
            // named main gets null, and the first keeps the key main.
            if (string.IsNullOrEmpty(name) || workItem.Workspaces.Contains(name))
                return null;
            return name;
        }

        private static string ItemName(WorkItem workItem, string name)
        {
            // Searches Items in SearchMode.Local only, so the check covers this work item's own
            // keys.
            if (string.IsNullOrEmpty(name) || workItem.Items.Contains(name, Microsoft.Practices.ObjectBuilder.SearchMode.Local, false))
                return null;
            return name;
        }
    }
}
