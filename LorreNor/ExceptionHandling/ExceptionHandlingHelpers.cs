/*
 * Extension helpers for exception handling. One helper reads a strategy context's Existing object
 * as an exception handling context. The others check their arguments, create a handling context
 * with a new history, set an optional user-friendly message, run the service's HandleException
 * with policy names or null, and return the context so callers can inspect the outcome.
 */
using LorreNor.Shared;
using LorreNor.Instrumentation;
using System;

namespace LorreNor.ExceptionHandling
{
	public static class ExceptionHandlingContextHelpers
	{
		public static IExceptionHandlingContext GetExceptionHandlingContext(this IStrategyContext context)
		{
			// A direct cast throws InvalidCastException when Existing is some other type; a null
			// Existing comes back as null.
			return (IExceptionHandlingContext)context.Existing;
		}
	}
	
	public static class ExceptionHandlingHelper
	{
        public static IExceptionHandlingContext HandleException(this IExceptionHandlingService handlingService, Exception exception,
            string policyNames, IReadOnlyServiceCollection serviceCollection = null, string eventName = null, string userFriendlyMessage = null, 
            IProfilingEntry pEntry = null)
		{
            if (handlingService == null)
                throw new ArgumentNullException("handlingService");

            if (exception == null)
                throw new ArgumentNullException("exception");

            // Each call asks the service for a new handling history, so separate calls never share
            // one.
            IExceptionHandlingContext handlingContext = handlingService.CreateHandlingContext
                (exception, serviceCollection, handlingService.CreateHandlingHistory(), eventName, pEntry);

            // A null message is stored as an empty string, so the context never holds null for it
            // here.
            handlingContext.UserFriendlyMessage = userFriendlyMessage != null ? userFriendlyMessage : string.Empty;

            handlingService.HandleException(handlingContext, policyNames);

			return handlingContext;
		}
		
        public static IExceptionHandlingContext LogException(this IExceptionHandlingService handlingService, Exception exception,
            IReadOnlyServiceCollection serviceCollection = null, string eventName = null, IProfilingEntry pEntry = null)
		{
            if (handlingService == null)
                throw new ArgumentNullException("handlingService");

            if (exception == null)
                throw new ArgumentNullException("exception");

            IExceptionHandlingContext handlingContext = handlingService.CreateHandlingContext
                (exception, serviceCollection, handlingService.CreateHandlingHistory(), eventName, pEntry);

            // Passes null as the policy names, unlike HandleException above, which forwards the
            // caller's names.
            handlingService.HandleException(handlingContext, null);

			return handlingContext;
		}

        /// <summary>
        /// A string as the third argument selects this overload over the one above, whose third
        /// parameter is a service collection.
        /// </summary>
        public static IExceptionHandlingContext LogException(this IExceptionHandlingService handlingService, Exception exception, 
            string userFriendlyMessage, IReadOnlyServiceCollection serviceCollection = null, string eventName = null, 
            IProfilingEntry pEntry = null)
		{
            if (handlingService == null)
                throw new ArgumentNullException("handlingService");

            if (exception == null)
                throw new ArgumentNullException("exception");

            IExceptionHandlingContext handlingContext = handlingService.CreateHandlingContext
                (exception, serviceCollection, handlingService.CreateHandlingHistory(), eventName, pEntry);

            handlingContext.UserFriendlyMessage = userFriendlyMessage != null ? userFriendlyMessage : string.Empty;

            handlingService.HandleException(handlingContext, null);

			return handlingContext;
		}
	}
}
