using System.Security.Claims;
using System.Threading;

namespace LanneTra.Security.Authentication
{
    /// <summary>
    /// Принципал процесса, выставляемый после входа через OpenID.
    /// </summary>
    public class AcpPrincipal : ClaimsPrincipal
    {
        private static volatile AcpPrincipal appDomainPrincipal;

        private AcpPrincipal(AcpIdentity identity)
            : base(identity)
        {
        }

        /// <summary>
        /// Принципал, выставленный для всего процесса, или null.
        /// </summary>
        public static AcpPrincipal AppDomainAcpPrincipal => appDomainPrincipal;

        public static AcpPrincipal Create(AcpIdentity identity) => new AcpPrincipal(identity);

        /// <summary>
        /// Выставляет принципал для всех потоков процесса (и для текущего потока).
        /// </summary>
        public static void SetAppDomainAcpPrincipal(AcpPrincipal principal)
        {
            appDomainPrincipal = principal;
            Thread.CurrentPrincipal = principal;
        }
    }
}
