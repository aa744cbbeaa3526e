using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>Содержит полезные вспомогательные методы для операций с файлами и директориями.</summary>
    public static class FileSystemUtilities
    {
        /// <summary>Выполняет рекурсивное копирование директории.</summary>
        /// <remarks><para>См. <see href="https://docs.microsoft.com/en-us/dotnet/standard/io/how-to-copy-directories">https://docs.microsoft.com/en-us/dotnet/standard/io/how-to-copy-directories</see></para></remarks>
        /// <param name="sourceDirName">Директория-источник.</param>
        /// <param name="destDirName">Директория-назначение.</param>
        /// <param name="copySubDirs">Копировать рекурсивно поддиректории, или только файлы.</param>
        /// <exception cref="DirectoryNotFoundException">If the source directory does not exist</exception>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs = true)
        {
            // Get the subdirectories for the specified directory.
            var dir = new DirectoryInfo(sourceDirName);

            // A missing source fails before anything is created at the destination, so no empty
            // target folder is left behind.
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Исходная директория не существует или не может быть найдена: "
                    + sourceDirName);
            }

            // The subdirectory list is read before the destination is created, so copying into a
            // folder nested inside the source does not pick up the new folder and recurse into
            // itself.
            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the destination directory doesn't exist, create it.
            Directory.CreateDirectory(destDirName);

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (var file in files)
            {
                string tempPath = Path.Combine(destDirName, file.Name);
                // Existing files at the destination are overwritten; files already there that are
                // not in the source are left untouched.
                file.CopyTo(tempPath, true);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string tempPath = Path.Combine(destDirName, subdir.Name);
                    // The recursive call uses the default copySubDirs of true, which does not
                    // matter here because this branch only runs when it is already true.
                    DirectoryCopy(subdir.FullName, tempPath);
                }
            }
        }

        /// <summary>Сбрасывает атрибуты ReadOnly на всех файлах и поддиректориях.</summary>
        /// <param name="directoryPath">Директория.</param>
        public static void DropReadOnlyAttributes(string directoryPath)
        {
            // Get the subdirectories for the specified directory.
            var dir = new DirectoryInfo(directoryPath);

            // Unlike ForceDeleteDirectory, a missing directory is an error here, not a no-op.
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Директория не существует или не может быть найдена: " + directoryPath);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();

            // Now get files and drop attributes.
            FileInfo[] files = dir.GetFiles();
            foreach (var file in files)
            {
                // Setting Normal clears every other attribute too, such as Hidden and Archive, not
                // only ReadOnly.
                file.Attributes = FileAttributes.Normal;
            }

            // Recursively drop read-only attributes on nested dirs.
            foreach (DirectoryInfo subdir in dirs)
            {
                DropReadOnlyAttributes(subdir.FullName);
            }
        }

        /// <summary>Архивирует директорию в файл архива.</summary>
        /// <param name="directoryPath">Директория для архивирования.</param>
        /// <param name="targetArchiveFilePath">Файл для размещения архива.</param>
        public static void Archive(string directoryPath, string targetArchiveFilePath)
        {
            // An existing archive is never replaced or updated; the call silently does nothing, so
            // callers must delete a stale archive first.
            if (!File.Exists(targetArchiveFilePath))
            {
                ZipFile.CreateFromDirectory(directoryPath, targetArchiveFilePath);
            }
        }

        /// <summary>Принудительно удаляет директорию со всеми подкаталогами и файлами.</summary>
        /// <param name="path">Директория для удаления.</param>
        /// <remarks>См. <see href="https://stackoverflow.com/a/1555879">stackoverflow</see>.</remarks>
        public static void ForceDeleteDirectory(string path)
        {
            var directory = new DirectoryInfo(path);
            if (!directory.Exists) return;
            // Attributes are reset on the root and on every nested entry before deleting, because
            // Delete(true) fails on read-only files.
            directory.Attributes = FileAttributes.Normal;
            // AllDirectories returns every file and folder at any depth, so one pass covers the
            // whole tree with no recursion.
            foreach (FileSystemInfo info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
            {
                info.Attributes = FileAttributes.Normal;
            }

            directory.Delete(true);
        }

        /// <summary>Принудительно удаляет директорию со всеми подкаталогами и файлами.</summary>
        /// <param name="directory">Директория для удаления.</param>
        /// <returns>Возвращает признак успешного завершения операции.</returns> 
        /// <remarks>См. <see href="https://stackoverflow.com/a/1555879">stackoverflow</see>.</remarks>
        public static bool ForcedSilentDeleteDirectory(DirectoryInfo directory)
        {
            // Any failure, including access or IO errors partway through, yields false; the tree
            // may then be partly deleted.
            try
            {
                // A directory that is already gone counts as success.
                if (!directory.Exists) return true;
                directory.Attributes = FileAttributes.Normal;
                foreach (FileSystemInfo info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
                {
                    info.Attributes = FileAttributes.Normal;
                }

                directory.Delete(true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Принудительно удаляет директорию со всеми подкаталогами и файлами.</summary>
        /// <param name="path">Директория для удаления.</param>
        /// <returns>Возвращает признак успешного завершения операции.</returns> 
        /// <remarks>См. <see href="https://stackoverflow.com/a/1555879">stackoverflow</see>.</remarks>
        public static bool ForcedSilentDeleteDirectory(string path)
        {
            try
            {
                // The DirectoryInfo constructor can throw on a malformed path, so it sits inside
                // the try as well.
                var directory = new DirectoryInfo(path);
                return ForcedSilentDeleteDirectory(directory);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Тихо удаляет папку, если она существует, и создает её на её месте.</summary>
        /// <param name="path">Расположение папки.</param>
        public static void TryRecreateDirectory(string path)
        {
            // ForceDeleteDirectory throws on failure, so this method is not silent when the delete
            // fails.
            if (Directory.Exists(path)) ForceDeleteDirectory(path);
            // The second Exists check means creation is skipped only if the folder still exists
            // after the delete.
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }

        /// <summary>
        /// <para>Возвращает путь директории с исправленным регистром букв носледнего сегмента пути.</para>
        /// <para>Для Windows результат будет именно таким, как есть, то есть он будет отражать фактический регистр букв
        /// каталогов на диске.</para>
        /// <para>Для Linux результат будет таким, как был указан в аргументе метода.</para>
        /// </summary>
        /// <param name="directoryPath">Путь к директории.</param>
        public static string NormalizeDirectoryPath(string directoryPath)
        {
            var directoryInfo = new DirectoryInfo(directoryPath);

            // Если корневая директория, то…
            if (directoryInfo.Parent == null)
            {
                // На Windows всегда будет регистр как у диска. 
                // На Linux всегда будет фиксированный путь: '/'
                return directoryInfo.FullName;
            }

            var parentPath = directoryInfo.Parent.FullName;
            // Only the last segment is rebuilt, from the name found on disk when the directory
            // exists; the parent segments come from Parent.FullName.
            var actualName = directoryInfo.Exists
                ? directoryInfo.Parent.GetDirectories(directoryInfo.Name)
                    .FirstOrDefault(d => d.Name.Equals(directoryInfo.Name, PathStringComparer.DefaultComparison))?.Name
                : null;
            return Path.Combine(parentPath, actualName ?? directoryInfo.Name);
        }

        /// <summary>Тихо удаляет файл с заданным полным путем к нему.</summary>
        /// <param name="referenceFileFilePath">Файл для удаления.</param>
        public static void DeleteFileSilently(string referenceFileFilePath)
        {
            try
            {
                if (File.Exists(referenceFileFilePath))
                    File.Delete(referenceFileFilePath);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>Silently deletes file and ignores all possible exceptions.</summary>
        /// <param name="fileInfo">File to be deleted. It should be refreshed to get the <see cref="FileInfo.Exists"/>
        /// flag actual.</param>
        public static void DeleteFileSilently(FileInfo fileInfo)
        {
            try
            {
                // FileInfo caches Exists, so Refresh is required or a file created or removed
                // since construction would be misjudged.
                fileInfo.Refresh(); // handles filesystem changes
                if (fileInfo.Exists)
                    fileInfo.Delete();
            }
            catch
            {
                // Nothing to do here.
            }
        }

        /// <summary>
        /// <para>Выполняет поиск файла, начиная поиск с заданной базовой директории и вверх по дереву каталогов.</para>
        /// <para>Поиск в Windows выполняется без учёта регистра всех букв имени файла.</para>
        /// <para>Поиск в Linux выполняется только для файлов, имеющих точно такие же буквы в имени файла, то есть учитывая
        /// их регистр.</para>
        /// </summary>
        /// <param name="baseDirectory">Базовая директория.</param>
        /// <param name="fileName">Искомое имя файла.</param>
        /// <param name="fileInfo">Найденный файл.</param>
        /// <returns>Возвращает <see langword="true"/>, если файл найден, иначе возвращает <see langword="false"/>.</returns>
        public static bool TryFindFile(
            DirectoryInfo baseDirectory, string fileName, out FileInfo fileInfo)
        {
            // Refresh updates the cached state of the starting directory only; parents are
            // obtained fresh on each step.
            baseDirectory.Refresh();

            // The walk goes from the base directory up to the root, and the first match found
            // wins, so the nearest file takes precedence.
            for (var dir = baseDirectory; dir != null; dir = dir.Parent)
            {
                // GetFiles treats fileName as a search pattern and may match loosely, so an exact
                // name comparison with the platform rule filters the results.
                bool NameComparer(FileInfo fi) => fi.Name.Equals(fileName, PathStringComparer.DefaultComparison);
                fileInfo = dir.GetFiles(fileName, SearchOption.TopDirectoryOnly).FirstOrDefault(NameComparer);
                if (fileInfo != null) return true;
            }

            fileInfo = null;
            return false;
        }
    }
}
