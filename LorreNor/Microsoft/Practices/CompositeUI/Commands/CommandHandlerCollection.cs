/*
 * Holds command-handler registrations for a work item via HandlerCollection.
 */
namespace Microsoft.Practices.CompositeUI.Commands
{
    internal class CommandHandlerCollection : HandlerCollection<CommandHandlerAttribute>
    {
        public CommandHandlerCollection(WorkItem workItem) : base(workItem)
        {
        }
    }
}
