using System;
using System.Collections.Generic;
using System.IO;

namespace LanneTra.SharedConfig
{
    /// <summary>
    /// Конфигурация роли
    /// </summary>
    public sealed class RoleConfiguration
    {
        /// <summary>
        /// Имя роли
        /// </summary>
        public string RoleName { get; }

        /// <summary>
        /// Наборы имён настроек
        /// </summary>
        public IReadOnlyList<string> Profiles { get; }

        /// <summary>
        /// Списки настроек
        /// </summary>
        private readonly Dictionary<string, string> profiles;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="roleName">
        /// Имя роли. Не может быть пустым.
        /// </param>
        /// <param name="roleProfiles">
        /// Псевдонимы конфигурационных профилей версии
        /// </param>
        public RoleConfiguration(string roleName,
            IDictionary<string, string> roleProfiles)
        {
            if (string.IsNullOrEmpty(roleName))
                throw new ArgumentException("Value cannot be null or empty.",
                    "roleName");

            if (roleProfiles == null)
                throw new ArgumentNullException("roleProfiles");

            RoleName = roleName;
            // Copying the input decouples this role from the caller's dictionary and makes lookups
            // ignore case.
            profiles = new Dictionary<string, string>(roleProfiles, StringComparer.OrdinalIgnoreCase);
            // The names keep the order and casing of the input keys; duplicates that differ only
            // in case would make the copy above throw.
            Profiles = new List<string>(roleProfiles.Keys).AsReadOnly();
        }

        /// <summary>
        /// Открыть конфигурационный профиль
        /// </summary>
        /// <param name="profileName">
        /// Имя конфигурационного профиля
        /// </param>
        /// <returns>
        /// Поток конфигурационного профиля
        /// </returns>
        /// <remarks>
        /// По окончанию работы, разработчик обязан закрыть поток
        /// </remarks>
        public Stream OpenProfile(string profileName)
        {
            if (!profiles.TryGetValue(profileName, out var profileFile))
                throw new ArgumentException(
                    "Профиль '" + profileName +
                    "' не найден среди конфигурационных профилей конфигурации роли '" + RoleName + "'",
                    "profileName");

            return new ProfileStream(profileFile);
        }

        /// <summary>
        /// Создать кэш конфигурации роли
        /// </summary>
        /// <param name="path">
        /// Директория, куда будет сгруппирован кэш
        /// </param>
        /// <remarks>
        /// Файлы, которых нет в кэше, но есть в <paramref name="path"/> - будут удалены после операции
        /// </remarks>
        public void MakeCache(string path)
        {
            path = Path.GetFullPath(path);
            if (!Directory.Exists(path))
                throw new ArgumentException("Путь не найден: '" + path + "'",
                    "path");

            var unknownProfileFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var profileFiles = Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories);
            foreach (var profileFile in profileFiles)
            {
                // Relative names found on disk are matched against profile keys without regard to
                // case, so cached files differing only in case are kept rather than deleted.
                var name = profileFile.Substring(path.Length)
                    .TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                unknownProfileFiles[name] = profileFile;
            }

            foreach (var kp in profiles)
            {
                var profileName = kp.Key;
                var sourceProfileFile = kp.Value;
                unknownProfileFiles.Remove(profileName);

                var destProfileFile = Path.Combine(path, profileName);
                var directory = Path.GetDirectoryName(destProfileFile);
                if (directory == null)
                    throw new NullReferenceException(
                        $"Ошибка в алгоритме определения директории. Значение базового пути destProfileFile: [{destProfileFile}].");

                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                // Copies overwrite existing files, and clearing the attributes lets read-only
                // sources be replaced on the next run.
                File.Copy(sourceProfileFile, destProfileFile, true);
                File.SetAttributes(destProfileFile, FileAttributes.Normal);
            }

            // Files left in the cache that belong to no profile of this role are deleted; empty
            // folders remain.
            foreach (var destProfileFile in unknownProfileFiles.Values)
            {
                File.Delete(destProfileFile);
            }
        }
    }
}
