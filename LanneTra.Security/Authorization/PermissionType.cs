/*
 * Flag values where Role is 1 and Operation is 4, so both set together give 5.
 */
using System;

namespace LanneTra.Security.Authorization;

[Flags]
public enum PermissionType
{
    [Obsolete]
    Role = 1 << 0,

    Operation = 1 << 2,
}
