/*
 * Builder strategy that runs a supplied callback whenever the object being built is a WorkItem
 * with no Parent and with HideParent false.
 */
using Microsoft.Practices.ObjectBuilder;
using System;

namespace Microsoft.Practices.CompositeUI.BuilderStrategies
{
    internal class RootWorkItemInitializationStrategy : BuilderStrategy
    {
        public delegate void RootWorkItemInitializationCallback();
        private readonly RootWorkItemInitializationCallback callback;

        public RootWorkItemInitializationStrategy(RootWorkItemInitializationCallback callback)
        {
            this.callback = callback;
        }

        public override object BuildUp(
            IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            var existingAsWorkItem = existing as WorkItem;
            // The callback runs before later strategies in the chain see the object. It fires on
            // every such build-up, not only the first.
            if(existingAsWorkItem != null && !existingAsWorkItem.HideParent && existingAsWorkItem.Parent == null)
                callback();

            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }
    }
}
