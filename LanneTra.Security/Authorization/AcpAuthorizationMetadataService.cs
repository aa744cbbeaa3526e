/*
 * Serves authorization metadata (tokens and descriptive infos for subjects, subsystems,
 * attributes, activities, groups and structural contexts) by forwarding each interface call to a
 * cache authorization provider. The provider comes from the injected factory's Create(false). It
 * is requested lazily on the first call of any method and then reused by every later call on the
 * same instance. Each method awaits the shared provider task, then awaits the matching provider
 * method with the same arguments and cancellation token, and returns that result unchanged. The
 * methods need no particular call order.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// Service for retrieving authorization metadata (subjects, attributes, etc.)
    /// </summary>
    internal class AcpAuthorizationMetadataService : IAcpAuthorizationMetadataService
    {
        /// <summary>
        /// Holds provider creation as a task, so the factory runs at most once per instance and
        /// concurrent first callers all await the same task. Lazy's default thread-safety mode
        /// keeps the delegate from running twice. A creation that faults or is cancelled stays
        /// cached, so every later call on this instance rethrows that same failure.
        /// </summary>
        private readonly Lazy<Task<IAcpCacheAuthorizationProvider>> authorizationProvider;

        public AcpAuthorizationMetadataService(IAcpCacheAuthorizationProviderFactory authorizationProviderFactory)
        {
            // Only the delegate is stored here. The factory is not touched until some method first
            // reads Value, so constructing the service does no provider work.
            authorizationProvider = new Lazy<Task<IAcpCacheAuthorizationProvider>>(() => authorizationProviderFactory.Create(false));
        }

        async Task<SecuritySubjectToken> IAcpAuthorizationMetadataService.GetSubjectTokenAsync(string subject, CancellationToken cancellationToken)
        {
            // The caller's token is not passed to provider creation, so cancelling affects only
            // the forwarded call on the next line, not a creation already in progress.
            // ConfigureAwait(false) on both awaits lets continuations run without the caller's
            // synchronization context.
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetSubjectTokenAsync(subject, cancellationToken).ConfigureAwait(false);
        }

        async Task<SecuritySubsystemToken> IAcpAuthorizationMetadataService.GetSubsystemTokenAsync(SecuritySubsystem subsystem, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetSubsystemTokenAsync(subsystem, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The attribute array goes to the provider as given and the returned array comes straight
        /// back; any matching of order or length to the input is decided by the provider.
        /// </summary>
        async Task<SecurityAttributeToken[]> IAcpAuthorizationMetadataService.GetAttributeTokensAsync(SecuritySubsystemToken subsystemToken, SecurityAttribute[] attributes, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetAttributeTokensAsync(subsystemToken, attributes, cancellationToken).ConfigureAwait(false);
        }

        async Task<SecurityActivityToken[]> IAcpAuthorizationMetadataService.GetActivityTokensAsync(SecuritySubsystemToken subsystemToken, SecurityActivity[] activities, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetActivityTokensAsync(subsystemToken, activities, cancellationToken).ConfigureAwait(false);
        }

        async Task<SecuritySubsystemInfo[]> IAcpAuthorizationMetadataService.GetRegisteredSubsystemsAsync(CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetRegisteredSubsystemsAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Parameterless overload: it forwards to the provider's parameterless
        /// GetStructContextTokensAsync rather than to the overload that takes names.
        /// </summary>
        async Task<SecurityStructContextToken[]> IAcpAuthorizationMetadataService.GetStructContextTokensAsync(CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetStructContextTokensAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Struct context names are passed through unchanged; null or empty arrays reach the
        /// provider as they are.
        /// </summary>
        async Task<SecurityStructContextToken[]> IAcpAuthorizationMetadataService.GetStructContextTokensAsync(string[] structContexts, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetStructContextTokensAsync(structContexts, cancellationToken).ConfigureAwait(false);
        }

        async Task<SecurityGroupToken[]> IAcpAuthorizationMetadataService.GetGroupTokensAsync(string[] groups, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetGroupTokensAsync(groups, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reuses the provider's token-taking method by passing an empty array. What an empty array
        /// returns depends entirely on the provider.
        /// </summary>
        async Task<SecurityStructContextInfo[]> IAcpAuthorizationMetadataService.GetStructContextInfosAsync(CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetStructContextInfosAsync(Array.Empty<SecurityStructContextToken>(), cancellationToken).ConfigureAwait(false);
        }

        async Task<SecurityStructContextInfo[]> IAcpAuthorizationMetadataService.GetStructContextInfosAsync(SecurityStructContextToken[] structContexts, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetStructContextInfosAsync(structContexts, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The activity type is forwarded alongside the subsystem token, so filtering by type
        /// happens in the provider.
        /// </summary>
        async Task<SecurityActivityInfo[]> IAcpAuthorizationMetadataService.GetRegisteredActivitiesAsync(SecuritySubsystemToken subsystemToken, ActivityType activityType, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetRegisteredActivitiesAsync(subsystemToken, activityType, cancellationToken).ConfigureAwait(false);
        }

        async Task<SecurityAttributeInfo[]> IAcpAuthorizationMetadataService.GetAttributeInfosAsync(SecurityAttributeToken[] tokens, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetAttributeInfosAsync(tokens, cancellationToken).ConfigureAwait(false);
        }

        async Task<SecuritySubsystemInfo[]> IAcpAuthorizationMetadataService.GetSubsystemInfosAsync(SecuritySubsystemToken[] tokens, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetSubsystemInfosAsync(tokens, cancellationToken).ConfigureAwait(false);
        }

        async Task<SecurityActivityInfo[]> IAcpAuthorizationMetadataService.GetActivityInfosAsync(SecurityActivityToken[] tokens, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetActivityInfosAsync(tokens, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Like the other info lookups, the group token array is neither checked nor copied here
        /// before it is handed to the provider.
        /// </summary>
        async Task<SecurityGroupInfo[]> IAcpAuthorizationMetadataService.GetGroupInfosAsync(SecurityGroupToken[] tokens, CancellationToken cancellationToken)
        {
            var provider = await authorizationProvider.Value.ConfigureAwait(false);
            return await provider.GetGroupInfosAsync(tokens, cancellationToken).ConfigureAwait(false);
        }
    }
}
