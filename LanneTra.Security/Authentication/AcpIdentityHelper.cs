using System.Security.Claims;
using System.Security.Principal;

namespace LanneTra.Security.Authentication
{
    /// <summary>
    /// Идентификаторы текущего пользователя по клеймам AcpUserClaims.
    /// </summary>
    public static class AcpIdentityHelper
    {
        public static ClaimsIdentity GetCurrent() => AcpPrincipalHelper.CurrentPrincipal.Identity as ClaimsIdentity;

        public static string CurrentUserName => GetCurrent()?.Name;

        public static string CurrentUserSid => GetUserSid(GetCurrent());

        public static string CurrentUserId => GetUserId(GetCurrent());

        public static string CurrentUserSomeId => GetUserSomeId(GetCurrent());

        /// <summary>
        /// SID из клейма EsaipUserSid; у учётной записи Windows - её SID.
        /// </summary>
        public static string GetUserSid(IIdentity inputIdentity)
        {
            if (inputIdentity is WindowsIdentity windowsIdentity && windowsIdentity.User != null)
                return windowsIdentity.User.Value;
            return FindClaim(inputIdentity, AcpUserClaims.EsaipUserSid);
        }

        /// <summary>
        /// Составной идентификатор из EsaipUserCompositeId, без него - EsaipUserId.
        /// </summary>
        public static string GetUserId(IIdentity inputIdentity)
            => FindClaim(inputIdentity, AcpUserClaims.EsaipUserCompositeId) ?? FindClaim(inputIdentity, AcpUserClaims.EsaipUserId);

        /// <summary>
        /// Какой-либо идентификатор пользователя: составной, SID, идентификатор или имя.
        /// </summary>
        public static string GetUserSomeId(IIdentity inputIdentity)
            => GetUserId(inputIdentity) ?? GetUserSid(inputIdentity) ?? inputIdentity?.Name;

        private static string FindClaim(IIdentity identity, string type)
        {
            var value = (identity as ClaimsIdentity)?.FindFirst(type)?.Value;
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }
    }
}
