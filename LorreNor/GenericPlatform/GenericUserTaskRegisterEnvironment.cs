/*
 * Owns the registration service built for one lifetime context. Dispose stores whatever
 * DisposeHelpers.SafeDispose returns, and the volatile field lets other threads reading
 * Registration see that update.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using LorreNor.Shared;

    public class GenericUserTaskRegisterEnvironment : IDisposable
    {
        private volatile GenericUserTaskRegistrationService registration;

        internal GenericUserTaskRegisterEnvironment(GenericUserTaskNodesLifetimeContext lifetimeContext)
        {
            registration = new GenericUserTaskRegistrationService(lifetimeContext);
        }

        public GenericUserTaskRegistrationService Registration => registration;

        public void Dispose()
        {
            registration = DisposeHelpers.SafeDispose(registration);
        }
    }
}
