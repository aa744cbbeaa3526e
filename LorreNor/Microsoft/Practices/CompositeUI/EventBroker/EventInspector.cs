/*
 * Declares the attributes that mark events as publications of named topics and methods as
 * subscriptions to them, and connects them by reflection. Register and Unregister both go through
 * Inspect. Inspect walks the object's instance events and methods, public and non-public, and for
 * each attribute found adds or removes the matching publication or subscription on the work item's
 * topic of that name. Each attribute's scope or thread option is passed on to the topic unchanged.
 */
using System;
using System.Reflection;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// Publishes an event on the topic named: raising it fires the topic with the scope given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true)]
    public sealed class EventPublicationAttribute : Attribute
    {
        /// <summary>
        /// Without a scope, the publication reaches subscribers of every work item.
        /// </summary>
        public EventPublicationAttribute(string topic)
            : this(topic, PublicationScope.Global)
        {
        }

        public EventPublicationAttribute(string topic, PublicationScope scope)
        {
            Topic = topic;
            Scope = scope;
        }

        public string Topic { get; private set; }
        public PublicationScope Scope { get; private set; }
    }

    /// <summary>
    /// Subscribes a method with an event handler signature to the topic named.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventSubscriptionAttribute : Attribute
    {
        /// <summary>
        /// Without a thread option, the subscriber is called on the thread that fires the topic.
        /// </summary>
        public EventSubscriptionAttribute(string topic)
            : this(topic, ThreadOption.Publisher)
        {
        }

        public EventSubscriptionAttribute(string topic, ThreadOption thread)
        {
            Topic = topic;
            Thread = thread;
        }

        public string Topic { get; private set; }
        public ThreadOption Thread { get; private set; }
    }

    /// <summary>
    /// Connects the publications and subscriptions declared on an object with the event topics of
    /// its work item, and disconnects them.
    /// </summary>
    public static class EventInspector
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static void Register(object item, WorkItem workItem)
        {
            Inspect(item, workItem, true);
        }

        public static void Unregister(object item, WorkItem workItem)
        {
            Inspect(item, workItem, false);
        }

        private static void Inspect(object item, WorkItem workItem, bool register)
        {
            // A null object, a null work item, or a work item whose IsInitialized is false makes
            // both registering and unregistering do nothing, with no error.
            if (item == null || workItem == null || !workItem.IsInitialized)
                return;
            Type type = item.GetType();
            foreach (EventInfo eventInfo in type.GetEvents(Members))
            {
                // Since AllowMultiple is set, one event can publish to several topics, one
                // attribute each, and inherited attributes are included.
                foreach (EventPublicationAttribute attribute in eventInfo.GetCustomAttributes(typeof(EventPublicationAttribute), true))
                {
                    if (register)
                        workItem.EventTopics[attribute.Topic].AddPublication(item, eventInfo.Name, workItem, attribute.Scope);
                    else
                    {
                        // A topic that Get does not find is skipped, so unregistering from a topic
                        // that is gone does nothing for that attribute.
                        EventTopic topic = workItem.EventTopics.Get(attribute.Topic);
                        if (topic != null)
                            topic.RemovePublication(item, eventInfo.Name);
                    }
                }
            }
            foreach (MethodInfo method in type.GetMethods(Members))
            {
                foreach (EventSubscriptionAttribute attribute in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                {
                    // The handler's parameter types are passed so the topic picks exactly this
                    // method when several overloads share its name.
                    if (register)
                        workItem.EventTopics[attribute.Topic].AddSubscription(item, method.Name,
                            Array.ConvertAll(method.GetParameters(), p => p.ParameterType), workItem, attribute.Thread);
                    else
                    {
                        // RemoveSubscription matches by method name only, so unregistering one
                        // attributed overload also removes this object's subscriptions to other
                        // overloads of that name on the topic.
                        EventTopic topic = workItem.EventTopics.Get(attribute.Topic);
                        if (topic != null)
                            topic.RemoveSubscription(item, method.Name);
                    }
                }
            }
        }
    }
}
