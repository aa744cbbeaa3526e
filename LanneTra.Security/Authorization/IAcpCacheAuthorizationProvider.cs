/*
 * Adds to the authorization provider a primary storage token, version counters and paged listing
 * of users, each as an async and blocking pair. Paging takes two steps: the first call fixes the
 * version range and page size, and every later page is requested by a string cookie alone.
 */
using System.Threading;
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization;

internal interface IAcpCacheAuthorizationProvider : IAcpAuthorizationProvider
{
    Task<PrimaryStorageToken> GetPrimaryStorageTokenAsync(
        CancellationToken cancellationToken = default);

    PrimaryStorageToken GetPrimaryStorageToken(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// The metadata and users versions take no arguments, while GetUserVersion returns a long for
    /// one subject string.
    /// </summary>
    Task<long> GetMetadataVersionAsync(
        CancellationToken cancellationToken = default);

    long GetMetadataVersion(
        CancellationToken cancellationToken = default);

    Task<long> GetUsersVersionAsync(
        CancellationToken cancellationToken = default);

    long GetUsersVersion(
        CancellationToken cancellationToken = default);

    Task<long> GetUserVersionAsync(
        string subject,
        CancellationToken cancellationToken = default);

    long GetUserVersion(
        string subject,
        CancellationToken cancellationToken = default);

    Task<SubjectPage> GetUsersFirstPageAsync(
        long minVersion,
        long maxVersion,
        int pageSize,
        CancellationToken cancellationToken = default);

    SubjectPage GetUsersFirstPage(
        long minVersion,
        long maxVersion,
        int pageSize,
        CancellationToken cancellationToken = default);

    Task<SubjectPage> GetUsersNextPageAsync(
        string cookie,
        CancellationToken cancellationToken = default);

    SubjectPage GetUsersNextPage(
        string cookie,
        CancellationToken cancellationToken = default);
}
