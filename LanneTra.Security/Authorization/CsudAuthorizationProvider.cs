/*
 * Adapts an ICsudAuthorizationService2 to the IAuthorizationProvider and
 * ICacheAuthorizationProvider contracts by wrapping it once in a CsudAuthorizationServiceProxy
 * held in a single field, through which all service calls pass. The context-based methods handle
 * only operation permissions. They turn AuthorizationContext values into proxy calls and reduce
 * the AuthorizationResult flags they get back to booleans or string lists, with structural context
 * codes formatted as numbers of at least four digits. Overloads that take long identifiers check
 * them against the int range before narrowing them for the int-based proxy, and widen int results
 * back to long. Dispose only records that it has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LanneTra.Security.Authorization.CsudOld;
using AuthorizationContext = LorreNor.Security.Authorization.AuthorizationContext;
using PermissionObject = LorreNor.Security.Authorization.PermissionObject;
using Operation = LorreNor.Security.Authorization.Operation;
using PermissionType = LorreNor.Security.Authorization.PermissionType;

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// Implements the provider contracts for the older CSUD service contract, as the attribute text
    /// states; using this class produces compiler obsolete warnings at call sites.
    /// </summary>
    [Obsolete("Реализация старого контракта ЦСУД")]
    internal class CsudAuthorizationProvider : ICacheAuthorizationProvider, IAuthorizationProvider, IDisposable
    {
        /// <summary>
        /// Proxy created in the constructor and never replaced; every service-backed method below
        /// delegates to it.
        /// </summary>
        private readonly CsudAuthorizationServiceProxy csud;
        /// <summary>
        /// Set by Dispose(bool) so that repeated disposal returns early.
        /// </summary>
        private bool disposed;

        public CsudAuthorizationProvider(ICsudAuthorizationService2 authorizationService)
        {
            // Validation happens before the proxy is built, so a provider never exists with a null
            // service behind it.
            if (authorizationService == null)
            {
                throw new ArgumentNullException(nameof(authorizationService));
            }
            this.csud = new CsudAuthorizationServiceProxy(authorizationService);
        }

        public bool Authorize(
          string userIdentifier,
          AuthorizationContext authorizationContext,
          out Exception exception)
        {
            // A null context is a caller error and throws, while an empty user identifier is
            // treated as "not permitted" and returns false without reaching the service.
            if (authorizationContext == null)
                throw new ArgumentNullException(nameof(authorizationContext));
            exception = null;
            if (string.IsNullOrEmpty(userIdentifier))
                return false;
            // Only operation permissions reach the service; any other PermissionType returns false
            // with exception left null. The struct-context overload is chosen by HasStructContext,
            // and success means the Permitted bit is set in the result flags, so a result that
            // combines Permitted with other bits still counts as granted.
            if (authorizationContext.PermissionType == PermissionType.Operation)
                return (authorizationContext.HasStructContext ? this.csud.AuthorizeOperation(userIdentifier, authorizationContext.Subsystem, authorizationContext.Name, (ushort)authorizationContext.StructContextCode, out exception) : this.csud.AuthorizeOperation(userIdentifier, authorizationContext.Subsystem, authorizationContext.Name, out exception)).HasFlag(AuthorizationResult.Permitted);
            return false;
        }

        public bool[] Authorize(
          string userIdentifier,
          AuthorizationContext[] authorizationContexts,
          out Exception exception)
        {
            if (authorizationContexts == null)
                throw new ArgumentNullException(nameof(authorizationContexts));
            // The out exception starts as null and is only overwritten by the proxy call that
            // actually runs.
            exception = null;
            // An empty user gets an all-false array matching the input length, so callers can
            // still index results by context position.
            if (string.IsNullOrEmpty(userIdentifier))
                return new bool[authorizationContexts.Length];
            bool[] permitted;
            // A single context takes the same direct per-operation call as the scalar Authorize
            // instead of the batch request; a lone non-operation context yields a one-element
            // false array.
            if (authorizationContexts.Length == 1)
            {
                AuthorizationContext authorizationContext = authorizationContexts[0];
                if (authorizationContext.PermissionType == PermissionType.Operation)
                    permitted = new bool[1]
                    {
            (authorizationContext.HasStructContext ? this.csud.AuthorizeOperation(userIdentifier, authorizationContext.Subsystem, authorizationContext.Name, (ushort) authorizationContext.StructContextCode, out exception) : this.csud.AuthorizeOperation(userIdentifier, authorizationContext.Subsystem, authorizationContext.Name, out exception)).HasFlag(AuthorizationResult.Permitted)
                    };
                else
                    permitted = new bool[authorizationContexts.Length];
            }
            else
                permitted = authorizationContexts.Length <= 1 ? new bool[authorizationContexts.Length] : this.InternalAuthorize(userIdentifier, authorizationContexts, out exception);
            // With zero contexts the result is an empty array and the service is not called; with
            // two or more, InternalAuthorize sends one batch request.
            return permitted;
        }

        public IList<string> GetAssignments(AuthorizationContext authorizationContext)
        {
            if (authorizationContext == null)
                throw new ArgumentNullException(nameof(authorizationContext));
            // Non-operation contexts give an empty read-only array instead of querying the
            // service.
            return authorizationContext.PermissionType != PermissionType.Operation ? Array.Empty<string>() : this.GetAssignmentsInternal(authorizationContext);
        }

        public IList<string> GetStructContexts(
          string userIdentifier,
          AuthorizationContext authorizationContext)
        {
            if (authorizationContext == null)
                throw new ArgumentNullException(nameof(authorizationContext));
            // A null user gives an empty list, but an empty string is passed on to the service,
            // unlike Authorize, which rejects both.
            if (userIdentifier == null)
                return Array.Empty<string>();
            return authorizationContext.PermissionType != PermissionType.Operation ? Array.Empty<string>() : this.GetStructContextsInternal(userIdentifier, authorizationContext);
        }

        public IList<PermissionObject> GetSubsystemPermissions(
          string userIdentifier,
          string subsystemName)
        {
            // Blank or whitespace subsystem names throw ArgumentNullException even when the value
            // is not null.
            if (string.IsNullOrWhiteSpace(subsystemName))
                throw new ArgumentNullException(nameof(subsystemName));
            return userIdentifier == null ? Array.Empty<PermissionObject>() : this.GetSubsystemPermissionsInternal(userIdentifier, subsystemName);
        }

        /// <summary>
        /// Returns the service data with little processing: no argument checks, type filtering or
        /// expansion into PermissionObject entries, unlike GetSubsystemPermissions.
        /// </summary>
        public PermissionCollection GetSubsystemPermissionsRaw(
          string userIdentifier,
          string subsystemName)
        {
            StructContextList[] structContextsLists;
            UserPermission[] userPermissions;
            this.csud.GetUserPermissions(userIdentifier, subsystemName, out structContextsLists, out userPermissions);
            // Null arrays from the proxy become empty arrays, so the returned collection always
            // has non-null Permissions and StructContextsLists.
            if (structContextsLists == null)
                structContextsLists = Array.Empty<StructContextList>();
            if (userPermissions == null)
                userPermissions = Array.Empty<UserPermission>();

            // Keeps the outer list order, so a permission's ContextIndex still points at the same
            // list after each ushort is formatted with "D4": 7 becomes "0007" and 12345 stays
            // "12345".
            string[][] contextNameLists = new string[structContextsLists.Length][];
            for (int index = 0; index < structContextsLists.Length; ++index)
            {
                StructContextList contextList = structContextsLists[index];
                string[] contextNames = new string[contextList.Contexts.Length];
                for (int tempIndex = 0; tempIndex < contextList.Contexts.Length; ++tempIndex)
                    contextNames[tempIndex] = contextList.Contexts[tempIndex].ToString("D4");
                contextNameLists[index] = contextNames;
            }
            return new PermissionCollection()
            {
                Permissions = userPermissions,
                StructContextsLists = contextNameLists
            };
        }

        /// <summary>
        /// Both version queries go straight to the proxy; this class keeps no cache of its own.
        /// </summary>
        public long GetMetadataVersion() => this.csud.GetMetadataVersion();

        public long GetUsersVersion() => this.csud.GetUsersVersion();

        public void GetSubsystems(out string[] names, out long[] ids)
        {
            int[] intIds;
            this.csud.GetSubsystems(out names, out intIds);
            // Widens each int id to long; names and ids keep their pairing by position.
            ids = Array.ConvertAll(intIds, (Converter<int, long>)(x => x));
        }

        public void GetSubsystems(out string[] names, out int[] ids) => this.csud.GetSubsystems(out names, out ids);

        public void GetOperations(long subsystemId, string[] names, out long[] ids)
        {
            // An id outside the int range cannot be passed to the int-based proxy, so it yields an
            // empty id array without a service call instead of a truncated cast.
            if (subsystemId < int.MinValue || subsystemId > int.MaxValue)
            {
                ids = Array.Empty<long>();
            }
            else
            {
                int[] intIds;
                // The cast is lossless because the range was checked above.
                this.csud.GetOperations((int)subsystemId, names, out intIds);
                ids = Array.ConvertAll(intIds, (Converter<int, long>)(x => x));
            }
        }

        public void GetOperations(int subsystemId, string[] names, out int[] ids) => this.csud.GetOperations(subsystemId, names, out ids);

        public void GetOperationPermissions(string subsystem, out string[] names, out long[] ids)
        {
            int[] intIds;
            this.csud.GetOperationPermissions(subsystem, out names, out intIds);
            // Same int-to-long widening as GetSubsystems, keeping the name and id order.
            ids = Array.ConvertAll(intIds, (Converter<int, long>)(x => x));
        }

        public void GetOperationPermissions(string subsystem, out string[] names, out int[] ids) => this.csud.GetOperationPermissions(subsystem, out names, out ids);

        /// <summary>Авторизует пользователя на выполнение операции или доступ к объекту по их UID.</summary>
        /// <param name="uid">Идентификатор пользователя.</param>
        /// <param name="permissionId">Идентификатор разрешения.</param>
        public bool Authorize(long uid, long permissionId)
        {
            // Either id outside the int range means false without a service call. For example, uid
            // 2147483648 fails the check, while 2147483647 is cast and sent. Success again means
            // the Permitted bit is set.
            return uid < int.MinValue || uid > int.MaxValue
                   || permissionId < int.MinValue || permissionId > int.MaxValue
                ? false
                : this.csud.Authorize((int)uid, (int)permissionId).HasFlag(AuthorizationResult.Permitted);
        }

        /// <summary>Авторизует пользователя на выполнение операции или доступ к объекту, для которой задается структурный контекст, по их UID.</summary>
        /// <param name="uid">Идентификатор пользователя.</param>
        /// <param name="permissionId">Идентификатор разрешения.</param>
        public bool Authorize(long uid, long permissionId, ushort structContext)
        {
            // Same range guard as the two-argument overload; the ushort context is passed on
            // unchanged.
            return uid < int.MinValue || uid > int.MaxValue
                   || permissionId < int.MinValue || permissionId > int.MaxValue
                ? false
                : this.csud.Authorize((int)uid, (int)permissionId, structContext).HasFlag(AuthorizationResult.Permitted);
        }

        /// <summary>Авторизует пользователя на выполнение операции или доступ к объекту, для которой задается структурный контекст, по их UID.</summary>
        /// <param name="uid">Идентификатор пользователя.</param>
        /// <param name="permissionId">Идентификатор разрешения.</param>
        public bool Authorize(long uid, long permissionId, out ushort[] structContexts)
        {
            // On out-of-range ids the out array is set to empty rather than left null, so callers
            // can read it whatever the returned value.
            if (uid < int.MinValue || uid > int.MaxValue
                || permissionId < int.MinValue || permissionId > int.MaxValue)
            {
                structContexts = Array.Empty<ushort>();
                return false;
            }

            // The proxy fills structContexts directly; the returned boolean only reflects the
            // Permitted flag, not whether any contexts came back.
            return this.csud.Authorize((int)uid, (int)permissionId, out structContexts).HasFlag(AuthorizationResult.Permitted);
        }

        /// <summary>
        /// The GetUsersFirstPage2.
        /// </summary>
        /// <param name="minVersion">
        /// The minVersion.
        /// </param>
        /// <param name="maxVersion">
        /// The maxVersion.
        /// </param>
        /// <param name="pageSize">
        /// The pageSize.
        /// </param>
        /// <returns>
        /// The <see cref="UsersResponse2"/>.
        /// </returns>
        public UsersResponse2 GetUsersFirstPage2(long minVersion, long maxVersion, int pageSize)
        {
            // The long/long overload is used, so no range check is needed on the request side.
            var response = this.csud.GetUsersFirstPage(minVersion, maxVersion, pageSize);
            // Only Ids are converted, widened from int to long; the other fields are the same
            // references as in the proxy response.
            return new UsersResponse2
            {
                Ids = Array.ConvertAll(response.Ids, x => (long)x),
                Versions = response.Versions,
                Sids = response.Sids,
                Success = response.Success,
                Cookie = response.Cookie,
            };
        }

        /// <summary>
        /// The GetUsersFirstPage.
        /// </summary>
        /// <param name="minVersion">
        /// The minVersion.
        /// </param>
        /// <param name="maxVersion">
        /// The maxVersion.
        /// </param>
        /// <param name="pageSize">
        /// The pageSize.
        /// </param>
        /// <returns>
        /// The <see cref="UsersResponse"/>.
        /// </returns>
        public UsersResponse GetUsersFirstPage(long minVersion, long maxVersion, int pageSize)
        {
            // Returns the proxy response object as is, with int ids.
            return this.csud.GetUsersFirstPage(minVersion, maxVersion, pageSize);
        }

        /// <summary>
        /// The GetUsersNextPage2.
        /// </summary>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <returns>
        /// The <see cref="UsersResponse2"/>.
        /// </returns>
        public UsersResponse2 GetUsersNextPage2(UsersRequestCookie cookie)
        {
            // The cookie from a previous page response is passed back as is to continue the
            // sequence; the conversion matches GetUsersFirstPage2.
            var response = this.csud.GetUsersNextPage(cookie);
            return new UsersResponse2
            {
                Ids = Array.ConvertAll(response.Ids, x => (long)x),
                Versions = response.Versions,
                Sids = response.Sids,
                Success = response.Success,
                Cookie = response.Cookie,
            };
        }

        /// <summary>
        /// The GetUsersNextPage.
        /// </summary>
        /// <param name="cookie">
        /// The cookie.
        /// </param>
        /// <returns>
        /// The <see cref="UsersResponse"/>.
        /// </returns>
        public UsersResponse GetUsersNextPage(UsersRequestCookie cookie)
        {
            return this.csud.GetUsersNextPage(cookie);
        }

        /// <summary>
        /// The GetUser.
        /// </summary>
        /// <param name="sid">
        /// The sid.
        /// </param>
        /// <param name="userId">
        /// The userId.
        /// </param>
        /// <param name="utid">
        /// The utid.
        /// </param>
        public void GetUser(string sid, out long userId, out long utid)
        {
            // The proxy returns an int user id, which is widened to long; utid is already long and
            // goes straight through.
            this.csud.GetUser(sid, out int intUserId, out utid);
            userId = intUserId;
        }

        /// <summary>
        /// The GetUser.
        /// </summary>
        /// <param name="sid">
        /// The sid.
        /// </param>
        /// <param name="userId">
        /// The userId.
        /// </param>
        /// <param name="utid">
        /// The utid.
        /// </param>
        public void GetUser(string sid, out int userId, out long utid)
        {
            this.csud.GetUser(sid, out userId, out utid);
        }

        /// <summary>
        /// The CreatePermissionGroup.
        /// </summary>
        /// <param name="permissionIds">
        /// The permissionIds.
        /// </param>
        /// <param name="leasingTime">
        /// The leasingTime.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <param name="groupId">
        /// The groupId.
        /// </param>
        /// <param name="invalidPermissionIds">
        /// The invalidPermissionIds.
        /// </param>
        /// <returns>
        /// The <see cref="PermissionGroupResult"/>.
        /// </returns>
        public PermissionGroupResult CreatePermissionGroup(long[] permissionIds, int leasingTime, string description, out long groupId, out long[] invalidPermissionIds)
        {
            // Splits the long ids into those that fit in int, which go to the service, and those
            // that cannot, which are reported back as invalid without a request. The set is only
            // created once the first bad id appears. For example, {5, 3000000000, 7} sends {5, 7}
            // and marks 3000000000 as bad.
            HashSet<long> badIdSet = null;
            var goodIds = new int[permissionIds.Length];
            var goodIdsUsed = 0;
            for (int i = 0; i < permissionIds.Length; i++)
            {
                var permId = permissionIds[i];

                if ((permId < int.MinValue) || (permId > int.MaxValue))
                {
                    if (badIdSet == null)
                        badIdSet = new HashSet<long>();
                    badIdSet.Add(permId);
                }
                else
                {
                    goodIds[goodIdsUsed++] = (int)permId;
                }
            }
            // Trims the buffer when bad ids were skipped so the service gets no trailing zero
            // entries; when all fit, the full array is sent without copying.
            if (goodIdsUsed != permissionIds.Length)
            {
                goodIds = goodIds.Take(goodIdsUsed).ToArray();
            }

            // The group is created from the in-range ids only, so a request with some bad ids can
            // still succeed for the rest.
            var result = this.csud.CreatePermissionGroup(goodIds, leasingTime, description, out groupId, out int[] tempInvalidPermissionIds);

            // When both the service and the range check found invalid ids, they are merged into
            // the set. This removes duplicates, and the output order follows the set, not the
            // input. With bad {3000000000} and service-invalid {7}, the output holds both.
            if ((tempInvalidPermissionIds != null) && (tempInvalidPermissionIds.Length > 0) && (badIdSet != null && badIdSet.Count > 0))
            {
                foreach (var id in tempInvalidPermissionIds)
                {
                    badIdSet.Add(id);
                }

                invalidPermissionIds = badIdSet.ToArray();
            }
            else if ((tempInvalidPermissionIds != null) && (tempInvalidPermissionIds.Length > 0))
            {
                // Only service-reported ids: these are widened in the order the service returned
                // them.
                invalidPermissionIds = Array.ConvertAll(tempInvalidPermissionIds, x => (long)x);
            }
            else if (badIdSet != null && badIdSet.Count > 0)
            {
                // Only out-of-range ids were invalid.
                invalidPermissionIds = badIdSet.ToArray();
            }
            else
            {
                // An empty array rather than null signals that no ids were rejected.
                invalidPermissionIds = Array.Empty<long>();
            }

            return result;
        }

        /// <summary>
        /// The CreatePermissionGroup.
        /// </summary>
        /// <param name="permissionIds">
        /// The permissionIds.
        /// </param>
        /// <param name="leasingTime">
        /// The leasingTime.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <param name="groupId">
        /// The groupId.
        /// </param>
        /// <param name="invalidPermissionIds">
        /// The invalidPermissionIds.
        /// </param>
        /// <returns>
        /// The <see cref="PermissionGroupResult"/>.
        /// </returns>
        public PermissionGroupResult CreatePermissionGroup(int[] permissionIds, int leasingTime, string description, out long groupId, out int[] invalidPermissionIds)
        {
            return this.csud.CreatePermissionGroup(permissionIds, leasingTime, description, out groupId, out invalidPermissionIds);
        }

        /// <summary>
        /// The DeletePermissionGroup.
        /// </summary>
        /// <param name="groupId">
        /// The groupId.
        /// </param>
        /// <returns>
        /// The <see cref="PermissionGroupResult"/>.
        /// </returns>
        public PermissionGroupResult DeletePermissionGroup(long groupId)
        {
            return this.csud.DeletePermissionGroup(groupId);
        }

        /// <summary>
        /// The GetUsersByPermissionGroup.
        /// </summary>
        /// <param name="userIds">
        /// The userIds.
        /// </param>
        /// <param name="groupId">
        /// The groupId.
        /// </param>
        /// <param name="structContexts">
        /// The structContexts.
        /// </param>
        /// <param name="permissions">
        /// The permissions.
        /// </param>
        /// <param name="invalidUserIds">
        /// The invalidUserIds.
        /// </param>
        /// <returns>
        /// The <see cref="PermissionGroupResult"/>.
        /// </returns>
        public PermissionGroupResult GetUsersByPermissionGroup(long[] userIds, long groupId, out StructContextList[] structContexts, out UserPermissionInfo2[] permissions, out long[] invalidUserIds)
        {
            // Same int-range split as CreatePermissionGroup: out-of-range user ids are gathered in
            // a lazily created set and never sent.
            HashSet<long> badIdSet = null;
            var goodIds = new int[userIds.Length];
            var goodIdsUsed = 0;
            for (int i = 0; i < userIds.Length; i++)
            {
                var userId = userIds[i];

                if ((userId < int.MinValue) || (userId > int.MaxValue))
                {
                    if (badIdSet == null)
                        badIdSet = new HashSet<long>();
                    badIdSet.Add(userId);
                }
                else
                {
                    goodIds[goodIdsUsed++] = (int)userId;
                }
            }
            if (goodIdsUsed != userIds.Length)
            {
                // Compacts the accepted ids so only the goodIdsUsed filled slots go to the
                // service.
                goodIds = goodIds.Take(goodIdsUsed).ToArray();
            }

            var result = this.csud.GetUsersByPermissionGroup(goodIds, groupId, out structContexts, out UserPermissionInfo[] tempPermissions, out int[] tempInvalidUserIds);

            // Copies each UserPermissionInfo into UserPermissionInfo2, widening PermissionIds to
            // long; StructContextIndices keeps the same array and still indexes into the
            // structContexts output.
            permissions = Array.ConvertAll(tempPermissions, x => new UserPermissionInfo2
            {
                UserId = x.UserId,
                Utid = x.Utid,
                PermissionIds = Array.ConvertAll(x.PermissionIds, id => (long)id),
                StructContextIndices = x.StructContextIndices,
            });

            // Invalid user ids are merged with the same precedence as in CreatePermissionGroup: a
            // deduplicated set when both sources have entries, the service ids widened in order,
            // the range-rejected ids, or an empty array.
            if ((tempInvalidUserIds != null) && (tempInvalidUserIds.Length > 0) && (badIdSet != null && badIdSet.Count > 0))
            {
                foreach (var id in tempInvalidUserIds)
                {
                    badIdSet.Add(id);
                }

                invalidUserIds = badIdSet.ToArray();
            }
            else if ((tempInvalidUserIds != null) && (tempInvalidUserIds.Length > 0))
            {
                invalidUserIds = Array.ConvertAll(tempInvalidUserIds, x => (long)x);
            }
            else if (badIdSet != null && badIdSet.Count > 0)
            {
                invalidUserIds = badIdSet.ToArray();
            }
            else
            {
                invalidUserIds = Array.Empty<long>();
            }
            return result;
        }

        /// <summary>
        /// The GetUsersByPermissionGroup.
        /// </summary>
        /// <param name="userIds">
        /// The userIds.
        /// </param>
        /// <param name="groupId">
        /// The groupId.
        /// </param>
        /// <param name="structContexts">
        /// The structContexts.
        /// </param>
        /// <param name="permissions">
        /// The permissions.
        /// </param>
        /// <param name="invalidUserIds">
        /// The invalidUserIds.
        /// </param>
        /// <returns>
        /// The <see cref="PermissionGroupResult"/>.
        /// </returns>
        public PermissionGroupResult GetUsersByPermissionGroup(int[] userIds, long groupId, out StructContextList[] structContexts, out UserPermissionInfo[] permissions, out int[] invalidUserIds)
        {
            // The int overload needs no range checks and returns the proxy outputs unchanged.
            return this.csud.GetUsersByPermissionGroup(userIds, groupId, out structContexts, out permissions, out invalidUserIds);
        }

        private IList<string> GetStructContextsInternal(
          string userIdentifier,
          AuthorizationContext authorizationContext)
        {
            // Defaults make the method return an empty list if the type check below skips the
            // service call.
            ushort[] flagsStructuralContext = Array.Empty<ushort>();
            AuthorizationResult authorizationResult = AuthorizationResult.NoPermission;
            // The contexts are requested without a specific struct context, so the service reports
            // every context in which the operation is allowed.
            if (authorizationContext.PermissionType == PermissionType.Operation)
                authorizationResult = this.csud.AuthorizeOperationAndGetContexts(userIdentifier, authorizationContext.Subsystem, authorizationContext.Name, out flagsStructuralContext);
            // Contexts are returned only when the Permitted flag is set and at least one was
            // reported; each is formatted with "D4", so 42 becomes "0042".
            return !authorizationResult.HasFlag(AuthorizationResult.Permitted) || flagsStructuralContext.Length == 0 ? Array.Empty<string>() : flagsStructuralContext.Select<ushort, string>(t => t.ToString("D4")).ToList<string>();
        }

        private IList<string> GetAssignmentsInternal(AuthorizationContext authorizationContext)
        {
            // Repeats the public method's type check, so this helper returns an empty array for
            // non-operation contexts regardless of caller.
            if (authorizationContext.PermissionType != PermissionType.Operation)
                return Array.Empty<string>();
            // With a struct context, only assignments in that context are requested; otherwise the
            // operation-wide overload is used.
            SidCollection[] assignmentsForOperation = authorizationContext.HasStructContext ? this.csud.GetAssignmentsForOperation(authorizationContext.Subsystem, authorizationContext.Name, (ushort)authorizationContext.StructContextCode) : this.csud.GetAssignmentsForOperation(authorizationContext.Subsystem, authorizationContext.Name);
            if (assignmentsForOperation == null || assignmentsForOperation.Length == 0)
                return Array.Empty<string>();
            // The capacity is the number of collections, not the total ids; the list grows as
            // needed.
            List<string> assignmentsInternal = new List<string>(assignmentsForOperation.Length);
            for (int index1 = 0; index1 < assignmentsForOperation.Length; ++index1)
            {
                SidCollection sidCollection = assignmentsForOperation[index1];
                for (int index2 = 0; index2 < sidCollection.UserIds.Length; ++index2)
                    assignmentsInternal.Add(sidCollection.FixedPart + sidCollection.UserIds[index2].ToString());
            }
            return assignmentsInternal;
        }

        private IList<PermissionObject> GetSubsystemPermissionsInternal(
          string userIdentifier,
          string subsystemName)
        {
            this.csud.GetUserPermissions(userIdentifier, subsystemName, out StructContextList[] structContextsLists, out UserPermission[] userPermissions);
            // Only userPermissions is checked for null or empty; structContextsLists is indexed
            // below through each permission's ContextIndex.
            if (userPermissions == null || userPermissions.Length == 0)
                return Array.Empty<PermissionObject>();
            List<PermissionObject> subsystemPermissionsInternal = new List<PermissionObject>();
            int index = 0;
            while (index < userPermissions.Length)
            {
                UserPermission userPermission = userPermissions[index];
                ushort[] contexts = structContextsLists[userPermission.ContextIndex].Contexts;
                // Only type 'O' entries become results; permissions of other types are skipped.
                if (userPermission.Type == 'O')
                {
                    // Each operation yields one entry without a context and then one entry per
                    // context in its list. An operation with contexts {1, 20} gives three entries:
                    // no context, "0001" and "0020".
                    subsystemPermissionsInternal.Add(CsudAuthorizationProvider.GetPermissionObject(userPermission, subsystemName));
                    if (contexts != null && contexts.Length > 0)
                    {
                        for (int tempIndex = 0; tempIndex < contexts.Length; ++tempIndex)
                            subsystemPermissionsInternal.Add(CsudAuthorizationProvider.GetPermissionObject(userPermission, subsystemName, new ushort?(contexts[tempIndex])));
                    }
                }
                ++index;
            }
            return subsystemPermissionsInternal;
        }

        private bool[] InternalAuthorize(
          string userIdentifier,
          AuthorizationContext[] contexts,
          out Exception exception)
        {
            // The result array starts all false, so any position the service does not answer stays
            // denied.
            bool[] permitted = new bool[contexts.Length];
            PermissionString[] permissions = new PermissionString[contexts.Length];
            for (int index = 0; index < contexts.Length; ++index)
            {
                AuthorizationContext context = contexts[index];
                // Contexts with a struct code use the PermissionStringWithContext subtype carrying
                // the ushort code; the shared fields are set afterwards, whichever type was
                // created.
                PermissionString permissionString = !context.HasStructContext ? new PermissionString() : new PermissionStringWithContext()
                {
                    Context = (ushort) context.StructContextCode
                };
                permissionString.Name = context.Name;
                permissionString.Subsystem = context.Subsystem;
                // Operation maps to 'O'; every other PermissionType is sent as 'R'.
                permissionString.Type = context.PermissionType == PermissionType.Operation ? 'O' : 'R';
                permissions[index] = permissionString;
            }
            // One batch call covers all contexts; results line up with the input by position.
            this.csud.AuthorizeMultiple(userIdentifier, permissions, out AuthorizationResult[] results, out exception);
            // A null result array, such as on failure with exception set, leaves every entry
            // false.
            if (results == null)
                return permitted;
            for (int index = 0; index < results.Length; ++index)
                permitted[index] = results[index].HasFlag(AuthorizationResult.Permitted);
            return permitted;
        }

        private static PermissionObject GetPermissionObject(
            UserPermission userPermission,
            string subsystemName,
            ushort? scope = null)
        {
            // A null scope means the entry applies without a structural context; otherwise the
            // code becomes a string of at least four digits.
            string structContext = !scope.HasValue ? null : scope.Value.ToString("D4");
            // Only type 'O' produces an Operation; any other type yields null.
            return userPermission.Type == 'O' ? (PermissionObject) new Operation()
            {
                Name = userPermission.Name,
                StructContext = structContext,
                Subsystem = subsystemName
            } : null;
        }

        /// <summary>
        /// The Dispose.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization matches the standard dispose pattern; Dispose(true) does
            // the work.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second call a no-op; the proxy itself is not disposed here.
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
        }

        /// <summary>
        /// The GetPrimaryStorageToken.
        /// </summary>
        /// <param name="storageToken">
        /// The storageToken.
        /// </param>
        public void GetPrimaryStorageToken(out byte[] storageToken)
        {
            // Pass-through: the proxy fills the token array.
            this.csud.GetPrimaryStorageToken(out storageToken);
        }

        /// <summary>
        /// The UpgradePrimaryStorageToken.
        /// </summary>
        /// <param name="storageToken">
        /// The storageToken.
        /// </param>
        /// <param name="newStorageToken">
        /// The newStorageToken.
        /// </param>
        /// <returns>
        /// The <see cref="StorageResult"/>.
        /// </returns>
        public StorageResult UpgradePrimaryStorageToken(byte[] storageToken, out byte[] newStorageToken)
        {
            // The existing token is sent through the proxy, and the proxy sets the new one in the
            // out parameter.
            return this.csud.UpgradePrimaryStorageToken(storageToken, out newStorageToken);
        }

        /// <summary>
        /// Names the four context-based provider methods.
        /// </summary>
        internal enum CsudProviderMethodName
        {
            Authorize,
            GetAssignments,
            GetStructContexts,
            GetSubsystemPermissions,
            /// <summary>
            /// As the last member, Length equals the count of the entries before it, which is 4.
            /// </summary>
            Length,
        }
    }
}
