/*
 * Fixed set of short key strings naming the system fields of an audit record, each static instance
 * wrapping one key. The private constructor means only this class creates instances. Other classes
 * read Name to key their dictionaries; for example, SessionId gives "s.id" and SourceName gives
 * "kind".
 */
namespace LanneTra.Security.Audit
{
    public sealed class SecurityAuditFormatParameterName
    {
        private SecurityAuditFormatParameterName(string name)
        {
            Name = name;
        }

        public string Name { get; }
        
        #region Системные параметры записи аудита
        /// <summary>
        /// SecurityAuditParameterCollector.SetEventId writes this key with needWrite false, unlike
        /// the collector's other keys, which are written with true.
        /// </summary>
        public static SecurityAuditFormatParameterName Id = new("id");
        public static SecurityAuditFormatParameterName EventTime = new("et");
        public static SecurityAuditFormatParameterName EventName = new("en");
        public static SecurityAuditFormatParameterName EventType = new("ot");
        public static SecurityAuditFormatParameterName CorrelationId = new("c.id");
        public static SecurityAuditFormatParameterName SessionId = new("s.id");
        public static SecurityAuditFormatParameterName ComputerName = new("cn");
        public static SecurityAuditFormatParameterName RelatedSessionId = new("rs.id");
        public static SecurityAuditFormatParameterName UserToken = new("sid");
        public static SecurityAuditFormatParameterName UserPrincipal = new("un");
        public static SecurityAuditFormatParameterName Relations = new("re");
        public static SecurityAuditFormatParameterName RelationsUser = new("ru");
        public static SecurityAuditFormatParameterName RelationsUserToken = new("rut");
        public static SecurityAuditFormatParameterName Requisites = new("rs");
        /// <summary>
        /// SecurityAuditParameterBuilder.SetSourceName stores its value under this key in the
        /// builder's system parameters.
        /// </summary>
        public static SecurityAuditFormatParameterName SourceName = new("kind");
        public static SecurityAuditFormatParameterName TrackId = new("t.id");
        public static SecurityAuditFormatParameterName Counter = new("cnt");
        #endregion
    }
}
