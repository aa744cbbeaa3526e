/*
 * Binds a trigger type's action methods to delegates on demand and caches them. Create scans the
 * descriptor's type once for public, non-generic instance methods marked with
 * TriggerActionAttribute. Initialize then resolves the trigger instance from the public services.
 * After that, GetActions binds the found methods to that instance for each requested delegate type
 * and caches the result per type. Initialize must run once before GetActions, because binding goes
 * through GetTriggerInstance, which throws until the trigger exists.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LorreNor.Catalog;
using LorreNor.Shared;

namespace LorreNor.GenericPlatform.Automation;

internal sealed class TriggerProxy
{
        private static readonly Type ActionFactoryAttributeType = typeof(TriggerActionAttribute);
        /// <summary>
        /// Bound action lists keyed by delegate type. The cache is filled only by GetActions and
        /// never cleared, so a binding is reused for the proxy's lifetime.
        /// </summary>
        private readonly Dictionary<Type, Actions> actionFactoryBoxes;
        private readonly List<MethodInfo> actionMethods;
        /// <summary>
        /// Null until Initialize runs, which is exactly what IsInitialized reports.
        /// </summary>
        private AbstractTrigger trigger;

        private TriggerProxy(TriggerDescriptor descriptor, List<MethodInfo> actionMethods)
        {
            TriggerDescriptor = descriptor ?? throw new ArgumentNullException(nameof(descriptor));
            this.actionMethods = actionMethods;
            actionFactoryBoxes = new Dictionary<Type, Actions>();
        }

        public bool IsInitialized => trigger != null;

        public TriggerDescriptor TriggerDescriptor { get; }

        public static TriggerProxy Create(TriggerDescriptor descriptor)
        {
            if (descriptor == null)
                throw new ArgumentNullException(nameof(descriptor));

            // Public instance methods include those inherited from base types.
            var methods = descriptor.CorrespondingType.GetMethods(BindingFlags.Instance | BindingFlags.Public);
            var actionMethods = new List<MethodInfo>();

            foreach (var method in methods)
            {
                if (method.IsGenericMethod)
                    continue;
                // With inherit set to false, only attributes applied directly to this method
                // declaration count.
                var customAttributes = method.GetCustomAttributes(ActionFactoryAttributeType, false);
                if (customAttributes.Length == 0)
                    continue;
                actionMethods.Add(method);
            }

            return new TriggerProxy(descriptor, actionMethods);
        }

        public Dictionary<Type, Actions> GetActions(Type[] actionTypes)
        {
            if (actionTypes == null)
                throw new ArgumentNullException(nameof(actionTypes));

            var result = new Dictionary<Type, Actions>();
            
            foreach (var actionType in actionTypes)
            {
                // Types that are not delegates are skipped silently, so the result can hold fewer
                // entries than actionTypes.
                if (!typeof(Delegate).IsAssignableFrom(actionType))
                    continue;
                Actions actions;
                if (actionFactoryBoxes.TryGetValue(actionType, out actions))
                {
                    // Because result is keyed by type, a type repeated in actionTypes makes Add
                    // throw ArgumentException, here or in the branch below.
                    result.Add(actionType, actions);
                }
                else
                {
                    // The first request for a type does the binding and needs an initialized
                    // trigger. Later requests get the same Actions object back.
                    actions = Actions.Create(this, actionType, actionMethods);
                    actionFactoryBoxes.Add(actionType, actions);
                    result.Add(actionType, actions);
                }
            }

            return result;
        }

        public AbstractTrigger GetTriggerInstance()
        {
            if (trigger == null)
                throw new InvalidOperationException("Данный триггер не создан.");
            return trigger;
        }

        public void Initialize(IServiceCollection privateServices, IReadOnlyServiceCollection publicServices)
        {
            if (trigger != null)
                throw new InvalidOperationException("Данный триггер был ранее создан.");
            // The resolved service is cast to AbstractTrigger, so an object of another type throws
            // InvalidCastException.
            trigger = (AbstractTrigger) publicServices.Resolve(TriggerDescriptor.CorrespondingType);
        }

        /// <summary>
        /// Read-only list of one trigger's action methods bound to a single delegate type, kept in
        /// the order the methods were found.
        /// </summary>
        public class Actions : IReadOnlyList<TriggerAction>
        {
            private readonly List<TriggerAction> actions;

            private Actions(TriggerProxy triggerProxy, AbstractTrigger triggerInstance, Type actionType, List<TriggerAction> actions)
            {
                this.actions = actions;
                TriggerProxy = triggerProxy;
                TriggerInstance = triggerInstance;
                ActionType = actionType;
            }

            public static Actions Create(TriggerProxy triggerProxy, Type actionType, List<MethodInfo> methodInfos)
            {
                var actions = new List<TriggerAction>();
                // Throws InvalidOperationException if Initialize has not run.
                var triggerInstance = triggerProxy.GetTriggerInstance();
                foreach (var methodInfo in methodInfos)
                {
                    // With throwOnBindFailure false, CreateDelegate returns null instead of
                    // throwing when the method signature does not fit actionType. Each delegate
                    // type therefore collects only compatible methods. For example, given void
                    // A(int) and bool B(), Action<int> yields just A.
                    var action = Delegate.CreateDelegate(actionType, triggerInstance, methodInfo, false);
                    if (action == null)
                        continue;
                    // The wrapper's Trigger is the same instance the delegate is bound to.
                    var triggerAction = TriggerAction.Create(triggerInstance, actionType, action);
                    actions.Add(triggerAction);
                }
                return new Actions(triggerProxy, triggerInstance, actionType, actions);
            }


            public TriggerProxy TriggerProxy { get; }
            public AbstractTrigger TriggerInstance { get; }
            public Type ActionType { get; }

            public int Count => actions.Count;

            public TriggerAction this[int index] => actions[index];

            #region System.Collections.IEnumerable implementation
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
            #endregion System.Collections.IEnumerable implementation

            #region IEnumerable<TriggerAction> implementation
            public IEnumerator<TriggerAction> GetEnumerator() => actions.GetEnumerator();
            #endregion IEnumerable<TriggerAction> implementation
        }
}
