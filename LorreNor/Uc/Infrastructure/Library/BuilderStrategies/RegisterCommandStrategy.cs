/*
 * During object build-up, looks up the WorkItem held in the builder context's locator under its
 * type with no id. If one is found, it reads every RegisterCommandAttribute on the built object's
 * type, inherited ones included, and registers them on that work item's Commands. Control then
 * passes to the next strategy through base.BuildUp.
 */
namespace LorreNor.Uc.Infrastructure.Library.BuilderStrategies
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using LorreNor.Uc.Infrastructure.Interface.Constants;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Commands;
    using Microsoft.Practices.ObjectBuilder;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class RegisterCommandStrategy : BuilderStrategy
    {
        private static readonly Type WorkItemType = typeof (WorkItem);
        private static readonly Type RegisterCommandAttributeType = typeof (RegisterCommandAttribute);

        public override object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            var key = new DependencyResolutionLocatorKey(WorkItemType, null);
            var workItem = context.Locator.Get<WorkItem>(key);
            // With no work item in the locator no commands are registered, but the object still
            // continues down the chain.
            if (workItem != null)
            {
                // existing must be non-null here, since GetType on null throws
                // NullReferenceException.
                var itemType = existing.GetType();
                var attributes = itemType.GetCustomAttributes(RegisterCommandAttributeType, true).Cast<RegisterCommandAttribute>();
                workItem.Commands.RegisterCommands(attributes);
            }
            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }
    }
}
