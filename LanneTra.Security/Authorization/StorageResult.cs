/*
 * Result codes for storage-token calls, where 0 to 3 run consecutively and ServerError stands
 * apart at 255.
 */
namespace LanneTra.Security.Authorization;

public enum StorageResult
{
    InConform = 0,

    NotConform = 1,

    ServerNotConform = 2,

    ClientNotConform = 3,

    ServerError = 255
}
