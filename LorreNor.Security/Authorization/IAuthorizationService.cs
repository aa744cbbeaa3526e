/*
 * Declares the authorization contract: single and batch Authorize overloads keyed by a user
 * identifier string, by an IIdentity or by neither, plus lookups of struct contexts, assignments
 * and subsystem permissions. Two internal interfaces add a check for holding any permission, and
 * testing hooks for keep-alive, the base URI and synchronous and asynchronous test calls.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace LorreNor.Security.Authorization
{
    public interface IAuthorizationService
    {
        bool Authorize(String userIdentifier, String context);    

        bool[] Authorize(String userIdentifier, IList<String> contexts);
              
        IList<String> GetStructContexts(String userIdentifier, String context);          

        IList<String> GetAssignments(String context);

        IList<PermissionObject> GetSubsystemPermissions(String userIdentifier, String subsystemName);

        bool Authorize(String context);

        bool Authorize(IIdentity identity, String context);

        bool[] Authorize(IList<String> contexts);

        bool[] Authorize(IIdentity identity, IList<String> contexts);
    }

    interface IInternalAuthorizationService
    {
        bool HasAnyPermission();
    }

    interface IAuthorizationServiceTesting
    {
        void SetKeepAlive(bool? keepAlive);

        Uri GetBaseUri();

        void TestAuthorizationCall();

        /// <summary>
        /// Fully qualified because this namespace declares its own Task class, which would
        /// otherwise be chosen over the imported one.
        /// </summary>
        System.Threading.Tasks.Task TestAuthorizationCallAsync(CancellationToken cancellationToken);
    }
}
