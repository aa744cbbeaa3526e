/*
 * Internal testing hooks: set a nullable keep-alive flag, read the base Uri, and make synchronous
 * or cancellable asynchronous test calls.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Threading;

namespace LorreNor.TimeService
{
    interface ITimeZoneCreatorProviderTesting
    {
        void SetKeepAlive(bool? keepAlive);
        Uri GetBaseUri();

        void TestTimeZoneCall();
        Task TestTimeZoneCallAsync(CancellationToken cancellationToken);
    }
}
