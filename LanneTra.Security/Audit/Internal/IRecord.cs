using LanneTra.Security.Audit.Integration;

namespace LanneTra.Security.Audit.Internal
{
    /// <summary>
    /// Internal contract for types that hand their Record to this assembly's code.
    /// </summary>
    internal interface IRecord
    {
        /// <summary>
        /// Получает созданную запись
        /// </summary>
        Record GetRecord();
    }
}
