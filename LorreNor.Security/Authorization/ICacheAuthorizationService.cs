/*
 * Declares the contracts of a cached authorization service addressed by numeric ids. It covers
 * version counters, name-to-id lookups for subsystems and operations, Authorize checks by user and
 * permission id with an optional struct context, paged user listing and permission-group
 * management. ICacheAuthorizationService2 extends the first with storage-token calls.
 * ICacheAuthorizationService3 repeats the whole set with long ids instead of int, as a separate
 * interface that inherits neither. Several parameter and result types come from
 * LanneTra.Security.Authorization.
 */
using System;
using LanneTra.Security.Authorization;

namespace LorreNor.Security.Authorization
{
    public interface ICacheAuthorizationService
    {
        long GetMetadataVersion();
        long GetUsersVersion();

        void GetSubsystems(out string[] names, out int[] ids);
        /// <summary>
        /// Here names is an input and ids an output, unlike GetSubsystems, where both are outputs.
        /// </summary>
        void GetOperations(int subsystemId, string[] names, out int[] ids);
        void GetOperationPermissions(string subsystem, out string[] names, out int[] ids);        

        bool Authorize(int uid, int permissionId);
        bool Authorize(int uid, int permissionId, ushort structContext);
        bool Authorize(int uid, int permissionId, out ushort[] structContexts);

        UsersResponse GetUsersFirstPage(long minVersion, long maxVersion, int pageSize);
        UsersResponse GetUsersNextPage(UsersRequestCookie cookie);
        void GetUser(string sid, out int userId, out long utid);
        PermissionGroupResult CreatePermissionGroup(int[] permissionIds, int leasingTime, String description, out long groupId, out int[] invalidPermissionIds);
        PermissionGroupResult DeletePermissionGroup(long groupId);
        PermissionGroupResult GetUsersByPermissionGroup(int[] userIds, long groupId, out StructContextList[] structContexts, out UserPermissionInfo[] permissions, out int[] invalidUserIds);
    }

    public interface ICacheAuthorizationService2 : ICacheAuthorizationService
    {
        void GetPrimaryStorageToken(out byte[] storageToken);
        StorageResult UpgradePrimaryStorageToken(byte[] storageToken, out byte[] newStorageToken);
    }
    #region ACP 2.0 x64 Version

    /// <summary>
    /// Long-id counterpart of the user page result, returned by ICacheAuthorizationService3 and
    /// carrying the cookie that GetUsersNextPage accepts.
    /// </summary>
    public class UsersResponse3
    {
        public UsersRequestCookie Cookie { get; set; }
        public long[] Ids { get; set; }
        public long[] Versions { get; set; }
        public string[] Sids { get; set; }
        public bool Success { get; set; }
    }

    /// <summary>
    /// Per-user permission record with long ids, returned through GetUsersByPermissionGroup of
    /// ICacheAuthorizationService3.
    /// </summary>
    public class UserPermissionInfo3
    {
        public long UserId { get; set; }
        public long Utid { get; set; }
        public long[] PermissionIds { get; set; }
        public int[] StructContextIndices { get; set; }
    };

    /// <summary>
    /// Does not derive from ICacheAuthorizationService, so an implementation of this interface
    /// cannot be passed where the int-based interfaces are expected.
    /// </summary>
    public interface ICacheAuthorizationService3
    {
        long GetMetadataVersion();
        long GetUsersVersion();

        void GetSubsystems(out string[] names, out long[] ids);
        void GetOperations(long subsystemId, string[] names, out long[] ids);
        void GetOperationPermissions(string subsystem, out string[] names, out long[] ids);

        bool Authorize(long uid, long permissionId);
        bool Authorize(long uid, long permissionId, ushort structContext);
        bool Authorize(long uid, long permissionId, out ushort[] structContexts);

        UsersResponse3 GetUsersFirstPage(long minVersion, long maxVersion, int pageSize);
        UsersResponse3 GetUsersNextPage(UsersRequestCookie cookie);
        void GetUser(string sid, out long userId, out long utid);
        PermissionGroupResult CreatePermissionGroup(long[] permissionIds, int leasingTime, String description, 
            out long groupId, out long[] invalidPermissionIds);
        PermissionGroupResult DeletePermissionGroup(long groupId);
        PermissionGroupResult GetUsersByPermissionGroup(long[] userIds, long groupId, 
            out StructContextList[] structContexts, out UserPermissionInfo3[] permissions,
            out long[] invalidUserIds);

        void GetPrimaryStorageToken(out byte[] storageToken);
        StorageResult UpgradePrimaryStorageToken(byte[] storageToken, out byte[] newStorageToken);
    }

    #endregion
}
