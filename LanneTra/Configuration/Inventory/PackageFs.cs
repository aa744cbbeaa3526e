#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LanneTra.Configuration.Log;

#endregion

namespace LanneTra.Configuration.Inventory {
    /// <summary>
    /// Стуктура логических объектов (каталогов и файлов), 
    /// которая будет создана в консолидированном каталоге
    /// </summary>
    internal sealed class PackageFs {
        /// <summary>
        /// Корневой каталог структуры
        /// </summary>
        public VirtualDirectory RootDirectory { get; }

        /// <summary>
        /// Description of the package parts this tree was built from; handed through unchanged from
        /// TryCreate.
        /// </summary>
        public PackageSourceParts SourceParts { get; }

        /// <summary>
        /// Закрытый конструктор класса PackageFs.
        /// </summary>
        /// <param name="rootDirectory">Корневой каталог структуры.</param>
        /// <param name="sourceParts">Описание состава пакета, включаемого в консолидированный каталог.</param>
        private PackageFs(VirtualDirectory rootDirectory, PackageSourceParts sourceParts) {
            RootDirectory = rootDirectory;
            SourceParts = sourceParts;
        }

        /// <summary>
        /// Создает структуру PackageFs на основе указанных конфигураций пакета и исключаемых путей.
        /// </summary>
        /// <param name="appId">Идентификатор приложения.</param>
        /// <param name="packageSourceParts">Конфигурация состава пакета.</param>
        /// <param name="parentLogContext">Контекст журналирования.</param>
        /// <param name="alerts">Агрегатор сигналов.</param>
        /// <param name="excludePaths">Список исключаемых путей.</param>
        /// <param name="packageFs">Результат создания структуры PackageFs, если операция выполнена успешно.</param>
        /// <returns>true, если операция выполнена успешно; иначе, false.</returns>
        public static bool TryCreate(string appId, PackageSourceParts packageSourceParts,
            ISharedConfigLogContext parentLogContext, AlertAggregator alerts, string[] excludePaths,
            out PackageFs packageFs) {
            // The derived log context is created before the try block, so the finally block can
            // always log completion, whether the build succeeds or throws.
            var logContext = parentLogContext.Derive("Сбор источников");
            try {
                // The root virtual directory is named "." plus the platform separator, for example
                // "./" on Unix. EnsureVirtualPath relies on this when it drops the leading "."
                // component.
                var rootVirtualDirectory = new VirtualDirectory(string.Format(@".{0}", Path.DirectorySeparatorChar));

                // == создать виртуализацию для всех источников
                foreach (var source in packageSourceParts.Sources) {
                    logContext.Verbose(string.Format("Обработка источника [{0}]", source));

                    var sourceLogContext =
                        logContext.Derive(string.Format("Источник [{0}]", source));

                    // The exclusion check uses a plain StartsWith on the raw string. With an
                    // exclusion of "/src/a", a source at "/src/ab" is excluded too, and the
                    // comparison is case sensitive.
                    var isExcluded = false;
                    for (var i = 0; i < excludePaths.Length; i++) {
                        var excludePath = excludePaths[i];
                        if (source.GetSourceAbsolutePath().StartsWith(excludePath)) {
                            sourceLogContext.Warn("Источник не рассматривается по исключению [" + excludePath + "].");
                            isExcluded = true;
                            break;
                        }
                    }

                    if (isExcluded) continue;

                    // найти (или создать) виртуальную директорию (VD) источника по относительному пути из конфигурации
                    var sourceVirtualDirectory = EnsureVirtualPath(rootVirtualDirectory, source.TargetDirectoryPath);

                    // создать корневую папку источника
                    var rootFolder = new Folder(source, sourceVirtualDirectory);
                    // The source keeps its root Folder, so later stages can reach the folder tree
                    // from the source.
                    source.RootFolder = rootFolder;

                    // This is an explicit stack, so the walk is depth first and deep folder trees
                    // cannot overflow the call stack. Sibling folders are visited in reverse of
                    // the order GetDirectories returns them.
                    var queue = new Stack<StackItem>();
                    queue.Push(new StackItem(sourceVirtualDirectory, source.GetSourceAbsolutePath(), rootFolder));

                    do {
                        var item = queue.Pop();

                        // A missing folder becomes an error alert and is skipped, and the walk
                        // goes on. TryCreate still returns true, so callers must check the alerts.
                        if (!Directory.Exists(item.RealSourceDirectory)) {
                            var msg = "Не найдена директория, указанная в конфигурации источников [" +
                                      item.RealSourceDirectory + "].";
                            alerts.Error(msg);
                            sourceLogContext.Warn(msg);
                            continue;
                        }

                        string[] files = Directory.GetFiles(item.RealSourceDirectory);
                        string[] directories = Directory.GetDirectories(item.RealSourceDirectory);

                        // Two sources mapped to the same target can give the same file name.
                        // AddChild then keeps the first file added and silently drops the later
                        // one.
                        foreach (var file in files) {
                            var fileVirtualPath = Path.Combine(item.VirtualDirectory.RootRelativePath,
                                Path.GetFileName(file));
                            var virtualFile = new VirtualFile(fileVirtualPath, item.VirtualDirectory, file,
                                item.Folder);
                            item.VirtualDirectory.AddChild(virtualFile);
                            sourceLogContext.Verbose("Файл [" + virtualFile.SourceAbsolutePath + "]->[" +
                                                     virtualFile.RootRelativePath + "]");
                        }

                        // Subfolders get the same prefix exclusion as sources. An excluded folder
                        // is skipped before its contents are read, so none of its files or
                        // subfolders enter the tree.
                        foreach (var directory in directories) {
                            var found = false;
                            for (var i = 0; i < excludePaths.Length; i++) {
                                var excludePath = excludePaths[i];
                                if (directory.StartsWith(excludePath)) {
                                    sourceLogContext.Verbose("Директория [" + directory +
                                        "] не рассматривается по исключению [" + excludePath + "].");
                                    found = true;
                                    break;
                                }
                            }

                            if (found) {
                                continue;
                            }

                            // Trailing separators are trimmed so that GetFileName returns the last
                            // folder name rather than an empty string.
                            string curItemVirtualPath = Path.Combine(item.VirtualDirectory.RootRelativePath,
                                Path.GetFileName(directory.TrimEnd(Path.DirectorySeparatorChar,
                                    Path.AltDirectorySeparatorChar)));
                            var curItemVirtualDirectory = item.VirtualDirectory.ChildrenDirectories.SingleOrDefault(c =>
                                    PathStringComparer.DefaultComparer.Equals(c.Name, Path.GetFileName(curItemVirtualPath)))
                                ?? new VirtualDirectory(curItemVirtualPath);
                            var folder = new Folder(source, curItemVirtualDirectory);
                            // If a directory with this name already exists, it is reused, so the
                            // files of every source with this folder go into the same directory
                            // of the tree.
                            item.VirtualDirectory.AddChild(curItemVirtualDirectory);
                            item.Folder.AddChild(folder);
                            queue.Push(new StackItem(curItemVirtualDirectory, directory, folder));
                        }
                    } while (queue.Count > 0);
                }

                // This walk visits every virtual directory but does nothing with any of them.
                var temp = new Stack<VirtualDirectory>();
                temp.Push(rootVirtualDirectory);
                do {
                    var dir = temp.Pop();

                    foreach (var virtualDirectory in dir.ChildrenDirectories) {
                        temp.Push(virtualDirectory);
                    }
                } while (temp.Count > 0);

                packageFs = new PackageFs(rootVirtualDirectory, packageSourceParts);
                return true;
            } catch (Exception ex) {
                alerts.Error($"Исключение при построении виртуальной директории [{ex}].");
                logContext.Error($"[{ex}].");
                packageFs = null;
                return false;
            } finally {
                logContext.Verbose($"Приложение [{appId}] | Сбор источников завершён");
            }
        }

