#nullable enable

namespace LorreNor.GenericHost
{
    /// <summary>Этот интерфейс определяет контейнер приложения.</summary>
    public interface IApplicationHost
    {
        /// <summary>
        /// Snapshot of the host state at the moment of the call.
        /// </summary>
        ApplicationHostInfo CurrentStatusInfo { get; }
    }
}
