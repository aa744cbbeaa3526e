/*
 * Extension overloads of PublishEvent that build the attribute dictionary a channel publishes.
 * Each overload copies the caller's attributes into a new dictionary, adds Name and CreateTime
 * plus at most one overload-specific attribute, and passes the result to the channel's own
 * PublishEvent. The caller's dictionary is never modified.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.EventPubSub
{
    /// <summary>
    /// Статический класс расширения для интерфейса <see cref="IPublicationChannel"/> 
    /// </summary>
    public static class IPublicationChannelHelper
    {
        public static EventMessage PublishEvent(this IPublicationChannel channel, string name, DateTime createTime, IDictionary<string, object> otherAttributes)
        {
            if (channel == null) throw new ArgumentNullException("channel", "channel is null.");
            // A null otherAttributes makes the Dictionary constructor throw ArgumentNullException.
            // The reserved keys are added with Add, so attributes that already contain "Name" or
            // "CreateTime" cause an ArgumentException.
            var dict = new Dictionary<string, object>(otherAttributes);
            dict.Add("Name", name);
            dict.Add("CreateTime", createTime);
            return channel.PublishEvent(dict);
        }
        public static EventMessage PublishEvent(this IPublicationChannel channel, string name, DateTime createTime, Guid replacementKey, IDictionary<string, object> otherAttributes)
        {
            if (channel == null) throw new ArgumentNullException("channel", "channel is null.");
            var dict = new Dictionary<string, object>(otherAttributes);
            dict.Add("Name", name);
            dict.Add("CreateTime", createTime);
            // The key is stored in its string form, not as a Guid.
            dict.Add("ReplacementKey", replacementKey.ToString());
            return channel.PublishEvent(dict);
        }
        public static EventMessage PublishEvent(this IPublicationChannel channel, string name, DateTime createTime,
            EventScope scope, IDictionary<string, object> otherAttributes)
        {
            if (channel == null) throw new ArgumentNullException("channel", "channel is null.");
            // A local-scope channel may not publish a GlobalNonTransitive event, and the error
            // message shows the publisher id in braces.
            if (scope == EventScope.GlobalNonTransitive && channel.Scope == EventScope.Local)
            {
                throw new ArgumentException(
                    string.Format(
                        "Publisher with id {{{0}}} is registered with local scope can't publish global messages!",
                        channel.PubID.ToString()), "scope");
            }
            var dict = new Dictionary<string, object>(otherAttributes);
            dict.Add("Name", name);
            dict.Add("CreateTime", createTime);
            // The scope is stored as the enum value itself, unlike the replacement key and
            // relevance interval, which are stored as strings.
            dict.Add("Scope", scope);
            return channel.PublishEvent(dict);
        }
        public static EventMessage PublishEvent(this IPublicationChannel channel, string name, DateTime createTime, TimeSpan relevanceInterval, IDictionary<string, object> otherAttributes)
        {
            if (channel == null) throw new ArgumentNullException("channel", "channel is null.");
            var dict = new Dictionary<string, object>(otherAttributes);
            dict.Add("Name", name);
            dict.Add("CreateTime", createTime);
            // Stored as TimeSpan.ToString output; for example, five minutes becomes "00:05:00".
            dict.Add("RelevanceInterval", relevanceInterval.ToString());
            return channel.PublishEvent(dict);
        }
    }
}
