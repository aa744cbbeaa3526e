namespace LanneTra.Security.Authorization
{
    // Данные старого контракта ЦСУД (кэш прав по числовым идентификаторам).

    public class UsersRequestCookie
    {
        public byte[] Data { get; set; }
    }

    public class UsersResponse
    {
        public UsersRequestCookie Cookie { get; set; }
        public int[] Ids { get; set; }
        public long[] Versions { get; set; }
        public string[] Sids { get; set; }
        public bool Success { get; set; }
    }

    public class UsersResponse2
    {
        public UsersRequestCookie Cookie { get; set; }
        public long[] Ids { get; set; }
        public long[] Versions { get; set; }
        public string[] Sids { get; set; }
        public bool Success { get; set; }
    }

    public class UserPermissionInfo
    {
        public int UserId { get; set; }
        public long Utid { get; set; }
        public int[] PermissionIds { get; set; }
        public int[] StructContextIndices { get; set; }
    }

    public class UserPermissionInfo2
    {
        public long UserId { get; set; }
        public long Utid { get; set; }
        public long[] PermissionIds { get; set; }
        public int[] StructContextIndices { get; set; }
    }

    public class StructContextList
    {
        public ushort[] Contexts { get; set; }
    }

    /// <summary>
    /// Пользователи с назначением: общая часть SID и числовые окончания.
    /// </summary>
    public class SidCollection
    {
        public string FixedPart { get; set; }
        public uint[] UserIds { get; set; }
    }
}

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// Разрешение для пакетной проверки в старом контракте: тип ('O' - операция, 'R' - роль), подсистема, имя.
    /// </summary>
    public class PermissionString
    {
        public char Type { get; set; }
        public string Subsystem { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Разрешение со структурным контекстом.
    /// </summary>
    public class PermissionStringWithContext : PermissionString
    {
        public ushort Context { get; set; }
    }
}
