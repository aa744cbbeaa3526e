/*
 * Pairs a trigger with a delegate of a specific action type. Create builds the closed generic
 * TriggerAction<T> by reflection, so a caller that holds only a Type and a Delegate gets a typed
 * wrapper.
 */
using System;

namespace LorreNor.GenericPlatform.Automation
{
    public class TriggerAction
    {
        public static TriggerAction Create(AbstractTrigger trigger, Type actionType, Delegate delegateInstance)
        {
            var type = typeof(TriggerAction<>).MakeGenericType(actionType);
            // Activator matches the constructor against the runtime types of the arguments. If
            // delegateInstance is not an actionType, no constructor matches and an exception is
            // thrown.
            var instance = Activator.CreateInstance(type, trigger, delegateInstance);
            return (TriggerAction)instance;
        }
    }

    public class TriggerAction<TAction> : TriggerAction
    {
        public TriggerAction(AbstractTrigger trigger, TAction action)
        {
            Trigger = trigger;
            Action = action;
        }


        public AbstractTrigger Trigger { get; }
        public TAction Action { get; }
    }
}
