/*
 * Treats an identity as authenticated only when it is non-null and reports IsAuthenticated, and,
 * if it is a WindowsIdentity, is not anonymous; other identity types skip the anonymity check.
 */
using System.Security.Principal;

namespace LanneTra.Security.Extensions
{
    public static class AcpIdentityExtensions
    {
        /// <summary>
        /// Удостоверение аутентифицировано и не анонимно.
        /// </summary>
        public static bool IsIdentityAuthenticated(this IIdentity identity)
        {
            if (identity == null || !identity.IsAuthenticated)
                return false;
            return !(identity is WindowsIdentity windowsIdentity && windowsIdentity.IsAnonymous);
        }
    }
}
