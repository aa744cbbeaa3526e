/*
 * Extension methods that fetch the exception-handling and instrumentation services from a work
 * item's Services collection, passing ensureExists through to its generic Get.
 */
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// The platform services the command subsystem reports through.
    /// </summary>
    public static class WorkItemServiceExtensions
    {
        public static IExceptionHandlingService GetExceptionHandlingService(this WorkItem workItem, bool ensureExists)
        {
            return workItem.Services.Get<IExceptionHandlingService>(ensureExists);
        }

        public static IInstrumentationService GetInstrumentationService(this WorkItem workItem, bool ensureExists)
        {
            return workItem.Services.Get<IInstrumentationService>(ensureExists);
        }
    }
}
