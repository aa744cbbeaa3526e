using System;

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Устаревшие сведения о хостинге (контракт <see cref="IHostingInfoService"/> удален из обращения).
    /// </summary>
    [Obsolete("Данный тип более не поддерживается. Он будет удалён, так как является системным.", false)]
    public sealed class HostingInfo
    {
    }
}
