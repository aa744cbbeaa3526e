using System;
using System.IO;
using System.Xml.Linq;

namespace LanneTra.Configuration
{
    /// <summary>
    /// Параметры регистрации приложения в механизме конфигурирования: имя и версия из файла декларации,
    /// каталоги приложения и хранилища, файл монтирования общего хранилища.
    /// </summary>
    public sealed class ApplicationSettings
    {
        /// <summary>
        /// Имя файла монтирования по умолчанию; ищется в базовом каталоге и выше.
        /// </summary>
        public const string DefaultMountConfigurationFileName = "configuration.mount";

        /// <summary>
        /// Чтение файла монтирования: по полному имени файла возвращает путь к общему хранилищу.
        /// </summary>
        public delegate string MountConfigurationFileReader(string path);

        public ApplicationSettings(string name, string version, FileInfo declarationFile, DirectoryInfo baseDirectory, DirectoryInfo storageDirectory)
        {
            Name = name;
            Version = version;
            DeclarationFile = declarationFile;
            BaseDirectory = baseDirectory;
            StorageDirectory = storageDirectory;
            MountConfigurationFileName = DefaultMountConfigurationFileName;
        }

        public string Name { get; }

        public string Version { get; }

        /// <summary>
        /// Ошибка чтения декларации; с ней движок не создаётся.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// Каталог, от которого ищется файл монтирования; без него - базовый каталог приложения.
        /// </summary>
        public string MountBaseDirectory { get; set; }

        public DirectoryInfo BaseDirectory { get; }

        public DirectoryInfo StorageDirectory { get; }

        public FileInfo DeclarationFile { get; }

        public string MountConfigurationFileName { get; set; }

        public MountConfigurationFileReader MountConfigurationReader { get; set; }

        public DirectoryInfo ResolveMountBaseDirectory() =>
            string.IsNullOrEmpty(MountBaseDirectory) ? BaseDirectory : new DirectoryInfo(MountBaseDirectory);

        /// <summary>
        /// Читает файл декларации: корневой элемент с атрибутами base-path и store-path (относительные
        /// пути - от каталога файла) и элемент application с name и version. Ошибка чтения попадает в Error.
        /// </summary>
        public static ApplicationSettings CreateFromDeclaration(string path)
        {
            var declarationFile = new FileInfo(path);
            var directory = declarationFile.Directory;
            try
            {
                var root = XDocument.Load(declarationFile.FullName).Root
                           ?? throw new InvalidDataException($"Файл декларации [{path}] не содержит корневого элемента.");
                var application = root.Element("application")
                                  ?? throw new InvalidDataException($"В файле декларации [{path}] не найден элемент application.");
                string name = application.Attribute("name")?.Value;
                string version = application.Attribute("version")?.Value;
                var baseDirectory = ResolveDirectory(directory, root.Attribute("base-path")?.Value) ?? directory;
                var storageDirectory = ResolveDirectory(directory, root.Attribute("store-path")?.Value)
                                       ?? new DirectoryInfo(Path.Combine(baseDirectory.FullName, "store"));
                return new ApplicationSettings(name, version, declarationFile, baseDirectory, storageDirectory);
            }
            catch (Exception ex)
            {
                return new ApplicationSettings(null, null, declarationFile, directory, directory) { Error = ex };
            }
        }

        private static DirectoryInfo ResolveDirectory(DirectoryInfo directory, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            return new DirectoryInfo(Path.IsPathRooted(value) ? value : Path.GetFullPath(Path.Combine(directory.FullName, value)));
        }
    }
}
