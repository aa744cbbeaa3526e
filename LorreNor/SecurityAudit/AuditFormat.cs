namespace LorreNor.SecurityAudit
{
    /// <summary>
    /// Формат данных аудита.
    /// </summary>
    public static class AuditFormat
    {
        /// <summary>
        /// Идентификатор события.
        /// </summary>
        public const string ID = "id";
        /// <summary>
        /// Время события.
        /// </summary>
        public const string EVENT_TIME = "et";
        /// <summary>
        /// Имя события.
        /// </summary>
        public const string EVENT_NAME = "en";
        /// <summary>
        /// Класс сообщения.
        /// </summary>
        public const string EVENT_TYPE = "ot";
        /// <summary>
        /// Корреляционный контекст.
        /// </summary>
        public const string CORRELATION_ID = "c.id";
        /// <summary>
        /// Идентификатор сессии.
        /// </summary>
        public const string SESSION_ID = "s.id";
        /// <summary>
        /// Идентификатор безопасности.
        /// </summary>
        public const string SID = "sid";
        /// <summary>
        /// Имя пользователя.
        /// </summary>
        public const string USER_NAME = "un";
        /// <summary>
        /// Имя зоны безопасности.
        /// </summary>
        public const string DOMAIN_NAME = "dn";
        /// <summary>
        /// Описание зоны безопасности.
        /// </summary>
        public const string DOMAIN_DESCRIPTION = "dd";
        /// <summary>
        /// Связи.
        /// </summary>
        public const string RELATIONS = "re";
        /// <summary>
        /// Связь с пользователем.
        /// </summary>
        public const string RELATIONS_USER = "ru";
        /// <summary>
        /// Реквизиты.
        /// </summary>
        public const string REQUISITES = "rs";
        /// <summary>
        /// Unlike the short keys above, this key is a whole word.
        /// </summary>
        public const string SOURCE_TYPE = "kind";
        /// <summary>
        /// Follows the same "x.id" pattern as c.id and s.id.
        /// </summary>
        public const string TRACK_ID = "t.id";
    }

}
