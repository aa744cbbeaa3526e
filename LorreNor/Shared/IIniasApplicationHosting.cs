/*
 * Declares the two contracts the platform uses to ask about the running application.
 * IIniasApplicationHosting covers process, role, system and data-folder facts.
 * IIniasApplicationClientHosting covers the client's version folder, its hotfixes and its user
 * agent.
 */
namespace LorreNor.Shared
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Сведения хостинга о процессе приложения: система, роль, каталоги данных, процесс.
    /// </summary>
    public interface IIniasApplicationHosting
    {
        string DefaultSystemName { get; }

        /// <summary>
        /// Корневой каталог данных системы.
        /// </summary>
        string AppDataRootFolder(string systemName);

        /// <summary>
        /// Корневой каталог данных системы для указанного исполняемого файла.
        /// </summary>
        string AppDataRootFolder(string systemName, string exeFullFileName);

        /// <summary>
        /// LocalIniasApplicationHosting makes a new Guid per instance, so the id differs for each
        /// hosting object and each process run.
        /// </summary>
        Guid HostId { get; }

        string ConfigServiceUrl { get; }

        string RtmDirectoryPath { get; }

        string MrcDirectoryPath { get; }

        IEnumerable<KeyValuePair<string, string>> ApplicationInfo { get; }

        string ProcessName { get; }

        long ProcessId { get; }

        string ProcessPath { get; }

        string ProcessDirectoryName { get; }

        DateTime ProcessStartTime { get; }

        string ProcessFullName { get; }

        string RoleName { get; }

        string DeploymentRoleName { get; }

        string RoleVersion { get; }

        string AppName { get; }

        string AppVersion { get; }

        string HostName { get; }

        /// <summary>
        /// In LocalIniasApplicationHosting, SystemIndex and RoleIndex are the numeric suffixes of
        /// SystemKey and RoleKey, as in "Client-0".
        /// </summary>
        int SystemIndex { get; }

        int RoleIndex { get; }

        string SystemKey { get; }

        string RoleKey { get; }
    }

    /// <summary>
    /// Сведения хостинга клиентского приложения: хотфиксы, каталоги версий, агент пользователя, доступ.
    /// </summary>
    public interface IIniasApplicationClientHosting
    {
        /// <summary>
        /// Reports failure through the return value and out parameters rather than by throwing. In
        /// LocalIniasApplicationClientHosting, a missing hotfix folder gives false with a null
        /// exception, while an I/O error gives false with the exception set.
        /// </summary>
        bool TryGetLastHotfix(out DirectoryInfo versionDirectoryInfo, out string actualHotfixPath, out int maxHotfixIndex, out Exception exception);

        bool IsClientHotfixExists(int version);

        void SafeStartUserAgent();

        string HotFixPackDirectoryFullName { get; }

        string CurrentHotfixDirectoryPath { get; }

        int CurrentHotfixVersion { get; }

        string ServerDirectoryFullName { get; }

        string VersionDirectoryName { get; }

        string VersionDirectoryFullName { get; }

        bool NeedCheckAccess { get; set; }

        IniasApplicationUserAgent UserAgentService { get; }

        bool SsoTokenLost { get; }
    }
}
