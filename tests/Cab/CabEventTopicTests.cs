/*
 * Checks how the event broker routes one topic between objects built in work items whose builder
 * runs the event broker strategy. Each test builds a fresh root with NewRoot, adds child work
 * items, subscribers and a publisher, raises the event and counts calls on the subscribers. The
 * publication's scope decides which work items are reached: global reaches siblings, while a
 * WorkItem scope stays local. The last test fires the topic directly and inspects the exception
 * that collects subscriber failures.
 */
using System;
using LorreNor.Instrumentation;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.BuilderStrategies;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Xunit;

namespace Tests.Cab
{
    /// <summary>
    /// Event topics: a publication declared on an object built in a work item reaches the
    /// subscribers its scope covers.
    /// </summary>
    public class CabEventTopicTests
    {
        /// <summary>
        /// Every publication and subscription attribute below names this string, so all four
        /// classes join the same topic.
        /// </summary>
        private const string Topic = "topic://Cab.Tests/SubsystemChanged";

        public class CabSubscriber
        {
            /// <summary>
            /// Counts deliveries so a test can tell one call from none or two.
            /// </summary>
            public int Received;
            public object LastSender;

            [EventSubscription(Topic)]
            public void OnSubsystemChanged(object sender, EventArgs e)
            {
                Received++;
                LastSender = sender;
            }
        }

        public class CabGlobalPublisher
        {
            /// <summary>
            /// Global scope lets a raise from the first work item reach subscribers in its sibling
            /// as well, as the first test asserts.
            /// </summary>
            [EventPublication(Topic, PublicationScope.Global)]
            public event EventHandler SubsystemChanged;

            public void Raise()
            {
                SubsystemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public class CabLocalPublisher
        {
            /// <summary>
            /// WorkItem scope keeps delivery inside the publisher's own work item; the second test
            /// checks this against a subscriber in a sibling.
            /// </summary>
            [EventPublication(Topic, PublicationScope.WorkItem)]
            public event EventHandler SubsystemChanged;

            public void Raise()
            {
                SubsystemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public class CabFailingSubscriber
        {
            [EventSubscription(Topic)]
            public void OnSubsystemChanged(object sender, EventArgs e)
            {
                // Throws on every call, so the third test can show that the other subscriber still
                // runs and that the failure is collected.
                throw new InvalidOperationException("подписчик упал");
            }
        }

        /// <summary>
        /// The tests rely on EventBrokerStrategy in the initialization stage to hook the
        /// publication and subscription attributes of every object added to a work item. The
        /// default singleton policy keeps built objects.
        /// </summary>
        private static WorkItem NewRoot()
        {
            var builder = new Builder();
            builder.Strategies.AddNew<EventBrokerStrategy>(BuilderStage.Initialization);
            builder.Policies.SetDefault<ISingletonPolicy>(new SingletonPolicy(true));
            var root = new WorkItem();
            root.InitializeRootWorkItem(builder);
            // Builds the root itself before any child work item or item is added under it.
            root.BuildUp();
            return root;
        }

        [Fact]
        public void AGlobalPublicationReachesTheSubscribersOfEveryWorkItem()
        {
            WorkItem root = NewRoot();
            WorkItem first = root.WorkItems.AddNew<WorkItem>("first");
            WorkItem second = root.WorkItems.AddNew<WorkItem>("second");
            var inFirst = first.Items.AddNew<CabSubscriber>();
            var inSecond = second.Items.AddNew<CabSubscriber>();
            // The publisher lives in the first work item; the second work item shares only the
            // root as its parent.
            var publisher = first.Items.AddNew<CabGlobalPublisher>();

            publisher.Raise();

            Assert.Equal(1, inFirst.Received);
            Assert.Equal(1, inSecond.Received);
            // The sender seen by subscribers is the publishing object, because Raise passes this.
            Assert.Same(publisher, inSecond.LastSender);
        }

        [Fact]
        public void AWorkItemPublicationStaysInItsWorkItemAndARemovedSubscriberHearsNothing()
        {
            WorkItem root = NewRoot();
            WorkItem first = root.WorkItems.AddNew<WorkItem>("first");
            WorkItem second = root.WorkItems.AddNew<WorkItem>("second");
            var inFirst = first.Items.AddNew<CabSubscriber>();
            var inSecond = second.Items.AddNew<CabSubscriber>();
            var publisher = first.Items.AddNew<CabLocalPublisher>();

            publisher.Raise();
            // Removing the subscriber from its work item detaches it, so the second Raise leaves
            // its count at 1 rather than 2.
            first.Items.Remove(inFirst);
            publisher.Raise();

            Assert.Equal(1, inFirst.Received);
            // The sibling hears neither raise of a WorkItem-scoped publication, so its count stays
            // 0.
            Assert.Equal(0, inSecond.Received);
        }

        [Fact]
        public void TheOtherSubscribersStillRunWhenOneThrowsAndTheFailureIsReported()
        {
            WorkItem root = NewRoot();
            root.Items.AddNew<CabFailingSubscriber>();
            var listener = root.Items.AddNew<CabSubscriber>();

            // Fires on the root with global scope and no publisher object. The broker runs every
            // subscriber and then throws a single EventTopicException that carries the failures.
            var error = Assert.Throws<EventTopicException>(() =>
                root.EventTopics[Topic].Fire(this, EventArgs.Empty, root, PublicationScope.Global));

            Assert.Equal(1, listener.Received);
            // Exactly one inner exception, from CabFailingSubscriber; the listener's count of 1
            // shows that it ran despite that throw.
            Assert.IsType<InvalidOperationException>(Assert.Single(error.Exceptions));
        }
    }
}
