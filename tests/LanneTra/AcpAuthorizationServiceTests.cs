using LorreNor.Security.Authorization;
using Stubs.AcpServer;
using Xunit;

namespace Tests.LanneTra
{
    public class AcpAuthorizationServiceTests
    {
        private const string GrantedSid = "S-1-5-21-100-200-300-1001";
        private const string UnknownSid = "S-1-5-21-100-200-300-1002";

        [Fact]
        public void AuthorizeHonoursTheStructContextOfTheGrant()
        {
            using (var server = new AcpServerStandIn(AcpData.FromJson(LanneTraTestData.Read("acp-data.json"))))
            {
                IAuthorizationService service = new AuthorizationService(server.BaseAddress);
                // Results come back in request order. The grant covers struct context 0042 only,
                // so 0077 and CloseCase are denied.
                Assert.Equal(new[] { true, false, false },
                    service.Authorize(GrantedSid, new[] { "o:EKP.OpenCase;0042", "o:EKP.OpenCase;0077", "o:EKP.CloseCase" }));
                // A SID absent from the server data gets false, not an error.
                Assert.False(service.Authorize(UnknownSid, "o:EKP.OpenCase;0042"));
                Assert.Equal(new[] { "0042" }, service.GetStructContexts(GrantedSid, "o:EKP.OpenCase"));
            }
        }
    }
}
