/*
 * Returns the current principal from the first available source: the process-wide OpenID
 * principal, then an authenticated thread principal, then the Windows account, then the OS user
 * name. Nothing is cached, so each read repeats the checks and builds new objects.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;

namespace LanneTra.Security.Authentication
{
    public static class AcpPrincipalHelper
    {
        /// <summary>
        /// Принципал после входа OpenID; без него - аутентифицированный принципал потока, на Windows -
        /// учётная запись Windows, иначе - пользователь операционной системы.
        /// </summary>
        public static IPrincipal CurrentPrincipal
        {
            get
            {
                var acp = AcpPrincipal.AppDomainAcpPrincipal;
                if (acp != null)
                    return acp;

                var thread = Thread.CurrentPrincipal;
                // An unauthenticated thread principal is passed over in favour of the OS account.
                if (thread?.Identity != null && thread.Identity.IsAuthenticated)
                    return thread;

                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    return new WindowsPrincipal(WindowsIdentity.GetCurrent());

                // The non-empty "Environment" authentication type makes this identity report
                // IsAuthenticated, and its Name reads the EsaipUserName claim.
                var identity = new ClaimsIdentity(new[] { new Claim(AcpUserClaims.EsaipUserName, Environment.UserName) },
                    "Environment", AcpUserClaims.EsaipUserName, ClaimTypes.Role);
                return new ClaimsPrincipal(identity);
            }
        }
    }
}
