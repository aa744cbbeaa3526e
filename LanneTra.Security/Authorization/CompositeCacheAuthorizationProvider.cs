/*
 * Wraps two cache authorization providers so that callers always get the primary provider's answer
 * while the secondary is checked against it in the background. Each comparable call runs on the
 * primary through a timing wrapper. On success it records the request, result and duration on a
 * bounded shared stack and returns the primary's result. On failure it throws, or hands back, the
 * primary's exception without recording anything. Background workers started by the constructor
 * replay each recorded request on the secondary and classify the pair; the selected
 * classifications go to a file logger loop that writes rotating pipe-separated log files, and
 * disposing cancels both loops and waits for them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AuthorizationContext = LorreNor.Security.Authorization.AuthorizationContext;
using PermissionObject = LorreNor.Security.Authorization.PermissionObject;

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// Implements the provider interfaces by delegation to the primary; only the calls that push to
    /// completedPrimaryProviderRequests take part in the comparison, and the rest are plain
    /// pass-throughs.
    /// </summary>
    class CompositeCacheAuthorizationProvider : ICacheAuthorizationProvider, IAuthorizationProvider, IDisposable, IAsyncDisposable
    {
        /// <summary>
        /// Number of parallel background loops that replay primary requests on the secondary; they
        /// all pop from the same completedPrimaryProviderRequests stack, so each recorded request
        /// is replayed by whichever worker pops it.
        /// </summary>
        private readonly int secondaryProviderWorkersCount = 3;

        /// <summary>
        /// Shared between caller threads, which push after a successful primary call, and the
        /// background workers, which pop; the capacity of 10,000 bounds how many unreplayed
        /// requests can be held at once.
        /// </summary>
        private readonly LimitedConcurrentStack<AuthorizationRequestInfo> completedPrimaryProviderRequests = new LimitedConcurrentStack<AuthorizationRequestInfo>(capacity: 10_000); 
        /// <summary>
        /// Comparison outcomes waiting for the file logger; only the workers push here and only
        /// RunFileLogger pops, in batches of up to 1000.
        /// </summary>
        private readonly LimitedConcurrentStack<(AuthorizationCompareStatus status, AuthorizationRequestInfo primaryProviderResult, AuthorizationRequestInfo secondaryProviderResult)> toLog = new LimitedConcurrentStack<(AuthorizationCompareStatus, AuthorizationRequestInfo, AuthorizationRequestInfo)>(capacity: 10_000);

        /// <summary>
        /// Both providers are wrapped so every call returns a (result, exception, duration) tuple
        /// instead of throwing, which lets the duration be compared later.
        /// </summary>
        readonly CacheAuthorizationProviderPerfomanceWrapper primary;
        readonly string primaryProviderId;
        readonly CacheAuthorizationProviderPerfomanceWrapper secondary;
        readonly string secondaryProviderId;
        /// <summary>
        /// Flags mask checked against each comparison status; a status is logged only when it
        /// shares a bit with this mask.
        /// </summary>
        readonly AuthorizationCompareStatus statusesToLog;
        /// <summary>
        /// Takes (primary duration, secondary duration) and returns true when the secondary counts
        /// as too slow for an otherwise matching result.
        /// </summary>
        readonly Func<TimeSpan, TimeSpan, bool> tooLongPredicate;
        readonly string logsFolderPath;
        readonly Action<string> logError;

        /// <summary>
        /// Guards Dispose and DisposeAsync so the token is cancelled and completion awaited only on
        /// the first call.
        /// </summary>
        bool disposed = false;
        readonly CancellationTokenSource completionTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Combined task of the worker group and the file logger; Dispose waits on it so both loops
        /// have stopped before returning.
        /// </summary>
        readonly Task completion;

        public CompositeCacheAuthorizationProvider(
            ICacheAuthorizationProvider primary,
            string primaryProviderId,
            ICacheAuthorizationProvider secondary, 
            string secondaryProviderId,
            string logsFolderPath = null,
            AuthorizationCompareStatus statusesToLog = AuthorizationCompareStatus.Missmatch | AuthorizationCompareStatus.TooLong,
            Func<TimeSpan, TimeSpan, bool> tooLongPredicate = null,
            Action<string> errorsLogger = null)
        {
            this.primaryProviderId = primaryProviderId;
            this.secondaryProviderId = secondaryProviderId;
            this.statusesToLog = statusesToLog;
            // With no folder given, Windows uses a lannetra/composite-auth-provider/logs folder
            // under the common application data directory, and other platforms use a fixed
            // absolute path; the folder is created lazily by GetCurrentLogPath, not here.
            this.logsFolderPath = logsFolderPath ?? (
                                     RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
                                         ? Path.Combine(
                                             Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                             "lannetra", "composite-auth-provider", "logs")
                                         : "/var/lannetra/composite-auth-provider/logs");
            this.primary = new CacheAuthorizationProviderPerfomanceWrapper(primary);
            this.secondary = new CacheAuthorizationProviderPerfomanceWrapper(secondary);
            // Errors from the background loops go to the console unless a logger is supplied.
            this.logError = errorsLogger ?? Console.WriteLine;

            // The background loops start as soon as the object is built; they run until Dispose or
            // DisposeAsync cancels completionTokenSource.
            completion = Task.WhenAll(
                RunSecondaryProviderBackgroundAuthorizer(completionTokenSource.Token),
                RunFileLogger(completionTokenSource.Token));

            // The default predicate uses integer tick division. Example: primary 50 ms and
            // secondary 1.2 s gives 24 > 10, and 1.2 s > 1 s, so the pair is TooLong. A secondary
            // of 800 ms fails the one-second test, however large the ratio.
            this.tooLongPredicate = tooLongPredicate ?? ((p, s) => s.Ticks / p.Ticks > 10 && s > TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// The primary result is nullable here; on a primary failure the exception is returned
        /// through the out parameter rather than thrown, with false when no result came back.
        /// </summary>
        public bool Authorize(string userIdentifier, AuthorizationContext authorizationContext, out Exception exception)
        {
            var (primaryResult, primaryException, primaryDuration) = primary.Authorize(userIdentifier, authorizationContext);
            if (primaryException is not null)
            {
                exception = primaryException;
                return primaryResult ?? false;
            }

            // The request is recorded only after a successful primary call, with a null exception,
            // so the secondary is never asked to replay a request the primary failed.
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.Authorize(userIdentifier, authorizationContext, primaryResult, null, primaryDuration));

            exception = null;
            // Reached only when primaryException is null, where the wrapper is expected to have
            // produced a value.
            return primaryResult.Value;
        }

        public bool[] Authorize(string userIdentifier, AuthorizationContext[] contexts, out Exception exception)
        {
            // Batch form: on a primary failure the possibly partial or null result array is
            // returned together with the exception.
            var (primaryResult, primaryException, primaryDuration)  = primary.Authorize(userIdentifier, contexts);
            if(primaryException is not null)
            {
                exception = primaryException;
                return primaryResult;
            }

            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.AuthorizeMany(userIdentifier, contexts, primaryResult, null, primaryDuration));

            exception = null;
            return primaryResult;
        }

        /// <summary>
        /// The query overloads from here on throw the primary's exception directly instead of
        /// returning it; on success they record the request for comparison and return the primary
        /// result unchanged.
        /// </summary>
        public IList<string> GetAssignments(AuthorizationContext context)
        {
            var (primaryResult, primaryException, primaryDuration) = primary.GetAssignments(context);
            if (primaryException is not null)
                throw primaryException;
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.GetAssignments(context, primaryResult, primaryException, primaryDuration));
            return primaryResult;
        }

        public IList<string> GetStructContexts(string userIdentifier, AuthorizationContext context)
        {
            var (primaryResult, primaryException, primaryDuration) = primary.GetStructContexts(userIdentifier, context);
            if (primaryException is not null)
                throw primaryException;
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.GetStructContexts(userIdentifier, context, primaryResult, primaryException, primaryDuration));
            return primaryResult;
        }

        public IList<PermissionObject> GetSubsystemPermissions(string userIdentifier, string subsystemName)
        {
            var (primaryResult, primaryException, primaryDuration) = primary.GetSubsystemPermissions(userIdentifier, subsystemName);
            if (primaryException is not null)
                throw primaryException;
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.GetSubsystemPermissions(userIdentifier, subsystemName, primaryResult, primaryException, primaryDuration));
            return primaryResult;
        }

        public PermissionCollection GetSubsystemPermissionsRaw(string userIdentifier, string subsystemName)
        {
            var (primaryResult, primaryException, primaryDuration) = primary.GetSubsystemPermissionsRaw(userIdentifier, subsystemName);
            if (primaryException is not null)
                throw primaryException;
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.GetSubsystemPermissionsRaw(userIdentifier, subsystemName, primaryResult, primaryException, primaryDuration));
            return primaryResult;
        }

        /// <summary>
        /// Storage-token, version, user-paging, user-lookup and permission-group calls are
        /// forwarded to the primary only and never recorded, so the secondary is not compared on
        /// them.
        /// </summary>
        public void GetPrimaryStorageToken(out byte[] storageToken)
        {
            primary.GetPrimaryStorageToken(out storageToken);
        }

        public StorageResult UpgradePrimaryStorageToken(byte[] storageToken, out byte[] newStorageToken)
        {
            return primary.UpgradePrimaryStorageToken(storageToken, out newStorageToken);
        }

        public long GetMetadataVersion()
        {
            return primary.GetMetadataVersion();
        }

        public long GetUsersVersion()
        {
            return primary.GetUsersVersion();
        }

        public void GetSubsystems(out string[] names, out long[] ids)
        {
            // Uses the long-id variant GetSubsystems2, whose result is a nullable tuple unpacked
            // into the out parameters before the request is recorded.
            var (idsAndNameResult, primaryException, primaryDuration) = primary.GetSubsystems2();
            if (primaryException is not null)
                throw primaryException;
            (names, ids) = idsAndNameResult.Value;
            // The recorded result is the whole names-and-ids tuple, so the worker can compare it
            // with the secondary's GetSubsystems2 tuple.
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.GetSubsystems(idsAndNameResult, primaryException, primaryDuration));
        }

        /// <summary>
        /// The int-id overload returns the primary result without recording it, so only the long-id
        /// form is compared with the secondary.
        /// </summary>
        public void GetSubsystems(out string[] names, out int[] ids)
        {
            var (idsAndNameResult, primaryException, primaryDuration) = primary.GetSubsystems();
            if (primaryException is not null)
                throw primaryException;
            (names, ids) = idsAndNameResult.Value;
        }

        public void GetOperations(long subsystemId, string[] names, out long[] ids)
        {
            var (idsResult, primaryException, primaryDuration) = primary.GetOperations(subsystemId, names);
            if (primaryException is not null)
                throw primaryException;
            ids = idsResult;
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.GetOperations(subsystemId, names, idsResult, primaryException, primaryDuration));
        }

        /// <summary>
        /// As with the int GetSubsystems overload, the int-id form is answered by the primary only
        /// and not recorded.
        /// </summary>
        public void GetOperations(int subsystemId, string[] names, out int[] ids)
        {
            var (idsResult, primaryException, primaryDuration) = primary.GetOperations(subsystemId, names);
            if (primaryException is not null)
                throw primaryException;
            ids = idsResult;
        }

        public void GetOperationPermissions(string subsystem, out string[] names, out long[] ids)
        {
            // The long-id form GetOperationPermissions2 is the one recorded; the worker replays it
            // with GetOperationPermissions2 on the secondary as well.
            var (namesAndIdsResult, primaryException, primaryDuration) = primary.GetOperationPermissions2(subsystem);
            if (primaryException is not null)
                throw primaryException;
            (names, ids) = namesAndIdsResult.Value;
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.GetOperationPermissions(subsystem, namesAndIdsResult, primaryException, primaryDuration));
        }

        /// <summary>
        /// Int-id variant: primary only, not recorded for comparison.
        /// </summary>
        public void GetOperationPermissions(string subsystem, out string[] names, out int[] ids)
        {
            var (namesAndIdsResult, primaryException, primaryDuration) = primary.GetOperationPermissions(subsystem);
            if (primaryException is not null)
                throw primaryException;
            (names, ids) = namesAndIdsResult.Value;
        }

        public bool Authorize(long uid, long permissionId)
        {
            var (primaryResult, primaryException, primaryDuration) = primary.Authorize(uid, permissionId);
            if(primaryException is not null)
                throw primaryException;
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.AuthorizeByPermission(uid, permissionId, primaryResult, primaryException, primaryDuration));
            return primaryResult.Value;
        }

        public bool Authorize(long uid, long permissionId, ushort structContext)
        {
            var (primaryResult, primaryException, primaryDuration) = primary.Authorize(uid, permissionId, structContext);
            if (primaryException is not null)
                throw primaryException;
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.AuthorizeByPermissionAndCtx(uid, permissionId, structContext, primaryResult, primaryException, primaryDuration));
            return primaryResult.Value;
        }

        public bool Authorize(long uid, long permissionId, out ushort[] structContexts)
        {
            // The wrapper returns a nullable (allow, structContexts) tuple; both the out array and
            // the boolean come from that single primary call.
            var (primaryResult, primaryException, primaryDuration) = primary.AuthorizeWithOutStructContexts(uid, permissionId);
            if (primaryException is not null)
                throw primaryException;
            structContexts = primaryResult.Value.structContexts;
            completedPrimaryProviderRequests.TryPush(
                AuthorizationRequestInfo.AuthorizeWithOutStructContexts(uid, permissionId, primaryResult, primaryException, primaryDuration));
            return primaryResult.Value.allow;
        }

        public UsersResponse2 GetUsersFirstPage2(long minVersion, long maxVersion, int pageSize)
        {
            return primary.GetUsersFirstPage2(minVersion, maxVersion, pageSize);
        }

        public UsersResponse GetUsersFirstPage(long minVersion, long maxVersion, int pageSize)
        {
            return primary.GetUsersFirstPage(minVersion, maxVersion, pageSize);
        }

        public UsersResponse2 GetUsersNextPage2(UsersRequestCookie cookie)
        {
            return primary.GetUsersNextPage2(cookie);
        }

        public UsersResponse GetUsersNextPage(UsersRequestCookie cookie)
        {
            return primary.GetUsersNextPage(cookie);
        }

        public void GetUser(string sid, out long userId, out long utid)
        {
            primary.GetUser(sid, out userId, out utid);
        }

        public void GetUser(string sid, out int userId, out long utid)
        {
            primary.GetUser(sid, out userId, out utid);
        }

        public PermissionGroupResult CreatePermissionGroup(
            long[] permissionIds,
            int leasingTime,
            string description,
            out long groupId,
            out long[] invalidPermissionIds)
        {
            return primary.CreatePermissionGroup(permissionIds, leasingTime, description, out groupId, out invalidPermissionIds);
        }

        public PermissionGroupResult CreatePermissionGroup(
            int[] permissionIds,
            int leasingTime,
            string description,
            out long groupId,
            out int[] invalidPermissionIds)
        {
            return primary.CreatePermissionGroup(permissionIds, leasingTime, description, out groupId, out invalidPermissionIds);
        }

        public PermissionGroupResult DeletePermissionGroup(long groupId)
        {
            return primary.DeletePermissionGroup(groupId);
        }

        public PermissionGroupResult GetUsersByPermissionGroup(
            long[] userIds,
            long groupId,
            out StructContextList[] structContexts,
            out UserPermissionInfo2[] permissions,
            out long[] invalidUserIds)
        {
            return primary.GetUsersByPermissionGroup(userIds, groupId, out structContexts, out permissions, out invalidUserIds);
        }

        public PermissionGroupResult GetUsersByPermissionGroup(
            int[] userIds,
            long groupId,
            out StructContextList[] structContexts,
            out UserPermissionInfo[] permissions,
            out int[] invalidUserIds)
        {
            return primary.GetUsersByPermissionGroup(userIds, groupId, out structContexts, out permissions, out invalidUserIds);
        }

        /// <summary>
        /// Runs secondaryProviderWorkersCount identical loops and completes only when all of them
        /// have exited after cancellation.
        /// </summary>
        async Task RunSecondaryProviderBackgroundAuthorizer(CancellationToken cancellationToken)
        {
            try
            {
                // Passing the token to Task.Run means the workers never start if cancellation is
                // already requested; the resulting OperationCanceledException from WhenAll is
                // swallowed by the outer catch.
                var workers = Enumerable.Range(0, secondaryProviderWorkersCount).Select(_ => Task.Run(async () =>
                {
                    // The loop ends once cancellation is requested, so records still on the stack
                    // at that point are dropped without being replayed.
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            // When nothing is waiting, the worker sleeps 100 ms; a cancellation
                            // during the delay throws OperationCanceledException, which the inner
                            // catch absorbs before the loop condition ends the worker.
                            if (!completedPrimaryProviderRequests.TryPop(out var primaryProviderResult))
                            {
                                await Task.Delay(100, cancellationToken);
                                continue;
                            }

                            AuthorizationRequestInfo secondaryProviderResult = null;
                            // Rebuilds the original call from RequestParams by position and exact
                            // type. The indexes and casts must match the order in which each
                            // AuthorizationRequestInfo factory stores its arguments. Unboxing to
                            // long or ushort fails unless the stored value has exactly that type,
                            // and the failure would be logged as a worker error.
                            switch (primaryProviderResult.RequestId)
                            {
                                case AuthorizationRequestInfo.Id.Authorize:
                                {
                                    var (result, exception, duration) = secondary.Authorize(
                                        (string)primaryProviderResult.RequestParams[0],
                                        (AuthorizationContext)primaryProviderResult.RequestParams[1]);
                                    // The clone keeps the request id, parameters and date of the
                                    // primary record and replaces only result, exception and
                                    // duration, so both records describe the same request.
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.AuthorizeMany:
                                {
                                    var (result, exception, duration) = secondary.Authorize(
                                        (string)primaryProviderResult.RequestParams[0],
                                        (AuthorizationContext[])primaryProviderResult.RequestParams[1]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.GetAssignments:
                                {
                                    var (result, exception, duration) = secondary.GetAssignments(
                                        (AuthorizationContext)primaryProviderResult.RequestParams[0]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.GetStructContexts:
                                {
                                    var (result, exception, duration) = secondary.GetStructContexts(
                                        (string)primaryProviderResult.RequestParams[0],
                                        (AuthorizationContext)primaryProviderResult.RequestParams[1]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.GetSubsystemPermissions:
                                {
                                    var (result, exception, duration) = secondary.GetSubsystemPermissions(
                                        (string)primaryProviderResult.RequestParams[0],
                                        (string)primaryProviderResult.RequestParams[1]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.GetSubsystemPermissionsRaw:
                                {
                                    var (result, exception, duration) = secondary.GetSubsystemPermissionsRaw(
                                        (string)primaryProviderResult.RequestParams[0], 
                                        (string)primaryProviderResult.RequestParams[1]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.GetSubsystems:
                                {
                                    // GetSubsystems takes no arguments, so the secondary is simply
                                    // asked for its own long-id subsystem list.
                                    var (result, exception, duration) = secondary.GetSubsystems2();
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.GetOperations:
                                {
                                    var (result, exception, duration) = secondary.GetOperations(
                                        (long)primaryProviderResult.RequestParams[0], 
                                        (string[])primaryProviderResult.RequestParams[1]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.GetOperationPermissions:
                                {
                                    var (result, exception, duration) = secondary.GetOperationPermissions2((string)primaryProviderResult.RequestParams[0]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.AuthorizeByPermission:
                                {
                                    var (result, exception, duration) = secondary.Authorize(
                                        (long)primaryProviderResult.RequestParams[0],
                                        (long)primaryProviderResult.RequestParams[1]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.AuthorizeByPermissionAndCtx:
                                {
                                    var (result, exception, duration) = secondary.Authorize(
                                        (long)primaryProviderResult.RequestParams[0],
                                        (long)primaryProviderResult.RequestParams[1],
                                        (ushort)primaryProviderResult.RequestParams[2]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                                case AuthorizationRequestInfo.Id.AuthorizeWithOutStructContexts:
                                {
                                    var (result, exception, duration) = secondary.AuthorizeWithOutStructContexts(
                                            (long)primaryProviderResult.RequestParams[0],
                                            (long)primaryProviderResult.RequestParams[1]);
                                    secondaryProviderResult = primaryProviderResult.CloneWithNewResult(result, exception, duration);
                                    break;
                                }
                            }

                            // Result equality is checked first: a differing result is Missmatch
                            // whatever the timings, and only equal results are further split into
                            // TooLong or Match by tooLongPredicate.
                            AuthorizationCompareStatus status = primaryProviderResult.HasEqualResultWith(secondaryProviderResult)
                                ? tooLongPredicate(primaryProviderResult.RequestDuration, secondaryProviderResult.RequestDuration)
                                    ? AuthorizationCompareStatus.TooLong
                                    : AuthorizationCompareStatus.Match
                                : AuthorizationCompareStatus.Missmatch;

                            // With the default mask of Missmatch | TooLong, matching pairs are
                            // counted as Match and discarded without being logged.
                            if ((status & statusesToLog) != 0)
                                toLog.TryPush((status, primaryProviderResult, secondaryProviderResult));

                            // Clears the references before the next iteration so the finished
                            // records are not kept alive by the loop variables while the worker
                            // waits.
                            primaryProviderResult = null;
                            secondaryProviderResult = null;
                        }
                        catch (OperationCanceledException)
                        {
                        }
                        catch (Exception e)
                        {
                            // A failure on a single record is reported and the worker moves on to
                            // the next one instead of ending.
                            logError($"SecondaryProviderBackgroundAuthorizer error: {e?.ToString()}");
                        }
                    }
                }, cancellationToken));
                await Task.WhenAll(workers);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                // Reached only if the worker group itself fails outside the per-record handling.
                logError(e.ToString());
            }
        }

        /// <summary>
        /// Single consumer of toLog. It reuses one 1000-slot buffer, writes each non-empty batch to
        /// the current log file, and pauses 3 s after a write or 100 ms when nothing was pending.
        /// </summary>
        async Task RunFileLogger(CancellationToken cancellationToken)
        {
            var messages = new (AuthorizationCompareStatus, AuthorizationRequestInfo, AuthorizationRequestInfo)[1000];
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // TryPopRange fills the buffer from index 0 and returns how many slots it
                    // filled, at most the buffer length of 1000.
                    int messagesCount = toLog.TryPopRange(messages);
                    if (messagesCount == 0)
                    {
                        await Task.Delay(100, cancellationToken);
                    }
                    else
                    {
                        // The file is opened in append mode for each batch and closed after it, so
                        // GetCurrentLogPath can rotate to a new file between batches.
                        using (var file = File.Open(GetCurrentLogPath(), FileMode.Append))
                        using (var sw = new StreamWriter(file, Encoding.UTF8, bufferSize: 128 * 1024))
                        {
                            for (int i = 0; i < messagesCount; i++)
                            {
                                var (status, primaryProviderResult, secondaryProviderResult) = messages[i];
                                // One line per comparison with the fields separated by "|":
                                // primary request time in round-trip format, status, request id,
                                // JSON of the parameters, JSON of the primary then the secondary
                                // result (or exception when the result is null), and the two
                                // durations.
                                sw.WriteLine(
                                    "{0:O}|{1}|{2:G}|{3}|{4}|{5}|{6:G}|{7:G}",
                                    primaryProviderResult.RequestDate,
                                    status,
                                    secondaryProviderResult.RequestId,
                                    System.Text.Json.JsonSerializer.Serialize(primaryProviderResult.RequestParams),
                                    System.Text.Json.JsonSerializer.Serialize(primaryProviderResult.RequestResult ?? primaryProviderResult.RequestException),
                                    System.Text.Json.JsonSerializer.Serialize(secondaryProviderResult.RequestResult ?? secondaryProviderResult.RequestException),
                                    primaryProviderResult.RequestDuration,
                                    secondaryProviderResult.RequestDuration);
                            }
                        }
                        // Clearing only the filled slots drops references to the logged records so
                        // they can be collected while the buffer sits idle.
                        Array.Clear(messages, 0, messagesCount);
                        // The 3 s pause after each write lets entries accumulate so files are
                        // opened less often; cancellation during it ends the loop through the
                        // caught OperationCanceledException.
                        await Task.Delay(3000, cancellationToken);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception e)
                {
                    // Write failures are reported and the loop keeps running; the batch that
                    // failed is not retried because its entries were already popped.
                    logError($"FileLogger error: {e?.ToString()}");
                }
            }
        }

        /// <summary>
        /// Picks the file for the next batch. It continues the newest file under 5 MiB or starts a
        /// new timestamped one, and trims files sharing the primary_secondary_ prefix to about 50.
        /// </summary>
        string GetCurrentLogPath()
        {
            // Created on every call, so a deleted log folder is recreated before the next batch is
            // written.
            Directory.CreateDirectory(logsFolderPath);
            var prefix = $"{this.primaryProviderId}_{this.secondaryProviderId}_";
            // With the yyyy-MM-dd_HH-mm-ss suffix, ordinal name order equals creation order, so an
            // ordinal sort puts the oldest file first and the newest last.
            var logFiles = Directory
                .GetFiles(logsFolderPath, $"{prefix}*", SearchOption.TopDirectoryOnly)
                .AsSorted();
            const int maxFiles = 50;
            // Example: with 53 matching files the first 3 are deleted. The array still holds their
            // names, but Last() is never among the deleted ones.
            if (logFiles.Length > maxFiles)
            {
                for (int i = 0; i < logFiles.Length - maxFiles; i++)
                    File.Delete(logFiles[i]);
            }
            // The size test uses integer division: a 5,242,879-byte file gives 4 and is reused,
            // while 5,242,880 bytes gives 5 and starts a new file.
            if (logFiles.Length == 0)
                return Path.Combine(logsFolderPath, $"{prefix}{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.log");
            else if (new FileInfo(logFiles.Last()).Length / 1024 / 1024 < 5)
                return logFiles.Last();
            else
                return Path.Combine(logsFolderPath, $"{prefix}{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.log");
        }

        /// <summary>
        /// Blocking form: cancels both loops and waits synchronously on completion; the loops
        /// absorb the cancellation, so the wait normally ends without an exception.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                completionTokenSource.Cancel();
                completion.GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Same shutdown as Dispose, but awaits completion instead of blocking the calling thread.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if (!disposed)
            {
                disposed = true;
                completionTokenSource.Cancel();
                await completion;
            }
        }
    }
}
