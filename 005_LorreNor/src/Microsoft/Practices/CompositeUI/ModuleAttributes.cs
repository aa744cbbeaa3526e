using System;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Names the module an assembly holds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class ModuleAttribute : Attribute
    {
        public ModuleAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Names a module the assembly's module must be loaded after.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The simple <see cref="IWorkItemActivationService"/>: activating a work item deactivates its
    /// active sibling work items, so one child of a work item is active at a time.
    /// </summary>
    public class WorkItemActivationService : IWorkItemActivationService
    {
        private bool changing;

        public void ChangeStatus(WorkItem item)
        {
            if (item == null) throw new ArgumentNullException("item");
            if (changing || item.Status != WorkItemStatus.Active || item.Parent == null)
                return;
            changing = true;
            try
            {
                foreach (System.Collections.Generic.KeyValuePair<string, WorkItem> sibling in item.Parent.WorkItems)
                    if (!ReferenceEquals(sibling.Value, item) && sibling.Value.Status == WorkItemStatus.Active)
                        sibling.Value.Deactivate();
            }
            finally
            {
                changing = false;
            }
        }
    }
}