        /// <summary>
        /// Убеждается в существовании указанного пути в корневой виртуальной директории,
        /// и если путь не существует, создает его.
        /// </summary>
        /// <param name="rootVirtualDirectory">Корневая виртуальная директория.</param>
        /// <param name="ensurePath">Путь, который нужно убедиться в существовании.</param>
        /// <returns>Виртуальная директория, соответствующая указанному пути.</returns>
        private static VirtualDirectory EnsureVirtualPath(VirtualDirectory rootVirtualDirectory, string ensurePath) {
            var pathParts = PathUtility.GetRelativePathComponents(ensurePath);

            
            // A path with at most one component, such as ".", maps to the root itself.
            if (pathParts.Length <= 1)
                return rootVirtualDirectory; // ignore root dir compare

            // вынимаем первый элемент пути - всегда ".",
            // потому что пути для сравнения всегда содержат префикс ".", но при этом виртуальная директория  
            // это контейнер под именем ".".
            pathParts = pathParts.Skip(1).ToArray();

            var currentDir = rootVirtualDirectory;

            // spawn/use all virtual folders
            for (var i = 0; i < pathParts.Length; i++) {
                var pathComponent = pathParts[i];
                // SingleOrDefault throws if two children match. AddChild's duplicate check
                // prevents that.
                var dir = currentDir.ChildrenDirectories.SingleOrDefault(c =>
                    PathStringComparer.DefaultComparer.Equals(c.Name, pathComponent));

                if (dir == null) {
                    // The path is rebuilt from the prefix of the components, so it matches how the
                    // root's children are named. For parts a and b at i = 1, the result is
                    // "./a/b".
                    var curDirPath = string.Format(@".{0}{1}", Path.DirectorySeparatorChar,
                        string.Join(Path.DirectorySeparatorChar.ToString(),
                            pathParts.Take(i + 1)));

                    dir = new VirtualDirectory(curDirPath);
                    currentDir.AddChild(dir);
                }

                currentDir = dir;
            }

            return currentDir;
        }

        /// <summary>
        /// Внутренний класс StackItem
        /// </summary>
        private class StackItem {
            public readonly VirtualDirectory VirtualDirectory;
            public readonly string RealSourceDirectory;
            public readonly Folder Folder;

            /// <summary>
            /// Конструктор класса StackItem.
            /// </summary>
            /// <param name="virtualDirectory">Виртуальная директория.</param>
            /// <param name="realSourceDirectory">Абсолютный путь реального содержащего каталога.</param>
            /// <param name="folder">Папка.</param>
            public StackItem(VirtualDirectory virtualDirectory, string realSourceDirectory, Folder folder) {
                VirtualDirectory = virtualDirectory;
                RealSourceDirectory = realSourceDirectory;
                Folder = folder;
            }
        }
    }
}
