namespace LanneTra.Security.Authentication
{
    /// <summary>
    /// Клеймы IDP
    /// </summary>
    public static class AcpIdpClaims
    {
        /// <summary>
        /// Метка IDP кластера
        /// </summary>
        public const string EsaipZone = "EsaipZone";

        /// <summary>
        /// Имя федерации
        /// </summary>
        public const string EsaipFederationAlias = "EsaipFederationAlias";
    }
}
