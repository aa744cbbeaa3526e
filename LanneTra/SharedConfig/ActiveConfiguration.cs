using System;
using System.Collections.Generic;
using System.IO;

namespace LanneTra.SharedConfig
{
    /// <summary>
    /// Действующая конфигурация
    /// </summary>
    public abstract class ActiveConfiguration
    {
        /// <summary>
        /// Список файлов конфигурационных профилей действующей конфигурации
        /// </summary>
        protected Dictionary<string, string> ProfileFiles { get; private set; }

        /// <summary>
        /// Информация о конфигурации
        /// </summary>
        public VersionInfo VersionInfo { get; protected set; }

        /// <summary>
        /// Имена конфигурационных профилей данной конфигурации
        /// </summary>
        public IReadOnlyList<string> Profiles { get; protected set; }

        /// <summary>
        /// Инициализация списка файлов конфигурационных профилей действующей конфигурации
        /// </summary>
        /// <param name="profileFiles">
        /// Список файлов конфигурационных профилей действующей конфигурации
        /// </param>
        /// <remarks>
        /// Для избежания случайных ошибок, список <paramref name="profileFiles"/> копируется в словарь, нечувствительный к регистру имён профилей
        /// </remarks>
        protected void SetProfileFiles(Dictionary<string, string> profileFiles)
        {
            // Copying means later changes to the caller's dictionary do not affect this
            // configuration.
            ProfileFiles = new Dictionary<string, string>(profileFiles, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Создать кэш конфигурации
        /// </summary>
        /// <param name="path">
        /// Директория, куда будет сгруппирован кэш
        /// </param>
        /// <remarks>
        /// Файлы, которых нет в кэше, но есть в <paramref name="path"/> - будут удалены после операции
        /// </remarks>
        public void MakeCache(string path)
        {
            if (ProfileFiles == null)
                throw new InvalidOperationException(
                    "Список файлов профилей не инициализирован");

            // A full path fixes the prefix length, so the substring below gives relative names
            // that match the profile keys.
            path = Path.GetFullPath(path);
            if (!Directory.Exists(path))
                throw new ArgumentException("Путь не найден: '" + path + "'",
                    "path");

            var unknownProfileFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var profileFiles = Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories);
            foreach (var profileFile in profileFiles)
            {
                var name = profileFile.Substring(path.Length)
                    .TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                unknownProfileFiles[name] = profileFile;
            }

            foreach (var kp in ProfileFiles)
            {
                var profileName = kp.Key;
                var sourceProfileFile = kp.Value;
                // Every expected profile is removed from the delete list before copying, so
                // whatever remains afterwards is stale.
                unknownProfileFiles.Remove(profileName);

                var destProfileFile = Path.Combine(path, profileName);
                var directory = Path.GetDirectoryName(destProfileFile);
                if (directory == null)
                    throw new NullReferenceException(
                        $"Ошибка в алгоритме определения директории. Значение базового пути destProfileFile: [{destProfileFile}].");

                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                // Overwriting and then clearing attributes resets read-only flags copied from the
                // source, so the next refresh can overwrite again.
                File.Copy(sourceProfileFile, destProfileFile, true);
                File.SetAttributes(destProfileFile, FileAttributes.Normal);
            }

            // Deletion happens only after every copy succeeds; if a copy throws, stale files stay
            // in place.
            foreach (var destProfileFile in unknownProfileFiles.Values)
            {
                File.Delete(destProfileFile);
            }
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
            if (ProfileFiles == null)
                throw new InvalidOperationException(
                    "Список файлов профилей не инициализирован");

            // Lookup ignores case because SetProfileFiles always builds a case-insensitive
            // dictionary.
            if (!ProfileFiles.TryGetValue(profileName, out var profileFile))
                throw new ArgumentException(
                    "Профиль '" + profileName +
                    "' не найден среди конфигурационных профилей действующей конфигурации",
                    "profileName");

            return new ProfileStream(profileFile);
        }

        /// <summary>
        /// Попытаться получить роль по заданным параметрам. Метод не возвращает ошибку при некорректном имени профиля 
        /// </summary>
        /// <param name="roleName">
        /// Имя роли. Не может быть пустым.
        /// </param>
        /// <param name="roleProfiles">
        /// Список конфигурационных псевдонимов профилей роли
        /// </param>
        /// <param name="roleConfiguration">
        /// Конфигурация роли
        /// </param>
        /// <returns>
        /// - <c>true</c>, если запрошенная конфигурация роли была сгенерирована (или взята из закэша);
        /// - <c>false</c>, если запрошенная конфигурация роли не может быть получена по заданным параметрам.
        /// </returns>
        public abstract bool TryGetRole(string roleName, string[] roleProfiles,
            out RoleConfiguration roleConfiguration);
    }
}
