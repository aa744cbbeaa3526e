/*
 * Declares the internal authorization contract that turns names into opaque tokens for subjects,
 * subsystems, attributes, activities, structural contexts and groups. It checks permissions for
 * one subject or many, lists what a subject may do and where, and maps tokens back to info
 * records. Many operations come as an async and blocking pair with the same parameters and an
 * optional CancellationToken, while the attribute, activity and group token lookups and the Info
 * lookups are async only. Tokens chain: GetSubsystemToken yields the SecuritySubsystemToken that
 * GetActivityTokensAsync takes, and the SecurityActivityToken it returns is what GetContexts and
 * GetPermissionsAsync take.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization;

internal interface IAcpAuthorizationProvider
{
    /// <summary>
    /// Answers one permission check for one subject token with a plain true or false.
    /// </summary>
    Task<bool> AuthorizeAsync(
        SecuritySubjectToken subjectToken,
        SecurityPermission permission,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Blocking twin of the async check, which still accepts a CancellationToken.
    /// </summary>
    bool Authorize(
        SecuritySubjectToken subjectToken,
        SecurityPermission permission,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Checks several permissions for the same subject, returning an array of flags instead of one
    /// bool.
    /// </summary>
    Task<bool[]> AuthorizeAsync(
        SecuritySubjectToken subjectToken,
        SecurityPermission[] permissions,
        CancellationToken cancellationToken = default);

    bool[] Authorize(
        SecuritySubjectToken subjectToken,
        SecurityPermission[] permissions,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Turns a subject string into the SecuritySubjectToken taken by the Authorize, GetContexts,
    /// BulkAuthorize and permission-listing methods.
    /// </summary>
    Task<SecuritySubjectToken> GetSubjectTokenAsync(
        string subject,
        CancellationToken cancellationToken = default);

    SecuritySubjectToken GetSubjectToken(
        string subject,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Yields the subsystem token that scopes the attribute and activity lookups,
    /// GetRegisteredActivities and the subsystem-wide permission queries.
    /// </summary>
    Task<SecuritySubsystemToken> GetSubsystemTokenAsync(
        SecuritySubsystem subsystem,
        CancellationToken cancellationToken = default);

    SecuritySubsystemToken GetSubsystemToken(
        SecuritySubsystem subsystem,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Both lookups take a subsystem token first, so each call resolves names against one
    /// subsystem.
    /// </summary>
    Task<SecurityAttributeToken[]> GetAttributeTokensAsync(
        SecuritySubsystemToken subsystemToken,
        SecurityAttribute[] attributes,
        CancellationToken cancellationToken = default);

    Task<SecurityActivityToken[]> GetActivityTokensAsync(
        SecuritySubsystemToken subsystemToken,
        SecurityActivity[] activities,
        CancellationToken cancellationToken = default);

    Task<SecuritySubsystemInfo[]> GetRegisteredSubsystemsAsync(
        CancellationToken cancellationToken = default);

    SecuritySubsystemInfo[] GetRegisteredSubsystems(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Takes no names, unlike the string[] overload below, which resolves only the structural
    /// contexts it is given.
    /// </summary>
    Task<SecurityStructContextToken[]> GetStructContextTokensAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// The nullable return means a name can come back as null, which callers must handle before
    /// passing the token on.
    /// </summary>
    Task<SecurityStructContextToken?> GetStructContextTokenAsync(
        string structContext,
        CancellationToken cancellationToken = default);

    SecurityStructContextToken? GetStructContextToken(
        string structContext,
        CancellationToken cancellationToken = default);

    Task<SecurityStructContextToken[]> GetStructContextTokensAsync(
        string[] structContexts,
        CancellationToken cancellationToken = default);

    SecurityStructContextToken[] GetStructContextTokens(
        string[] structContexts,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Group tokens from here are the optional filter that GetContexts and GetPermissionsAsync
    /// accept.
    /// </summary>
    Task<SecurityGroupToken[]> GetGroupTokensAsync(
        string[] groups,
        CancellationToken cancellationToken = default);

    Task<SecurityStructContextInfo[]> GetStructContextInfosAsync(
        SecurityStructContextToken[] structContexts,
        CancellationToken cancellationToken = default);

    SecurityStructContextInfo[] GetStructContextInfos(
        SecurityStructContextToken[] structContexts,
        CancellationToken cancellationToken = default);

    Task<SecurityActivityInfo[]> GetRegisteredActivitiesAsync(
        SecuritySubsystemToken subsystemToken,
        ActivityType activityType,
        CancellationToken cancellationToken = default);

    SecurityActivityInfo[] GetRegisteredActivities(
        SecuritySubsystemToken subsystemToken,
        ActivityType activityType,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// The async form needs groupToken passed explicitly, while the blocking form defaults it to
    /// null.
    /// </summary>
    Task<SecurityAuthorizedStructContexts> GetContextsAsync(
        SecuritySubjectToken subjectToken,
        SecurityActivityToken activityToken,
        SecurityGroupToken? groupToken,
        CancellationToken cancellationToken = default);

    SecurityAuthorizedStructContexts GetContexts(
        SecuritySubjectToken subjectToken,
        SecurityActivityToken activityToken,
        SecurityGroupToken? groupToken = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Checks one permission list for several subjects in a single call, gathering the answers into
    /// a BulkAuthorizationResult.
    /// </summary>
    Task<BulkAuthorizationResult> BulkAuthorizeAsync(
        SecuritySubjectToken[] subjectTokens,
        SecurityPermission[] permissions,
        CancellationToken cancellationToken = default);

    BulkAuthorizationResult BulkAuthorize(
        SecuritySubjectToken[] subjectTokens,
        SecurityPermission[] permissions,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Structural context and group are both nullable, so either can be left out by passing null.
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

    /// <summary>
    /// Differs from the overload above only by the leading ActivityType, which is also the first
    /// parameter of the collection methods that replace both.
    /// </summary>
    [Obsolete("Can cause combinatorial explosion and memory pressure when a large number of structural contexts are involved. May be removed in the future. Use GetPermissionCollectionAsync instead.")]
    Task<SecurityPermissionToken[]> GetPermissionsAsync(
        ActivityType activityType,
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Same inputs as the obsolete ActivityType overload, but the result is a
    /// SecurityPermissionCollection instead of a flat token array.
    /// </summary>
    Task<SecurityPermissionCollection> GetPermissionCollectionAsync(
        ActivityType activityType,
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);

    SecurityPermissionCollection GetPermissionCollection(
        ActivityType activityType,
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// The GetSecurePermissions family repeats the GetPermissions parameter lists one for one under
    /// its own name, and IAcpSecureAuthorizationService exposes the same three shapes publicly.
    /// </summary>
    Task<SecurityPermissionToken[]> GetSecurePermissionsAsync(
        SecuritySubjectToken subjectToken,
        SecurityActivityToken activityToken,
        SecurityStructContextToken? structContextToken,
        SecurityGroupToken? groupToken,
        CancellationToken cancellationToken = default);

    [Obsolete("Can cause combinatorial explosion and memory pressure when a large number of structural contexts are involved. May be removed in the future. Use GetSecurePermissionCollectionAsync instead.")]
    Task<SecurityPermissionToken[]> GetSecurePermissionsAsync(
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);

    [Obsolete("Can cause combinatorial explosion and memory pressure when a large number of structural contexts are involved. May be removed in the future. Use GetSecurePermissionCollectionAsync instead.")]
    Task<SecurityPermissionToken[]> GetSecurePermissionsAsync(
        ActivityType activityType,
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);

    Task<SecurityPermissionCollection> GetSecurePermissionCollectionAsync(
        ActivityType activityType,
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);

    SecurityPermissionCollection GetSecurePermissionCollection(
        ActivityType activityType,
        SecuritySubjectToken subjectToken,
        SecuritySubsystemToken subsystemToken,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Looks up holders of a permission as AssignmentInfo records, without needing a subject token.
    /// </summary>
    Task<AssignmentInfo[]> GetAssignmentsAsync(
        SecurityPermission permission,
        CancellationToken cancellationToken = default);

    AssignmentInfo[] GetAssignments(
        SecurityPermission permission,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// These four async lookups map token arrays back to info records for attributes, subsystems,
    /// activities and groups.
    /// </summary>
    Task<SecurityAttributeInfo[]> GetAttributeInfosAsync(
        SecurityAttributeToken[] tokens,
        CancellationToken cancellationToken = default);

    Task<SecuritySubsystemInfo[]> GetSubsystemInfosAsync(
        SecuritySubsystemToken[] tokens,
        CancellationToken cancellationToken = default);

    Task<SecurityActivityInfo[]> GetActivityInfosAsync(
        SecurityActivityToken[] tokens,
        CancellationToken cancellationToken = default);

    Task<SecurityGroupInfo[]> GetGroupInfosAsync(
        SecurityGroupToken[] tokens,
        CancellationToken cancellationToken = default);
}
