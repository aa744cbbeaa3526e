using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace LanneTra.Security.Authentication
{
    /// <summary>
    /// Удостоверение пользователя, построенное по клеймам access-токена OpenID.
    /// </summary>
    public class AcpIdentity : ClaimsIdentity
    {
        public const string JwtAuthenticationType = "AcpJwt";

        /// <summary>
        /// Клейм имени пользователя в токене сервера входа.
        /// </summary>
        public const string PreferredUserNameClaim = "preferred_username";

        public AcpIdentity(IEnumerable<Claim> claims, string nameType)
            : base(claims, JwtAuthenticationType, nameType, ClaimTypes.Role)
        {
        }

        /// <summary>
        /// Разбирает JWT без проверки подписи (проверку делает OpenIdLogon.ValidateAccessToken).
        /// Имя берётся из EsaipUserName, а без него - из preferred_username.
        /// </summary>
        public static bool TryParseJwtToken(string token, out AcpIdentity identity)
        {
            identity = null;
            if (string.IsNullOrWhiteSpace(token))
                return false;

            var handler = new JwtSecurityTokenHandler();
            if (!handler.CanReadToken(token))
                return false;

            JwtSecurityToken jwt;
            try
            {
                jwt = handler.ReadJwtToken(token);
            }
            catch (ArgumentException)
            {
                return false;
            }

            var claims = new List<Claim>(jwt.Claims);
            string nameType = claims.Exists(c => c.Type == AcpUserClaims.EsaipUserName)
                ? AcpUserClaims.EsaipUserName
                : PreferredUserNameClaim;
            identity = new AcpIdentity(claims, nameType);
            return true;
        }
    }
}
