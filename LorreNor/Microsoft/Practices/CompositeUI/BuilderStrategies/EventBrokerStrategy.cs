/*
 * Builder strategy that finds the WorkItem an object belongs to during build-up and tear-down. It
 * registers or unregisters the object with EventInspector for that WorkItem, then passes control
 * to the next strategy in the chain.
 */
using System;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.BuilderStrategies
{
    public class EventBrokerStrategy : BuilderStrategy
    {
        public override object BuildUp(IBuilderContext context, Type t, object existing, string id)
        {
            WorkItem work = GetWorkItem(context, existing);

            if (work != null)
                EventInspector.Register(existing, work);

            return base.BuildUp(context, t, existing, id);
        }

        public override object TearDown(IBuilderContext context, object item)
        {
            WorkItem work = GetWorkItem(context, item);

            if (work != null)
                EventInspector.Unregister(item, work);

            return base.TearDown(context, item);
        }

        /// <summary>
        /// A WorkItem counts as its own owner. Any other object gets the WorkItem the context
        /// locator holds under the unnamed WorkItem key; when that is null, registration is
        /// skipped.
        /// </summary>
        private static WorkItem GetWorkItem(IBuilderContext context, object item)
        {
            if (item is WorkItem)
                return item as WorkItem;

            return context.Locator.Get<WorkItem>(new DependencyResolutionLocatorKey(typeof (WorkItem), null));
        }
    }
}
