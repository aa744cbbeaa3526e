/*
 * Adapts the token-taking ICsudAuthorizationService2 to the older ICsudAuthorizationService
 * contract, whose methods take no storage token. The primary storage token is fetched lazily on
 * first use and cached in one field under a lock. The authorization and lookup methods wrap their
 * service call in a lambda and hand it to Call, which supplies the cached token. When the service
 * answers ClientNotConform or NotConform, Call upgrades the token and runs the lambda once more,
 * so out values come from the second attempt. A final ServerError becomes an
 * InvalidOperationException; any other status is dropped, and callers see only the values the
 * service set.
 */
using System;

namespace LanneTra.Security.Authorization.CsudOld
{
    /// <summary>
    /// Старый контракт ЦСУД без токена хранилища: держит токен основного хранилища, подставляет его в
    /// каждый вызов и, если сервис отвечает, что токен клиента устарел, обновляет токен и повторяет вызов.
    /// </summary>
    [Obsolete("Реализация старого контракта ЦСУД")]
    internal sealed class CsudAuthorizationServiceProxy : ICsudAuthorizationService
    {
        /// <summary>
        /// Wrapped service; each of its calls takes the storage token as first argument and reports
        /// a StorageResult.
        /// </summary>
        private readonly ICsudAuthorizationService2 service;
        /// <summary>
        /// Guards storageToken so reads, the lazy fetch and replacement by an upgrade do not
        /// interleave across threads.
        /// </summary>
        private readonly object syncObject = new object();
        /// <summary>
        /// Cached primary storage token; null until first fetched, and it stays null if the service
        /// returns none, so the next use fetches again.
        /// </summary>
        private byte[] storageToken;

        public CsudAuthorizationServiceProxy(ICsudAuthorizationService2 service)
        {
            this.service = service ?? throw new ArgumentNullException(nameof(service));
        }

        /// <summary>
        /// Returns the cached token; the service is asked only while the cache is still null.
        /// </summary>
        public void GetPrimaryStorageToken(out byte[] token) => token = CurrentToken();

        public StorageResult UpgradePrimaryStorageToken(byte[] token, out byte[] newToken)
        {
            // The caller's token goes straight to the service, and the service's status is
            // returned unchanged.
            var result = service.UpgradePrimaryStorageToken(token, out newToken);
            // A token that comes with ServerError, or a null token, is not cached, so the previous
            // token stays in use.
            if (result != StorageResult.ServerError && newToken != null)
                lock (syncObject)
                    storageToken = newToken;
            return result;
        }

        private byte[] CurrentToken()
        {
            // The service call runs inside the lock, so concurrent first callers wait and only one
            // fetch happens; the out argument writes straight into the field.
            lock (syncObject)
            {
                if (storageToken == null)
                    service.GetPrimaryStorageToken(out storageToken);
                return storageToken;
            }
        }

        /// <summary>
        /// Вызов с текущим токеном; при несоответствии токена клиента - обновление токена и один повтор.
        /// </summary>
        private void Call(Func<byte[], StorageResult> call)
        {
            // The token is read once so that the upgrade below replaces exactly the token the
            // service rejected.
            var token = CurrentToken();
            var result = call(token);
            // Either mismatch status triggers one upgrade and one retry; a retry that is rejected
            // again is neither repeated nor turned into an exception.
            if (result == StorageResult.ClientNotConform || result == StorageResult.NotConform)
            {
                // The upgrade's own status is ignored here; UpgradePrimaryStorageToken's caching
                // rule alone decides whether the cached token changes.
                UpgradePrimaryStorageToken(token, out var newToken);
                // Without a new token the retry falls back to the cached one. The lambda runs
                // again and overwrites the out values captured from the first attempt.
                result = call(newToken ?? CurrentToken());
            }
            // Only ServerError, from the first attempt or from the retry, throws.
            if (result == StorageResult.ServerError)
                throw new InvalidOperationException("Ошибка сервиса авторизации ЦСУД.");
        }

        public AuthorizationResult AuthorizeRole(string sid, string subsystem, string role)
        {
            // A lambda cannot capture out parameters, so each method collects results in locals
            // and copies them out after Call. The initializer is required because an assignment
            // inside the lambda does not count as definite assignment in this method.
            AuthorizationResult r = default;
            Call(t => service.AuthorizeRole(t, sid, subsystem, role, out r));
            return r;
        }

