using System;

namespace LorreNor.RecordProviderInfrastructure
{
    /// <summary>
    /// Сторона, для которой предназначен провайдер записей.
    /// </summary>
    [Flags]
    internal enum RecordProviderTargetMask
    {
        /// <summary>
        /// Any equals Server|Client, 1|2. Test with HasFlag or a bitwise and, not with equality.
        /// </summary>
        None = 0,
        Server = 1,
        Client = 2,
        Any = 3,
    }
}
