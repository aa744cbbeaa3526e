/*
 * Builder strategy that looks up the current WorkItem in the context locator. On build-up it calls
 * that WorkItem's added delegate from ObjectBuiltNotificationPolicy, and on tear-down its removed
 * delegate, before handing on to the next strategy.
 */
using Microsoft.Practices.ObjectBuilder;
using System;

namespace Microsoft.Practices.CompositeUI.BuilderStrategies
{
    public class ObjectBuiltNotificationStrategy : BuilderStrategy
    {
        /// <summary>
        /// Fetched from the first context that reaches this strategy and reused for every later
        /// call, so a different policy in a later context is not seen.
        /// </summary>
        private ObjectBuiltNotificationPolicy policy;

        public override object BuildUp(
            IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            WorkItem work =
                context.Locator.Get<WorkItem>(
                    new DependencyResolutionLocatorKey(typeof(WorkItem), null));

            if (policy == null)
                policy = context.Policies.Get<ObjectBuiltNotificationPolicy>(null, null);

            ObjectBuiltNotificationPolicy.ItemNotification notification;
            // The WorkItem being built is not announced to itself, and a WorkItem with no
            // registered delegate is skipped without notice.
            if (work != null && work != existing &&
                policy.AddedDelegates.TryGetValue(work, out notification))
                notification(existing);

            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }

        public override object TearDown(IBuilderContext context, object item)
        {
            WorkItem work =
                context.Locator.Get<WorkItem>(
                    new DependencyResolutionLocatorKey(typeof(WorkItem), null));

            if (policy == null)
                policy = context.Policies.Get<ObjectBuiltNotificationPolicy>(null, null);

            ObjectBuiltNotificationPolicy.ItemNotification notification;
            if (work != null && policy != null && policy.RemovedDelegates.TryGetValue(work, out notification))
                notification(item);

            return base.TearDown(context, item);
        }
    }
}