        public AuthorizationResult AuthorizeOperation(string sid, string subsystem, string operation, out Exception exception)
        {
            AuthorizationResult r = default;
            Exception e = null;
            Call(t => service.AuthorizeOperation(t, sid, subsystem, operation, out r, out e));
            // The service hands its exception back through an out value; it is passed on as is,
            // not thrown.
            exception = e;
            return r;
        }

        /// <summary>
        /// The context overloads pass the ushort context through unchanged and otherwise work like
        /// the overloads without it.
        /// </summary>
        public AuthorizationResult AuthorizeRole(string sid, string subsystem, string role, ushort context)
        {
            AuthorizationResult r = default;
            Call(t => service.AuthorizeRole(t, sid, subsystem, role, context, out r));
            return r;
        }

        public AuthorizationResult AuthorizeOperation(string sid, string subsystem, string operation, ushort context, out Exception exception)
        {
            AuthorizationResult r = default;
            Exception e = null;
            Call(t => service.AuthorizeOperation(t, sid, subsystem, operation, context, out r, out e));
            exception = e;
            return r;
        }

        public void AuthorizeMultiple(string sid, PermissionString[] permissions, out AuthorizationResult[] results, out Exception exception)
        {
            AuthorizationResult[] r = null;
            Exception e = null;
            // The whole batch is one service call, so a token retry sends every permission again.
            Call(t => service.AuthorizeMultiple(t, sid, permissions, out r, out e));
            results = r;
            exception = e;
        }

        public AuthorizationResult AuthorizeRoleAndGetContexts(string sid, string subsystem, string role, out ushort[] contexts)
        {
            AuthorizationResult r = default;
            ushort[] c = null;
            // The wrapped service takes contexts before the result, the reverse of this method's
            // order of out parameters.
            Call(t => service.AuthorizeRoleAndGetContexts(t, sid, subsystem, role, out c, out r));
            contexts = c;
            return r;
        }

        public AuthorizationResult AuthorizeOperationAndGetContexts(string sid, string subsystem, string operation, out ushort[] contexts)
        {
            AuthorizationResult r = default;
            ushort[] c = null;
            Call(t => service.AuthorizeOperationAndGetContexts(t, sid, subsystem, operation, out c, out r));
            contexts = c;
            return r;
        }

        public void GetUserPermissions(string sid, string subsystem, out StructContextList[] structContexts, out UserPermission[] permissions)
        {
            StructContextList[] s = null;
            UserPermission[] p = null;
            Call(t => service.GetUserPermissions(t, sid, subsystem, out s, out p));
            structContexts = s;
            permissions = p;
        }

        public SidCollection[] GetAssignmentsForOperation(string subsystem, string operation)
        {
            SidCollection[] r = null;
            Call(t => service.GetAssignmentsForOperation(t, subsystem, operation, out r));
            return r;
        }

        public SidCollection[] GetAssignmentsForRole(string subsystem, string role)
        {
            SidCollection[] r = null;
            Call(t => service.GetAssignmentsForRole(t, subsystem, role, out r));
            return r;
        }

        public SidCollection[] GetAssignmentsForOperation(string subsystem, string operation, ushort context)
        {
            SidCollection[] r = null;
            Call(t => service.GetAssignmentsForOperation(t, subsystem, operation, context, out r));
            return r;
        }

        public SidCollection[] GetAssignmentsForRole(string subsystem, string role, ushort context)
        {
            SidCollection[] r = null;
            Call(t => service.GetAssignmentsForRole(t, subsystem, role, context, out r));
            return r;
        }

        /// <summary>
        /// Both version getters return the number from the last attempt; neither caches nor
        /// compares it.
        /// </summary>
        public long GetMetadataVersion()
        {
            long r = 0;
            Call(t => service.GetMetadataVersion(t, out r));
            return r;
        }

        public long GetUsersVersion()
        {
            long r = 0;
            Call(t => service.GetUsersVersion(t, out r));
            return r;
        }

        public void GetSubsystems(out string[] names, out int[] ids)
        {
            string[] n = null;
            int[] i = null;
            Call(t => service.GetSubsystems(t, out n, out i));
            names = n;
            ids = i;
        }

