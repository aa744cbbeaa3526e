namespace Microsoft.Practices.CompositeUI.Commands
{
    using System;
    using System.Globalization;
    using EventBroker;

    public class EventTopicCommand : Command
    {
        private const string TopicNameFormat = "topic://EventTopicCommand/{0}";

        public EventTopicCommand()
        {
            // Topic firing defaults to Descendants; callers may change Scope afterwards.
            Scope = PublicationScope.Descendants;
        }

        #region base implementation

        public PublicationScope Scope { get; set; }

        protected override void OnExecuteAction(object sender, EventArgs e)
        {
            /* The default behaviour of the base class Execute method will execute
             * the default command handler first.  This may allow a user to
             * override the default command handler. */
            if(WorkItem == null) return;

            Exception outerException;
            // Default handlers run first. An exception they report is thrown before the topic
            // fires, so the topic is not raised after a failed default handler.
            TryExecuteInternal(DefaultCommandHandlersFilter, WorkItem, sender, e, null, out outerException);

            if(outerException != null)
                throw outerException;

            string topicName = string.Format(CultureInfo.InstalledUICulture, TopicNameFormat, Name);
            EventTopic eventTopic = WorkItem.EventTopics.Get(topicName);
            // Nothing is fired when Get yields no topic for this name.
            if (eventTopic != null)
            {
                eventTopic.Fire(sender, e, WorkItem, Scope);
            }
        }

        #endregion
    }
}
