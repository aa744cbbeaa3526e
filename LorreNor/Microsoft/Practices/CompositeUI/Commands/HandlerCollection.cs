/*
 * Keeps, for one work item, the handler proxies registered against each command name and answers
 * lookups for them. A dictionary maps each name to a set of proxies: Add creates a set on first
 * use, the Remove overloads take proxies out, and FindAllHandlers cleans before returning a copied
 * list. Add, Remove, FindAllHandlers and Clean all lock one shared object. Each removal also
 * discards dead proxies in the sets it scans and drops sets that become empty. The work item is
 * held weakly, and once it is gone or terminated, the next Clean empties everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;

namespace Microsoft.Practices.CompositeUI.Commands
{
    internal class HandlerCollection<THandlerAttribute> where THandlerAttribute : HandlerAttribute
    {
        /// <summary>
        /// Held weakly, so this collection does not by itself keep the work item reachable;
        /// WorkItem returns null once it has been collected.
        /// </summary>
        private readonly WeakReference wrWorkItem;

        /// <summary>
        /// Contains a list of command handlers mapped to a collection of handler attributes keyed by
        /// the command name.
        /// </summary>
        private readonly Dictionary<string, HashSet<HandlerProxy<THandlerAttribute>>> handlerProxies =
            new Dictionary<string, HashSet<HandlerProxy<THandlerAttribute>>>();

        /// <summary>
        /// Guards handlerProxies. Monitor locks are reentrant, so FindAllHandlers can call Clean
        /// while already holding this lock.
        /// </summary>
        private readonly object lockObject = new object();

        public HandlerCollection(WorkItem workItem)
        {
            wrWorkItem = new WeakReference(workItem);
            ExceptionHandlingService = workItem.GetExceptionHandlingService(true);
            InstrumentationServices = workItem.GetInstrumentationService(true);
        }

        public WorkItem WorkItem
        {
            get
            {
                return (WorkItem)wrWorkItem.Target;
            }
        }

        public int Count
        {
            // Counts command names that have a set, not individual handlers.
            get { return handlerProxies.Count; }
        }

        public IExceptionHandlingService ExceptionHandlingService { get; private set; }
        public IInstrumentationService InstrumentationServices { get; private set; }

        public bool TryGetService<TService>(out TService service)
        {
            service = default(TService);
            WorkItem wk = WorkItem;
            if(wk == null) return false;
            service = wk.Services.Get<TService>(false);
            // A result equal to default(TService), which is null for reference types, is reported
            // as not found.
            return !Equals(service, default(TService));
        }

        #region Add/Remove members

        /// <summary>
        /// Registers the command handler.
        /// </summary>
        /// <param name="handlerAttribute">The command handler attribute.</param>
        /// <param name="commandHandler">The command handler.</param>
        /// <param name="targetId">Id of the target value.</param>
        /// <param name="methodInfo">The method handler for the command.</param>
        public bool Add(THandlerAttribute handlerAttribute, object commandHandler, string targetId, MethodInfo methodInfo)
        {
            lock (lockObject)
            {
                HashSet<HandlerProxy<THandlerAttribute>> handlerProxySet;
                // Sets are keyed by CommandName alone, so handlers for one name in different
                // scopes share a set; the scoped FindAllHandlers filters them later.
                if (!handlerProxies.TryGetValue(handlerAttribute.CommandName, out handlerProxySet))
                {
                    handlerProxySet = new HashSet<HandlerProxy<THandlerAttribute>>();
                    handlerProxies.Add(handlerAttribute.CommandName, handlerProxySet);
                }

                var proxy = new HandlerProxy<THandlerAttribute>(this, handlerAttribute, commandHandler, targetId, methodInfo);
                // Returns false, leaving the set unchanged, when it already holds a proxy that
                // HandlerProxy's equality treats as the same.
                return handlerProxySet.Add(proxy);
            }
        }

        /// <summary>
        /// Removes all the registered handlers of a specific object.
        /// </summary>
        /// <param name="handlerContainer">The object which has command subcription.</param>
        public bool Remove(object handlerContainer)
        {
            bool result = false;

            lock (lockObject)
            {
                // Iterates over a snapshot of the dictionary, so entries can be removed inside the
                // loop without invalidating the enumerator.
                foreach (var commandHandlerList in handlerProxies.ToArray())
                {
                    // Matches are copied to an array for the same reason, and dead proxies of any
                    // container are removed along the way.
                    foreach (var handlerProxy in commandHandlerList.Value.Where(item => !item.IsAlive || item.HandlerContainerInstance == handlerContainer).ToArray())
                    {
                        // Only removing the container's own proxies makes the result true; pruning
                        // dead proxies alone leaves it false.
                        if(handlerProxy.HandlerContainerInstance == handlerContainer) result = true;
                        commandHandlerList.Value.Remove(handlerProxy);
                    }

                    if (commandHandlerList.Value.Count == 0)
                        handlerProxies.Remove(commandHandlerList.Key);
                }
            }

            return result;
        }

        /// <summary>
        /// Removes all the registered handlers identified by the command handler attribute, the command object and the method handler passed.
        /// </summary>
        /// <param name="handlerAttribute">Command handler attribute.</param>
        /// <param name="handlerContainer">The object which has command subcription.</param>
        /// <param name="methodInfo">Command handler member that can subscribe to the command.</param>
        public bool Remove(THandlerAttribute handlerAttribute, object handlerContainer, MethodInfo methodInfo)
        {
            bool result = false;
            // A null methodInfo fails here with a NullReferenceException, before the lock is
            // taken.
            RuntimeMethodHandle emptyMethodHandle = methodInfo.MethodHandle;

            lock (lockObject)
            {
                HashSet<HandlerProxy<THandlerAttribute>> proxyList;
                // Only the set for this command name is scanned, and the attribute's scope is not
                // compared. Returning inside the lock statement still releases the lock.
                if (!handlerProxies.TryGetValue(handlerAttribute.CommandName, out proxyList))
                    return false;

                // && binds tighter than ||, so a proxy is removed when it is dead, or when both
                // its container and its method handle match.
                HandlerProxy<THandlerAttribute>[] handlerProxiesToRemove =
                    proxyList.Where(
                        item =>
                        !item.IsAlive ||
                        item.HandlerContainerInstance == handlerContainer && item.MethodHandle == emptyMethodHandle).
                        ToArray();

                foreach (HandlerProxy<THandlerAttribute> handlerProxy in handlerProxiesToRemove)
                {
                    if(handlerProxy.HandlerContainerInstance == handlerContainer) result = true;
                    proxyList.Remove(handlerProxy);
                }
                
                if (proxyList.Count == 0)
                    handlerProxies.Remove(handlerAttribute.CommandName);
            }

            return result;
        }

        /// <summary>
        /// Removes the registered handlers identified by the handler proxy passed as an argument
        /// </summary>
        /// <param name="handlerProxy">Handler proxy that identifies what kind of handlers will be removed.</param>
        public bool Remove(HandlerProxy<THandlerAttribute> handlerProxy)
        {
            bool result = false;
            
            lock (lockObject)
            {
                foreach (var commandHandlerList in handlerProxies.ToArray())
                {
                    // The casts force a reference comparison, so only this exact proxy instance
                    // matches, not one that merely compares equal.
                    foreach (HandlerProxy<THandlerAttribute> proxyInCollection in commandHandlerList.Value.Where(item=>!item.IsAlive || (object)item == (object)handlerProxy).ToArray())
                    {
                        if((object)proxyInCollection == (object)handlerProxy) result = true;
                        commandHandlerList.Value.Remove(proxyInCollection);
                    }
                    
                    if (commandHandlerList.Value.Count == 0)
                        handlerProxies.Remove(commandHandlerList.Key);
                }
            }

            return result;
        }

        #endregion

        #region Find members

        public IList<HandlerProxy<THandlerAttribute>> FindAllHandlers(string commandName)
        {
            if (commandName == null) throw new ArgumentNullException("commandName");

            lock (lockObject)
            {
                // Cleaning first means a terminated or collected work item yields no handlers.
                Clean();

                HashSet<HandlerProxy<THandlerAttribute>> commandHandlerList;
                if (!handlerProxies.TryGetValue(commandName, out commandHandlerList))
                    return new HandlerProxy<THandlerAttribute>[0];

                // ToList copies the matches, so callers can iterate over them after the lock is
                // released.
                return commandHandlerList.Where(i => i.IsAlive).ToList();
            }
        }

        public IList<HandlerProxy<THandlerAttribute>> FindAllHandlers(string commandName, CommandScope scope)
        {
            if (commandName == null) throw new ArgumentNullException("commandName");

            lock (lockObject)
            {
                Clean();

                HashSet<HandlerProxy<THandlerAttribute>> commandHandlerList;
                if (!handlerProxies.TryGetValue(commandName, out commandHandlerList))
                    return new HandlerProxy<THandlerAttribute>[0];

                // Filters by both scope and IsAlive, since one set can hold several scopes for the
                // same name.
                return commandHandlerList.Where(i => i.CommandScope == scope && i.IsAlive).ToList();
            }
        }

        #endregion

        #region Cleanup methods
        
        public void Clean()
        {
            lock (lockObject)
            {
                // When the work item is collected or terminated, all registrations are dropped at
                // once rather than checked one by one.
                if (WorkItem == null || (WorkItem != null && WorkItem.Status == WorkItemStatus.Terminated))
                {
                    handlerProxies.Clear();
                    return;
                }

                // Otherwise only dead proxies are removed, along with names whose sets end up
                // empty, using snapshots so the collections can change during the loop.
                foreach (var commandHandlerList in handlerProxies.ToArray())
                {
                    foreach (var commandProxy in  commandHandlerList.Value.Where(item => !item.IsAlive).ToArray())
                    {
                        commandHandlerList.Value.Remove(commandProxy);
                    }

                    if (commandHandlerList.Value.Count == 0)
                        handlerProxies.Remove(commandHandlerList.Key);
                }
            }
        }
        #endregion

    }
}
