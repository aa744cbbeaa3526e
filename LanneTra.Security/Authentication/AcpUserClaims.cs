namespace LanneTra.Security.Authentication
{
    /// <summary>
    /// Клеймы пользователя
    /// </summary>
    public static class AcpUserClaims
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public const string EsaipUserName = nameof(EsaipUserName);

        /// <summary>
        /// Идентификатор - уникальный идентификатор пользователя в системе
        /// </summary>
        public const string EsaipUserId = nameof(EsaipUserId);

        /// <summary>
        /// Идентификатор - Sid пользователя по Windows
        /// </summary>
        public const string EsaipUserSid = nameof(EsaipUserSid);

        /// <summary>
        /// Идентификатор - составной идентификатор email:tenant
        /// </summary>
        public const string EsaipUserCompositeId = nameof(EsaipUserCompositeId);

        /// <summary>
        /// Организация пользователя
        /// </summary>
        public const string EsaipUserCompany = nameof(EsaipUserCompany);

        /// <summary>
        /// Подразделение пользователя
        /// </summary>
        public const string EsaipUserDepartment = nameof(EsaipUserDepartment);

        /// <summary>
        /// Должность пользователя
        /// </summary>
        public const string EsaipUserTitle = nameof(EsaipUserTitle);
    }
}
