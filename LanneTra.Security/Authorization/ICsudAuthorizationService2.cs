/*
 * Offers the same operations as ICsudAuthorizationService, but every member except
 * GetPrimaryStorageToken takes a byte[] storage token first and returns a StorageResult. Each
 * actual answer therefore moves into out parameters. The token comes from GetPrimaryStorageToken
 * and is passed into every other call, and UpgradePrimaryStorageToken exchanges it for new bytes.
 * StorageResult holds InConform as 0, then NotConform, ServerNotConform and ClientNotConform, and
 * ServerError as 255.
 */
using System;

namespace LanneTra.Security.Authorization;

/// <summary>
/// Реализация старого контракта ЦСУД
/// </summary>
[Obsolete("Реализация старого контракта ЦСУД")]
internal interface ICsudAuthorizationService2
{
    /// <summary>
    /// Produces the byte[] that every other member takes as its first argument.
    /// </summary>
    void GetPrimaryStorageToken(out byte[] storageToken);

    /// <summary>
    /// Takes the current token bytes and returns new bytes in newStorageToken, with the outcome as
    /// a StorageResult.
    /// </summary>
    StorageResult UpgradePrimaryStorageToken(byte[] storageToken, out byte[] newStorageToken);

    /// <summary>
    /// The role result that the older contract returned directly arrives here in the out
    /// authorizationResult.
    /// </summary>
    StorageResult AuthorizeRole(
        byte[] storageToken,
        string sid,
        string subsystem,
        string role,
        out AuthorizationResult authorizationResult);

    /// <summary>
    /// Operation checks keep the out Exception in addition to authorizationResult.
    /// </summary>
    StorageResult AuthorizeOperation(
        byte[] storageToken,
        string sid,
        string subsystem,
        string operation,
        out AuthorizationResult authorizationResult,
        out Exception exception);

    StorageResult AuthorizeRole(
        byte[] storageToken,
        string sid,
        string subsystem,
        string role,
        ushort context,
        out AuthorizationResult authorizationResult);

    StorageResult AuthorizeOperation(
        byte[] storageToken,
        string sid,
        string subsystem,
        string operation,
        ushort context,
        out AuthorizationResult authorizationResult,
        out Exception exception);

    /// <summary>
    /// Per-permission answers arrive in the out results array, while the return value is a single
    /// StorageResult.
    /// </summary>
    StorageResult AuthorizeMultiple(
        byte[] storageToken,
        string sid,
        PermissionString[] permissions,
        out AuthorizationResult[] results,
        out Exception exception);

    /// <summary>
    /// Both the contexts and the result come back through out parameters.
    /// </summary>
    StorageResult AuthorizeRoleAndGetContexts(
        byte[] storageToken,
        string sid,
        string subsystem,
        string role,
        out ushort[] contexts,
        out AuthorizationResult authorizationResult);

    StorageResult AuthorizeOperationAndGetContexts(
        byte[] storageToken,
        string sid,
        string subsystem,
        string operation,
        out ushort[] contexts,
        out AuthorizationResult authorizationResult);

    StorageResult GetUserPermissions(
        byte[] storageToken,
        string sid,
        string subsystem,
        out StructContextList[] structContexts,
        out UserPermission[] permissions);

    /// <summary>
    /// Assignments come back through the out sidCollection instead of being returned.
    /// </summary>
    StorageResult GetAssignmentsForOperation(byte[] storageToken, string subsystem, string operation, out SidCollection[] sidCollection);

    StorageResult GetAssignmentsForRole(byte[] storageToken, string subsystem, string role, out SidCollection[] sidCollection);

    StorageResult GetAssignmentsForOperation(
        byte[] storageToken,
        string subsystem,
        string operation,
        ushort context,
        out SidCollection[] sidCollection);

    StorageResult GetAssignmentsForRole(
        byte[] storageToken,
        string subsystem,
        string role,
        ushort context,
        out SidCollection[] sidCollection);

    /// <summary>
    /// The metadata version arrives as out mtid and the users version as out utid instead of as
    /// return values.
    /// </summary>
    StorageResult GetMetadataVersion(byte[] storageToken, out long mtid);

    StorageResult GetUsersVersion(byte[] storageToken, out long utid);

    StorageResult GetSubsystems(byte[] storageToken, out string[] names, out int[] ids);

    StorageResult GetOperations(byte[] storageToken, int subsystemId, string[] names, out int[] ids);

    StorageResult GetOperationPermissions(
        byte[] storageToken,
        string subsystem,
        out string[] names,
        out int[] ids);

    /// <summary>
    /// The three id-based checks keep their overload shapes on int ids, with AuthorizationResult
    /// moved to an out parameter.
    /// </summary>
    StorageResult Authorize(byte[] storageToken, int uid, int permissionId, out AuthorizationResult authorizationResult);

    StorageResult Authorize(
        byte[] storageToken,
        int uid,
        int permissionId,
        ushort structContext,
        out AuthorizationResult authorizationResult);

    StorageResult Authorize(
        byte[] storageToken,
        int uid,
        int permissionId,
        out ushort[] structContexts,
        out AuthorizationResult authorizationResult);

    /// <summary>
    /// Only the unnumbered paging pair exists here, both filling an out UsersResponse.
    /// </summary>
    StorageResult GetUsersFirstPage(
        byte[] storageToken,
        long minVersion,
        long maxVersion,
        int pageSize,
        out UsersResponse response);

    StorageResult GetUsersNextPage(byte[] storageToken, UsersRequestCookie cookie, out UsersResponse response);

    StorageResult GetUser(
        byte[] storageToken,
        string sid,
        out int userId,
        out long utid);

    /// <summary>
    /// Permission-group calls report twice: the StorageResult as return value and the
    /// PermissionGroupResult through the out result.
    /// </summary>
    StorageResult CreatePermissionGroup(
        byte[] storageToken,
        int[] permissionIds,
        int leasingTime,
        string description,
        out long groupId,
        out int[] invalidPermissionIds,
        out PermissionGroupResult result);

    StorageResult DeletePermissionGroup(
        byte[] storageToken,
        long groupId,
        out PermissionGroupResult result);

    StorageResult GetUsersByPermissionGroup(
        byte[] storageToken,
        int[] userIds,
        long groupId,
        out StructContextList[] structContexts,
        out UserPermissionInfo[] permissions,
        out int[] invalidUserIds,
        out PermissionGroupResult result);
}
