/*
 * Creates an IAcpCacheAuthorizationProvider asynchronously, given whether the caller is
 * authenticated.
 */
using System.Threading.Tasks;

namespace LanneTra.Security.Authorization;

internal interface IAcpCacheAuthorizationProviderFactory
{
    Task<IAcpCacheAuthorizationProvider> Create(bool authenticated);
}
