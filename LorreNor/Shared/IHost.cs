using System;

namespace LorreNor.Shared
{
    /// <summary>
    /// Устаревший маркер хоста; сервисы хоста через него не выдаются (см. <see cref="HostExtensions"/>).
    /// </summary>
    [Obsolete("Инфраструктура сервисов хоста устарела и будет удалена в последующих версиях", false)]
    public interface IHost
    {
    }
}
