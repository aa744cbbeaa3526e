/*
 * Older contract on int ids that returns AuthorizationResult values instead of bools. It checks
 * roles and operations by sid, subsystem and name, optionally within a ushort context. It also
 * covers multiple checks, user permissions, SidCollection assignments, versions, id lookups, user
 * paging and permission groups. Unlike ICacheAuthorizationProvider, its GetUsersFirstPage2 and
 * GetUsersNextPage2 return the same UsersResponse as the unnumbered forms.
 */
using System;

namespace LanneTra.Security.Authorization;

/// <summary>
/// Реализация старого контракта ЦСУД
/// </summary>
[Obsolete("Реализация старого контракта ЦСУД")]
internal interface ICsudAuthorizationService
{
    /// <summary>
    /// Role checks return only an AuthorizationResult, while operation checks also report an
    /// Exception through an out parameter.
    /// </summary>
    AuthorizationResult AuthorizeRole(
        string sid,
        string subsystem,
        string role);

    AuthorizationResult AuthorizeOperation(
        string sid,
        string subsystem,
        string operation,
        out Exception exception);

    AuthorizationResult AuthorizeRole(string sid, string subsystem, string role, ushort context);

    AuthorizationResult AuthorizeOperation(
        string sid,
        string subsystem,
        string operation,
        ushort context,
        out Exception exception);

    /// <summary>
    /// Results for the PermissionString array come back through an out array, not as the return
    /// value.
    /// </summary>
    void AuthorizeMultiple(string sid, PermissionString[] permissions, out AuthorizationResult[] results, out Exception exception);

    /// <summary>
    /// These variants also hand back the ushort contexts as an out array.
    /// </summary>
    AuthorizationResult AuthorizeRoleAndGetContexts(string sid, string subsystem, string role, out ushort[] contexts);

    AuthorizationResult AuthorizeOperationAndGetContexts(string sid, string subsystem, string operation, out ushort[] contexts);

    /// <summary>
    /// Structural context lists and permissions for one sid and subsystem both come back as out
    /// arrays.
    /// </summary>
    void GetUserPermissions(string sid, string subsystem, out StructContextList[] structContexts, out UserPermission[] permissions);

    /// <summary>
    /// Assignments are looked up per operation or per role, each with and without a ushort context.
    /// </summary>
    SidCollection[] GetAssignmentsForOperation(string subsystem, string operation);

    SidCollection[] GetAssignmentsForRole(string subsystem, string role);

    SidCollection[] GetAssignmentsForOperation(string subsystem, string operation, ushort context);

    SidCollection[] GetAssignmentsForRole(string subsystem, string role, ushort context);

    long GetMetadataVersion();

    long GetUsersVersion();

    void GetSubsystems(out string[] names, out int[] ids);

    void GetOperations(int subsystemId, string[] names, out int[] ids);

    void GetOperationPermissions(string subsystem, out string[] names, out int[] ids);

    /// <summary>
    /// The three id-based checks mirror the ICacheAuthorizationProvider forms, but on int ids and
    /// returning AuthorizationResult.
    /// </summary>
    AuthorizationResult Authorize(int uid, int permissionId);

    AuthorizationResult Authorize(int uid, int permissionId, ushort structContext);

    AuthorizationResult Authorize(int uid, int permissionId, out ushort[] structContexts);

    UsersResponse GetUsersFirstPage(long minVersion, long maxVersion, int pageSize);

    UsersResponse GetUsersNextPage(UsersRequestCookie cookie);

    UsersResponse GetUsersFirstPage2(long minVersion, long maxVersion, int pageSize);

    UsersResponse GetUsersNextPage2(UsersRequestCookie cookie);

    void GetUser(string sid, out int userId, out long utid);

    PermissionGroupResult CreatePermissionGroup(
        int[] permissionIds,
        int leasingTime,
        string description,
        out long groupId,
        out int[] invalidPermissionIds);

    PermissionGroupResult DeletePermissionGroup(long groupId);

    PermissionGroupResult GetUsersByPermissionGroup(
        int[] userIds,
        long groupId,
        out StructContextList[] structContexts,
        out UserPermissionInfo[] permissions,
        out int[] invalidUserIds);
}
