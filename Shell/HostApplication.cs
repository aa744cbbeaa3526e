/*
 * Holds the host's pending request next to the host info and takes one lock around every read and
 * change of it. SendRequest forwards the request to HostingService and then remembers it, so
 * CurrentStatusInfo reports it. TryToGetActualRequest clears the remembered request before asking
 * HostingService for one, so once a request has been taken, the status stops showing it.
 */
using System;
using LorreNor.GenericHost;

namespace Shell
{
    /// <summary>
    /// Хост приложения: принимает запросы к хосту (<see cref="IHostingService"/>, через <see cref="HostingService"/>)
    /// и сообщает свое состояние - сведения о хосте и запрос, ожидающий исполнения.
    /// </summary>
    internal sealed class HostApplication : IApplicationHost, IHostingService
    {
        private readonly IHostInfoService hostInfoService;
        private readonly HostingService hostingService = new HostingService();
        private readonly object syncObject = new object();
        /// <summary>
        /// Null until SendRequest runs, and null again after each TryToGetActualRequest call.
        /// </summary>
        private HostingRequest actualRequest;

        public HostApplication(IHostInfoService hostInfoService)
        {
            this.hostInfoService = hostInfoService ?? throw new ArgumentNullException(nameof(hostInfoService));
        }

        public ApplicationHostInfo CurrentStatusInfo
        {
            get
            {
                lock (this.syncObject)
                    return new ApplicationHostInfo(this.hostInfoService.GetInfo(), this.actualRequest);
            }
        }

        public void SendRequest(HostingRequest request)
        {
            lock (this.syncObject)
            {
                this.hostingService.SendRequest(request);
                // Set only after HostingService has accepted the request; if that call throws, the
                // previously remembered request stays.
                this.actualRequest = request;
            }
        }

        public bool TryToGetActualRequest(out HostingRequest request)
        {
            lock (this.syncObject)
            {
                // Cleared whether or not HostingService still returns a request.
                this.actualRequest = null;
                return this.hostingService.TryToGetActualRequest(out request);
            }
        }
    }
}
