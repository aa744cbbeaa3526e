/*
 * Adds identity-based overloads to IAuthorizationService by turning an IIdentity into a user SID
 * string and forwarding to the string-based members, plus a local syntax check for context
 * strings. IdentityToUserSid tries the Windows path first, reading the SID from an authenticated
 * WindowsIdentity on Windows, and otherwise falls back to the identity name and AcpIdentityHelper.
 * The deprecated members are marked obsolete as errors, so calls to them do not compile, and their
 * bodies only throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace LorreNor.Security.Authorization
{
	public static class IAuthorizationService_Extensions
	{
        private const string UnsupportedMessage =
            "Данный метод более не поддерживается в связи с оптимизацией производительности.";

        /// <summary>
        /// Checks syntax only, through AuthorizationContext.TryParse. The service is null-checked
        /// but not contacted, so a well-formed context the service does not know still returns
        /// true.
        /// </summary>
        public static bool IsValidContext(this IAuthorizationService service, string context)
        {
            if (service == null)
                throw new ArgumentNullException("service");

            AuthorizationContext authorizationContext;
            string error;
            return AuthorizationContext.TryParse(context, out authorizationContext, out error);
        }

        /// <summary>
        /// Resolves the caller through AcpIdentityHelper.GetCurrent, then uses the same SID
        /// conversion as the identity overload.
        /// </summary>
        public static IList<string> GetStructContexts(this IAuthorizationService service, string context)
        {
            var identity = AcpIdentityHelper.GetCurrent();
            var sid = IdentityToUserSid(identity);
            return service.GetStructContexts(sid, context);        
        }

        public static IList<string> GetStructContexts(this IAuthorizationService service, IIdentity identity, string context)
        {
            string sid = IdentityToUserSid(identity);
            return service.GetStructContexts(sid, context);
        }

        
        /// <summary>
        /// Returns false without throwing when not on Windows, so the caller falls through to the
        /// name-based lookup.
        /// </summary>
        private static bool TryWindowsStyleProcessing(IIdentity identity, out string userIdentifier)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return GetUserWindowsSidFailOnNulls(identity, out userIdentifier);
            }
            else
            {
                userIdentifier = null;
                return false;
            }
        }

        /// <summary>
        /// Returns false for identities that are not a WindowsIdentity, letting the caller try the
        /// generic path. It throws AuthorizationServiceException for an anonymous or
        /// unauthenticated WindowsIdentity, or one with no User SID, so such identities never reach
        /// the fallback.
        /// </summary>
        private static bool GetUserWindowsSidFailOnNulls(IIdentity identity, out string userIdentifier)
        {
            var wid = identity as WindowsIdentity;

            if (wid == null)
            {
                userIdentifier = null;
                return false;
            }

            if (wid.IsAnonymous || !AcpIdentityHelper.IsIdentityAuthenticated(wid))
                throw new AuthorizationServiceException("Идентификатор пользователя должен удовлетворять условию (IsAuthenticatedWindowsIdentity == true).");

            var fullyQualifedName = wid.User;
            if (fullyQualifedName == null)
                throw new AuthorizationServiceException("Идентификатор пользователя не содержит информации о пользователе.");

            userIdentifier = fullyQualifedName.ToString();
            return true;
        }

        /// <summary>
        /// A null identity throws ArgumentNullException. Failures on the fallback path throw
        /// ArgumentException, while failures on the Windows path throw
        /// AuthorizationServiceException, so callers handling errors must expect both types.
        /// </summary>
        private static string IdentityToUserSid(IIdentity identity)
        {
            if (identity == null)
                throw new ArgumentNullException("identity");

            string sid = null;

            if (TryWindowsStyleProcessing(identity, out sid))
            {
                return sid;
            }

            var name = identity.Name;
            if (String.IsNullOrWhiteSpace(name) || !AcpIdentityHelper.IsIdentityAuthenticated(identity))
                throw new ArgumentException("Переданный идентификатор должен удовлетворять условию (IsAuthenticatedWindowsIdentity == true).", "identity");

            sid = AcpIdentityHelper.GetUserSid(identity);

            if (String.IsNullOrWhiteSpace(sid))
                throw new ArgumentException("Переданный идентификатор не содержит информации о пользователе.", "identity");

            return sid;
        }
        
        #region Deprecated features
        /// <summary>
        /// Obsolete with error set to true turns any reference into a compile error; the throw runs
        /// only if the method is reached some other way, such as reflection.
        /// </summary>
        [Obsolete(UnsupportedMessage, true)]
		public static IList<PermissionObject> GetUserPermissions(this IAuthorizationService service, string subsystemName,
			string structContext, PermissionType permissionTypes)
		{
            throw new NotSupportedException(UnsupportedMessage);
		}

        [Obsolete(UnsupportedMessage, true)]
        public static IList<PermissionObject> GetUserPermissions(this IAuthorizationService service, string userIdentifier, string subsystemName,
            string structContext, PermissionType permissionTypes)
        {
            throw new NotSupportedException(UnsupportedMessage);
        }

        [Obsolete(UnsupportedMessage, true)]
		public static IList<PermissionObject> GetPermissions(this IAuthorizationService service, string subsystemName,
			string structContext, PermissionType permissionTypes)
		{
            throw new NotSupportedException(UnsupportedMessage);
		}

        [Obsolete(UnsupportedMessage, true)]
		public static IList<PermissionObject> GetUserPermissions(this IAuthorizationService service, string subsystemName,
			PermissionType permissionTypes)
		{
            throw new NotSupportedException(UnsupportedMessage);
		}

        [Obsolete(UnsupportedMessage, true)]
		public static IList<PermissionObject> GetUserPermissions(this IAuthorizationService service, IIdentity identity,
			string subsystemName, PermissionType permissionTypes)
		{
            throw new NotSupportedException(UnsupportedMessage);
		}

        [Obsolete(UnsupportedMessage, true)]
		public static IList<PermissionObject> GetUserPermissions(this IAuthorizationService service, IIdentity identity,
			string subsystemName, string structContext, PermissionType permissionTypes)
		{
            throw new NotSupportedException(UnsupportedMessage);            
		}

        [Obsolete(UnsupportedMessage, true)]
		public static IList<PermissionObject> GetPermissions(this IAuthorizationService service, string subsystemName,
			PermissionType permissionTypes)
		{
			throw new NotSupportedException(UnsupportedMessage);
		}

        [Obsolete(UnsupportedMessage, true)]
        public static IList<PermissionObject> GetSubsystemPermissions(this IAuthorizationService service, IIdentity identity,
            string subsystemName)
        {
            throw new NotSupportedException(UnsupportedMessage);
        }
        #endregion
    }
}
