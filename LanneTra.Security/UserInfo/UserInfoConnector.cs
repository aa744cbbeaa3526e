/*
 * An HTTP client for a user-information service that can be reached at several base addresses.
 * ResolveUserId, FindUsers and FindMatches share the same failover loop. Each call tries the
 * address that last succeeded first (a process-wide "sticky" index that expires after 600
 * seconds), then tries the other addresses in random order. Only transport-level WebException
 * statuses move the call to another address; any other error, or the last address failing, is
 * logged and rethrown. The addresses come either from the configuration given to the constructor
 * or, for the parameterless constructor, from the active UserInfoConfiguration on every call.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using Microsoft.Extensions.Logging;
using LanneTra.Security.Audit.Internal;
using System.Text.Encodings.Web;
using System.Text.Json.Serialization;
using System.Web;
using LanneTra;
using LanneTra.Security.UserInfo;

namespace LanneTra.Security.UserInfo
{
    public sealed class UserInfoConnector : IUserInfoConnector
    {
        private readonly ILogger logger;
        /// <summary>
        /// Null when the parameterless constructor was used. In that case GetAddressList reads the
        /// active configuration instead.
        /// </summary>
        private readonly IList<string> addressList;
        private readonly int timeoutMilliseconds;
        /// <summary>
        /// Static, so the sticky choice is shared by every instance in the process, including
        /// instances with different address lists.
        /// </summary>
        private static long stickyAddressTimestamp;
        /// <summary>
        /// Optional. It is called once per outgoing request, so headers such as tokens are produced
        /// fresh each time.
        /// </summary>
        private Func<IEnumerable<(string name, string value)>> populateHeadersCallback;

        /// <summary>
        /// Rejects an address string that splits into no entries. The timeout is clamped to the
        /// range 5 seconds to 10 minutes: 2 s becomes 5000 ms and 15 min becomes 600000 ms.
        /// </summary>
        public UserInfoConnector(UserInfoConnectorConfiguration configuration)
        {
            var addressList = UserInfoConfiguration.SplitAddressList(configuration.AddressList);
            if (addressList.Count == 0)
                throw new ArgumentException("Список адресов должен содержать хотя бы одно значение", nameof(configuration));

            var timeout = configuration.Timeout;
            if (timeout < TimeSpan.FromSeconds(5))
                timeout = TimeSpan.FromSeconds(5);
            else if (timeout > MaxTimeout)
                timeout = MaxTimeout;

            logger = InternalLoggerFactory.GetLogger<UserInfoConnector>();
            this.addressList = addressList;
            timeoutMilliseconds = (int)timeout.TotalMilliseconds;
        }

        /// <summary>
        /// Uses a fixed 10-second timeout and defers reading the address list to call time.
        /// </summary>
        public UserInfoConnector()
        {
            logger = InternalLoggerFactory.GetLogger<UserInfoConnector>();
            addressList = null;
            timeoutMilliseconds = (int)TimeSpan.FromSeconds(10).TotalMilliseconds;
        }

        public void SetPopulateHeadersCallback(
            Func<IEnumerable<(string name, string value)>> headersCallback)
        {
            populateHeadersCallback = headersCallback;
        }

        /// <summary>
        /// Returns the sticky index, or -1 when none is set or it has expired.
        /// </summary>
        private static int GetStickyAddressIndex()
        {
            int currentIndex = stickyAddressIndex;
            if (currentIndex < 0)
                return -1;

            long timestamp = Volatile.Read(ref stickyAddressTimestamp);
            long currentTimestamp = Stopwatch.GetTimestamp();
            // Both timestamps are turned into whole seconds before subtracting. The index is
            // dropped once 600 or more seconds have passed since it was set.
            if (((currentTimestamp / Stopwatch.Frequency) - (timestamp / Stopwatch.Frequency)) < StickyAddressExpirationInSeconds)
                return currentIndex;

            stickyAddressIndex = -1;
            return -1;
        }

        /// <summary>
        /// The timestamp is updated only when the index changes, so repeated successes on the same
        /// address do not extend its expiry. Example: an address set at t=0 stops being sticky at
        /// t=600 even if every call succeeded, and the next call picks an address at random again.
        /// </summary>
        private static void SetStickyAddressIndex(int index)
        {
            if (stickyAddressIndex == index)
                return;
            stickyAddressIndex = index;
            Volatile.Write(ref stickyAddressTimestamp, Stopwatch.GetTimestamp());
        }

        private void SetHeaders(HttpWebRequest webRequest)
        {
            // The delegate is read into a local once, so a concurrent SetPopulateHeadersCallback
            // cannot swap it partway through adding headers.
            var populateHeaders = populateHeadersCallback;
            if (populateHeaders != null)
            {
                foreach (var (name, value) in populateHeaders())
                    webRequest.Headers.Add(name, value);
            }
        }

        /// <summary>
        /// Returns the whole response body, read as UTF-8 text. Null or whitespace input returns an
        /// empty string without any request.
        /// </summary>
        public string ResolveUserId(string userId)
        {
            if (string.IsNullOrWhiteSpace(userId))
                return string.Empty;

            // Read before the loop, so a missing configuration throws InvalidOperationException
            // directly and is not retried.
            var addressList = GetAddressList();
            int addressCount = addressList.Count;
            int stickyIndex = GetStickyAddressIndex();

            // Example with three addresses and sticky index 1: index 1 is tried first. If it times
            // out, 1 is removed and the next index is drawn at random from {0, 2}. When every
            // address has failed, the last exception is rethrown.
            var addressQueue = new AddressQueue(addressCount, stickyIndex);
            int addressIndex = addressQueue.GetNextAddressIndex(defectiveAddressIndex: -1);
            while (addressIndex >= 0)
            {
                var address = addressList[addressIndex];
                try
                {
                    var requestUri = UriUtil.Combine(address,
                        $"ResolveUserId?userId={HttpUtility.UrlEncode(userId)}");
                    var webRequest = WebRequest.CreateHttp(requestUri);
                    webRequest.Method = WebRequestMethods.Http.Get;
                    webRequest.Timeout = timeoutMilliseconds;
                    SetHeaders(webRequest);
                    using (var response = webRequest.GetResponse())
                    {
                        // Any response obtained from GetResponse marks the address as sticky, even
                        // before the body has been read.
                        SetStickyAddressIndex(addressIndex);
                        using (var responseStream = response.GetResponseStream())
                        {
                            if (responseStream == null)
                                throw new InvalidOperationException("Invalid response (null stream)");
                            using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                                return reader.ReadToEnd();
                        }
                    }
                }
                catch (WebException ex)
                {
                    // Releases the error response that came with the exception. Errors raised
                    // while disposing are swallowed so the original exception is the one handled.
                    try
                    {
                        ex.Response?.Dispose();
                    }
                    catch
                    {
                        // ignored
                    }
                    logger.LogError(ex, $"Ошибка при вызове ResolveUserId({userId}), адрес: {address}");
                    // A non-success HTTP status arrives as a WebException with status
                    // ProtocolError. ShouldRedirect rejects it, so the error is rethrown without
                    // trying another address.
                    if (!ShouldRedirect(ex))
                        throw;
                    // Passing the failed index removes it from the queue, so each address is tried
                    // at most once per call.
                    addressIndex = addressQueue.GetNextAddressIndex(addressIndex);
                    if (addressIndex < 0)
                        throw;
                }
                catch (Exception ex)
                {
                    // ShouldRedirect is false for anything that is not a WebException, so these
                    // errors are logged and rethrown.
                    logger.LogError(ex, $"Ошибка при вызове ResolveUserId({userId}), адрес: {address}");
                    if (!ShouldRedirect(ex))
                        throw;
                    addressIndex = addressQueue.GetNextAddressIndex(addressIndex);
                    if (addressIndex < 0)
                        throw;
                }
            }
            // The loop exits only through a return or a throw, so this statement is never reached.
            throw new InvalidOperationException("Unreachable code");
        }

        /// <summary>
        /// Sends the query as a JSON POST body and returns the deserialized list. A null query, or
        /// one with no conditions, returns an empty array without any request.
        /// </summary>
        public IList<UserInfo> FindUsers(UserInfoQuery query)
        {
            if (query?.Conditions == null || query.Conditions.Count == 0)
                return Array.Empty<UserInfo>();

            var addressList = GetAddressList();
            int addressCount = addressList.Count;
            int stickyIndex = GetStickyAddressIndex();

            var addressQueue = new AddressQueue(addressCount, stickyIndex);
            int addressIndex = addressQueue.GetNextAddressIndex(defectiveAddressIndex: -1);
            while (addressIndex >= 0)
            {
                var address = addressList[addressIndex];
                try
                {
                    var requestUri = UriUtil.Combine(address, "FindUsers");
                    var webRequest = WebRequest.CreateHttp(requestUri);
                    webRequest.Method = WebRequestMethods.Http.Post;
                    webRequest.Timeout = timeoutMilliseconds;
                    webRequest.ContentType = "application/json";
                    SetHeaders(webRequest);
                    // The body is written before GetResponse, so a connection failure while
                    // opening the request stream is also handled by the failover catch blocks.
                    using (var requestStream = webRequest.GetRequestStream())
                    {
                        JsonSerializer.Serialize(requestStream, query, JsonOptions);
                    }
                    using (var response = webRequest.GetResponse())
                    {
                        SetStickyAddressIndex(addressIndex);
                        using (var responseStream = response.GetResponseStream())
                        {
                            if (responseStream == null)
                                throw new InvalidOperationException("Invalid response (null stream)");
                            var responseObject = JsonSerializer.Deserialize<IList<UserInfo>>(
                                responseStream, JsonOptions);
                            // A JSON null body is returned as an empty array, never as null.
                            return responseObject ?? Array.Empty<UserInfo>();
                        }
                    }
                }
                catch (WebException ex)
                {
                    try
                    {
                        ex.Response?.Dispose();
                    }
                    catch
                    {
                        // ignored
                    }
                    logger.LogError(ex, $"Ошибка при вызове FindUsers, адрес: {address}");
                    if (!ShouldRedirect(ex))
                        throw;
                    addressIndex = addressQueue.GetNextAddressIndex(addressIndex);
                    if (addressIndex < 0)
                        throw;
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, $"Ошибка при вызове FindUsers, адрес: {address}");
                    if (!ShouldRedirect(ex))
                        throw;
                    addressIndex = addressQueue.GetNextAddressIndex(addressIndex);
                    if (addressIndex < 0)
                        throw;
                }
            }
            throw new InvalidOperationException("Unreachable code");
        }

        /// <summary>
        /// Looks up values matching the given property name and value. Both arguments must be
        /// non-blank, or an empty array is returned without any request.
        /// </summary>
        public IList<string> FindMatches(string propertyName, string value)
        {
            if (string.IsNullOrWhiteSpace(propertyName) || string.IsNullOrWhiteSpace(value))
                return Array.Empty<string>();

            var addressList = GetAddressList();
            int addressCount = addressList.Count;
            int stickyIndex = GetStickyAddressIndex();

            var addressQueue = new AddressQueue(addressCount, stickyIndex);
            int addressIndex = addressQueue.GetNextAddressIndex(defectiveAddressIndex: -1);
            while (addressIndex >= 0)
            {
                var address = addressList[addressIndex];
                try
                {
                    // Both arguments are URL-encoded, so values containing '&' or '=' cannot break
                    // the query string.
                    var requestUri = UriUtil.Combine(address,
                        $"FindMatches?propertyName={HttpUtility.UrlEncode(propertyName)}&value={HttpUtility.UrlEncode(value)}");
                    var webRequest = WebRequest.CreateHttp(requestUri);
                    webRequest.Method = WebRequestMethods.Http.Get;
                    webRequest.Timeout = timeoutMilliseconds;
                    SetHeaders(webRequest);
                    using (var response = webRequest.GetResponse())
                    {
                        SetStickyAddressIndex(addressIndex);
                        using (var responseStream = response.GetResponseStream())
                        {
                            if (responseStream == null)
                                throw new InvalidOperationException("Invalid response (null stream)");
                            var responseObject = JsonSerializer.Deserialize<IList<string>>(
                                responseStream, JsonOptions);
                            return responseObject ?? Array.Empty<string>();
                        }
                    }
                }
                catch (WebException ex)
                {
                    try
                    {
                        ex.Response?.Dispose();
                    }
                    catch
                    {
                        // ignored
                    }
                    logger.LogError(ex, $"Ошибка при вызове FindMatches, адрес: {address}");
                    if (!ShouldRedirect(ex))
                        throw;
                    addressIndex = addressQueue.GetNextAddressIndex(addressIndex);
                    if (addressIndex < 0)
                        throw;
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, $"Ошибка при вызове FindMatches, адрес: {address}");
                    if (!ShouldRedirect(ex))
                        throw;
                    addressIndex = addressQueue.GetNextAddressIndex(addressIndex);
                    if (addressIndex < 0)
                        throw;
                }
            }
            throw new InvalidOperationException("Unreachable code");
        }

        /// <summary>
        /// Returns the list given at construction if there is one. Otherwise it fetches the active
        /// configuration on every call and throws when that configuration is missing or has no
        /// addresses.
        /// </summary>
        private IList<string> GetAddressList()
        {
            if (addressList != null)
                return addressList;
            if (!UserInfoConfiguration.TryGetActiveConfiguration(out var configuration) ||
                configuration.AddressList.Count == 0)
            {
                throw new InvalidOperationException("Не задана конфигурация UserInfoConnector");
            }
            return configuration.AddressList;
        }

        /// <summary>
        /// True only for transport-level failures, where trying a different address could succeed.
        /// </summary>
        private static bool ShouldRedirect(Exception ex)
        {
            if (ex is not WebException webException)
                return false;
            switch (webException.Status)
            {
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.RequestCanceled:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.KeepAliveFailure:
                case WebExceptionStatus.Pending:
                case WebExceptionStatus.Timeout:
                case WebExceptionStatus.UnknownError:
                    return true;
                // These statuses, ProtocolError, and any other value not listed above fall through
                // to false.
                case WebExceptionStatus.Success:
                case WebExceptionStatus.MessageLengthLimitExceeded:
                case WebExceptionStatus.CacheEntryNotFound:
                case WebExceptionStatus.RequestProhibitedByCachePolicy:
                case WebExceptionStatus.RequestProhibitedByProxy:
                default:
                    return false;
            }
        }

        private static readonly TimeSpan MaxTimeout = TimeSpan.FromMinutes(10);
        /// <summary>
        /// One instance shared by every AddressQueue, used to pick the next address at random.
        /// </summary>
        private static readonly Random Rng = new Random();

        /// <summary>
        /// -1 means no address is sticky. It is read and written together with
        /// stickyAddressTimestamp.
        /// </summary>
        private static volatile int stickyAddressIndex = -1;
        private const long StickyAddressExpirationInSeconds = 600;

        /// <summary>
        /// Writes camelCase names and omits null properties, so for example Conditions is sent as
        /// "conditions". Reading ignores case. Relaxed escaping leaves non-ASCII text, such as
        /// Cyrillic names, unescaped.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>
        /// Per-call state for choosing addresses. It holds the indexes not yet found faulty and a
        /// one-time sticky pick.
        /// </summary>
        private struct AddressQueue
        {
            public AddressQueue(int addressListLength, int stickyAddressIndex)
            {
                addressListIndexes = Enumerable.Range(0, addressListLength).ToList();
                // A sticky index outside this list's range is dropped. This can happen because the
                // sticky index is shared across instances with different address lists.
                prevStickyAddressIndex = stickyAddressIndex < addressListLength
                    ? stickyAddressIndex
                    : -1;
            }

            /// <summary>
            /// The first call returns the sticky index, if there is one, without removing anything.
            /// Later calls remove defectiveAddressIndex and then draw one of the remaining indexes
            /// at random. An index that was drawn stays in the list until it is reported as faulty.
            /// Returns -1 when no index is left.
            /// </summary>
            public int GetNextAddressIndex(int defectiveAddressIndex)
            {
                if (prevStickyAddressIndex >= 0)
                {
                    int stickyIndex = prevStickyAddressIndex;
                    prevStickyAddressIndex = -1;
                    return stickyIndex;
                }
                // The first call passes -1, so nothing is removed on that call.
                if (defectiveAddressIndex >= 0)
                    addressListIndexes.Remove(defectiveAddressIndex);
                if (addressListIndexes.Count == 0)
                    return -1;
                return addressListIndexes[Rng.Next(addressListIndexes.Count)];
            }

            private readonly List<int> addressListIndexes;
            private int prevStickyAddressIndex;
        }
    }

    /// <summary>
    /// Input for the first constructor. AddressList is a single string that is split into separate
    /// addresses, and Timeout is clamped as described in the constructor.
    /// </summary>
    public sealed class UserInfoConnectorConfiguration
    {
        public string AddressList { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    /// <summary>
    /// Property names as string constants.
    /// </summary>
    public static class UserInfoProperties
    {
        public static readonly string UserIdProperty = "UserId";
        public static readonly string UserKeyProperty = "UserKey";
        public static readonly string UserPrincipalNameProperty = "UserPrincipalName";
        public static readonly string AccountNameProperty = "AccountName";
        public static readonly string FioProperty = "Fio";
        public static readonly string SurnameProperty = "Surname";
        public static readonly string NameProperty = "Name";
        public static readonly string PatronymicProperty = "Patronymic";
        public static readonly string TabNumProperty = "TabNum";
        public static readonly string RegionProperty = "Region";
        public static readonly string UfnsProperty = "Ufns";
        public static readonly string IfnsProperty = "Ifns";
        public static readonly string DivisionCodeProperty = "DivisionCode";
        public static readonly string SonoCodeProperty = "SonoCode";
        public static readonly string OrgNameProperty = "OrgName";
        public static readonly string PostCodeProperty = "PostCode";
        public static readonly string PostNameProperty = "PostName";
        public static readonly string RankCodeProperty = "RankCode";
        public static readonly string RankNameProperty = "RankName";
        public static readonly string SubdivCodeProperty = "SubdivCode";
        public static readonly string SubdivNameProperty = "SubdivName";
        public static readonly string PhoneProperty = "Phone";
        public static readonly string EmailProperty = "Email";
        public static readonly string IsFkuProperty = "IsFku";
        public static readonly string IsCaProperty = "IsCa";
        public static readonly string IsMiProperty = "IsMi";
        public static readonly string IsServiceProperty = "IsService";
        public static readonly string IsSubordinateProperty = "IsSubordinate";
        public static readonly string DisabledProperty = "Disabled";
    }

    /// <summary>
    /// Serialized as the POST body of FindUsers. A null SelectProperties is omitted, while MaxCount
    /// is always written, even when it is 0.
    /// </summary>
    public sealed class UserInfoQuery
    {
        public IList<PropertyCondition> Conditions { get; set; }
        public IList<string> SelectProperties { get; set; }
        public int MaxCount { get; set; }
    }
}
