/*
 * Public, async-only subset of the internal provider: single and batch checks, structural contexts
 * for an activity, assignments of a permission, and permissions across a subsystem.
 * GetStructContextsAsync and the GetSubsystemPermission methods carry the same parameters as the
 * provider's GetContextsAsync and subsystem-wide permission methods under different names.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization;

public interface IAcpAuthorizationService
{
    Task<bool> AuthorizeAsync(
        SecuritySubjectToken subjectToken,
        SecurityPermission permission,
        CancellationToken cancellationToken = default);

    Task<bool[]> AuthorizeAsync(
        SecuritySubjectToken subjectToken,
        SecurityPermission[] permissions,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// groupToken has no default here, so callers pass null explicitly when no group applies.
    /// </summary>
    Task<SecurityAuthorizedStructContexts> GetStructContextsAsync(
        SecuritySubjectToken subjectToken,
        SecurityActivityToken activityToken,
        SecurityGroupToken? groupToken,
        CancellationToken cancellationToken = default);

    Task<AssignmentInfo[]> GetAssignmentsAsync(
        SecurityPermission permission,
        CancellationToken cancellationToken = default);

    [Obsolete("Can cause combinatorial explosion and memory pressure when a large number of structural contexts are involved. May be removed in the future. Use GetSubsystemPermissionCollectionAsync instead.")]
    Task<SecurityPermissionToken[]> GetSubsystemPermissionsAsync(
    SecuritySubjectToken subjectToken,
    SecuritySubsystemToken subsystemToken,
    CancellationToken cancellationToken = default);

    /// <summary>
    /// Replaces the obsolete method above, adding an ActivityType and returning a
    /// SecurityPermissionCollection.
    /// </summary>
    Task<SecurityPermissionCollection> GetSubsystemPermissionCollectionAsync(
        ActivityType activityType,
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);
}
