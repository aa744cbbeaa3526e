/*
 * Extends IAuthorizationProvider with calls on numeric ids: a primary storage token, version
 * counters, name-to-id lookups, id-based checks, paged user listing and permission groups. Several
 * calls have a current long-id overload and an obsolete int-id twin. GetSubsystems yields the
 * subsystem ids that GetOperations takes, and GetUser turns a sid into a long user id and a utid.
 */
using System;

namespace LanneTra.Security.Authorization;

internal interface ICacheAuthorizationProvider : IAuthorizationProvider
{
    /// <summary>
    /// The token comes out as raw bytes, and UpgradePrimaryStorageToken takes those bytes and
    /// returns replacement bytes with a StorageResult.
    /// </summary>
    void GetPrimaryStorageToken(out byte[] storageToken);

    StorageResult UpgradePrimaryStorageToken(byte[] storageToken, out byte[] newStorageToken);

    long GetMetadataVersion();

    long GetUsersVersion();

    void GetSubsystems(out string[] names, out long[] ids);

    [Obsolete("Use GetSubsystems with long[] instead")]
    void GetSubsystems(out string[] names, out int[] ids);

    /// <summary>
    /// Resolves the given operation names within one subsystem id, returning the ids through the
    /// out array.
    /// </summary>
    void GetOperations(long subsystemId, string[] names, out long[] ids);

    [Obsolete("Use GetOperations with long[] instead")]
    void GetOperations(int subsystemId, string[] names, out int[] ids);

    void GetOperationPermissions(string subsystem, out string[] names, out long[] ids);

    [Obsolete("Use GetOperationPermissions with long[] instead")]
    void GetOperationPermissions(string subsystem, out string[] names, out int[] ids);

    /// <summary>
    /// Three checks on numeric ids: plain, within one ushort structural context, or also returning
    /// an array of ushort structural contexts.
    /// </summary>
    bool Authorize(long uid, long permissionId);

    bool Authorize(long uid, long permissionId, ushort structContext);

    bool Authorize(long uid, long permissionId, out ushort[] structContexts);

    /// <summary>
    /// The first page takes a version range and page size, and each next page a UsersRequestCookie;
    /// the 2 forms return UsersResponse2.
    /// </summary>
    UsersResponse2 GetUsersFirstPage2(long minVersion, long maxVersion, int pageSize);

    [Obsolete("Use GetUsersFirstPage2 instead")]
    UsersResponse GetUsersFirstPage(long minVersion, long maxVersion, int pageSize);

    UsersResponse2 GetUsersNextPage2(UsersRequestCookie cookie);

    [Obsolete("Use GetUsersNextPage2 instead")]
    UsersResponse GetUsersNextPage(UsersRequestCookie cookie);

    void GetUser(string sid, out long userId, out long utid);

    [Obsolete("Use GetUser with long userId instead")]
    void GetUser(string sid, out int userId, out long utid);

    /// <summary>
    /// Besides the PermissionGroupResult, the new group id comes back through groupId, along with
    /// an invalidPermissionIds array.
    /// </summary>
    PermissionGroupResult CreatePermissionGroup(
        long[] permissionIds,
        int leasingTime,
        string description,
        out long groupId,
        out long[] invalidPermissionIds);

    [Obsolete("Use CreatePermissionGroup with long permissionIds instead")]
    PermissionGroupResult CreatePermissionGroup(
        int[] permissionIds,
        int leasingTime,
        string description,
        out long groupId,
        out int[] invalidPermissionIds);

    PermissionGroupResult DeletePermissionGroup(long groupId);

    /// <summary>
    /// For the given user ids within one group, returns structural context lists, permission info
    /// records and an invalidUserIds array.
    /// </summary>
    PermissionGroupResult GetUsersByPermissionGroup(
        long[] userIds,
        long groupId,
        out StructContextList[] structContexts,
        out UserPermissionInfo2[] permissions,
        out long[] invalidUserIds);

    [Obsolete("Use GetUsersByPermissionGroup with long userIds instead")]
    PermissionGroupResult GetUsersByPermissionGroup(
        int[] userIds,
        long groupId,
        out StructContextList[] structContexts,
        out UserPermissionInfo[] permissions,
        out int[] invalidUserIds);
}
