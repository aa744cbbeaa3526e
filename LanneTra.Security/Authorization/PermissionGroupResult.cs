/*
 * Outcome codes for permission group calls, with Success as 0 and InvalidId as 3.
 */
namespace LanneTra.Security.Authorization;

public enum PermissionGroupResult
{
    Success = 0,
    ServerError = 1,
    ServerBusy = 2,
    InvalidId = 3
}
