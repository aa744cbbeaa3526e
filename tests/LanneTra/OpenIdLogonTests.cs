using System;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using LanneTra.Security.Authentication;
using Stubs.OpenIdProvider;
using Stubs.UserDirectory;
using Xunit;

namespace Tests.LanneTra
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which matters here because the
    /// principal these tests set is process-wide.
    /// </summary>
    [Collection("LanneTra principal")]
    public class OpenIdLogonTests
    {
        [Fact]
        public void ServerLogonSetsThePrincipalFromTheProviderAndTheCompositeIdFromTheDirectory()
        {
            var certificate = new X509Certificate2(LanneTraTestData.Path("oidc-standin.pfx"), "standin");
            using (TrustedByThisUser(certificate))
            using (var provider = new OpenIdProviderStandIn(OpenIdData.FromJson(LanneTraTestData.Read("oidc-data.json")), certificate))
            using (var directory = new UserDirectoryStandIn(LanneTraTestData.Read("users.json")))
            {
                OpenIdLogon logon = null;
                try
                {
                    string settings = $@"{{""enable"":""true"",""host"":""{provider.Host}"",""port"":""{provider.Port}"",""realm"":""ekp"",
                        ""clientId"":""ekp-shell"",""clientSecret"":""shell-secret"",""supportTokenValidation"":""true"",""validAudiences"":""ekp-shell"",
                        ""username"":""ivanov"",""password"":""p@ss"",""userInfoAddressList"":""{directory.BaseAddress}""}}";
                    logon = OpenIdLogon.PreserveServerLogon(settings, () => { });
                    Assert.NotNull(logon);

                    // The refresh loop parses each new token into the process principal and asks the
                    // directory for the composite user id.
                    for (int i = 0; i < 600 && AcpIdentityHelper.GetCurrent()?.FindFirst(AcpUserClaims.EsaipUserCompositeId) == null; i++)
                        Thread.Sleep(100);
                    // The polling above waits at most 600 × 100 ms = 60 s. If the claim never
                    // appears, these assertions fail instead of the loop throwing.
                    var identity = AcpIdentityHelper.GetCurrent();
                    Assert.IsType<AcpIdentity>(identity);
                    Assert.Equal("ivanov", AcpIdentityHelper.CurrentUserName);
                    Assert.Equal("S-1-5-21-100-200-300-1001", AcpIdentityHelper.CurrentUserSid);
                    // The expected id is the SID and the composite id from the directory, joined
                    // by a newline.
                    Assert.Equal("S-1-5-21-100-200-300-1001\nC-1001", AcpIdentityHelper.CurrentUserId);

                    // A token the provider issued to another client of the realm validates offline
                    // against the provider's published keys; a tampered one does not.
                    string token = RequestToken(provider);
                    Assert.Equal(OpenIdLogon.TokenValidationResult.Valid, logon.ValidateAccessToken(token));
                    var parts = token.Split('.');
                    // The payload segment loses its last two characters and gains "AA". The token
                    // keeps three segments, but the signature no longer matches the payload.
                    string tampered = parts[0] + "." + parts[1].Substring(0, parts[1].Length - 2) + "AA." + parts[2];
                    Assert.NotEqual(OpenIdLogon.TokenValidationResult.Valid, logon.ValidateAccessToken(tampered));
                }
                finally
                {
                    // The null check covers the case where PreserveServerLogon threw before logon
                    // was assigned.
                    logon?.StopRefresh();
                    // Clearing the principal keeps this test's identity out of later tests in the
                    // collection.
                    AcpPrincipal.SetAppDomainAcpPrincipal(null);
                }
            }
        }

        [Fact]
        public void AWrongPasswordIsRefusedByTheProvider()
        {
            var certificate = new X509Certificate2(LanneTraTestData.Path("oidc-standin.pfx"), "standin");
            using (TrustedByThisUser(certificate))
            {
                using (var provider = new OpenIdProviderStandIn(OpenIdData.FromJson(LanneTraTestData.Read("oidc-data.json")), certificate))
                {
                    string settings = $@"{{""enable"":""true"",""host"":""{provider.Host}"",""port"":""{provider.Port}"",""realm"":""ekp"",
                        ""clientId"":""ekp-shell"",""clientSecret"":""shell-secret"",""username"":""ivanov"",""password"":""wrong""}}";
                    // ThrowsAny accepts any exception type. ToString includes inner exceptions, so
                    // the BadRequest text is found even when it is wrapped.
                    var error = Assert.ThrowsAny<Exception>(() => OpenIdLogon.PreserveServerLogon(settings, () => { }));
                    Assert.Contains("BadRequest", error.ToString());
                }
            }
        }

        private static string RequestToken(OpenIdProviderStandIn provider)
        {
            // Posts a password-grant form straight to the provider's token endpoint. The Result
            // calls block until the response arrives.
            using (var client = new System.Net.Http.HttpClient())
            {
                var form = new System.Net.Http.FormUrlEncodedContent(new[]
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("grant_type", "password"),
                    new System.Collections.Generic.KeyValuePair<string, string>("username", "ivanov"),
                    new System.Collections.Generic.KeyValuePair<string, string>("password", "p@ss"),
                    new System.Collections.Generic.KeyValuePair<string, string>("client_id", "ekp-shell"),
                    new System.Collections.Generic.KeyValuePair<string, string>("client_secret", "shell-secret"),
                });
                var response = client.PostAsync($"https://{provider.Host}:{provider.Port}/auth/realms/ekp/protocol/openid-connect/token", form).Result;
                var json = System.Text.Json.Nodes.JsonNode.Parse(response.Content.ReadAsStringAsync().Result);
                return (string)json["access_token"];
            }
        }

        /// <summary>
        /// OpenSSL subject hash of the stand-in certificate (CN=localhost): the name its trust file has.
        /// </summary>
        private const string CertificateSubjectHash = "ce275665";

        /// <summary>
        /// This user trusts the stand-in's self-signed certificate while the test runs: Mono's TLS
        /// looks for trusted roots in ~/.config/.mono/new-certs/Trust, one PEM file per subject hash.
        /// </summary>
        private static IDisposable TrustedByThisUser(X509Certificate2 certificate)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust");
            string file = Path.Combine(folder, CertificateSubjectHash + ".0");
            // If a trust file with this name already exists, it is left in place and the returned
            // removal does nothing.
            if (File.Exists(file))
                return new Removal(() => { });
            // CreateDirectory also succeeds when the folder already exists.
            Directory.CreateDirectory(folder);
            // Writes the certificate's DER bytes as base64 between PEM markers, with
            // InsertLineBreaks splitting the base64 into lines.
            File.WriteAllText(file, "-----BEGIN CERTIFICATE-----\n"
                + Convert.ToBase64String(certificate.RawData, Base64FormattingOptions.InsertLineBreaks)
                + "\n-----END CERTIFICATE-----\n");
            return new Removal(() => File.Delete(file));
        }

        /// <summary>
        /// Wraps a cleanup action as IDisposable so that a using block runs it when the test ends.
        /// </summary>
        private sealed class Removal : IDisposable
        {
            private readonly Action action;
            public Removal(Action action) => this.action = action;
            public void Dispose() => action();
        }
    }
}