        public void GetOperations(int subsystemId, string[] names, out int[] ids)
        {
            int[] i = null;
            Call(t => service.GetOperations(t, subsystemId, names, out i));
            ids = i;
        }

        public void GetOperationPermissions(string subsystem, out string[] names, out int[] ids)
        {
            string[] n = null;
            int[] i = null;
            Call(t => service.GetOperationPermissions(t, subsystem, out n, out i));
            names = n;
            ids = i;
        }

        /// <summary>
        /// These overloads identify the user and permission by numeric id instead of SID and names.
        /// </summary>
        public AuthorizationResult Authorize(int uid, int permissionId)
        {
            AuthorizationResult r = default;
            Call(t => service.Authorize(t, uid, permissionId, out r));
            return r;
        }

        public AuthorizationResult Authorize(int uid, int permissionId, ushort structContext)
        {
            AuthorizationResult r = default;
            Call(t => service.Authorize(t, uid, permissionId, structContext, out r));
            return r;
        }

        public AuthorizationResult Authorize(int uid, int permissionId, out ushort[] structContexts)
        {
            AuthorizationResult r = default;
            ushort[] c = null;
            Call(t => service.Authorize(t, uid, permissionId, out c, out r));
            structContexts = c;
            return r;
        }

        /// <summary>
        /// Paging state travels in the cookie the service returns; this class keeps none, so each
        /// page is a separate Call with its own retry.
        /// </summary>
        public UsersResponse GetUsersFirstPage(long minVersion, long maxVersion, int pageSize)
        {
            UsersResponse r = null;
            Call(t => service.GetUsersFirstPage(t, minVersion, maxVersion, pageSize, out r));
            return r;
        }

        public UsersResponse GetUsersNextPage(UsersRequestCookie cookie)
        {
            UsersResponse r = null;
            Call(t => service.GetUsersNextPage(t, cookie, out r));
            return r;
        }

        /// <summary>
        /// The two "2" variants make the same service calls as GetUsersFirstPage and
        /// GetUsersNextPage, so they return identical data.
        /// </summary>
        public UsersResponse GetUsersFirstPage2(long minVersion, long maxVersion, int pageSize) => GetUsersFirstPage(minVersion, maxVersion, pageSize);

        public UsersResponse GetUsersNextPage2(UsersRequestCookie cookie) => GetUsersNextPage(cookie);

        public void GetUser(string sid, out int userId, out long utid)
        {
            int u = 0;
            long v = 0;
            Call(t => service.GetUser(t, sid, out u, out v));
            userId = u;
            utid = v;
        }

        public PermissionGroupResult CreatePermissionGroup(int[] permissionIds, int leasingTime, string description, out long groupId, out int[] invalidPermissionIds)
        {
            long g = 0;
            int[] invalid = null;
            // ServerError only satisfies definite assignment. The service's out value replaces it
            // before Call returns, and a storage ServerError throws before this value could be
            // returned.
            PermissionGroupResult r = PermissionGroupResult.ServerError;
            // PermissionGroupResult is a second status beside StorageResult; Call checks only
            // StorageResult, so a group-level error is returned, not thrown.
            Call(t => service.CreatePermissionGroup(t, permissionIds, leasingTime, description, out g, out invalid, out r));
            groupId = g;
            invalidPermissionIds = invalid;
            return r;
        }

        public PermissionGroupResult DeletePermissionGroup(long groupId)
        {
            PermissionGroupResult r = PermissionGroupResult.ServerError;
            Call(t => service.DeletePermissionGroup(t, groupId, out r));
            return r;
        }

        public PermissionGroupResult GetUsersByPermissionGroup(int[] userIds, long groupId, out StructContextList[] structContexts, out UserPermissionInfo[] permissions, out int[] invalidUserIds)
        {
            StructContextList[] s = null;
            UserPermissionInfo[] p = null;
            int[] invalid = null;
            PermissionGroupResult r = PermissionGroupResult.ServerError;
            // A retry sends the whole userIds array again.
            Call(t => service.GetUsersByPermissionGroup(t, userIds, groupId, out s, out p, out invalid, out r));
            structContexts = s;
            permissions = p;
            invalidUserIds = invalid;
            return r;
        }
    }
}
