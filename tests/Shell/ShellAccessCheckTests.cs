using System;
using LorreNor.Security.Authorization;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The shell's start-up access check: the user of Shell.exe.config has the right to work in the client in
    /// Shell.acp.json, another user has none.
    /// </summary>
    public class ShellAccessCheckTests
    {
        [Fact]
        public void AUserWithoutARightToWorkInTheClientStopsTheStartWithAnAuthorizationException() => UcShellHarness.Run(() =>
        {
            var error = Assert.ThrowsAny<Exception>(() => UcShellHarness.Start("S-1-5-21-100-200-300-1002"));
            while (error.InnerException != null && !(error is AuthorizationException))
                error = error.InnerException;
            Assert.IsType<AuthorizationException>(error);

            using (UcShellHarness.Start())
            {
            }
            using (UcShellHarness.Start("S-1-5-21-100-200-300-1002", needCheckAccess: false))
            {
            }
        });
    }
}
