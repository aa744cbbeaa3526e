/*
 * Obtains OpenID Connect tokens from a realm's token endpoint over HTTPS and keeps them fresh on a
 * background loop, publishing each new access token as the app-domain principal. The static
 * Preserve methods read JSON settings, build an instance and start one of two loops. The
 * password-grant loop logs in again whenever a refresh fails. The refresh-token loop only
 * refreshes, and once its token's lifetime passes without a success it stops and invokes the
 * token-lost callback. When validation is enabled, each loop pass reloads the discovery document
 * and then the signing keys, which ValidateAccessToken uses to check tokens offline; the loops and
 * callers share tokenBundle, the status flags and one cancellation source.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using LanneTra.Security.Audit.Internal;
using Microsoft.IdentityModel.Tokens;
using LanneTra.Security.UserInfo;
using LanneTra.Security.UserInfo.Helpers;

namespace LanneTra.Security.Authentication {
    /// <summary>
    /// An instance runs at most one refresh loop, because RefreshStarted guards both StartRefresh
    /// overloads.
    /// </summary>
    public sealed class OpenIdLogon {
        private readonly string host;
        private readonly string port;
        private readonly string realm;
        private readonly string clientId;
        private readonly string clientSecret;
        private readonly string username;
        private readonly string password;
        private readonly string tokenEndpoint;
        private readonly string userInfoEndpoint;
        private readonly string configEndpoint;
        private readonly string realmPath;
        /// <summary>
        /// Reloaded on every loop pass when SupportTokenValidation is set. GetSigningKeys reads
        /// jwks_uri from it, so it must be loaded before the keys.
        /// </summary>
        private JsonNode configData;
        private JsonWebKey[] signingKeys;

        /// <summary>
        /// Current tokens, replaced as a whole by each successful request. The loops read
        /// RefreshToken and ExpireIn from it, and RefreshToken throws while it is null.
        /// </summary>
        private TokenBundle tokenBundle;
        private HttpClient httpClient;
        /// <summary>
        /// Created once per instance and never replaced, so after StopRefresh cancels it, any later
        /// loop on this instance ends at its first check.
        /// </summary>
        private readonly CancellationTokenSource stopTokenSource;
        /// <summary>
        /// Measures time since the refresh-token loop started or last refreshed successfully; it is
        /// compared with ExpireIn seconds to decide when the token is lost.
        /// </summary>
        private Stopwatch tokenExpirationTimer;
        private readonly Action tokenLostCallback;
        private readonly ILogger logger;

        private readonly string[] validAudiences;
        /// <summary>
        /// Milliseconds (300000 = 5 minutes), used as the lifetime only when no token bundle is
        /// set.
        /// </summary>
        private readonly int defaultTokenExpirationTime = 300000;
        /// <summary>
        /// Milliseconds between loop passes: 5000 after a failure, and the base of the shorter wait
        /// after a success in the relogon loop.
        /// </summary>
        private readonly long shortRefreshDelay = 5000;

        public enum AuthenticationFlowType {
            AuthorizationCodeFlow,  // AUTHORIZATION CODE FLOW
            ImplicitFlow,           // IMPLICIT FLOW       Deprecated by IETF.
            DirectFlow,             // RESOURCE OWNER CREDENTIALS GRANT CLIENT AUTH
            ClientCredentialsFlow   // CLIENT CREDENTIALS GRANT  CLIENT AUTH
        }

        /// <summary>
        /// Holder for one token response. ExpireIn is in seconds and is 0 when the response had no
        /// expires_in.
        /// </summary>
        public sealed class TokenBundle {
            public string IdToken { get; internal set; }
            public string AccessToken { get; internal set; }
            public string RefreshToken { get; internal set; }
            public int ExpireIn { get; internal set; }
        }

        /// <summary>
        /// Outcome of ValidateAccessToken: NotSupported when validation is off, Invalid when the
        /// token fails its checks, Exception when anything else throws.
        /// </summary>
        public enum TokenValidationResult {
            Valid,
            Invalid,
            Exception,
            NotSupported
        }

        public AuthenticationFlowType FlowType { get; }

        public bool SupportTokenValidation { get; }
        public bool TokenRefreshSucceeded { get; private set; }
        /// <summary>
        /// Set true only by the refresh-token loop after a parsed refresh, and cleared with the
        /// other flags when a loop stops.
        /// </summary>
        public bool TokenIsValid { get; private set; }
        public bool RefreshStarted { get; private set; }

        private sealed class ServerLogonSettings {
            public string Enable { get; set; }
            public string Host { get; set; }
            public string Port { get; set; }
            public string Realm { get; set; }
            public string ClientId { get; set; }
            public string ClientSecret { get; set; }
            public string SupportTokenValidation { get; set; }
            public string ValidAudiences { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public string UserInfoAddressList { get; set; }
        }

        private sealed class ClientLogonSettings {
            public string Enable { get; set; }
            public string Host { get; set; }
            public string Port { get; set; }
            public string Realm { get; set; }
            public string ClientId { get; set; }
            public string ClientSecret { get; set; }
            public string UserInfoAddressList { get; set; }
        }

        /// <summary>
        /// Static, so every instance shares them and each Preserve call replaces them.
        /// SetAcpIdentityCompositeId reads the address list from here.
        /// </summary>
        private static ClientLogonSettings clientLogonSettings;
        private static ServerLogonSettings serverLogonSettings;

        /// <summary>
        /// Builds a password-grant instance from server settings and logs in synchronously before
        /// returning. Null means the JSON is empty, deserialises to null, or is not enabled.
        /// </summary>
        public static OpenIdLogon PreserveServerLogon(string logonSettingsJson, Action tokenLostCallback) {
            if (string.IsNullOrEmpty(logonSettingsJson))
                return null;

            // Property names match case-insensitively, so "Host" and "host" both bind. The field
            // is assigned before the Enable check, so even disabled settings replace what was
            // stored.
            serverLogonSettings =
                System.Text.Json.JsonSerializer.Deserialize<ServerLogonSettings>(logonSettingsJson,
                    new JsonSerializerOptions {
                                                  PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                                                  PropertyNameCaseInsensitive = true
                                              });

            // Only an Enable value of "true", in any letter case, proceeds. A JSON literal null
            // yields a null object and fails the type test.
            if ( ! (serverLogonSettings is ServerLogonSettings
                && string.Equals(serverLogonSettings.Enable, "true", StringComparison.OrdinalIgnoreCase)))
                return null;

            // Comma-separated list with each entry trimmed: "api, web" gives ["api","web"]. A
            // missing value leaves the array null, which turns audience checking off in
            // ValidateTokenOffline.
            string[] validAudiences =
                serverLogonSettings.ValidAudiences
                                   ?.Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries)
                                   .Select(x => x.Trim())
                                   .ToArray();

            // Only the text "true", in any letter case, enables validation; anything else,
            // including a blank value, leaves it off.
            bool supportTokenValidation =
                ! string.IsNullOrWhiteSpace(serverLogonSettings.SupportTokenValidation)
                && string.Equals(serverLogonSettings.SupportTokenValidation, "true", StringComparison.OrdinalIgnoreCase);

            var logon =
                new OpenIdLogon(
                    AuthenticationFlowType.DirectFlow,
                    serverLogonSettings.Host,
                    serverLogonSettings.Port,
                    serverLogonSettings.Realm,
                    serverLogonSettings.ClientId,
                    serverLogonSettings.ClientSecret,
                    supportTokenValidation,
                    validAudiences,
                    serverLogonSettings.Username,
                    serverLogonSettings.Password,
                    tokenLostCallback);

            // Throws if the first login fails, so the caller gets an exception instead of an
            // instance with no token.
            logon.StartRefresh();

            return logon;
        }

        /// <summary>
        /// Builds an authorization-code instance around a refresh token the caller already holds,
        /// with validation off and no audiences, then starts the refresh-token loop. expiresIn is
        /// the token's lifetime in seconds.
        /// </summary>
        public static OpenIdLogon PreserveClientLogon(
                string logonSettingsJson,
                string refreshToken,
                int expiresIn,
                Action tokenLostCallback) {
            if (string.IsNullOrEmpty(logonSettingsJson))
                return null;

            clientLogonSettings =
                System.Text.Json.JsonSerializer.Deserialize<ClientLogonSettings>(logonSettingsJson,
                    new JsonSerializerOptions {
                                                  PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                                                  PropertyNameCaseInsensitive = true
                                              });

            if ( ! (clientLogonSettings is ClientLogonSettings
                && string.Equals(clientLogonSettings.Enable, "true", StringComparison.OrdinalIgnoreCase)))
                return null;

            var logon =
                new OpenIdLogon(
                    AuthenticationFlowType.AuthorizationCodeFlow,
                    clientLogonSettings.Host,
                    clientLogonSettings.Port,
                    clientLogonSettings.Realm,
                    clientLogonSettings.ClientId,
                    clientLogonSettings.ClientSecret,
                    false,
                    null,
                    string.Empty,
                    string.Empty,
                    tokenLostCallback);

            // Throws ArgumentException for a blank refresh token even though the settings were
            // accepted.
            logon.StartRefresh(refreshToken, expiresIn);

            return logon;
        }

        public OpenIdLogon(
                AuthenticationFlowType flowType,
                string host,
                string port,
                string realm,
                string clientId,
                string clientSecret,
                bool supportTokenValidation,
                string[] validAudiences,
                string username,
                string password,
                Action tokenLostCallback) {
            // host, port, realm and clientId go into every endpoint URL, so blank values are
            // refused here.
            if (string.IsNullOrWhiteSpace(host))
                throw new ArgumentException("Параметр не может быть пустым", nameof(host));
            if (string.IsNullOrWhiteSpace(port))
                throw new ArgumentException("Параметр не может быть пустым", nameof(port));
            if (string.IsNullOrWhiteSpace(realm))
                throw new ArgumentException("Параметр не может быть пустым", nameof(realm));
            if (string.IsNullOrWhiteSpace(clientId))
                throw new ArgumentException("Параметр не может быть пустым", nameof(clientId));

            // The password grant needs a user name; password must be non-null but may be empty.
            if (flowType == AuthenticationFlowType.DirectFlow || flowType == AuthenticationFlowType.ImplicitFlow) {
                if (string.IsNullOrWhiteSpace(username))
                    throw new ArgumentException("Параметр не может быть пустым", nameof(username));
                if ( ! (password is string))
                    throw new ArgumentNullException(nameof(password), "Параметр не может иметь значение null");
            }

            this.host = host;
            this.port = port;
            this.realm = realm;
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            this.username = username;
            this.password = password;
            this.validAudiences = validAudiences;
            // port is used here as given. GetSigningKeys parses it as an integer, so a non-numeric
            // port only fails there.
            tokenEndpoint = $"https://{this.host}:{this.port}/auth/realms/{this.realm}/protocol/openid-connect/token";
            userInfoEndpoint = $"https://{this.host}:{this.port}/auth/realms/{this.realm}/protocol/openid-connect/userinfo";
            configEndpoint = $"https://{this.host}:{this.port}/auth/realms/{this.realm}/.well-known/openid-configuration";
            realmPath = $"https://{this.host}/auth/realms/{this.realm}";
            this.tokenLostCallback = tokenLostCallback;
            FlowType = flowType;
            SupportTokenValidation = supportTokenValidation;
            stopTokenSource = new CancellationTokenSource();
            logger = InternalLoggerFactory.GetLogger<OpenIdLogon>();

            // One HttpClient per instance, shared by every request of the loop and the initial
            // login.
            httpClient = new HttpClient();
            tokenExpirationTimer = new Stopwatch();
        }

        /// <summary>
        /// Sends a resource-owner password grant as a form POST to the token endpoint and returns
        /// the parsed response. Any status other than 200 throws InvalidOperationException, which
        /// the relogon loop logs before retrying.
        /// </summary>
        private async Task<TokenBundle> DirectRequestForToken() {
            var contentParameters =
                new List<KeyValuePair<string, string>> {
                                                           new KeyValuePair<string, string>("grant_type", "password"),
                                                           new KeyValuePair<string, string>("username", username),
                                                           new KeyValuePair<string, string>("password", password)
                                                       };

            contentParameters.Add(new KeyValuePair<string, string>("client_id", clientId));
            // client_secret is sent only when one is configured, so public clients send just
            // client_id.
            if ( ! string.IsNullOrEmpty(clientSecret))
                contentParameters.Add(new KeyValuePair<string, string>("client_secret", clientSecret));

            using (var getTokenMessage = new HttpRequestMessage(HttpMethod.Post, tokenEndpoint)) {
                getTokenMessage.Content = new FormUrlEncodedContent(contentParameters);
                using (var tokenResponseMessage = await httpClient.SendAsync(getTokenMessage)) {
                    if (tokenResponseMessage.StatusCode != HttpStatusCode.OK) {
                        throw new InvalidOperationException(
                            $"Не удалось получить токен. StatusCode = {tokenResponseMessage.StatusCode}");
                    }

                    string content = await tokenResponseMessage.Content.ReadAsStringAsync();
                    JsonNode json = JsonNode.Parse(content);
                    string newAccessToken = json?["access_token"]?.GetValue<string>();
                    string newIdToken = json?["id_token"]?.GetValue<string>();
                    string newRefreshToken = json?["refresh_token"]?.GetValue<string>();
                    // A missing "expires_in" gives 0.
                    int newExpiresIn = (json?["expires_in"]?.GetValue<int>()).GetValueOrDefault();
                    // Constructing a JwtSecurityToken throws when the string is null or not in JWT
                    // form, so a response without a usable access token fails here.
                    JwtSecurityToken accessToken = new JwtSecurityToken(newAccessToken);

                    return new TokenBundle {
                                               AccessToken = newAccessToken,
                                               IdToken = newIdToken,
                                               RefreshToken = newRefreshToken,
                                               ExpireIn = newExpiresIn
                                           };
                }
            }
        }

        /// <summary>
        /// Trades the stored refresh token for a new bundle using the refresh_token grant; the
        /// request and parsing match DirectRequestForToken. A null bundle or blank refresh token
        /// throws ArgumentNullException, which both loops catch and count as a failed refresh.
        /// </summary>
        private async Task<TokenBundle> RefreshToken() {
            if (tokenBundle == null)
                throw new ArgumentNullException(nameof(tokenBundle));

            if (string.IsNullOrWhiteSpace(tokenBundle.RefreshToken))
                throw new ArgumentNullException(nameof(tokenBundle.RefreshToken));

            var contentParameters =
                new List<KeyValuePair<string, string>> {
                                                           new KeyValuePair<string, string>("grant_type", "refresh_token"),
                                                           new KeyValuePair<string, string>(
                                                               "refresh_token",
                                                               tokenBundle.RefreshToken)
                                                       };

            contentParameters.Add(new KeyValuePair<string, string>("client_id", clientId));
            if ( ! string.IsNullOrEmpty(clientSecret))
                contentParameters.Add(new KeyValuePair<string, string>("client_secret", clientSecret));

            using (var getTokenMessage = new HttpRequestMessage(HttpMethod.Post, tokenEndpoint)) {
                getTokenMessage.Content = new FormUrlEncodedContent(contentParameters);
                using (var tokenResponseMessage = await httpClient.SendAsync(getTokenMessage)) {
                    if (tokenResponseMessage.StatusCode != HttpStatusCode.OK) {
                        throw new InvalidOperationException(
                            $"Не удалось получить токен. StatusCode = {tokenResponseMessage.StatusCode}");
                    }

                    string content = await tokenResponseMessage.Content.ReadAsStringAsync();
                    JsonNode json = JsonNode.Parse(content);
                    string newAccessToken = json?["access_token"]?.GetValue<string>();
                    string newIdToken = json?["id_token"]?.GetValue<string>();
                    string newRefreshToken = json?["refresh_token"]?.GetValue<string>();
                    int newExpiresIn = (json?["expires_in"]?.GetValue<int>()).GetValueOrDefault();
                    JwtSecurityToken accessToken = new JwtSecurityToken(newAccessToken);

                    return new TokenBundle {
                                               AccessToken = newAccessToken,
                                               IdToken = newIdToken,
                                               RefreshToken = newRefreshToken,
                                               ExpireIn = newExpiresIn
                                           };
                }
            }
        }

        /// <summary>
        /// Calls the userinfo endpoint with the token as a bearer credential; only a 200 reply
        /// counts as valid.
        /// </summary>
        private async Task<bool> ValidateTokenOnline(string accessToken) {
            using (var userinfoMessape = new HttpRequestMessage(HttpMethod.Post, userInfoEndpoint)) {
                userinfoMessape.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                userinfoMessape.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                using (var userInfoResponseMessage = await httpClient.SendAsync(userinfoMessape)) {
                    return userInfoResponseMessage.StatusCode == HttpStatusCode.OK;
                }
            }
        }

        /// <summary>
        /// Checks the signature against signingKeys and the issuer against realmPath, and checks
        /// the audience only when validAudiences is set; lifetime follows the library defaults.
        /// Failures of type SecurityTokenException come back as false with the exception, while
        /// other exceptions propagate to ValidateAccessToken.
        /// </summary>
        private bool ValidateTokenOffline(string accessToken, out Exception exception) {
            try {
                System.Security.Claims.ClaimsPrincipal claimsPrincipal = null;
                exception = null;
                JwtSecurityTokenHandler tokenHandler = new JwtSecurityTokenHandler();
                JwtSecurityToken jwtSecurityToken = new JwtSecurityToken(accessToken);
                claimsPrincipal = tokenHandler.ValidateToken(
                    accessToken,
                    new TokenValidationParameters {
                                                      ValidateIssuer = true,
                                                      ValidIssuer = realmPath,
                                                      ValidateAudience = validAudiences != null,
                                                      ValidAudiences = validAudiences,
                                                      ValidateIssuerSigningKey = true,
                                                      IssuerSigningKeys = signingKeys
                                                  },
                    out var _);

                return true;
            } catch (SecurityTokenException e) {
                exception = e;

                return false;
            }
        }

        /// <summary>
        /// Fetches the realm's discovery document. Any status other than 200 throws, which ends
        /// that loop pass as a failure.
        /// </summary>
        private async Task<JsonNode> GetConfiguration() {
            using (var getConfigMessage = new HttpRequestMessage(HttpMethod.Get, configEndpoint)) {
                using (var configResponseMessage = await httpClient.SendAsync(getConfigMessage)) {
                    if (configResponseMessage.StatusCode != HttpStatusCode.OK) {
                        throw new InvalidOperationException(
                            $"Не удалось получить конфигурацию. StatusCode = {configResponseMessage.StatusCode}");
                    }

                    string content = await configResponseMessage.Content.ReadAsStringAsync();
                    JsonNode json = JsonNode.Parse(content);

                    return json;
                }
            }
        }

        /// <summary>
        /// Takes only the path of jwks_uri and rebuilds the URL over https with the configured host
        /// and port, so keys come from the same server as the other endpoints whatever host the
        /// document names. A reply without a keys array gives an empty array.
        /// </summary>
        private async Task<JsonWebKey[]> GetSigningKeys() {
            string jwksUri = (string) configData["jwks_uri"];

            var jwksUrl = new Uri(jwksUri);
            var uriBuilder = new UriBuilder {
                                                Scheme = "https",
                                                Host = host,
                                                Port = int.Parse(port),
                                                Path = jwksUrl.LocalPath
                                            };

            using (var getKeysMessage = new HttpRequestMessage(HttpMethod.Get, uriBuilder.Uri)) {
                using (var keysResponseMessage = await httpClient.SendAsync(getKeysMessage)) {
                    if (keysResponseMessage.StatusCode != HttpStatusCode.OK) {
                        throw new InvalidOperationException(
                            $"Не удалось получить ключи подписи токенов. StatusCode = {keysResponseMessage.StatusCode}");
                    }

                    string content = await keysResponseMessage.Content.ReadAsStringAsync();
                    JsonNode json = JsonNode.Parse(content);
                    JsonWebKey[] webKeys =
                        json["keys"]
                            ?.AsArray()
                            .Select(x => new JsonWebKey(x.ToJsonString()))
                            .ToArray() ?? Array.Empty<JsonWebKey>();

                    return webKeys;
                }
            }
        }

        /// <summary>
        /// Проверка токена выполняеться на случай если Resource Server будет слит с Authorization Server в случае, если
        /// внезапно токен будет отозван, а токен действителен.
        /// </summary>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        public TokenValidationResult ValidateAccessToken(string accessToken) {
            // With validation off no keys are ever fetched, so the check is skipped entirely.
            if ( ! SupportTokenValidation)
                return TokenValidationResult.NotSupported;

            try {
                // Uses whatever signing keys the refresh loop last loaded.
                if (ValidateTokenOffline(accessToken, out var ex)) {
                    return TokenValidationResult.Valid;
                }
                else {
                    Debug.Assert(ex is Exception);
                    logger.LogWarning("Валидация токена не удалась", ex.ToString());

                    return TokenValidationResult.Invalid;
                }
            } catch (Exception e) {
                logger.LogError(e, "Ошибка при валидации токена");

                return TokenValidationResult.Exception;
            }
        }

        /// <summary>
        /// Используеться в клиентском флоу детекции необходимости авторизации заккаунтом пользователя отличного от учётки
        /// пользователя по-умолчанию
        /// </summary>
        /// <param name="refreshToken"></param>
        public void StartRefresh(string refreshToken, int expireIn) {
            // The refresh token is checked before the flow type, so a blank one throws even for
            // flows this overload ignores.
            if (string.IsNullOrWhiteSpace(refreshToken))
                throw new ArgumentException("Параметр не может быть пустым", nameof(refreshToken));

            // Password and client-credentials instances use the parameterless overload instead.
            if (FlowType == AuthenticationFlowType.DirectFlow || FlowType == AuthenticationFlowType.ClientCredentialsFlow)
                return;

            if (RefreshStarted)
                return;

            // The access token starts empty and the loop's first pass fills it by refreshing.
            // ExpireIn sets how long the loop may go without a successful refresh before the token
            // counts as lost.
            tokenBundle = new TokenBundle {
                                              AccessToken = string.Empty,
                                              RefreshToken = refreshToken,
                                              IdToken = string.Empty,
                                              ExpireIn = expireIn
                                          };

            // The flag and the timer are set before the loop starts, so its first pass measures
            // from now.
            RefreshStarted = true;
            tokenExpirationTimer.Start();
            Task.Run(RefreshThreadWithoutRelogon);
        }

        /// <summary>
        /// Logs in synchronously with the password grant and then starts the relogon loop.
        /// Authorization-code and implicit instances return without doing anything.
        /// </summary>
        public void StartRefresh() {
            if (FlowType == AuthenticationFlowType.AuthorizationCodeFlow || FlowType == AuthenticationFlowType.ImplicitFlow)
                return;

            if (RefreshStarted)
                return;

            try {
                // Wait blocks the caller until the login ends. A failure surfaces as an
                // AggregateException and is logged and rethrown, leaving RefreshStarted false so
                // the call can be repeated.
                var task = Task.Run(() => DirectRequestForToken());
                task.Wait();
                tokenBundle = task.Result;
            } catch (Exception e) {
                logger.LogError(e, "Ошибка при попытке входа на старте обновления");

                throw;
            }

            RefreshStarted = true;
            tokenExpirationTimer.Start();
            // TokenRefreshSucceeded is still false here, so the loop's first pass logs in again
            // instead of refreshing.
            Task.Run(RefreshThreadWithRelogon);
        }

        /// <summary>
        /// Resets the timer and clears all three status flags, so callers see the instance as
        /// stopped and StartRefresh passes its RefreshStarted guard again.
        /// </summary>
        private void ReflectStopRefresh() {
            tokenExpirationTimer.Reset();
            RefreshStarted = TokenRefreshSucceeded = TokenIsValid = false;
        }

        public void StopRefresh() {
            if ( ! RefreshStarted)
                return;

            // Only requests cancellation. The loops' Task.Delay calls watch this token, so a
            // waiting loop wakes at once, but HTTP requests already in progress are not given the
            // token and run to completion.
            stopTokenSource.Cancel();
        }

        private void RaiseTokenRefreshFailed() {
        }

        /// <summary>
        /// Loop for password and client-credentials instances. After a successful pass it
        /// refreshes; after a failed one it falls back to a new password-grant login, so a lost or
        /// rejected refresh token is recovered by logging in again.
        /// </summary>
        private async void RefreshThreadWithRelogon() {
            while ( ! stopTokenSource.IsCancellationRequested) {
                try {
                    // The configuration must come before the keys, because GetSigningKeys reads
                    // jwks_uri from it.
                    if (SupportTokenValidation) {
                        configData = await GetConfiguration();
                        signingKeys = await GetSigningKeys();
                    }

                    if (TokenRefreshSucceeded)
                        tokenBundle = await RefreshToken();
                    else if (FlowType == AuthenticationFlowType.DirectFlow
                             || FlowType == AuthenticationFlowType.ClientCredentialsFlow)
                        tokenBundle = await DirectRequestForToken();
                    else if (FlowType == AuthenticationFlowType.AuthorizationCodeFlow
                             || FlowType == AuthenticationFlowType.ImplicitFlow) {
                        // Without stored credentials these flows cannot log in again, so the loop
                        // ends here and the state reset after the loop still runs.
                        RefreshStarted = TokenRefreshSucceeded = false;
                        RaiseTokenRefreshFailed();
                        logger.LogTrace("Обновление остановлено, активировано событие RefreshFailed для оповещения о необходимости интерактивного логина");

                        break;
                    }

                    // Only a token that parses as an identity counts as success, and it becomes
                    // the app-domain principal. A parse failure makes the next pass log in again.
                    if (LanneTra.Security.Authentication.AcpIdentity.TryParseJwtToken(tokenBundle.AccessToken, out var identity)) {
                        var principal = AcpPrincipal.Create(identity);
                        AcpPrincipal.SetAppDomainAcpPrincipal(principal);
                        SetAcpIdentityCompositeId(identity, logger);
                        TokenRefreshSucceeded = true;
                    }
                    else {
                        TokenRefreshSucceeded = false;
                    }
                } catch (OperationCanceledException) when (stopTokenSource.IsCancellationRequested) {
                    break;
                } catch (Exception e) {
                    logger.LogError(e, "Ошибка при входе/автоматическом обновлении токена");
                    TokenRefreshSucceeded = false;
                }

                // After a failure the next attempt waits the short delay, so an unreachable
                // provider is not asked again at once.
                try {
                    if (TokenRefreshSucceeded) {
                        long waitBeforeNextRefresh = shortRefreshDelay;
                        // Worked example: 5000 - 5000/3 = 5000 - 1666 = 3334 ms between successful
                        // refreshes, shorter than the 5000 ms used after a failure.
                        await Task.Delay(Convert.ToInt32(Math.Truncate((double) (waitBeforeNextRefresh - waitBeforeNextRefresh / 3))),
                                         stopTokenSource.Token);
                    }
                    else {
                        await Task.Delay(TimeSpan.FromMilliseconds(shortRefreshDelay), stopTokenSource.Token);
                    }
                } catch (OperationCanceledException) {
                    break;
                } catch (Exception e) {
                    logger.LogError(e, "Ошибка при входе/автоматическом обновлении токена");
                }
            }

            // StopRefresh leaves the reset of the state to the loop.
            ReflectStopRefresh();
        }

        /// <summary>
        /// Используеться в клиентском флоу детекции необходимости авторизации заккаунтом пользователя отличного от учётки
        /// пользователя по-умолчанию
        /// </summary>
        private async void RefreshThreadWithoutRelogon() {
            // Refresh-only loop for authorization-code instances. Each pass refreshes while the
            // time since the last success is under ExpireIn seconds; once it reaches that, the
            // loop stops and calls tokenLostCallback. With ExpireIn 300, failed passes continue
            // for 300000 ms before the callback; ExpireIn 0 ends the loop at its next check.
            while ( ! stopTokenSource.IsCancellationRequested) {
                // ExpireIn comes from the newest bundle, so each refresh also sets the allowed
                // window to that token's lifetime.
                long tokenExpireInMilliseconds =
                    tokenBundle != null
                        ? tokenBundle.ExpireIn * 1000L
                        : defaultTokenExpirationTime;

                try {
                    if (tokenExpirationTimer.ElapsedMilliseconds < tokenExpireInMilliseconds) {
                        if (SupportTokenValidation) {
                            configData = await GetConfiguration();
                            signingKeys = await GetSigningKeys();
                        }

                        tokenBundle = await RefreshToken();
                        if (LanneTra.Security.Authentication.AcpIdentity.TryParseJwtToken(tokenBundle.AccessToken, out var identity)) {
                            var principal = AcpPrincipal.Create(identity);
                            AcpPrincipal.SetAppDomainAcpPrincipal(principal);
                            SetAcpIdentityCompositeId(identity, logger);
                            // The window restarts only on a parsed token; failed or unparsed
                            // refreshes leave the timer running toward expiry.
                            tokenExpirationTimer.Restart();
                            TokenRefreshSucceeded = TokenIsValid = true;
                        }
                        else {
                            logger.LogError(
                                " Ошибка при автоматическом обновлении токена. Не удалось выполнить парсинг полученного токена");

                            TokenRefreshSucceeded = false;
                        }
                    }
                    else {
                        // State is reset before the callback, so the callback sees RefreshStarted
                        // false and can call StartRefresh again.
                        ReflectStopRefresh();
                        tokenLostCallback?.Invoke();

                        break;
                    }
                } catch (OperationCanceledException) when (stopTokenSource.IsCancellationRequested) {
                    ReflectStopRefresh();
                    break;
                } catch (Exception e) {
                    logger.LogError(e, "Ошибка при автоматическом обновлении токена");
                    TokenRefreshSucceeded = false;
                }

                try {
                    // Both branches give shortRefreshDelay, so this loop waits 5000 ms after every
                    // pass.
                    long waitBeforeNextRefresh = TokenRefreshSucceeded ? shortRefreshDelay : shortRefreshDelay;
                    await Task.Delay(TimeSpan.FromMilliseconds(waitBeforeNextRefresh), stopTokenSource.Token);
                } catch (OperationCanceledException) {
                    ReflectStopRefresh();
                    break;
                } catch (Exception e) {
                    logger.LogError(e, "Ошибка на ожидании обновления токена");
                }
            }
        }

        /// <summary>
        /// Looks up a composite user id through the UserInfo service at the configured address list
        /// and adds it as a claim on the current identity, together with the Sid parsed from it.
        /// Without an address list it does nothing. A failed lookup is logged and leaves the claims
        /// unchanged.
        /// </summary>
        private static void SetAcpIdentityCompositeId(AcpIdentity identity, ILogger logger) {
            // Client settings take precedence over server settings when both have been loaded in
            // this process.
            string addrList = (clientLogonSettings?.UserInfoAddressList ?? serverLogonSettings?.UserInfoAddressList)
                              ?? string.Empty;

            if (string.IsNullOrEmpty(addrList))
                return;

            // A new connector with a 30-second timeout is created on each call, which happens on
            // every successful refresh.
            var connector =
                new UserInfoConnector(new UserInfoConnectorConfiguration {
                                                                             AddressList = addrList,
                                                                             Timeout = TimeSpan.FromSeconds(30)
                                                                         });

            string userId = null;
            try {
                userId = connector.ResolveUserId(AcpIdentityHelper.CurrentUserSomeId);
            } catch (Exception ex) {
                logger?.LogError(ex,
                                              "Ошибка при попытке получения CompositeUserId из UserInfoService");
            }

            if (AcpIdentityHelper.GetCurrent() is AcpIdentity acpIdentity && ! string.IsNullOrWhiteSpace(userId)) {
                // Claims are added only when absent, so repeated calls do not duplicate them on
                // the same identity.
                if ( ! acpIdentity.HasClaim(x => x.Type == "EsaipUserCompositeId")) {
                    acpIdentity.AddClaim(new System.Security.Claims.Claim("EsaipUserCompositeId", userId));
                }

                try {
                    // The Sid claim is added only when the id parses, carries data and has a Sid
                    // of non-zero length. Parse errors are logged and do not remove the composite
                    // id claim already added.
                    if (ParsedUserIdentifier.TryParseUserId(userId, out var parsedUserId)) {
                        if (parsedUserId.HasData) {
                            if (parsedUserId.SidLength > 0) {
                                if ( ! acpIdentity.HasClaim(x => x.Type == "EsaipUserSid")) {
                                    acpIdentity.AddClaim(new System.Security.Claims.Claim("EsaipUserSid",
                                                                                                    parsedUserId.Sid.ToString()));
                                }
                            }
                        }
                    }
                } catch (Exception ex) {
                    logger?.LogError(ex,
                                                  "Ошибка при попытке парсинга CompositeUserId полученного из UserInfoService");
                }
            }
        }
    }
}
