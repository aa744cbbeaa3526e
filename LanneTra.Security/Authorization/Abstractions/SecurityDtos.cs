/*
 * Defines the data objects used for access checks: a permission to check, granted permissions,
 * metadata for subsystems, activities, contexts, groups and attributes, assignments, subject
 * pages, bulk results and the older operation/role form. Array properties start as empty arrays,
 * so a fresh object enumerates as empty. Several collections point into a shared list of context
 * lists by index rather than repeating the lists. SecuritySubjectTokenExtensions reads the SID and
 * the numeric user id out of a composite subject token through ParsedUserIdentifier.
 */
using System;
using LanneTra.Security.UserInfo.Helpers;

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// Разрешение для проверки: действие, необязательные группа и структурный контекст, значения атрибутов.
    /// </summary>
    public sealed class SecurityPermission
    {
        /// <summary>
        /// Only the activity is required. An omitted context or group stays null, which keeps "not
        /// given" apart from a token that holds a null string.
        /// </summary>
        public SecurityPermission(SecurityActivityToken activityToken, SecurityStructContextToken? structContextToken = null, SecurityGroupToken? groupToken = null)
        {
            ActivityToken = activityToken;
            StructContextToken = structContextToken;
            GroupToken = groupToken;
        }

        public SecurityActivityToken ActivityToken { get; }

        public SecurityGroupToken? GroupToken { get; }

        public SecurityStructContextToken? StructContextToken { get; }

        /// <summary>
        /// Defaults to an empty array, so a permission without attributes needs no extra setup.
        /// </summary>
        public SecurityAttributeToken[] AttributeTokens { get; set; } = Array.Empty<SecurityAttributeToken>();

        public string[] AttributeValues { get; set; } = Array.Empty<string>();
    }

    /// <summary>
    /// Выданное разрешение в виде токенов.
    /// </summary>
    public sealed class SecurityPermissionToken
    {
        /// <summary>
        /// These properties are not nullable, unlike in SecurityPermission, so an absent context or
        /// group shows up as a default token with a null Token.
        /// </summary>
        public SecurityActivityToken ActivityToken { get; set; }

        public SecurityStructContextToken StructContextToken { get; set; }

        public SecurityGroupToken GroupToken { get; set; }

        public SecurityAttributeToken[] AttributeTokens { get; set; } = Array.Empty<SecurityAttributeToken>();
    }

    /// <summary>
    /// Права пользователя в подсистеме: действия с группами и списки структурных контекстов групп.
    /// </summary>
    public sealed class SecurityPermissionCollection
    {
        /// <summary>
        /// Permissions point into StructContexts by position through
        /// SecurityUserPermissionGroup.ContextIndex, so several groups can share one list, and
        /// reordering StructContexts changes what every index means.
        /// </summary>
        public SecurityUserPermission[] Permissions { get; set; } = Array.Empty<SecurityUserPermission>();

        public SecurityStructContextToken[][] StructContexts { get; set; } = Array.Empty<SecurityStructContextToken[]>();
    }

    public sealed class SecurityUserPermission
    {
        public SecurityActivityToken ActivityToken { get; set; }

        public SecurityUserPermissionGroup[] Groups { get; set; } = Array.Empty<SecurityUserPermissionGroup>();
    }

    /// <summary>
    /// Each entry pairs a group with its attribute tokens and the position of its context list. For
    /// example, ContextIndex 2 selects StructContexts[2] of the enclosing collection.
    /// </summary>
    public sealed class SecurityUserPermissionGroup
    {
        public SecurityGroupToken GroupToken { get; set; }

        /// <summary>
        /// Индекс списка в SecurityPermissionCollection.StructContexts.
        /// </summary>
        public int ContextIndex { get; set; }

        public SecurityAttributeToken[] AttributeTokens { get; set; } = Array.Empty<SecurityAttributeToken>();
    }

    public sealed class SecuritySubsystem
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// Repeats the descriptive fields of SecuritySubsystem and adds the token that identifies the
    /// subsystem. The activity and attribute Info classes follow the same pattern.
    /// </summary>
    public sealed class SecuritySubsystemInfo
    {
        public SecuritySubsystemToken Token { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }
    }

    public sealed class SecurityActivity
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public SecurityAttributeToken[] AttributeTokens { get; set; } = Array.Empty<SecurityAttributeToken>();
    }

    public sealed class SecurityActivityInfo
    {
        public SecurityActivityToken Token { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// "operation" или "role".
        /// </summary>
        public string Type { get; set; }

        public SecurityAttributeToken[] AttributeTokens { get; set; } = Array.Empty<SecurityAttributeToken>();
    }

    public sealed class SecurityStructContextInfo
    {
        public SecurityStructContextToken Token { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }
    }

    public sealed class SecurityGroupInfo
    {
        public SecurityGroupToken Token { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public SecurityAttributeToken[] AttributeTokens { get; set; } = Array.Empty<SecurityAttributeToken>();
    }

    public sealed class SecurityAttribute
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public bool IsArray { get; set; }
    }

    public sealed class SecurityAttributeInfo
    {
        public SecurityAttributeToken Token { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public bool IsArray { get; set; }
    }

    /// <summary>
    /// Структурные контексты, в которых пользователю разрешено действие.
    /// </summary>
    public sealed class SecurityAuthorizedStructContexts
    {
        public bool AuthorizationResult { get; set; }

        public SecurityStructContextToken[] StructContexts { get; set; } = Array.Empty<SecurityStructContextToken>();
    }

    /// <summary>
    /// Назначение: субъект и выданные ему разрешения.
    /// </summary>
    public sealed class AssignmentInfo
    {
        public SecuritySubjectToken SubjectToken { get; set; }

        public SecurityPermissionToken[] PermissionTokens { get; set; } = Array.Empty<SecurityPermissionToken>();
    }

    /// <summary>
    /// Страница списка пользователей с версиями их прав.
    /// </summary>
    public sealed class SubjectPage
    {
        /// <summary>
        /// A plain string here, while the older UsersResponse carries its cookie as a
        /// UsersRequestCookie holding bytes.
        /// </summary>
        public string Cookie { get; set; }

        public bool Success { get; set; }

        public SecuritySubjectToken[] Subjects { get; set; } = Array.Empty<SecuritySubjectToken>();

        public long[] Versions { get; set; } = Array.Empty<long>();
    }

    /// <summary>
    /// Результат массовой проверки: разрешения по субъектам, неизвестные субъекты и списки контекстов.
    /// </summary>
    public sealed class BulkAuthorizationResult
    {
        public BulkSubjectPermission[] SubjectPermissions { get; set; } = Array.Empty<BulkSubjectPermission>();

        public string[] UnknownSubjects { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Each inner array is one list of structural contexts, held as strings.
        /// </summary>
        public string[][] StructContextLists { get; set; } = Array.Empty<string[]>();
    }

    public sealed class BulkSubjectPermission
    {
        public string Subject { get; set; }

        public long ChangeNumber { get; set; }

        public string[] Activities { get; set; } = Array.Empty<string>();

        public int[] StructContextIndexes { get; set; } = Array.Empty<int>();
    }

    /// <summary>
    /// Права пользователя в старом виде: операции и роли с индексом списка контекстов.
    /// </summary>
    public sealed class PermissionCollection
    {
        /// <summary>
        /// Each UserPermission picks its list of contexts from StructContextsLists through its
        /// ContextIndex.
        /// </summary>
        public UserPermission[] Permissions { get; set; } = Array.Empty<UserPermission>();

        public string[][] StructContextsLists { get; set; } = Array.Empty<string[]>();
    }

    /// <summary>
    /// As a struct, default(UserPermission) has Type '\0', a null Name and ContextIndex 0.
    /// ResultEquals compares exactly these three fields.
    /// </summary>
    public struct UserPermission
    {
        /// <summary>
        /// 'O' - операция, 'R' - роль.
        /// </summary>
        public char Type { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A short, so the largest index it can hold is 32767.
        /// </summary>
        public short ContextIndex { get; set; }
    }

    /// <summary>
    /// Разбор токена субъекта: составной идентификатор пользователя (S-..., C-..., K-..., T-...).
    /// </summary>
    public static class SecuritySubjectTokenExtensions
    {
        public static bool TryExtractSid(this SecuritySubjectToken token, out string sid)
        {
            sid = null;
            // Fails when the token does not parse or has no SID part. In that case sid stays null.
            if (!ParsedUserIdentifier.TryParseUserId(token.Token, out var parsed) || parsed.Sid.IsEmpty)
                return false;
            sid = parsed.Sid.ToString();
            return true;
        }

        /// <summary>
        /// Числовой идентификатор из части "C-число".
        /// </summary>
        public static bool TryExtractUserId(this SecuritySubjectToken token, out long userId)
        {
            userId = 0;
            // If the user-id part is "C-42", Slice(2) skips the two-character prefix and leaves
            // "42", which gives 42. "C-" is shorter than three characters and fails here. "C-x"
            // fails in long.TryParse, which leaves userId at 0.
            if (!ParsedUserIdentifier.TryParseUserId(token.Token, out var parsed) || parsed.AcpUserId.Length < 3)
                return false;
            return long.TryParse(parsed.AcpUserId.Slice(2).ToString(), out userId);
        }

        public static bool TryExtractUserIdAndSid(this SecuritySubjectToken token, out long userId, out string sid)
        {
            sid = null;
            // The single & evaluates both sides, so sid is filled even when the user id fails. The
            // result is true only when both succeed.
            return token.TryExtractUserId(out userId) & token.TryExtractSid(out sid);
        }
    }
}
