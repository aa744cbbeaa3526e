/*
 * Internal authorization contract keyed by a user identifier string and a LorreNor
 * AuthorizationContext instead of tokens.
 */
using System;
using System.Collections.Generic;
using AuthorizationContext = LorreNor.Security.Authorization.AuthorizationContext;
using PermissionObject = LorreNor.Security.Authorization.PermissionObject;

namespace LanneTra.Security.Authorization;

internal interface IAuthorizationProvider
{
    /// <summary>
    /// Failures travel through the out Exception alongside the bool, in both the single and the
    /// array overload.
    /// </summary>
    bool Authorize(string userIdentifier, AuthorizationContext authorizationContext, out Exception exception);

    bool[] Authorize(string userIdentifier, AuthorizationContext[] contexts, out Exception exception);

    IList<string> GetAssignments(AuthorizationContext context);

    IList<string> GetStructContexts(string userIdentifier, AuthorizationContext context);

    IList<PermissionObject> GetSubsystemPermissions(string userIdentifier, string subsystemName);

    /// <summary>
    /// Same inputs as GetSubsystemPermissions, returning a PermissionCollection instead of a
    /// PermissionObject list.
    /// </summary>
    PermissionCollection GetSubsystemPermissionsRaw(string userIdentifier, string subsystemName);
}
