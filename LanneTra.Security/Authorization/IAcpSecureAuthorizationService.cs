/*
 * Public async contract for listing permission tokens, matching the internal provider's
 * GetSecurePermissions family shape for shape but under GetPermissions names. The whole-subsystem
 * array overload is obsolete, and GetPermissionCollectionAsync takes the same tokens plus an
 * ActivityType.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization;

public interface IAcpSecureAuthorizationService
{
    /// <summary>
    /// Structural context and group are nullable with no default, so either is left out by passing
    /// null.
    /// </summary>
    Task<SecurityPermissionToken[]> GetPermissionsAsync(
        SecuritySubjectToken subjectToken,
        SecurityActivityToken activityToken,
        SecurityStructContextToken? structContextToken,
        SecurityGroupToken? groupToken,
        CancellationToken cancellationToken = default);

    [Obsolete("Can cause combinatorial explosion and memory pressure when a large number of structural contexts are involved. May be removed in the future. Use GetPermissionCollectionAsync instead.")]
    Task<SecurityPermissionToken[]> GetPermissionsAsync(
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);

    Task<SecurityPermissionCollection> GetPermissionCollectionAsync(
        ActivityType activityType,
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);
}
