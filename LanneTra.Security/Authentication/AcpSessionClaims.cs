namespace LanneTra.Security.Authentication
{
    /// <summary>
    /// Клеймы сессии
    /// </summary>
    public static class AcpSessionClaims
    {
        /// <summary>
        /// Идентификатор сессии пользователя
        /// </summary>
        public const string EsaipSessionId = "sid";

        /// <summary>
        /// Время аутентификации
        /// </summary>
        public const string EsaipAuthTime = nameof(EsaipAuthTime);
    }
}
