/*
 * Publishes events through an in-memory channel and checks what the messages carry. The channel
 * implements only the dictionary form of PublishEvent. The calls that take a name, time, relevance
 * or scope are not its members, yet their messages appear in the channel's list, so they reach it
 * through that dictionary method. The checks cover the fields of a published message, a binary
 * round trip with a null attribute, and a local channel refusing a global event before anything is
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LorreNor.EventPubSub;
using Xunit;

namespace Tests.EventPubSub
{
    public class EventPublicationTests
    {
        /// <summary>
        /// Records each message it builds, so a test can see what actually reached the channel.
        /// </summary>
        private sealed class Channel : IPublicationChannel
        {
            public Channel(EventScope scope)
            {
                Scope = scope;
            }

            public readonly List<EventMessage> Published = new List<EventMessage>();

            public EventMessage PublishEvent(IDictionary<string, object> eventAttributes)
            {
                var message = new EventMessage(eventAttributes);
                Published.Add(message);
                // The counter rises with the list, so it always equals Published.Count.
                TotalEventPublished++;
                return message;
            }

            public long TotalEventPublished { get; private set; }

            public bool CanPublish => true;

            public Guid PubID { get; } = Guid.NewGuid();

            public EventScope Scope { get; }
        }

        [Fact]
        public void APublishedEventCarriesItsNameTimeAndRelevance()
        {
            var channel = new Channel(EventScope.Local);
            var created = new DateTime(2026, 3, 1, 10, 0, 0);

            // The 90-minute relevance and the attribute dictionary end up as fields of a single
            // message, read back below.
            var message = channel.PublishEvent("DocumentSigned", created, TimeSpan.FromMinutes(90), new Dictionary<string, object> { { "Document", "D-1" } });

            // Exactly one message was recorded, and it is the instance the call returned.
            Assert.Same(message, Assert.Single(channel.Published));
            Assert.Equal("DocumentSigned", message.Name);
            Assert.Equal(created, message.CreateTime);
            Assert.Equal(TimeSpan.FromMinutes(90), message.RelevanceInterval);
            Assert.Equal("D-1", message["Document"]);
        }

        [Fact]
        public void AnEventWithAnEmptyAttributeIsTransferred()
        {
            var channel = new Channel(EventScope.Local);
            // This overload takes no relevance interval, and the attribute "Document" is present
            // with a null value.
            var message = channel.PublishEvent("DocumentSigned", DateTime.Now, new Dictionary<string, object> { { "Document", null } });

            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                // The message goes through BinaryFormatter and back, so it must be serializable
                // even when an attribute value is null.
                formatter.Serialize(stream, message);
                stream.Position = 0;
                var copy = (EventMessage)formatter.Deserialize(stream);
                Assert.Equal("DocumentSigned", copy.Name);
                Assert.Null(copy["Document"]);
            }
        }

        [Fact]
        public void ALocalChannelRefusesAGlobalEvent()
        {
            var channel = new Channel(EventScope.Local);
            // The channel's scope is Local and the event asks for GlobalNonTransitive, so the call
            // throws ArgumentException.
            Assert.Throws<ArgumentException>(() => channel.PublishEvent("Shutdown", DateTime.Now, EventScope.GlobalNonTransitive, new Dictionary<string, object>()));
            // The refusal happens before the dictionary method runs, so nothing is recorded.
            Assert.Empty(channel.Published);
        }
    }
}
