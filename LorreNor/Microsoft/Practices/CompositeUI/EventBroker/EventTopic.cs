/*
 * Implements named event topics. Each publication hooks a publisher's real event with a delegate
 * that calls Fire. Each subscription holds its subscriber and work item weakly and remembers its
 * thread option. Fire copies, under the lock, the live subscriptions the publication scope
 * reaches, then calls them outside the lock and throws the exceptions of synchronous calls
 * together as one EventTopicException. Subscriptions whose subscriber has been collected are
 * pruned whenever the list is read or changed. Dispose unhooks every publisher event and empties
 * both lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// Which subscribers a publication reaches: those of every work item, of the publishing work
    /// item only, or of the publishing work item and its descendants.
    /// </summary>
    public enum PublicationScope
    {
        Global,
        WorkItem,
        Descendants
    }

    /// <summary>
    /// The thread a subscriber is called on.
    /// </summary>
    public enum ThreadOption
    {
        Publisher,
        /// <summary>
        /// Queued on the thread pool: Fire does not wait for it, and an exception from this
        /// subscriber is only written to the trace.
        /// </summary>
        Background,
        /// <summary>
        /// Sent through the synchronisation context that was current on the thread making the
        /// subscription; with no context, or when already on it, the call runs directly.
        /// </summary>
        UserInterface
    }

    /// <summary>
    /// A named event of the application. Publishers fire it; it calls the subscribers that the
    /// publication scope reaches, each on the thread it asked for.
    /// </summary>
    [DebuggerDisplay("EventTopic: {Name}")]
    public class EventTopic : IDisposable
    {
        private readonly string name;
        private readonly List<Subscription> subscriptions = new List<Subscription>();
        private readonly List<Publication> publications = new List<Publication>();
        /// <summary>
        /// While false, Fire returns at once and calls no subscriber; publications stay hooked.
        /// </summary>
        private bool enabled = true;

        public EventTopic()
        {
        }

        public EventTopic(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public int SubscriptionCount
        {
            // Counts live subscribers only, because dead ones are pruned first.
            get { lock (subscriptions) { Clean(); return subscriptions.Count; } }
        }

        public void AddSubscription(object subscriber, string handlerMethodName, WorkItem workItem, ThreadOption threadOption)
        {
            // With no parameter types the handler is found by name alone, and reflection throws
            // AmbiguousMatchException if several overloads share that name.
            AddSubscription(subscriber, handlerMethodName, null, workItem, threadOption);
        }

        public void AddSubscription(object subscriber, string handlerMethodName, Type[] parameterTypes, WorkItem workItem, ThreadOption threadOption)
        {
            if (subscriber == null) throw new ArgumentNullException("subscriber");
            if (string.IsNullOrEmpty(handlerMethodName)) throw new ArgumentNullException("handlerMethodName");
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            MethodInfo method = parameterTypes == null
                ? subscriber.GetType().GetMethod(handlerMethodName, flags)
                : subscriber.GetType().GetMethod(handlerMethodName, flags, null, parameterTypes, null);
            if (method == null)
                throw new EventBrokerException(string.Format(CultureInfo.CurrentCulture,
                    "The subscriber {0} has no method {1}.", subscriber.GetType(), handlerMethodName));
            ParameterInfo[] parameters = method.GetParameters();
            // Call always passes (sender, e), so the handler must take exactly two parameters, the
            // second EventArgs or a type derived from it.
            if (parameters.Length != 2 || !typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType))
                throw new EventBrokerException(string.Format(CultureInfo.CurrentCulture,
                    "The method {0}.{1} does not have an event handler signature.", subscriber.GetType(), handlerMethodName));

            lock (subscriptions)
            {
                Clean();
                // A repeat registration of the same object and method is ignored, so the handler
                // runs once per firing.
                foreach (Subscription existing in subscriptions)
                    if (existing.Subscriber == subscriber && existing.Method == method)
                        return;
                subscriptions.Add(new Subscription(subscriber, method, workItem, threadOption));
            }
        }

        public void RemoveSubscription(object subscriber, string handlerMethodName)
        {
            // Removes by method name, so every overload of that name goes, and prunes dead
            // subscribers in the same pass.
            lock (subscriptions)
                subscriptions.RemoveAll(s => !s.IsAlive || (s.Subscriber == subscriber && s.Method.Name == handlerMethodName));
        }

        /// <summary>
        /// Hooks the publisher's event so that raising it fires this topic.
        /// </summary>
        public void AddPublication(object publisher, string eventName, WorkItem workItem, PublicationScope scope)
        {
            if (publisher == null) throw new ArgumentNullException("publisher");
            // The event may be non-public; a missing name throws before anything is hooked.
            EventInfo eventInfo = publisher.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (eventInfo == null)
                throw new EventBrokerException(string.Format(CultureInfo.CurrentCulture,
                    "The publisher {0} has no event {1}.", publisher.GetType(), eventName));
            lock (publications)
            {
                // An event already linked to this topic is not hooked again, so raising it fires
                // the topic once.
                foreach (Publication existing in publications)
                    if (existing.Publisher == publisher && existing.EventInfo == eventInfo)
                        return;
                // The constructor attaches the handler to the publisher's event; if it throws,
                // nothing is stored.
                Publication publication = new Publication(this, publisher, eventInfo, workItem, scope);
                publications.Add(publication);
            }
        }

        public void RemovePublication(object publisher, string eventName)
        {
            lock (publications)
            {
                // A null event name removes every publication of this publisher. FindAll returns a
                // new list, so removing from publications inside the loop is allowed.
                foreach (Publication publication in publications.FindAll(p => p.Publisher == publisher && (eventName == null || p.EventInfo.Name == eventName)))
                {
                    publication.Unhook();
                    publications.Remove(publication);
                }
            }
        }

        /// <summary>
        /// Calls the subscribers reached from <paramref name="workItem"/> by the scope. Exceptions of
        /// the subscribers called on the publisher's thread are collected and thrown together as an
        /// <see cref="EventTopicException"/>.
        /// </summary>
        public virtual void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            if (!enabled)
                return;
            // Targets are copied under the lock and called after it is released, so a subscriber
            // that adds or removes subscriptions to this topic while being called does not change
            // the list being iterated.
            List<Subscription> targets = new List<Subscription>();
            lock (subscriptions)
            {
                Clean();
                foreach (Subscription subscription in subscriptions)
                    if (Reaches(scope, workItem, subscription.WorkItem))
                        targets.Add(subscription);
            }

            List<Exception> exceptions = new List<Exception>();
            foreach (Subscription subscription in targets)
                subscription.Invoke(sender, e, exceptions);
            // Each call catches what its subscriber throws, so one failure does not stop the later
            // subscribers; the exceptions are reported only after all have run.
            if (exceptions.Count > 0)
                throw new EventTopicException(this, exceptions.AsReadOnly());
        }

        private static bool Reaches(PublicationScope scope, WorkItem publisherWorkItem, WorkItem subscriberWorkItem)
        {
            switch (scope)
            {
                case PublicationScope.Global:
                    return true;
                case PublicationScope.WorkItem:
                    // Reaches only subscribers registered with the very same work item, and none
                    // when the publisher has no work item.
                    return publisherWorkItem != null && subscriberWorkItem == publisherWorkItem;
                default:
                    // Walks up from the subscriber's work item. With publisher work item P, a
                    // subscriber in a child C of P visits C, then P, and matches; a subscriber in
                    // P's parent never meets P. A subscriber whose work item is null or collected
                    // is reached only by Global.
                    for (WorkItem current = subscriberWorkItem; current != null; current = current.Parent)
                        if (current == publisherWorkItem)
                            return true;
                    return false;
            }
        }

        private void Clean()
        {
            // Drops subscriptions whose subscriber has been collected; every caller holds the
            // subscriptions lock.
            subscriptions.RemoveAll(s => !s.IsAlive);
        }

        public void Dispose()
        {
            // Unhooking removes the topic's handlers from the publishers' events, so raising those
            // events no longer reaches this topic.
            lock (publications)
            {
                foreach (Publication publication in publications)
                    publication.Unhook();
                publications.Clear();
            }
            lock (subscriptions)
                subscriptions.Clear();
        }

        private sealed class Subscription
        {
            /// <summary>
            /// Weak references let a subscriber and its work item be collected while subscribed;
            /// the topic does not keep them alive.
            /// </summary>
            private readonly WeakReference subscriber;
            private readonly WeakReference workItem;
            private readonly SynchronizationContext context;

            public Subscription(object subscriber, MethodInfo method, WorkItem workItem, ThreadOption threadOption)
            {
                this.subscriber = new WeakReference(subscriber);
                this.workItem = new WeakReference(workItem);
                Method = method;
                ThreadOption = threadOption;
                // Captured now, so later UI calls are marshalled to the context of the thread that
                // made the subscription.
                if (threadOption == ThreadOption.UserInterface)
                    context = SynchronizationContext.Current;
            }

            public MethodInfo Method { get; private set; }
            public ThreadOption ThreadOption { get; private set; }

            public object Subscriber
            {
                get { return subscriber.Target; }
            }

            public WorkItem WorkItem
            {
                get { return (WorkItem)workItem.Target; }
            }

            public bool IsAlive
            {
                get { return subscriber.IsAlive; }
            }

            public void Invoke(object sender, EventArgs e, List<Exception> exceptions)
            {
                // Reading the target once into a local keeps it reachable from the null check
                // through the call.
                object target = Subscriber;
                if (target == null)
                    return;
                switch (ThreadOption)
                {
                    case ThreadOption.Background:
                        // A null exception list makes failures go to the trace, because Fire may
                        // already have returned by the time this runs.
                        ThreadPool.QueueUserWorkItem(delegate { Call(target, sender, e, null); });
                        break;
                    case ThreadOption.UserInterface:
                        // Send blocks until the call completes, so its exceptions still join this
                        // firing's list.
                        if (context != null && context != SynchronizationContext.Current)
                            context.Send(delegate { Call(target, sender, e, exceptions); }, null);
                        else
                            Call(target, sender, e, exceptions);
                        break;
                    default:
                        Call(target, sender, e, exceptions);
                        break;
                }
            }

            private void Call(object target, object sender, EventArgs e, List<Exception> exceptions)
            {
                try
                {
                    // Method.Invoke wraps what the subscriber throws in TargetInvocationException;
                    // the inner exception is what gets kept or traced.
                    Method.Invoke(target, new[] { sender, e });
                }
                catch (TargetInvocationException ex)
                {
                    if (exceptions == null)
                        Trace.TraceError("EventTopic subscriber {0}.{1} failed: {2}", target.GetType(), Method.Name, ex.InnerException);
                    else
                        lock (exceptions)
                            exceptions.Add(ex.InnerException);
                }
            }
        }

        private sealed class Publication
        {
            private readonly EventTopic topic;
            private readonly WeakReference workItem;
            /// <summary>
            /// Unhook must pass the same delegate instance for the removal to match.
            /// </summary>
            private readonly Delegate handler;

            public Publication(EventTopic topic, object publisher, EventInfo eventInfo, WorkItem workItem, PublicationScope scope)
            {
                this.topic = topic;
                this.workItem = new WeakReference(workItem);
                Publisher = publisher;
                EventInfo = eventInfo;
                Scope = scope;
                // Binding OnPublisherEvent to the event's own delegate type succeeds only if that
                // type takes a sender and an EventArgs-derived argument and returns void;
                // otherwise CreateDelegate throws.
                MethodInfo fire = typeof(Publication).GetMethod("OnPublisherEvent", BindingFlags.NonPublic | BindingFlags.Instance);
                handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, fire);
                // GetAddMethod(true) returns the add accessor even when it is non-public.
                eventInfo.GetAddMethod(true).Invoke(publisher, new object[] { handler });
            }

            public object Publisher { get; private set; }
            public EventInfo EventInfo { get; private set; }
            public PublicationScope Scope { get; private set; }

            public void Unhook()
            {
                EventInfo.GetRemoveMethod(true).Invoke(Publisher, new object[] { handler });
            }

            private void OnPublisherEvent(object sender, EventArgs e)
            {
                // The work item is read at firing time; if it has been collected, Fire gets null,
                // which only Global scope still reaches.
                topic.Fire(sender, e, (WorkItem)workItem.Target, Scope);
            }
        }
    }

    /// <summary>
    /// Thrown when a subscriber or publisher lacks the named method or event, or when the method
    /// does not have an event handler signature.
    /// </summary>
    [Serializable]
    public class EventBrokerException : Exception
    {
        public EventBrokerException()
        {
        }

        public EventBrokerException(string message)
            : base(message)
        {
        }

        public EventBrokerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected EventBrokerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exceptions thrown by the subscribers of one firing.
    /// </summary>
    [Serializable]
    public class EventTopicException : Exception
    {
        /// <summary>
        /// The topic and the exception list are not serialised, so both properties return null
        /// after deserialisation.
        /// </summary>
        [NonSerialized]
        private readonly EventTopic topic;
        [NonSerialized]
        private readonly IList<Exception> exceptions;

        public EventTopicException()
        {
        }

        /// <summary>
        /// The first collected exception becomes the inner exception; Exceptions holds all of them.
        /// </summary>
        public EventTopicException(EventTopic topic, IList<Exception> exceptions)
            : base(string.Format(CultureInfo.CurrentCulture, "Subscribers of the event topic '{0}' threw {1} exception(s).",
                topic == null ? null : topic.Name, exceptions == null ? 0 : exceptions.Count),
                exceptions != null && exceptions.Count > 0 ? exceptions[0] : null)
        {
            this.topic = topic;
            this.exceptions = exceptions;
        }

        protected EventTopicException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public EventTopic Topic
        {
            get { return topic; }
        }

        public IList<Exception> Exceptions
        {
            get { return exceptions; }
        }
    }
}
