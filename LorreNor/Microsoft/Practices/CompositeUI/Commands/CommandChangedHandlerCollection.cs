/*
 * Holds change-handler registrations for a work item, using HandlerCollection's behaviour
 * unchanged.
 */
namespace Microsoft.Practices.CompositeUI.Commands
{
    internal class CommandChangedHandlerCollection : HandlerCollection<CommandChangedHandlerAttribute>
    {
        public CommandChangedHandlerCollection(WorkItem workItem) : base(workItem)
        {
        }
    }
}
