/*
 * Support types for the composite cache authorization provider. LimitedConcurrentStack is a
 * lock-guarded stack that refuses pushes once it is full.
 * CacheAuthorizationProviderPerfomanceWrapper times calls to an ICacheAuthorizationProvider and
 * returns the result, the exception and the duration instead of throwing. Its triples match the
 * parameters of the AuthorizationRequestInfo factories, so a call can be recorded directly.
 * AuthorizationRequestInfo keeps the call with its parameters and outcome, can be copied with
 * another result, and compares outcomes by content instead of by reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using AuthorizationContext = LorreNor.Security.Authorization.AuthorizationContext;
using PermissionObject = LorreNor.Security.Authorization.PermissionObject;

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// Стек с ограниченной ёмкостью: при заполнении новые элементы отбрасываются.
    /// </summary>
    internal sealed class LimitedConcurrentStack<T>
    {
        /// <summary>
        /// A capacity of 0 or less makes every push fail.
        /// </summary>
        private readonly int capacity;
        private readonly Stack<T> items = new Stack<T>();

        public LimitedConcurrentStack(int capacity)
        {
            this.capacity = capacity;
        }

        public bool TryPush(T item)
        {
            // One lock covers both the count check and the push, so concurrent pushers cannot go
            // past the capacity.
            lock (items)
            {
                // When the stack is full, the new item is refused; no older item is evicted. The
                // caller still holds the item it tried to push.
                if (items.Count >= capacity)
                    return false;
                items.Push(item);
                return true;
            }
        }

        public bool TryPop(out T item)
        {
            lock (items)
            {
                if (items.Count == 0)
                {
                    // Assigns default so that the out parameter is set on the empty path too.
                    item = default;
                    return false;
                }
                item = items.Pop();
                return true;
            }
        }

        /// <summary>
        /// Снимает до buffer.Length элементов; возвращает их число.
        /// </summary>
        public int TryPopRange(T[] buffer)
        {
            // The whole batch is taken under one lock, and items come out newest first. For
            // example, after pushing a, b and c, a buffer of length 2 receives c then b, and a
            // stays on the stack. An empty buffer returns 0.
            lock (items)
            {
                int count = 0;
                while (count < buffer.Length && items.Count != 0)
                    buffer[count++] = items.Pop();
                return count;
            }
        }
    }

    /// <summary>
    /// Вызов провайдера с замером времени: результат, исключение (вместо выброса) и длительность.
    /// </summary>
    internal sealed class CacheAuthorizationProviderPerfomanceWrapper
    {
        private readonly ICacheAuthorizationProvider provider;

        public CacheAuthorizationProviderPerfomanceWrapper(ICacheAuthorizationProvider provider)
        {
            // Fails at construction on a null provider, so the calls below never need a null
            // check.
            this.provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        /// <summary>
        /// Catches every exception from call and returns it together with default(TResult), so a
        /// failed call yields null for reference and nullable results. The duration covers the time
        /// up to the throw.
        /// </summary>
        private static (TResult, Exception, TimeSpan) Measure<TResult>(Func<TResult> call)
        {
            var watch = Stopwatch.StartNew();
            try
            {
                var result = call();
                return (result, null, watch.Elapsed);
            }
            catch (Exception ex)
            {
                return (default, ex, watch.Elapsed);
            }
        }

        public (bool?, Exception, TimeSpan) Authorize(string userIdentifier, AuthorizationContext context)
        {
            // bool? is used so that a failed call gives null, which keeps it apart from a false
            // answer.
            var (result, exception, duration) = Measure<bool?>(() =>
            {
                bool allowed = provider.Authorize(userIdentifier, context, out var error);
                // The provider reports some failures through its out error. Throwing it here lets
                // Measure capture it the same way as a thrown exception, so both failure paths
                // look the same to callers.
                if (error != null) throw error;
                return allowed;
            });
            return (result, exception, duration);
        }

        /// <summary>
        /// The same pattern for several contexts: on failure the bool[] is null.
        /// </summary>
        public (bool[], Exception, TimeSpan) Authorize(string userIdentifier, AuthorizationContext[] contexts) =>
            Measure(() =>
            {
                var allowed = provider.Authorize(userIdentifier, contexts, out var error);
                if (error != null) throw error;
                return allowed;
            });

        public (IList<string>, Exception, TimeSpan) GetAssignments(AuthorizationContext context) =>
            Measure(() => provider.GetAssignments(context));

        public (IList<string>, Exception, TimeSpan) GetStructContexts(string userIdentifier, AuthorizationContext context) =>
            Measure(() => provider.GetStructContexts(userIdentifier, context));

        public (IList<PermissionObject>, Exception, TimeSpan) GetSubsystemPermissions(string userIdentifier, string subsystemName) =>
            Measure(() => provider.GetSubsystemPermissions(userIdentifier, subsystemName));

        public (PermissionCollection, Exception, TimeSpan) GetSubsystemPermissionsRaw(string userIdentifier, string subsystemName) =>
            Measure(() => provider.GetSubsystemPermissionsRaw(userIdentifier, subsystemName));

        /// <summary>
        /// Returns a nullable tuple, so a failure yields null rather than a tuple of nulls. This is
        /// the variant with long ids, and GetSubsystems below is the int one.
        /// </summary>
        public ((string[] names, long[] ids)?, Exception, TimeSpan) GetSubsystems2() =>
            Measure<(string[], long[])?>(() =>
            {
                provider.GetSubsystems(out string[] names, out long[] ids);
                return (names, ids);
            });

#pragma warning disable 618
        public ((string[] names, int[] ids)?, Exception, TimeSpan) GetSubsystems() =>
            Measure<(string[], int[])?>(() =>
            {
                provider.GetSubsystems(out string[] names, out int[] ids);
                return (names, ids);
            });

        /// <summary>
        /// Overloaded on the id type: a long argument binds to this version, an int argument to the
        /// next one.
        /// </summary>
        public (long[], Exception, TimeSpan) GetOperations(long subsystemId, string[] names) =>
            Measure(() =>
            {
                provider.GetOperations(subsystemId, names, out long[] ids);
                return ids;
            });

        public (int[], Exception, TimeSpan) GetOperations(int subsystemId, string[] names) =>
            Measure(() =>
            {
                provider.GetOperations(subsystemId, names, out int[] ids);
                return ids;
            });

        public ((string[] names, long[] ids)?, Exception, TimeSpan) GetOperationPermissions2(string subsystem) =>
            Measure<(string[], long[])?>(() =>
            {
                provider.GetOperationPermissions(subsystem, out string[] names, out long[] ids);
                return (names, ids);
            });

        public ((string[] names, int[] ids)?, Exception, TimeSpan) GetOperationPermissions(string subsystem) =>
            Measure<(string[], int[])?>(() =>
            {
                provider.GetOperationPermissions(subsystem, out string[] names, out int[] ids);
                return (names, ids);
            });
#pragma warning restore 618

        /// <summary>
        /// Permission-id checks forward to the provider unchanged, apart from turning a failure
        /// into a null result.
        /// </summary>
        public (bool?, Exception, TimeSpan) Authorize(long uid, long permissionId) =>
            Measure<bool?>(() => provider.Authorize(uid, permissionId));

        public (bool?, Exception, TimeSpan) Authorize(long uid, long permissionId, ushort structContext) =>
            Measure<bool?>(() => provider.Authorize(uid, permissionId, structContext));

        /// <summary>
        /// Packs the allow flag and the context list from the out parameter into one value, so both
        /// are absent together on failure.
        /// </summary>
        public ((bool allow, ushort[] structContexts)?, Exception, TimeSpan) AuthorizeWithOutStructContexts(long uid, long permissionId) =>
            Measure<(bool, ushort[])?>(() =>
            {
                bool allow = provider.Authorize(uid, permissionId, out ushort[] structContexts);
                return (allow, structContexts);
            });

        /// <summary>
        /// From here on, calls are neither timed nor caught: they forward to the provider, and any
        /// exception reaches the caller.
        /// </summary>
        public void GetPrimaryStorageToken(out byte[] storageToken) => provider.GetPrimaryStorageToken(out storageToken);

        public StorageResult UpgradePrimaryStorageToken(byte[] storageToken, out byte[] newStorageToken) =>
            provider.UpgradePrimaryStorageToken(storageToken, out newStorageToken);

        public long GetMetadataVersion() => provider.GetMetadataVersion();

        public long GetUsersVersion() => provider.GetUsersVersion();

#pragma warning disable 618
        public UsersResponse2 GetUsersFirstPage2(long minVersion, long maxVersion, int pageSize) => provider.GetUsersFirstPage2(minVersion, maxVersion, pageSize);

        public UsersResponse GetUsersFirstPage(long minVersion, long maxVersion, int pageSize) => provider.GetUsersFirstPage(minVersion, maxVersion, pageSize);

        public UsersResponse2 GetUsersNextPage2(UsersRequestCookie cookie) => provider.GetUsersNextPage2(cookie);

        public UsersResponse GetUsersNextPage(UsersRequestCookie cookie) => provider.GetUsersNextPage(cookie);

        /// <summary>
        /// The type of the out userId variable, long or int, decides which provider overload runs.
        /// </summary>
        public void GetUser(string sid, out long userId, out long utid) => provider.GetUser(sid, out userId, out utid);

        public void GetUser(string sid, out int userId, out long utid) => provider.GetUser(sid, out userId, out utid);

        public PermissionGroupResult CreatePermissionGroup(long[] permissionIds, int leasingTime, string description, out long groupId, out long[] invalidPermissionIds) =>
            provider.CreatePermissionGroup(permissionIds, leasingTime, description, out groupId, out invalidPermissionIds);

        public PermissionGroupResult CreatePermissionGroup(int[] permissionIds, int leasingTime, string description, out long groupId, out int[] invalidPermissionIds) =>
            provider.CreatePermissionGroup(permissionIds, leasingTime, description, out groupId, out invalidPermissionIds);

        public PermissionGroupResult DeletePermissionGroup(long groupId) => provider.DeletePermissionGroup(groupId);

        public PermissionGroupResult GetUsersByPermissionGroup(long[] userIds, long groupId, out StructContextList[] structContexts, out UserPermissionInfo2[] permissions, out long[] invalidUserIds) =>
            provider.GetUsersByPermissionGroup(userIds, groupId, out structContexts, out permissions, out invalidUserIds);

        public PermissionGroupResult GetUsersByPermissionGroup(int[] userIds, long groupId, out StructContextList[] structContexts, out UserPermissionInfo[] permissions, out int[] invalidUserIds) =>
            provider.GetUsersByPermissionGroup(userIds, groupId, out structContexts, out permissions, out invalidUserIds);
#pragma warning restore 618
    }

    /// <summary>
    /// Запомненный вызов провайдера: вид, параметры (в порядке фабричного метода), результат или
    /// исключение, время и длительность.
    /// </summary>
    internal sealed class AuthorizationRequestInfo
    {
        /// <summary>
        /// One value per factory method below. Values take the default numbering from 0 in
        /// declaration order, so inserting a member shifts the numbers of the ones after it.
        /// </summary>
        internal enum Id
        {
            Authorize,
            AuthorizeMany,
            GetAssignments,
            GetStructContexts,
            GetSubsystemPermissions,
            GetSubsystemPermissionsRaw,
            GetSubsystems,
            GetOperations,
            GetOperationPermissions,
            AuthorizeByPermission,
            AuthorizeByPermissionAndCtx,
            AuthorizeWithOutStructContexts,
        }

        /// <summary>
        /// Private, so instances come only from the factories and CloneWithNewResult.
        /// </summary>
        private AuthorizationRequestInfo(Id requestId, object[] requestParams, object requestResult, Exception requestException, TimeSpan requestDuration, DateTime requestDate)
        {
            RequestId = requestId;
            RequestParams = requestParams;
            RequestResult = requestResult;
            RequestException = requestException;
            RequestDuration = requestDuration;
            RequestDate = requestDate;
        }

        public Id RequestId { get; }

        public object[] RequestParams { get; }

        public object RequestResult { get; }

        public Exception RequestException { get; }

        public TimeSpan RequestDuration { get; }

        public DateTime RequestDate { get; }

        /// <summary>
        /// Stamps the local time with DateTime.Now. Parameters are stored in the order given, for
        /// example [userIdentifier, context] for Authorize.
        /// </summary>
        private static AuthorizationRequestInfo Create(Id id, object result, Exception exception, TimeSpan duration, params object[] parameters) =>
            new AuthorizationRequestInfo(id, parameters, result, exception, duration, DateTime.Now);

        public static AuthorizationRequestInfo Authorize(string userIdentifier, AuthorizationContext context, bool? result, Exception exception, TimeSpan duration) =>
            Create(Id.Authorize, result, exception, duration, userIdentifier, context);

        public static AuthorizationRequestInfo AuthorizeMany(string userIdentifier, AuthorizationContext[] contexts, bool[] result, Exception exception, TimeSpan duration) =>
            Create(Id.AuthorizeMany, result, exception, duration, userIdentifier, contexts);

        public static AuthorizationRequestInfo GetAssignments(AuthorizationContext context, IList<string> result, Exception exception, TimeSpan duration) =>
            Create(Id.GetAssignments, result, exception, duration, context);

        public static AuthorizationRequestInfo GetStructContexts(string userIdentifier, AuthorizationContext context, IList<string> result, Exception exception, TimeSpan duration) =>
            Create(Id.GetStructContexts, result, exception, duration, userIdentifier, context);

        public static AuthorizationRequestInfo GetSubsystemPermissions(string userIdentifier, string subsystemName, IList<PermissionObject> result, Exception exception, TimeSpan duration) =>
            Create(Id.GetSubsystemPermissions, result, exception, duration, userIdentifier, subsystemName);

        public static AuthorizationRequestInfo GetSubsystemPermissionsRaw(string userIdentifier, string subsystemName, PermissionCollection result, Exception exception, TimeSpan duration) =>
            Create(Id.GetSubsystemPermissionsRaw, result, exception, duration, userIdentifier, subsystemName);

        /// <summary>
        /// Passes no parameters, so RequestParams is an empty array.
        /// </summary>
        public static AuthorizationRequestInfo GetSubsystems((string[] names, long[] ids)? result, Exception exception, TimeSpan duration) =>
            Create(Id.GetSubsystems, result, exception, duration);

        /// <summary>
        /// Value-type parameters such as subsystemId are boxed into RequestParams.
        /// </summary>
        public static AuthorizationRequestInfo GetOperations(long subsystemId, string[] names, long[] result, Exception exception, TimeSpan duration) =>
            Create(Id.GetOperations, result, exception, duration, subsystemId, names);

        public static AuthorizationRequestInfo GetOperationPermissions(string subsystem, (string[] names, long[] ids)? result, Exception exception, TimeSpan duration) =>
            Create(Id.GetOperationPermissions, result, exception, duration, subsystem);

        public static AuthorizationRequestInfo AuthorizeByPermission(long uid, long permissionId, bool? result, Exception exception, TimeSpan duration) =>
            Create(Id.AuthorizeByPermission, result, exception, duration, uid, permissionId);

        /// <summary>
        /// Stores three parameters in the order uid, permissionId, structContext.
        /// </summary>
        public static AuthorizationRequestInfo AuthorizeByPermissionAndCtx(long uid, long permissionId, ushort structContext, bool? result, Exception exception, TimeSpan duration) =>
            Create(Id.AuthorizeByPermissionAndCtx, result, exception, duration, uid, permissionId, structContext);

        public static AuthorizationRequestInfo AuthorizeWithOutStructContexts(long uid, long permissionId, (bool allow, ushort[] structContexts)? result, Exception exception, TimeSpan duration) =>
            Create(Id.AuthorizeWithOutStructContexts, result, exception, duration, uid, permissionId);

        /// <summary>
        /// Тот же запрос с результатом другого провайдера.
        /// </summary>
        public AuthorizationRequestInfo CloneWithNewResult(object result, Exception exception, TimeSpan duration) =>
            new AuthorizationRequestInfo(RequestId, RequestParams, result, exception, duration, DateTime.Now);

        /// <summary>
        /// Результаты совпадают: оба без ошибки и равны по составу (последовательности - поэлементно,
        /// числа - по значению, разрешения - по полному имени), либо оба с ошибкой одного типа.
        /// </summary>
        public bool HasEqualResultWith(AuthorizationRequestInfo other)
        {
            // A missing counterpart never matches.
            if (other == null)
                return false;
            // If either side failed, only the exception types matter. Two TimeoutException results
            // match whatever their messages. One failure against one success compares a type with
            // null and does not match.
            if (RequestException != null || other.RequestException != null)
                return RequestException?.GetType() == other.RequestException?.GetType();
            // Reached only when both calls succeeded.
            return ResultEquals(RequestResult, other.RequestResult);
        }

        private static bool ResultEquals(object a, object b)
        {
            // Null matches only null, so a null result from a failed-style bool? never equals
            // false.
            if (a == null || b == null)
                return a == null && b == null;
            // Strings are checked before the IEnumerable branch, so they compare as a whole rather
            // than character by character. A string against a non-string is unequal.
            if (a is string || b is string)
                return Equals(a, b);
            // Integral values compare by value across types, so int 5 equals long 5. This lets an
            // int[] result match a long[] result element by element.
            if (IsNumber(a) && IsNumber(b))
                return Convert.ToDecimal(a) == Convert.ToDecimal(b);
            // Permission objects match on their type plus an ordinal comparison of their ToString
            // text.
            if (a is PermissionObject pa && b is PermissionObject pb)
                return pa.PermissionType == pb.PermissionType && string.Equals(pa.ToString(), pb.ToString(), StringComparison.Ordinal);
            // Recurses into both arrays, so nested context lists are compared string by string.
            if (a is PermissionCollection ca && b is PermissionCollection cb)
                return ResultEquals(ca.Permissions, cb.Permissions) && ResultEquals(ca.StructContextsLists, cb.StructContextsLists);
            if (a is UserPermission ua && b is UserPermission ub)
                return ua.Type == ub.Type && ua.Name == ub.Name && ua.ContextIndex == ub.ContextIndex;
            // Value tuples, such as the (names, ids) results, compare item by item. A boxed
            // nullable tuple arrives here as the tuple itself, or as null.
            if (a is System.Runtime.CompilerServices.ITuple ta && b is System.Runtime.CompilerServices.ITuple tb)
                return ta.Length == tb.Length && Enumerable.Range(0, ta.Length).All(i => ResultEquals(ta[i], tb[i]));
            if (a is IEnumerable ea && b is IEnumerable eb)
            {
                // Both sequences are materialized first. Comparison is by position, so [1, 2] and
                // [2, 1] differ, and [1, 2] against [1, 2, 3] fails on the count.
                var la = ea.Cast<object>().ToList();
                var lb = eb.Cast<object>().ToList();
                return la.Count == lb.Count && la.Zip(lb, ResultEquals).All(x => x);
            }
            // Anything else falls back to Equals, for example boxed bool values.
            return Equals(a, b);
        }

        /// <summary>
        /// Only these integral types count. char, sbyte, decimal, float and double go to the final
        /// Equals, so a boxed 1.0 and a boxed 1 are unequal.
        /// </summary>
        private static bool IsNumber(object value) =>
            value is byte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong;
    }
}
