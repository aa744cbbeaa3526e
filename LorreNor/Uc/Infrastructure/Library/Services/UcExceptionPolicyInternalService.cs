/*
 * Adapts a host IExceptionHandlingService: each of its members forwards the arguments unchanged to
 * the wrapped service and returns its result. The Obsolete attribute with error set to true makes
 * any code that references this type fail to compile.
 */
using System;
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    [Obsolete("Данный вид обработчика устарел. Используйте: IExceptionHandlingService", true)]
    internal class UcExceptionPolicyInternalService : IUcExceptionPolicyInternalService, IExceptionHandlingService
    {
        private readonly IExceptionHandlingService hostExceptionPolicyService;

        /// <summary>
        /// Only code inside this assembly can construct the adapter, and the wrapped service is its
        /// only state.
        /// </summary>
        internal UcExceptionPolicyInternalService(IExceptionHandlingService hostExceptionPolicyService)
        {
            this.hostExceptionPolicyService = hostExceptionPolicyService;
        }

        #region Implementation of IExceptionHandlingService

        /// <summary>
        /// The members are explicit interface implementations, so they can be reached only through
        /// an IExceptionHandlingService reference.
        /// </summary>
        IExceptionHandlingHistory IExceptionHandlingService.CreateHandlingHistory()
        {
            return hostExceptionPolicyService.CreateHandlingHistory();
        }

        IExceptionHandlingContext IExceptionHandlingService.CreateHandlingContext(
            Exception exceptionToHandle, IServiceProvider serviceProvider, IExceptionHandlingHistory history, string eventName)
        {
            return hostExceptionPolicyService.CreateHandlingContext(exceptionToHandle, serviceProvider, history, eventName);
        }

        /// <summary>
        /// This overload also passes the profiling entry through to the host.
        /// </summary>
        IExceptionHandlingContext IExceptionHandlingService.CreateHandlingContext(Exception exceptionToHandle, IServiceProvider serviceProvider,
                                                    IExceptionHandlingHistory history, string eventName, IProfilingEntry profilingEntry)
        {
            return hostExceptionPolicyService.CreateHandlingContext(exceptionToHandle, serviceProvider, history, eventName, profilingEntry);
        }

        /// <summary>
        /// policyNames is passed through as given, and the host decides how to apply it.
        /// </summary>
        void IExceptionHandlingService.HandleException(IExceptionHandlingContext context, string policyNames)
        {
            hostExceptionPolicyService.HandleException(context, policyNames);
        }
        #endregion
    }
}
