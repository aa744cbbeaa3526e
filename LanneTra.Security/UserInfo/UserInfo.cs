/*
 * Plain data holders for user directory records and for a search condition, with no behavior of
 * their own.
 */
namespace LanneTra.Security.UserInfo
{
    /// <summary>
    /// Запись справочника пользователей; имена свойств - UserInfoProperties.
    /// </summary>
    public sealed class UserInfo
    {
        /// <summary>
        /// Every text property may be null; nothing here fills or checks them.
        /// </summary>
        public string UserId { get; set; }
        public string UserKey { get; set; }
        public string UserPrincipalName { get; set; }
        public string AccountName { get; set; }
        public string Fio { get; set; }
        public string Surname { get; set; }
        public string Name { get; set; }
        public string Patronymic { get; set; }
        public string TabNum { get; set; }
        public string Region { get; set; }
        public string Ufns { get; set; }
        public string Ifns { get; set; }
        public string DivisionCode { get; set; }
        public string SonoCode { get; set; }
        public string OrgName { get; set; }
        public string PostCode { get; set; }
        public string PostName { get; set; }
        public string RankCode { get; set; }
        public string RankName { get; set; }
        public string SubdivCode { get; set; }
        public string SubdivName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// The flags are nullable, so null marks an unknown value separately from false.
        /// </summary>
        public bool? IsFku { get; set; }
        public bool? IsCa { get; set; }
        public bool? IsMi { get; set; }
        public bool? IsService { get; set; }
        public bool? IsSubordinate { get; set; }
        public bool? Disabled { get; set; }
    }

    /// <summary>
    /// Условие поиска: значение свойства (имя из UserInfoProperties).
    /// </summary>
    public sealed class PropertyCondition
    {
        /// <summary>
        /// PropertyName is a plain string with no check against the known property names.
        /// </summary>
        public string PropertyName { get; set; }
        public string Value { get; set; }
    }
}
