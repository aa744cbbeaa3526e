namespace LanneTra.Security.Authentication
{
    /// <summary>
    /// Клеймы сервис аккаунта
    /// </summary>
    public static class AcpServiceAccountClaims
    {
        /// <summary>
        /// Имя сервис аккаунта
        /// </summary>
        public const string ClientId = "clientId";

        /// <summary>
        /// Хост приложения
        /// </summary>
        public const string ClientHost = "clientHost";

        /// <summary>
        /// Ip адрес приложения
        /// </summary>
        public const string ClientAddress = "clientAddress";

        /// <summary>
        /// Идентификатор приложения
        /// </summary>
        public const string PreferredUsername = "preferred_username";
    }
}
