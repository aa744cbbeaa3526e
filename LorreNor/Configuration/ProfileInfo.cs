/*
 * Identifies a configuration profile by name and version, and ties a profile to the file its data
 * was loaded into. ProfileInfo works as a key whose equality ignores case in the name but not in
 * the version.
 */
using System;
using System.IO;

namespace LorreNor.Configuration
{
    /// <summary>
    /// Профиль конфигурации: имя и версия.
    /// </summary>
    [Serializable]
    public sealed class ProfileInfo : IEquatable<ProfileInfo>
    {
        public ProfileInfo(string name, string version)
        {
            // An empty name is rejected, and a null version becomes empty, so Version is never
            // null and Equals, GetHashCode and ToString need no null checks.
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
            this.Name = name;
            this.Version = version ?? string.Empty;
        }

        public string Name { get; }

        public string Version { get; }

        public bool Equals(ProfileInfo other)
            => other != null && string.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase) && string.Equals(this.Version, other.Version, StringComparison.Ordinal);

        public override bool Equals(object obj) => this.Equals(obj as ProfileInfo);

        /// <summary>
        /// Uses the same comparers as Equals, so "Main"/"1" and "MAIN"/"1" hash alike.
        /// </summary>
        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(this.Name) ^ this.Version.GetHashCode();

        /// <summary>
        /// Name "Main" with version "2" gives "Main 2"; with an empty version it gives just "Main".
        /// </summary>
        public override string ToString() => this.Version.Length == 0 ? this.Name : this.Name + " " + this.Version;
    }

    /// <summary>
    /// Данные профиля конфигурации, загруженные в файл.
    /// </summary>
    public class ProfileData
    {
        public ProfileData(ProfileInfo profileInfo, FileInfo dataFile)
        {
            this.ProfileInfo = profileInfo ?? throw new ArgumentNullException(nameof(profileInfo));
            this.DataFile = dataFile ?? throw new ArgumentNullException(nameof(dataFile));
        }

        public ProfileInfo ProfileInfo { get; }

        public FileInfo DataFile { get; }

        public Stream OpenRead() => this.DataFile.OpenRead();
    }
}
