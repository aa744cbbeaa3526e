using System;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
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
                foreach (KeyValuePair<string, WorkItem> sibling in item.Parent.WorkItems)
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
