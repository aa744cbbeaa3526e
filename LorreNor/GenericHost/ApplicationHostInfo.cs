using System;

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Текущее состояние хоста приложения.
    /// </summary>
    [Serializable]
    public sealed class ApplicationHostInfo
    {
        public ApplicationHostInfo(HostInfo hostInfo, HostingRequest actualRequest)
        {
            this.HostInfo = hostInfo ?? throw new ArgumentNullException(nameof(hostInfo));
            this.ActualRequest = actualRequest;
        }

        public HostInfo HostInfo { get; }

        /// <summary>
        /// Запрос, ожидающий исполнения, или <see langword="null"/>.
        /// </summary>
        public HostingRequest ActualRequest { get; }
    }
}
