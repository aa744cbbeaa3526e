// Stands in for the OpenID Connect identity provider (a Keycloak-style "/auth/realms/{realm}" server) that
// LanneTra.Security.Authentication.OpenIdLogon signs in against over HTTPS: the token endpoint (password and
// refresh_token grants), the well-known configuration, the signing keys (JWKS) and userinfo. It answers only
// from the realm, clients and users it is given; tokens are RS256 JWTs signed with a key made at start.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace Stubs.OpenIdProvider
{
    public sealed class OpenIdData
    {
        public string Realm { get; set; }
        public int ExpiresIn { get; set; } = 300;
        public List<OpenIdClient> Clients { get; set; } = new List<OpenIdClient>();
        public List<OpenIdUser> Users { get; set; } = new List<OpenIdUser>();

        public static OpenIdData FromJson(string json) =>
            JsonSerializer.Deserialize<OpenIdData>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
    }

    public sealed class OpenIdClient
    {
        public string ClientId { get; set; }
        /// <summary>Empty for a public client.</summary>
        public string Secret { get; set; }
    }

    public sealed class OpenIdUser
    {
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>Extra claims put into the access token.</summary>
        public Dictionary<string, string> Claims { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// HTTPS server on 127.0.0.1 and a free port; the TLS certificate is given by the caller.
    /// </summary>
    public sealed class OpenIdProviderStandIn : IDisposable
    {
        private readonly OpenIdData data;
        private readonly X509Certificate2 certificate;
        private readonly TcpListener listener;
        private readonly RSA signingKey = new RSACryptoServiceProvider(2048);
        private readonly string keyId = Guid.NewGuid().ToString("N");
        private readonly ConcurrentDictionary<string, OpenIdUser> refreshTokens = new ConcurrentDictionary<string, OpenIdUser>();
        private readonly ConcurrentDictionary<string, OpenIdUser> accessTokens = new ConcurrentDictionary<string, OpenIdUser>();
        private volatile bool stopped;

        public OpenIdProviderStandIn(OpenIdData data, X509Certificate2 certificate)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
            this.certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = nameof(OpenIdProviderStandIn) }.Start();
        }

        public int Port { get; }

        /// <summary>
        /// Host name of the certificate the stand-in is given (it listens on the loopback address).
        /// </summary>
        public string Host => "localhost";

        /// <summary>
        /// Issuer of the tokens: the realm address without the port.
        /// </summary>
        public string Issuer => $"https://{Host}/auth/realms/{data.Realm}";

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
        }

        private void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (var ssl = new SslStream(client.GetStream(), false))
                {
                    ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
                    var (method, target, headers, body) = ReadRequest(ssl);
                    if (method == null)
                        return;
                    int status;
                    string json;
                    try
                    {
                        (status, json) = Handle(method, target, headers, body);
                    }
                    catch (Exception ex)
                    {
                        (status, json) = (500, JsonSerializer.Serialize(new { error = ex.Message }));
                    }
                    var bytes = Encoding.UTF8.GetBytes(json);
                    var head = $"HTTP/1.1 {status} {(status == 200 ? "OK" : "Error")}\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
                    var headBytes = Encoding.ASCII.GetBytes(head);
                    ssl.Write(headBytes, 0, headBytes.Length);
                    ssl.Write(bytes, 0, bytes.Length);
                    ssl.Flush();
                }
            }
            catch (IOException)
            {
            }
            catch (AuthenticationException)
            {
            }
        }

        private static (string method, string target, Dictionary<string, string> headers, string body) ReadRequest(Stream stream)
        {
            var buffer = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                buffer.Add((byte)b);
                int n = buffer.Count;
                if (n >= 4 && buffer[n - 4] == '\r' && buffer[n - 3] == '\n' && buffer[n - 2] == '\r' && buffer[n - 1] == '\n')
                    break;
            }
            var lines = Encoding.ASCII.GetString(buffer.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0)
                return (null, null, null, null);
            var requestLine = lines[0].Split(' ');
            var headers = lines.Skip(1).Select(l => l.Split(new[] { ':' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim(), p => p[1].Trim(), StringComparer.OrdinalIgnoreCase);
            int length = headers.TryGetValue("Content-Length", out var value) ? int.Parse(value) : 0;
            var body = new byte[length];
            int read = 0;
            while (read < length)
            {
                int got = stream.Read(body, read, length - read);
                if (got <= 0) break;
                read += got;
            }
            return (requestLine[0], requestLine[1], headers, Encoding.UTF8.GetString(body, 0, read));
        }

        private (int, string) Handle(string method, string target, Dictionary<string, string> headers, string body)
        {
            string path = target.Split('?')[0].TrimStart('/');
            string realmPath = $"auth/realms/{data.Realm}/";
            if (!path.StartsWith(realmPath, StringComparison.Ordinal))
                return (404, "{}");
            // The endpoint addresses carry the port but Issuer does not; Keycloak builds both from
            // the same host and port, so its issuer and endpoints agree.
            string baseUrl = $"https://{Host}:{Port}/{realmPath}";
            switch (method + " " + path.Substring(realmPath.Length))
            {
                case "GET .well-known/openid-configuration":
                    return (200, JsonSerializer.Serialize(new Dictionary<string, string>
                    {
                        ["issuer"] = Issuer,
                        ["token_endpoint"] = baseUrl + "protocol/openid-connect/token",
                        ["userinfo_endpoint"] = baseUrl + "protocol/openid-connect/userinfo",
                        ["jwks_uri"] = baseUrl + "protocol/openid-connect/certs",
                    }));
                case "GET protocol/openid-connect/certs":
                {
                    var p = signingKey.ExportParameters(false);
                    return (200, JsonSerializer.Serialize(new
                    {
                        keys = new[] { new { kid = keyId, kty = "RSA", alg = "RS256", use = "sig", n = Base64Url(p.Modulus), e = Base64Url(p.Exponent) } }
                    }));
                }
                case "POST protocol/openid-connect/token":
                    return Token(HttpUtility.ParseQueryString(body));
                case "POST protocol/openid-connect/userinfo":
                {
                    headers.TryGetValue("Authorization", out var authorization);
                    var token = authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7) : null;
                    if (token == null || !accessTokens.TryGetValue(token, out var user))
                        return (401, JsonSerializer.Serialize(new { error = "invalid_token" }));
                    return (200, JsonSerializer.Serialize(Claims(user, null)));
                }
                default:
                    return (404, "{}");
            }
        }

        private (int, string) Token(System.Collections.Specialized.NameValueCollection form)
        {
            // The client is checked only against client_id and client_secret in the form body;
            // Keycloak also accepts them as HTTP Basic credentials in the Authorization header.
            var client = data.Clients.FirstOrDefault(c => c.ClientId == form["client_id"]);
            if (client == null || (!string.IsNullOrEmpty(client.Secret) && client.Secret != form["client_secret"]))
                return (401, JsonSerializer.Serialize(new { error = "invalid_client" }));
            OpenIdUser user = null;
            // Any grant other than password and refresh_token ends as invalid_grant, where
            // Keycloak answers unsupported_grant_type; a refresh token is also taken from
            // whichever client sends it, while Keycloak refuses one issued to another client.
            switch (form["grant_type"])
            {
                case "password":
                    user = data.Users.FirstOrDefault(u => u.Username == form["username"] && u.Password == form["password"]);
                    break;
                case "refresh_token":
                    refreshTokens.TryRemove(form["refresh_token"] ?? string.Empty, out user);
                    break;
            }
            if (user == null)
                return (400, JsonSerializer.Serialize(new { error = "invalid_grant" }));

            string accessToken = Sign(Claims(user, client.ClientId));
            string refreshToken = Guid.NewGuid().ToString("N");
            accessTokens[accessToken] = user;
            refreshTokens[refreshToken] = user;
            // The reply holds only these four fields, without the refresh_expires_in and scope
            // fields of Keycloak's token reply.
            return (200, JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["access_token"] = accessToken,
                ["refresh_token"] = refreshToken,
                ["token_type"] = "Bearer",
                ["expires_in"] = data.ExpiresIn,
            }));
        }

        private Dictionary<string, object> Claims(OpenIdUser user, string audience)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // sub holds the username here, where Keycloak puts the user's id; the requesting
            // client is named only in aud, and no azp claim is written as Keycloak does.
            var claims = new Dictionary<string, object>
            {
                ["iss"] = Issuer,
                ["sub"] = user.Username,
                ["preferred_username"] = user.Username,
                ["iat"] = now,
                ["exp"] = now + data.ExpiresIn,
            };
            if (audience != null)
                claims["aud"] = audience;
            foreach (var claim in user.Claims)
                claims[claim.Key] = claim.Value;
            return claims;
        }

        private string Sign(Dictionary<string, object> claims)
        {
            string header = Base64Url(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { alg = "RS256", typ = "JWT", kid = keyId })));
            string payload = Base64Url(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(claims)));
            byte[] signature = signingKey.SignData(Encoding.ASCII.GetBytes(header + "." + payload), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return header + "." + payload + "." + Base64Url(signature);
        }

        private static string Base64Url(byte[] bytes) =>
            Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
