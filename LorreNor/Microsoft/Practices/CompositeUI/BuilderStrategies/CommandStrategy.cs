/*
 * Connects the handler methods of each built object to the work item it belongs to during
 * build-up, and disconnects them at tear-down. Handler methods are found by reflection over the
 * type and its base types, and the result is cached per type in one static dictionary shared under
 * a lock. The work item is the object itself when it is one; otherwise it is the work item
 * registered in the builder's locator. The policy class resolves a requested type to the work item
 * itself or, once the work item is initialized, to one of its services.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.BuilderStrategies
{
    /// <summary>
    /// Registers the [CommandHandler] and [CommandChangedHandler] methods of a built object with the
    /// work item it is built in, and removes them when the object is torn down.
    /// </summary>
    public class CommandStrategy : BuilderStrategy
    {
        /// <summary>
        /// Shared by every instance of the strategy and keyed by the concrete runtime type, so each
        /// subclass gets its own array, which also holds the handlers it inherits.
        /// </summary>
        private static readonly Dictionary<Type, MethodInfo[]> handlerMethods = new Dictionary<Type, MethodInfo[]>();

        public override object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            if (existing != null)
            {
                MethodInfo[] methods = GetHandlerMethods(existing.GetType());
                if (methods.Length > 0)
                {
                    WorkItem workItem = GetWorkItem(context, existing);
                    if (workItem != null)
                    {
                        foreach (MethodInfo method in methods)
                        {
                            // A method may carry several attributes of each kind; each one is
                            // added on its own, together with the object and its build id.
                            foreach (CommandHandlerAttribute attribute in method.GetCustomAttributes(typeof(CommandHandlerAttribute), true))
                                workItem.CommandHandlers.Add(attribute, existing, idToBuild, method);
                            foreach (CommandChangedHandlerAttribute attribute in method.GetCustomAttributes(typeof(CommandChangedHandlerAttribute), true))
                                workItem.CommandChangedHandlers.Add(attribute, existing, idToBuild, method);
                        }
                    }
                }
            }
            // Handlers are added before base.BuildUp passes the object on to the next strategy in
            // the chain.
            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }

        public override object TearDown(IBuilderContext context, object item)
        {
            // Tear-down removes all of the item's entries with a single Remove call per
            // collection, rather than method by method. The Has checks run first, so a collection
            // is only touched when the work item reports having handlers of that kind.
            if (GetHandlerMethods(item.GetType()).Length > 0)
            {
                WorkItem workItem = GetWorkItem(context, item);
                if (workItem != null)
                {
                    if (workItem.HasCommandHandlers)
                        workItem.CommandHandlers.Remove(item);
                    if (workItem.HasCommandChangedHandlers)
                        workItem.CommandChangedHandlers.Remove(item);
                }
            }
            return base.TearDown(context, item);
        }

        private static WorkItem GetWorkItem(IBuilderContext context, object item)
        {
            WorkItem workItem = item as WorkItem;
            if (workItem != null)
                return workItem;
            // The work item is looked up under a null id, the same key that
            // ManagedObjectCollection uses to find its work item.
            return context.Locator.Get<WorkItem>(new DependencyResolutionLocatorKey(typeof(WorkItem), null));
        }

        private static MethodInfo[] GetHandlerMethods(Type type)
        {
            lock (handlerMethods)
            {
                MethodInfo[] methods;
                if (handlerMethods.TryGetValue(type, out methods))
                    return methods;
                List<MethodInfo> found = new List<MethodInfo>();
                // DeclaredOnly combined with the walk up the base types lists each method once, at
                // the level that declares it. Methods of object itself are never examined.
                for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
                {
                    foreach (MethodInfo method in current.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    {
                        // IsDefined matches HandlerAttribute and any attribute type derived from
                        // it; inherit false limits the check to this declaration.
                        if (method.IsDefined(typeof(HandlerAttribute), false))
                            found.Add(method);
                    }
                }
                methods = found.ToArray();
                // A type with no handlers caches an empty array, so later build-ups and tear-downs
                // of that type skip both the reflection walk and the work-item lookup.
                handlerMethods[type] = methods;
                return methods;
            }
        }
    }

    /// <summary>
    /// Puts the objects built in a work item with a dependency-resolution policy: unattributed
    /// parameters are filled from the work item (its own type) and its services.
    /// </summary>
    public class WorkItemDependencyResolverPolicy : IDependencyResolverPolicy
    {
        public bool TryResolve(IBuilderContext context, Type dependencyType, string name, out object value)
        {
            value = null;
            // With no locator, or no work item in it, the method returns false with value left
            // null.
            WorkItem workItem = context.Locator == null ? null
                : context.Locator.Get<WorkItem>(new DependencyResolutionLocatorKey(typeof(WorkItem), null));
            if (workItem == null)
                return false;
            // A dependency typed as WorkItem, or as any type the work item's class derives from or
            // implements, receives the work item itself.
            if (dependencyType.IsInstanceOfType(workItem))
            {
                value = workItem;
                return true;
            }
            // Services are only asked once the work item is initialized; before that, every other
            // type fails to resolve.
            return workItem.IsInitialized && workItem.Services.TryGet(dependencyType, out value);
        }
    }
}
