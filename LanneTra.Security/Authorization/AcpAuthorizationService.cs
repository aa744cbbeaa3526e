/*
 * Answers authorization questions by forwarding them to a cache authorization provider: permission
 * checks, authorized structural contexts, assignments, and a subject's permissions within a
 * subsystem. The provider is created lazily from the injected factory with Create(false) and
 * cached per instance, so each service instance asks the factory separately. The single-permission
 * check is built on the provider's batch check. A static extension class adds blocking wrappers
 * over most of the asynchronous methods for callers that cannot await.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization
{
    internal class AcpAuthorizationService : IAcpAuthorizationService
    {
        /// <summary>
        /// Created once per instance on first use. A failed creation stays cached and is rethrown
        /// to every later call.
        /// </summary>
        private readonly Lazy<Task<IAcpCacheAuthorizationProvider>> authorizationProvider;

        public AcpAuthorizationService(IAcpCacheAuthorizationProviderFactory authorizationProviderFactory)
        {
            authorizationProvider = new Lazy<Task<IAcpCacheAuthorizationProvider>>(() => authorizationProviderFactory.Create(false));
        }

        async Task<bool> IAcpAuthorizationService.AuthorizeAsync(SecuritySubjectToken subjectToken, SecurityPermission permission, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            // Wraps the single permission in a one-element array so only the batch provider call
            // is needed. For permission P the provider receives [P], and a result of [true] yields
            // true. An empty result array would make the index throw IndexOutOfRangeException.
            var results = await provider.AuthorizeAsync(subjectToken, new[] { permission }, cancellationToken).ConfigureAwait(false);
            return results[0];
        }

        async Task<bool[]> IAcpAuthorizationService.AuthorizeAsync(SecuritySubjectToken subjectToken, SecurityPermission[] permissions, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.AuthorizeAsync(subjectToken, permissions, cancellationToken).ConfigureAwait(false);
        }

        async Task<SecurityAuthorizedStructContexts> IAcpAuthorizationService.GetStructContextsAsync(SecuritySubjectToken subjectToken, SecurityActivityToken activityToken, SecurityGroupToken? groupToken, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            // A null groupToken reaches the provider unchanged. The provider method used here is
            // GetContextsAsync.
            return await provider.GetContextsAsync(subjectToken, activityToken, groupToken, cancellationToken).ConfigureAwait(false);
        }

        async Task<AssignmentInfo[]> IAcpAuthorizationService.GetAssignmentsAsync(SecurityPermission permission, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetAssignmentsAsync(permission, cancellationToken).ConfigureAwait(false);
        }

        [Obsolete("Can cause combinatorial explosion and memory pressure when a large number of structural contexts are involved. May be removed in the future. Use GetSubsystemPermissionCollectionAsync instead.")]
        async Task<SecurityPermissionToken[]> IAcpAuthorizationService.GetSubsystemPermissionsAsync(SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            // Returns one token per permission, which the obsolete message warns can grow large
            // when many structural contexts are involved.
            return await provider.GetPermissionsAsync(subjectToken, subsystemToken, cancellationToken).ConfigureAwait(false);
        }

        async Task<SecurityPermissionCollection> IAcpAuthorizationService.GetSubsystemPermissionCollectionAsync(ActivityType activityType, SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken)
        {
            // Unlike the obsolete method, this one also takes an activity type, which is passed
            // through together with the subject and subsystem tokens.
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetPermissionCollectionAsync(activityType, subjectToken, subsystemToken, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Blocking counterparts of the service methods. Each passes no cancellation token, so the wait
    /// cannot be cancelled from here. GetAwaiter().GetResult() rethrows the original exception
    /// instead of wrapping it in an AggregateException.
    /// </summary>
    public static class AcpAuthorizationServiceExtensions
    {
        public static bool AuthorizeSync(this IAcpAuthorizationService service, SecuritySubjectToken subjectToken, SecurityPermission permission)
        {
            // Blocks the calling thread until the single-permission check completes. The service's
            // own awaits use ConfigureAwait(false), so they do not need the caller's context to
            // resume.
            return service.AuthorizeAsync(subjectToken, permission).GetAwaiter().GetResult();
        }

        public static bool[] AuthorizeSync(this IAcpAuthorizationService service, SecuritySubjectToken subjectToken, SecurityPermission[] permissions)
        {
            return service.AuthorizeAsync(subjectToken, permissions).GetAwaiter().GetResult();
        }

        public static SecurityAuthorizedStructContexts GetStructContextsSync(this IAcpAuthorizationService service, SecuritySubjectToken subjectToken, SecurityActivityToken activityToken, SecurityGroupToken groupToken)
        {
            // groupToken is non-nullable here and converts implicitly to the nullable parameter,
            // so this wrapper cannot request the null-group case.
            return service.GetStructContextsAsync(subjectToken, activityToken, groupToken).GetAwaiter().GetResult();
        }

        public static AssignmentInfo[] GetAssignmentsSync(this IAcpAuthorizationService service, SecurityPermission permission)
        {
            // Blocks until the provider returns the assignments for the permission.
            return service.GetAssignmentsAsync(permission).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Marked obsolete so that callers get a warning, as they would for the wrapped method.
        /// Because the wrapper is itself obsolete, its call to the obsolete interface method raises
        /// no warning of its own.
        /// </summary>
        [Obsolete]
        public static SecurityPermissionToken[] GetSubsystemPermissionsSync(this IAcpAuthorizationService service, SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken)
        {
            return service.GetSubsystemPermissionsAsync(subjectToken, subsystemToken).GetAwaiter().GetResult();
        }
    }
}
