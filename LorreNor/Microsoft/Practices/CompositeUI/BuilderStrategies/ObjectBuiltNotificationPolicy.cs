/*
 * Builder policy that holds, per WorkItem, the delegates ObjectBuiltNotificationStrategy calls
 * with each object built up in that WorkItem or torn down from it.
 */
using System.Collections.Generic;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.BuilderStrategies
{
    public class ObjectBuiltNotificationPolicy : IBuilderPolicy
    {
        public delegate void ItemNotification(object item);

        public Dictionary<WorkItem, ItemNotification> AddedDelegates = new Dictionary<WorkItem, ItemNotification>();
        public Dictionary<WorkItem, ItemNotification> RemovedDelegates = new Dictionary<WorkItem, ItemNotification>();
    }
}
